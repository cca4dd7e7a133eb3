// Stand-in for the Extended WPF Toolkit's UIntegerUpDown: a text box holding an unsigned integer value.
using System.Globalization;

namespace Xceed.Wpf.Toolkit
{
    public class UIntegerUpDown : UpDownBase<uint>
    {
        protected override string Format(uint held) => held.ToString(CultureInfo.CurrentCulture);

        protected override bool TryParse(string text, out uint parsed) => uint.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out parsed);
    }
}
