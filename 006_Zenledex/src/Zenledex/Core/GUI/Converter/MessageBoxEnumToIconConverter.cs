/*
 * Value converter that turns a message box icon enum into a new MemoryStream over an embedded
 * image resource, so a binding can show the matching icon.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;

using System.Windows.Data;

namespace Zenledex.Core.GUI.Converter
{
    public class MessageBoxEnumToIconConverter : IValueConverter
    {        
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Warning, Information and Question each pick their own image. Any other enum value,
            // null or non-enum input skips the switch.
            if (value is WpfControl.MessageBox.MessageBoxIcon messageBoxIcon) {
                switch (messageBoxIcon) {
                    case WpfControl.MessageBox.MessageBoxIcon.Warning:
                        return new MemoryStream(WpfControl.MessageBoxResources.alert_outline);
                    case WpfControl.MessageBox.MessageBoxIcon.Information:
                        return new MemoryStream(WpfControl.MessageBoxResources.information_outline);
                    case WpfControl.MessageBox.MessageBoxIcon.Question:
                        return new MemoryStream(WpfControl.MessageBoxResources.help_circle_outline);
                }
            }
            // The close-octagon image is the fallback, so every input yields a stream, and each
            // call creates a new one.
            return new MemoryStream(WpfControl.MessageBoxResources.close_octagon);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the input as given, with no mapping from a stream back to the enum.
            return value;
        }
    }
}
