/*
 * Holds user settings as public fields with defaults, converts them to a string dictionary for
 * storage, and derives a base coordinate system from the up direction. ToStringDictionary writes
 * numbers in the invariant culture and colours as #rrggbb hex. GetBaseCoords maps each UpDir value
 * to a fixed order of the unit axes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using Zenledex.Types.Settings;
using Zenledex.Core.Numerics;
using Point = Zenledex.Core.Numerics.Point;

namespace Zenledex.Alu
{
    public class Settings : ISettings
    {
        public UpDir UpDir = UpDir.Y;

        /// <summary>
        /// Preview transparencies default to one third (100/300 ≈ 0.333). AxisPreviewTransparency
        /// has no initializer, so it starts at 0.
        /// </summary>
        public double BeamPreviewTransparency = 100.0 / 300.0;
        public double PartPreviewTransparency = 100.0 / 300.0;
        public double CutPreviewTransparency = 100.0 / 300.0;

        public bool InsertVirtualBeams = true;

        public Color BeamPreviewColor = Color.FromKnownColor(KnownColor.LightGreen);
        public Color AxisPreviewColor = Color.FromKnownColor(KnownColor.OrangeRed);
        public Color PartPreviewColor = Color.FromKnownColor(KnownColor.LightGreen);

        /// <summary>
        /// This field and Language have no initializer, so each starts at its enum's zero value.
        /// </summary>
        public ConnectionSubAssemblies ConnectionSubAssemblies;

        public double AxisPreviewTransparency;
        public Language Language;

        public bool UseLanguage;

        public bool SuppressFileNameWarning;

        public DirectoryInfo BomTemplateFolder;

        public DirectoryInfo RemoteConnectionsFolder;

        public bool UseBomTemplateFolder;

        public uint BeamPosNoOffset;
        public uint PartPosNoOffset;
        public bool EnableJointSharing;
        public bool AlwaysShareNewJoints = true;
        public bool AutoDownloadSharedJoints = true;

        /// <summary>
        /// Writes one entry per field, keyed by the field's name. Unset folders map to null. Enums
        /// and booleans use their default ToString, so booleans are written as "True" or "False".
        /// </summary>
        public Dictionary<string, string> ToStringDictionary()
        {
            // The invariant culture writes one third with a '.' decimal separator whatever the
            // current locale, so the stored strings do not depend on the machine.
            CultureInfo cult = CultureInfo.InvariantCulture;

            return new Dictionary<string, string>
            {
                ["UpDir"] = UpDir.ToString(),
                ["InsertVirtualBeams"] = InsertVirtualBeams.ToString(),
                ["ConnectionSubAssemblies"] = ConnectionSubAssemblies.ToString(),
                ["BeamPreviewColor"] = ColorToHex(BeamPreviewColor),
                ["BeamPreviewTransparency"] = BeamPreviewTransparency.ToString(cult),
                ["CutPreviewTransparency"] = CutPreviewTransparency.ToString(cult),
                ["AxisPreviewColor"] = ColorToHex(AxisPreviewColor),
                ["AxisPreviewTransparency"] = AxisPreviewTransparency.ToString(cult),
                ["PartPreviewColor"] = ColorToHex(PartPreviewColor),
                ["PartPreviewTransparency"] = PartPreviewTransparency.ToString(cult),
                ["BomTemplateFolder"] = BomTemplateFolder?.FullName,
                ["RemoteConnectionsFolder"] = RemoteConnectionsFolder?.FullName,
                ["UseBomTemplateFolder"] = UseBomTemplateFolder.ToString(),
                ["BeamPosNoOffset"] = BeamPosNoOffset.ToString(cult),
                ["PartPosNoOffset"] = PartPosNoOffset.ToString(cult),
                ["Language"] = Language.ToString(),
                ["UseLanguage"] = UseLanguage.ToString(),
                ["SuppressFileNameWarning"] = SuppressFileNameWarning.ToString(),
                ["EnableJointSharing"] = EnableJointSharing.ToString(),
                ["AlwaysShareNewJoints"] = AlwaysShareNewJoints.ToString(),
                ["AutoDownloadSharedJoints"] = AutoDownloadSharedJoints.ToString(),
            };
        }

        /// <summary>
        /// Writes R, G and B as two lowercase hex digits each and drops alpha. For example,
        /// LightGreen (144, 238, 144) becomes #90ee90.
        /// </summary>
        private string ColorToHex(Color color)
        {
            CultureInfo cult = CultureInfo.InvariantCulture;
            return $"#{color.R.ToString("x2", cult)}{color.G.ToString("x2", cult)}{color.B.ToString("x2", cult)}";
        }

        /// <summary>
        /// Each case passes the unit axes as a cyclic shift of X, Y, Z, with the up axis in the
        /// second position; for example, UpDir.Z gives (Y, Z, X). Cyclic shifts keep the handedness
        /// of the axes.
        /// </summary>
        public CoordinateSystem GetBaseCoords()
        {
            switch (UpDir)
            {
                case UpDir.X:
                    return new CoordinateSystem(Vector.UnitZ, Vector.UnitX, Vector.UnitY, Point.Zero);
                case UpDir.Y:
                    return new CoordinateSystem(Vector.UnitX, Vector.UnitY, Vector.UnitZ, Point.Zero);
                case UpDir.Z:
                    return new CoordinateSystem(Vector.UnitY, Vector.UnitZ, Vector.UnitX, Point.Zero);
                default:
                    // Values outside X, Y and Z, such as an integer cast to UpDir, throw here.
                    throw new Exception("Invalid enum value.");
            }
        }
    }
}
