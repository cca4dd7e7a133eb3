/*
 * Embeds a native window in a PropertyManagerPage group as a window-from-handle control. The
 * handle is passed to SolidWorks through the setter that matches the bitness of the process.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class WindowFromHandle : Control
    {
        internal readonly PropertyManagerPageWindowFromHandle window;

        internal WindowFromHandle(PropertyManagerPageGroup group, int id, string caption, string hint, 
            Align align, bool smallGapAbove) : base(id)
        {
            // Unlike Selectionbox, a separate hint is passed as the tooltip, and a null result is
            // not checked.
            window = (PropertyManagerPageWindowFromHandle) group.AddControl2(id,
                (short) swPropertyManagerPageControlType_e.swControlType_WindowFromHandle, caption, (short) align,
                CreateDefaultOptions(smallGapAbove), hint);
        }

        protected override PropertyManagerPageControl GetControl() => (PropertyManagerPageControl)window;
        
        public int Height
        {
            get => window.Height;
            set => window.Height = value;
        }
        
        /// <summary>
        /// Returns the result from SolidWorks. A 64-bit process passes the full handle value, and a
        /// 32-bit process passes it as an int.
        /// </summary>
        public bool SetHandle(IntPtr handle)
        {
            if (Environment.Is64BitProcess)
            {
                return window.SetWindowHandlex64(handle.ToInt64());
            }
            else
            {
                return window.SetWindowHandle(handle.ToInt32());
            }
        }
    }
}
