/*
 * Chooses a toolbar icon from the current GeneralUiSettings.GuiTitle and ignores the bound value
 * entirely. The icon is decoded from embedded resource bytes into a BitmapFrame. Because the input
 * value is unused, the image changes only when the binding is evaluated again after GuiTitle has
 * changed.
 */
using ProfileManager.GUI.Properties;
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace ProfileManager.GUI.Helper.Converter
{
    class GuiTitleToGuiIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Every call creates a new stream and a new frame, so no image is shared between
            // conversions.
            switch (GeneralUiSettings.GuiTitle)
            {
                case GuiTitle.Facade:
                    return BitmapFrame.Create(new MemoryStream(Resources.RoofAndWall_32));
                    
                case GuiTitle.EdgeSheet:
                    return BitmapFrame.Create(new MemoryStream(Resources.Kantblech_32));

                case GuiTitle.Preset:
                    return BitmapFrame.Create(new MemoryStream(Resources.ContextEditFrameCorner_32));
                    
                // Profile shares the default branch, so any title value not listed here also gets
                // the beam icon.
                case GuiTitle.Profile:
                default:
                    return BitmapFrame.Create(new MemoryStream(Resources.Beam_32));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
