/*
 * Wraps a page text box. The constructor combines the read-only and multi-line flags into one
 * style value and enlarges multi-line boxes. GetText and SetText read and write the contents, with
 * COM failures surfacing as CadInteropException.
 */
using System;
using Zenledex.Core.Exceptions;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw.Pmps
{
    /// <summary>
    /// Represents a property manager page text box.
    /// </summary>
    public class Textbox : Control
    {
        private const int MultiHeight = 56;

        internal PropertyManagerPageTextbox ApiTextbox { get; }

        internal Textbox(PropertyManagerPageTextbox apiTextbox, int id, bool readOnly, bool multiLine) : base(apiTextbox, id)
        {
            ApiTextbox = apiTextbox ?? throw new ArgumentNullException(nameof(apiTextbox));

            // The flags combine: read-only and multi-line together give NotEditable | Multiline,
            // and neither gives 0.
            swPropMgrPageTextBoxStyle_e style = readOnly ? swPropMgrPageTextBoxStyle_e.swPropMgrPageTextBoxStyle_NotEditable : 0;
            try
            {
                if (multiLine)
                {
                    style |= swPropMgrPageTextBoxStyle_e.swPropMgrPageTextBoxStyle_Multiline;
                    // Only multi-line boxes get the taller height; single-line boxes keep the
                    // default.
                    apiTextbox.Height = MultiHeight;
                }
                apiTextbox.Style = (int)style;
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /// <summary>
        /// Gets the current text contained within the text box.
        /// </summary>
        public string GetText()
        {
            try
            {
                // A null text from the API is returned as an empty string, so callers never
                // receive null.
                return ApiTextbox.Text ?? string.Empty;
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /// <summary>
        /// Sets the current text contained within the text box.
        /// </summary>
        public void SetText(string text)
        {
            // Null is rejected; an empty string is accepted and passed through.
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            try
            {
                ApiTextbox.Text = text;
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }
    }
}
