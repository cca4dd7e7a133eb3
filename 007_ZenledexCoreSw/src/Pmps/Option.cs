/*
 * Wraps a page option button. The constructor records whether the option starts a group. The
 * checked state can be read and written, and COM failures surface as CadInteropException.
 */
using System;
using Zenledex.Core.Exceptions;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw.Pmps
{
    /// <summary>
    /// Represents a property manager page option.
    /// </summary>
    public class Option : Control
    {
        internal PropertyManagerPageOption ApiOption { get; }

        internal Option(PropertyManagerPageOption apiOption, int id, bool firstInGroup) : base(apiOption, id)
        {
            ApiOption = apiOption ?? throw new ArgumentNullException(nameof(apiOption));
            // firstInGroup true gives the FirstInGroup style. false gives style 0, which carries
            // no group-start flag.
            var style = firstInGroup ? swPropMgrPageOptionStyle_e.swPropMgrPageOptionStyle_FirstInGroup : 0;
            try
            {
                // The style is written once here, so group membership is fixed when the option is
                // created.
                apiOption.Style = (int)style;
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /// <summary>
        /// Gets whether this option has been selected.
        /// </summary>
        public bool GetChecked()
        {
            try
            {
                // This reads the live state from the page, not a cached value.
                return ApiOption.Checked;
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /// <summary>
        /// Sets whether this option has been selected.
        /// </summary>
        public void SetChecked(bool Checked)
        {
            try
            {
                ApiOption.Checked = Checked;
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }
    }
}
