// Stand-in for the Extended WPF Toolkit's IntegerUpDown: a text box for a whole number, its Value null while the text is no number.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class IntegerUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(int?), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((IntegerUpDown)d).Text = ((int?)e.NewValue)?.ToString(CultureInfo.CurrentCulture) ?? ""));

        public int? Value
        {
            get => (int?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            Value = int.TryParse(Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out int value) ? value : (int?)null;
        }
    }
}
