/*
 * Adds a text label to a page group and exposes its caption and a bold switch. Creation checks
 * both the group argument and the returned control, and a failed creation reports the id, caption
 * and alignment in the exception.
 */
using System;
using System.Globalization;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
    public class Label : Control
    {
        internal readonly PropertyManagerPageLabel label;

        internal Label(PropertyManagerPageGroup group, int id, string caption, Align align, bool smallGapAbove) : base(id)
        {
            if (group == null)
                throw new ArgumentNullException(nameof(@group));

            // Labels get an empty tooltip.
            label = (PropertyManagerPageLabel)group.AddControl2(
                id,
                (short)swPropertyManagerPageControlType_e.swControlType_Label,
                caption,
                (short)align,
                CreateDefaultOptions(smallGapAbove),
                string.Empty);

            // The message uses the invariant culture so numbers look the same in every locale.
            if (label == null)
                throw new Exception(
                    string.Format(
                        CultureInfo.InvariantCulture, 
                        "Could not create PMP label.\n\tid = {0}\n\tcaption = {1}\n\talign = {2}", 
                        id,
                        caption,
                        align));
        }
        public string Caption { get => label.Caption; set => label.Caption = value; }

        /// <summary>
        /// Bold applies to the character span from 0 to the current caption length, so it covers
        /// the whole caption as it is at that moment. Convert.ToInt16 throws an OverflowException
        /// for captions longer than 32767 characters.
        /// </summary>
        public bool Bold { get => label[0, Convert.ToInt16(label.Caption.Length)]; set => label[0, Convert.ToInt16(label.Caption.Length)] = value; }

        protected override PropertyManagerPageControl GetControl()
        {
            return (PropertyManagerPageControl)label;
        }
    }
}
