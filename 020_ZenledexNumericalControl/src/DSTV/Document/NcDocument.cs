/*
 * Assembles a complete DSTV NC text from metadata, part and profile data, plates, signatures and
 * marking contours. ApplyWeldWarp stretches every geometric part along X, and the profile length,
 * by the same per-thousand factor. ToString also changes state: it clamps plate contours to the
 * profile bounds and caches the chosen template in Template. It then writes ST, the metadata
 * lines, the template-driven header, plates, signatures, markings and EN, in that order.
 */
using Zenledex.NumericalControl.DSTV.BeamHandling;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Zenledex.NumericalControl.DSTV.Document
{
    public class NcDocument
    {
        internal ICustomPropertyProvider PropertyProvider { get; set; }
        internal FormatTemplates.FormatTemplate Template { get; set; }

        public MetaData MetaData { get; set; }
        public PartData PartData { get; set; }
        public ProfileData ProfileData { get; set; }
        internal Dictionary<ViewDirection, List<NcPlate>> Plates { get; set; }
        internal List<NcSignature> Signatures { get; set; }
        internal List<NcContour> Markings { get; set; }

        /// <summary>
        /// Plates, Signatures and Markings are iterated without null checks, so all three must be
        /// set. A length of 6.0 with factor 2 becomes 6.012, and the first part info line is
        /// overwritten with the factor.
        /// </summary>
        public void ApplyWeldWarp(double weldWarpFactor)
        {
            foreach (NcPlate plate in Plates.Values.SelectMany(list => list))
            {
                plate.ApplyWeldWarp(weldWarpFactor);
            }
            foreach (NcSignature signature in Signatures)
            {
                signature.ApplyWeldWarp(weldWarpFactor);
            }
            foreach (NcContour contour in Markings)
            {
                contour.ApplyWeldWarpFactor(weldWarpFactor);
            }
            ProfileData.Length += ProfileData.Length * weldWarpFactor / 1000.0;
            ProfileData.PartInfo[0] = $"Weld warp factor: {weldWarpFactor}";
        }

        public override string ToString()
        {
            // Top and bottom plates are bounded by the flange height and others by the profile
            // height, while the profile length bounds X in every view.
            foreach (KeyValuePair<ViewDirection, List<NcPlate>> kvp in Plates)
            {
                foreach (NcPlate plate in kvp.Value)
                {
                    double height = kvp.Key == ViewDirection.Top || kvp.Key == ViewDirection.Bottom
                        ? ProfileData.FlangeHeight
                        : ProfileData.ProfileHeight;
                    plate.ClampContours(ProfileData.Length, height);
                }
            }

            // A custom template file that fails to parse for any reason silently falls back to the
            // standard template; once set, Template is reused on later calls.
            if (Template == null)
            {
                if (File.Exists(Settings.CustomTemplatePath))
                {
                    try
                    {
                        Template = FormatTemplates.TemplateParser.ParseTemplate(Settings.CustomTemplatePath);
                    }
                    catch (Exception)
                    {
                        Template = FormatTemplates.FormatTemplate.StandardTemplate;
                    }
                }
                else
                {
                    Template = FormatTemplates.FormatTemplate.StandardTemplate;
                }
            }


            DocumentHeader header = new DocumentHeader(PartData, ProfileData, PropertyProvider);

            StringBuilder builder = new StringBuilder();

            builder.AppendLine("ST");
            builder.Append(MetaData.ToString());
            builder.Append(header.ToString(Template));

            // Plates are written in the dictionary's key enumeration order.
            foreach (ViewDirection viewDirection in Plates.Keys)
            {
                foreach (NcPlate plate in Plates[viewDirection])
                {
                    builder.Append(plate.ToString());
                }
            }

            // All signatures share one SI header line.
            if (Signatures != null && Signatures.Count > 0 && Settings.BlockExport[BlockType.Signature])
            {
                builder.AppendLine("SI");
                foreach (NcSignature signature in Signatures)
                {
                    builder.AppendLine(signature.ToString());
                }
            }

            // Each marking contour also checks its own block setting inside NcContour.ToString.
            if (Markings != null && Markings.Count > 0 && Settings.BlockExport[BlockType.Marking])
            {
                foreach (NcContour markings in Markings)
                {
                    builder.Append(markings.ToString());
                }
            }

            // EN is appended without a trailing newline.
            builder.Append("EN");

            return builder.ToString();
        }
    }
}
