/*
 * WPF helpers for dialogs. Converts the Windows error and warning system icons into WPF image
 * sources, and makes a WPF window owned by the SolidWorks main frame so it stays above it.
 */
using SolidWorks.Interop.sldworks;
using System;
using System.Windows;
using System.Windows.Interop;

namespace Zenledex.Core.ErrorHandling
{
    public static class WPFHelper
    {
        /// <summary>
        /// Builds a new bitmap source on each call from the system icon's handle. Int32Rect.Empty
        /// takes the whole icon.
        /// </summary>
        public static System.Windows.Media.ImageSource WindowsErrorIconSource()
        {
            System.Drawing.Icon systemIcon = System.Drawing.SystemIcons.Error;
            return Imaging.CreateBitmapSourceFromHIcon(systemIcon.Handle, Int32Rect.Empty,
                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// Property alias: each read creates a new image.
        /// </summary>
        public static System.Windows.Media.ImageSource Warnning => WindowsWarningIconSource();

        public static System.Windows.Media.ImageSource WindowsWarningIconSource()
        {
            System.Drawing.Icon systemIcon = System.Drawing.SystemIcons.Warning;
            return Imaging.CreateBitmapSourceFromHIcon(systemIcon.Handle, Int32Rect.Empty,
                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// Extension method. Chooses the handle getter by process bitness: 64-bit processes use
        /// GetHWndx64's long, 32-bit ones use GetHWnd's int, and both are cast to IntPtr as the
        /// window owner.
        /// </summary>
        public static void SetSolidworksAsOwner(this Window window)
        {
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(window);
            Frame frame = Solidworks.SwApp.Frame();
            if (Environment.Is64BitProcess)
            {
                long handleId = frame.GetHWndx64();
                windowInteropHelper.Owner = (IntPtr)handleId;
            }
            else
            {
                int handleId = frame.GetHWnd();
                windowInteropHelper.Owner = (IntPtr)handleId;
            }
        }
    }
}
