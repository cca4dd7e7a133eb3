/*
 * Carries sender details and numbering options and writes them as six "**"-prefixed header lines
 * of a DSTV NC file, which NcDocument places right after the ST line. String fields default to
 * empty, so their lines end directly after the equals sign.
 */
using System.Text;

namespace Zenledex.NumericalControl.DSTV.Document
{
    public class MetaData
    {
        /// <summary>
        /// Selects the value written after the EINZELTEILNR key.
        /// </summary>
        public enum NumberingType
        {
            PositionNumber = 0,
            PartNumber = 1,
        }
        /// <summary>
        /// Selects the value written after the POSITIONIERUNG key.
        /// </summary>
        public enum PositioningType
        {
            PerOrder = 0,
            PerDrawing = 1,
        }

        public string SenderSystem { get; set; } = "";

        public string SenderSystemRelease { get; set; } = "";

        public string SenderCompany { get; set; } = "";

        public string SenderUser { get; set; } = "";

        public MetaData.NumberingType Numbering { get; set; }

        public MetaData.PositioningType Positioning { get; set; }

        /// <summary>
        /// Every line, including the last, ends with the environment newline from AppendLine.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine("**DSTV-NC-VERSION-8-SENDER-SYSTEM=" + SenderSystem);
            builder.AppendLine("**DSTV-NC-VERSION-8-SENDER-SYSTEM-RELEASE=" + SenderSystemRelease);
            builder.AppendLine("**DSTV-NC-VERSION-8-SENDER-FIRMA=" + SenderCompany);
            builder.AppendLine("**DSTV-NC-VERSION-8-SENDER-USER=" + SenderUser);
            builder.AppendLine("**DSTV-NC-VERSION-8-EINZELTEILNR=" + NumberingType_ToString(Numbering));
            builder.AppendLine("**DSTV-NC-VERSION-8-POSITIONIERUNG=" + PositioningType_ToString(Positioning));

            return builder.ToString();
        }

        /// <summary>
        /// Values outside the declared members, which an integer cast can produce, map to an empty
        /// string rather than throwing.
        /// </summary>
        private static string NumberingType_ToString(MetaData.NumberingType nType)
        {
            switch (nType)
            {
                case NumberingType.PositionNumber:
                    return "POSITIONSNR";
                case NumberingType.PartNumber:
                    return "TEILNR";
                default:
                    return "";
            }
        }

        private static string PositioningType_ToString(MetaData.PositioningType pType)
        {
            switch (pType)
            {
                case PositioningType.PerOrder:
                    return "PRO-AUFTRAG";
                case PositioningType.PerDrawing:
                    return "PRO-ZEICHNUNG";
                default:
                    return "";
            }
        }
    }
}
