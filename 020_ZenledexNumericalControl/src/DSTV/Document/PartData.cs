/*
 * Writes order, drawing, part and position numbers, material and quantity as six header lines in
 * that fixed order, each indented by two spaces. Strings default to empty and quantity to 1.
 */
using System.Globalization;
using System.Text;

namespace Zenledex.NumericalControl.DSTV.Document
{
    public class PartData
    {
        public string OrderNumber { get; set; } = "";
        public string DrawingNumber { get; set; } = "";
        public string PartNumber { get; set; } = "";
        public string PositionNumber { get; set; } = "";
        public string Material { get; set; } = "";
        public uint Quantity { get; set; } = 1;

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            string prefix = "  ";

            builder.AppendLine(prefix + OrderNumber);
            builder.AppendLine(prefix + DrawingNumber);
            builder.AppendLine(prefix + PartNumber);
            builder.AppendLine(prefix + PositionNumber);
            builder.AppendLine(prefix + Material);
            builder.AppendLine(prefix + Quantity.ToString(CultureInfo.InvariantCulture));

            return builder.ToString();
        }
    }
}
