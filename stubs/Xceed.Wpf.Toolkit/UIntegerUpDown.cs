// Stand-in for the Extended WPF Toolkit's UIntegerUpDown: a text box holding an unsigned integer value.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class UIntegerUpDown : TextBox
    {
        private uint? value;

        public event RoutedPropertyChangedEventHandler<object> ValueChanged;

        public uint? Value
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
            if (uint.TryParse(Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out var parsed) && parsed != value)
                Value = parsed;
        }
    }
}
