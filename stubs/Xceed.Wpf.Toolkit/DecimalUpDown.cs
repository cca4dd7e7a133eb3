// Stand-in for the Extended WPF Toolkit's DecimalUpDown: a text box holding a decimal value.
using System.Globalization;

namespace Xceed.Wpf.Toolkit
{
    public class DecimalUpDown : UpDownBase<decimal>
    {
        public decimal Increment { get; set; } = 1m;

        protected override string Format(decimal held) => held.ToString(CultureInfo.CurrentCulture);

        protected override bool TryParse(string text, out decimal parsed) => decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out parsed);
    }
}
