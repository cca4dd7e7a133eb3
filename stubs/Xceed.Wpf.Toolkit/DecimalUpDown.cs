// Stand-in for the Extended WPF Toolkit's DecimalUpDown: a text box holding a decimal value.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class DecimalUpDown : TextBox
    {
        private decimal? value;

        public decimal Increment { get; set; } = 1m;

        public event RoutedPropertyChangedEventHandler<object> ValueChanged;

        public decimal? Value
        {
            get => value;
            set
            {
                var old = this.value;
                this.value = value;
                Text = value?.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
                if (old != value)
                    ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<object>(old, value));
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var parsed) && parsed != value)
                Value = parsed;
        }
    }
}
