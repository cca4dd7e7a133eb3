/*
 * Wraps a property-page checkbox and reads or writes its checked state directly on the COM object,
 * turning any ExternalException into CadInteropException.
 */
using Zenledex.Core.Exceptions;
using SolidWorks.Interop.sldworks;
using System;
using System.Runtime.InteropServices;

namespace Zenledex.Core.Sw.Pmps
{
    // Tutorial: http://help.solidworks.com/2016/english/api/sldworksapi/using_property_manager_pages_in_macros.htm

    public class Checkbox : Control
    {
        /// <summary>
        /// Typed view of the same COM object that the base class stores as a generic control; the
        /// base handles enabled state, visibility and tooltips.
        /// </summary>
        internal PropertyManagerPageCheckbox ApiCheckbox { get; }

        /****************************************************************************/

        internal Checkbox(PropertyManagerPageCheckbox apiCheckbox, int id)
            : base((PropertyManagerPageControl) apiCheckbox, id)
        {
            ApiCheckbox = apiCheckbox ?? throw new ArgumentNullException(nameof(apiCheckbox));
        }

        /****************************************************************************/

        public bool GetChecked()
        {
            try
            {
                return ApiCheckbox.Checked;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /// <summary>
        /// Nothing is cached here, so GetChecked reads the page's current state on each call,
        /// including changes made by the user.
        /// </summary>
        public void SetChecked(bool Checked)
        {
            try
            {
                ApiCheckbox.Checked = Checked;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }
    }
}
