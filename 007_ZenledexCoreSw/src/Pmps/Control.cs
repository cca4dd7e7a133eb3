/*
 * Abstract base for the property-page control wrappers. It holds the generic COM control and the
 * id given for it, and offers the calls every control type shares: enable, visibility, a standard
 * icon and a bubble tooltip. Each call goes straight to COM and turns ExternalException into
 * CadInteropException. A false return from the API becomes CadCallException naming the member.
 */
using Zenledex.Core.Exceptions;
using Zenledex.Core.Sw.Internal;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Zenledex.Core.Sw.Pmps
{
    // Tutorial: http://help.solidworks.com/2016/english/api/sldworksapi/using_property_manager_pages_in_macros.htm

    public abstract class Control
    {
        internal PropertyManagerPageControl ApiPmpControl { get; }

        /// <summary>
        /// The creator supplies the id, and it is stored unchanged and never checked here.
        /// </summary>
        public int Id { get; }

        /****************************************************************************/

        protected Control(PropertyManagerPageControl apiPmpControl, int id)
        {
            ApiPmpControl = apiPmpControl ?? throw new ArgumentNullException(nameof(apiPmpControl));
            Id = id;
        }

        /****************************************************************************/

        public bool GetEnabled()
        {
            try
            {
                return ApiPmpControl.Enabled;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void SetEnabled(bool enabled)
        {
            try
            {
                ApiPmpControl.Enabled = enabled;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public bool GetVisible()
        {
            try
            {
                return ApiPmpControl.Visible;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void SetVisible(bool visible)
        {
            try
            {
                ApiPmpControl.Visible = visible;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /****************************************************************************/

        public void SetIcon(ControlIcon icon)
        {
            // Enum.IsDefined rejects ints cast to ControlIcon that match no member, and None is
            // refused as well.
            if (!Enum.IsDefined(typeof(ControlIcon), icon) || icon == ControlIcon.None)
                throw new ArgumentOutOfRangeException(nameof(icon));

            try
            {
                // The API signals failure by returning false, which is reported with the full
                // member name through CadCallException.
                if (!ApiPmpControl.SetStandardPictureLabel((int) icon))
                    throw new CadCallException(Functions.GetFullMemberName(ApiPmpControl, "SetStandardPictureLabel"));
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void ShowBubbleTooltip(string title, string text, FileInfo bitmap = null)
        {
            if (title == null)
                throw new ArgumentNullException(nameof(title));
            if (text == null)
                throw new ArgumentNullException(nameof(text));

            // The bitmap is optional. When one is given, it must exist and end in .bmp, compared
            // without regard to case, so photo.BMP passes and photo.png throws ArgumentException.
            if (bitmap != null)
            {
                if (!bitmap.Exists)
                    throw new FileNotFoundException("The bitmap file could not be found.", bitmap.FullName);
                if (!bitmap.Extension.Equals(".bmp", StringComparison.OrdinalIgnoreCase))
                    throw new ArgumentException("The given image file is not a bitmap.", nameof(bitmap));
            }

            try
            {
                // The full path is passed, or null when no bitmap was given.
                ApiPmpControl.ShowBubbleTooltip(title, text, bitmap?.FullName);
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }
    }
}
