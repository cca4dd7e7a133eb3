/*
 * Adds a text box to a page group, checks that it was created, and then applies the read-only and
 * multiline style flags that CreateTextOptions packs into one int. Text, height and style pass
 * straight through to the native control.
 */
using System;
using System.Globalization;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
    public class TextBox : Control
    {
        internal readonly PropertyManagerPageTextbox textbox;

        protected override PropertyManagerPageControl GetControl() => (PropertyManagerPageControl)textbox;

        internal TextBox(PropertyManagerPageGroup group, int id, string caption, string hint, Align align, bool smallGapAbove, int options) : base(id)
        {
            if (group == null)
                throw new ArgumentNullException(nameof(@group));

            // The caption and hint are passed separately, one as the label and one as the tooltip.
            textbox = (PropertyManagerPageTextbox)group.AddControl2(
                id,
                (short)swPropertyManagerPageControlType_e.swControlType_Textbox,
                caption,
                (short)align,
                CreateDefaultOptions(smallGapAbove),
                hint);
            // A null result is reported with the id, caption, alignment and hint, formatted in the
            // invariant culture.
            if (textbox == null)
                throw new Exception(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Could not create PMP textbox.\n\tid = {0}\n\tcaption = {1}\n\talign = {2}\n\thint = {3}",
                        id,
                        caption,
                        align,
                        hint));
            // The style is applied only after the null check because it needs the created control.
            textbox.Style = options;
        }

        /// <summary>
        /// The flags are combined with a bitwise OR: (true, true) gives ReadOnly | Multiline, and
        /// (false, false) gives 0, an editable single-line box.
        /// </summary>
        public static int CreateTextOptions(bool isReadonly, bool multiLine)
            => (isReadonly ? (int)swPropMgrPageTextBoxStyle_e.swTextBoxStyle_ReadOnly : 0)
               | (multiLine ? (int)swPropMgrPageTextBoxStyle_e.swTextBoxStyle_Multiline : 0);

        public string Text { get => textbox.Text; set => textbox.Text = value; }

        /// <summary>
        /// The height setter narrows the value to short.
        /// </summary>
        public int Height { get => textbox.Height; set => textbox.Height = (short)value; }
        public swPropMgrPageTextBoxStyle_e Style { get => (swPropMgrPageTextBoxStyle_e)textbox.Style; set => textbox.Style = (int)value; }

    }
}
