/*
 * Converts a dictionary of raw string settings into a typed Settings object. GetAluSettings starts
 * from a new Settings and overwrites one property for each key that is present and parses
 * correctly. Any key that is missing, unparsable or out of range leaves that property at its
 * default. The private TryGet helpers share one pattern: they return true with the parsed value,
 * or false with a default value. They report bad text through the return value rather than letting
 * parse failures escape.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security;

namespace Zenledex.Alu
{
    public class AluSettingsFactory
    {
        /// <summary>
        /// This holds the caller's dictionary reference. Entries changed by the caller afterwards
        /// are seen by the next GetAluSettings call.
        /// </summary>
        private readonly Dictionary<string, string> StringSettings;

        public AluSettingsFactory(Dictionary<string, string> stringSettings)
        {
            // Rejecting null here lets every helper call TryGetValue without its own check.
            StringSettings = stringSettings ?? throw new ArgumentNullException(nameof(stringSettings));
        }

        public Settings GetAluSettings()
        {
            // Whatever defaults Settings has remain in place for any setting not applied below.
            var settings = new Settings();

            if (TryGetEnum<UpDir>("UpDir", out var upDir))
            {
                settings.UpDir = upDir;
            }

            if (TryGetBool("InsertVirtualBeams", out var insertVirtualBeams))
            {
                settings.InsertVirtualBeams = insertVirtualBeams;
            }

            if (TryGetEnum<ConnectionSubAssemblies>("ConnectionSubAssemblies", out var connectionSubAssemblies))
            {
                settings.ConnectionSubAssemblies = connectionSubAssemblies;
            }

            if (TryGetColor("BeamPreviewColor", out var beamPreviewColor))
            {
                settings.BeamPreviewColor = beamPreviewColor;
            }

            // Transparencies must lie in the inclusive range 0 to 1. For example, "0.5" is
            // applied, while "1.2" parses but is rejected, leaving the default.
            if (TryGetDouble("BeamPreviewTransparency", out var beamPreviewTransparency) && beamPreviewTransparency >= 0 && beamPreviewTransparency <= 1)
            {
                settings.BeamPreviewTransparency = beamPreviewTransparency;
            }

            if (TryGetDouble("CutPreviewTransparency", out var cutPreviewTransparency) && cutPreviewTransparency >= 0 && cutPreviewTransparency <= 1)
            {
                settings.CutPreviewTransparency = cutPreviewTransparency;
            }

            if (TryGetColor("AxisPreviewColor", out var axisPreviewColor))
            {
                settings.AxisPreviewColor = axisPreviewColor;
            }

            if (TryGetDouble("AxisPreviewTransparency", out var axisPreviewTransparency) && axisPreviewTransparency >= 0 && axisPreviewTransparency <= 1)
            {
                settings.AxisPreviewTransparency = axisPreviewTransparency;
            }

            if (TryGetColor("PartPreviewColor", out var partPreviewColor))
            {
                settings.PartPreviewColor = partPreviewColor;
            }

            if (TryGetDouble("PartPreviewTransparency", out var partPreviewTransparency) && partPreviewTransparency >= 0 && partPreviewTransparency <= 1)
            {
                settings.PartPreviewTransparency = partPreviewTransparency;
            }

            // Only the path's form is checked, because the DirectoryInfo constructor does not
            // require the folder to exist.
            if (TryGetFolder("BomTemplateFolder", out var bomTemplateFolder))
            {
                settings.BomTemplateFolder = bomTemplateFolder;
            }

            if (TryGetBool("UseBomTemplateFolder", out var useBomTemplateFolder))
            {
                settings.UseBomTemplateFolder = useBomTemplateFolder;
            }

            // Offsets are unsigned, so "-1" fails and keeps the default value.
            if (TryGetUint("BeamPosNoOffset", out var beamPosNoOffset))
            {
                settings.BeamPosNoOffset = beamPosNoOffset;
            }

            if (TryGetUint("PartPosNoOffset", out var partPosNoOffset))
            {
                settings.PartPosNoOffset = partPosNoOffset;
            }

            if (TryGetFolder("RemoteConnectionsFolder", out var remoteConnectionsFolder))
            {
                settings.RemoteConnectionsFolder = remoteConnectionsFolder;
            }

            if (TryGetEnum<Language>("Language", out var language))
            {
                settings.Language = language;
            }

            if (TryGetBool("UseLanguage", out var useLanguage))
            {
                settings.UseLanguage = useLanguage;
            }

            if (TryGetBool("SuppressFileNameWarning", out var suppressFileNameWarning))
            {
                settings.SuppressFileNameWarning = suppressFileNameWarning;
            }

            if (TryGetBool("EnableJointSharing", out var enableJointSharing))
            {
                settings.EnableJointSharing = enableJointSharing;
            }

            if (TryGetBool("AlwaysShareNewJoints", out var alwaysShareNewJoints))
            {
                settings.AlwaysShareNewJoints = alwaysShareNewJoints;
            }

            if (TryGetBool("AutoDownloadSharedJoints", out var autoDownloadSharedJoints))
            {
                settings.AutoDownloadSharedJoints = autoDownloadSharedJoints;
            }

            return settings;
        }

        /// <summary>
        /// A key that maps to a null string makes DirectoryInfo throw ArgumentNullException, which
        /// derives from ArgumentException. That is caught here and reported as false.
        /// </summary>
        private bool TryGetFolder(string key, out DirectoryInfo result)
        {
            if (StringSettings.TryGetValue(key, out var dirString))
            {
                try
                {
                    result = new DirectoryInfo(dirString);
                    return true;
                }
                catch (Exception ex) when (ex is ArgumentException || ex is SecurityException || ex is PathTooLongException)
                {
                    result = null;
                    return false;
                }
            }
            result = null;
            return false;
        }

        private bool TryGetUint(string key, out uint result)
        {
            if (StringSettings.TryGetValue(key, out var strResult))
            {
                // Surrounding whitespace is allowed, but signs and group separators are not. For
                // example, " 12 " parses to 12, while "+12" and "1,000" both fail.
                const NumberStyles numberStyle = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite;

                if (uint.TryParse(strResult, numberStyle, CultureInfo.InvariantCulture, out result))
                {
                    return true;
                }

                result = 0;
                return false;
            }
            result = 0;
            return false;
        }

        private bool TryGetDouble(string key, out double result)
        {
            if (StringSettings.TryGetValue(key, out var strResult))
            {
                // Float with the invariant culture accepts a sign, a decimal point and an
                // exponent, but no thousands separator. For example, "0.5" and "5e-1" both give
                // 0.5, while "0,5" fails.
                const NumberStyles numberStyle = NumberStyles.Float;

                if (double.TryParse(strResult, numberStyle, CultureInfo.InvariantCulture, out result))
                {
                    return true;
                }
            }
            result = 0;
            return false;
        }

        /// <summary>
        /// The two-argument Enum.TryParse is case-sensitive and also accepts numeric text such as
        /// "7". IsDefined then rejects any value that matches no named member, including combined
        /// "A, B" values unless they equal a member.
        /// </summary>
        private bool TryGetEnum<TEnum>(string key, out TEnum result) where TEnum : struct
        {
            if (StringSettings.TryGetValue(key, out var strResult)
                && Enum.TryParse(strResult, out result)
                && Enum.IsDefined(typeof(TEnum), result))
            {
                return true;
            }
            result = default;
            return false;
        }

        /// <summary>
        /// bool.TryParse accepts "true" or "false" in any letter case with surrounding whitespace.
        /// Values such as "1" or "yes" fail.
        /// </summary>
        private bool TryGetBool(string key, out bool result)
        {
            if (StringSettings.TryGetValue(key, out var strResult) && bool.TryParse(strResult, out result))
            {
                return true;
            }
            result = false;
            return false;
        }

        private bool TryGetColor(string key, out Color result)
        {
            if (StringSettings.TryGetValue(key, out var strResult))
            {
                // Only the exact "#RRGGBB" form is accepted, so alpha, short "#RGB" forms and
                // color names fail this length and prefix check.
                if (strResult.Length != 7 || strResult[0] != '#')
                {
                    result = default;
                    return false;
                }

                const NumberStyles numberStyle = NumberStyles.AllowHexSpecifier;
                string redString = strResult.Substring(1, 2);
                string greenString = strResult.Substring(3, 2);
                string blueString = strResult.Substring(5, 2);

                // Each two-digit hex piece gives a value from 0 to 255, which is within FromArgb's
                // range. For example, "#FF8000" gives red 255, green 128 and blue 0. Whitespace or
                // a sign inside a piece makes its parse fail.
                if (int.TryParse(redString, numberStyle, CultureInfo.InvariantCulture, out var red)
                    && int.TryParse(greenString, numberStyle, CultureInfo.InvariantCulture, out var green)
                    && int.TryParse(blueString, numberStyle, CultureInfo.InvariantCulture, out var blue))
                {
                    // The three-argument FromArgb sets alpha to 255, so the resulting color is
                    // opaque. Transparency is kept separately in the matching transparency
                    // setting.
                    result = Color.FromArgb(red, green, blue);
                    return true;
                }
                else
                {
                    result = default;
                    return false;
                }
            }
            result = default;
            return false;
        }
    }
}
