// Stand-in for the Extended WPF Toolkit's numeric up-down controls: a text box holding a value of T, kept in step with its text.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public abstract class UpDownBase<T> : TextBox where T : struct, IEquatable<T>
    {
        private T? value;

        public event RoutedPropertyChangedEventHandler<object> ValueChanged;

        public T? Value
        {
            get => value;
            set
            {
                var old = this.value;
                this.value = value;
                Text = value is T held ? Format(held) : string.Empty;
                if (!Nullable.Equals(old, value))
                    ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<object>(old, value));
            }
        }

        protected abstract string Format(T held);

        protected abstract bool TryParse(string text, out T parsed);

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (TryParse(Text, out var parsed) && !Nullable.Equals(parsed, value))
                Value = parsed;
        }
    }
}
