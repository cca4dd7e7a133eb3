/*
 * Wraps a SolidWorks PropertyManagerPage selection box that is created inside a group. The
 * constructor checks its arguments, creates the control, assigns its mark and sets single or
 * multiple selection. The other members read or change the underlying selection box, whose raw
 * object is also exposed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class Selectionbox : Control
    {
        internal readonly PropertyManagerPageSelectionbox selectionbox;

        /// <summary>
        /// Height applied only to boxes that allow more than one selection.
        /// </summary>
        private const int MultiSelectionHeight = 56;
        
        public PropertyManagerPageSelectionbox Raw => selectionbox;

        internal Selectionbox(PropertyManagerPageGroup group, int id, string caption, int mark, Align align,
            bool smallGapAbove, bool isSingleSelection) : base(id)
        {
            if (group == null)
            {
                throw new ArgumentNullException(nameof(group));
            }
            
            // The mark must be a single set bit. For 4, 4 & 3 = 0 and it is accepted. For 6, 6 & 5
            // = 4 and it is rejected. Zero and negative values fail the first test.
            if (mark < 1 || (mark & (mark - 1)) != 0)
            {
                throw new ArgumentException("Mark is invalid.", nameof(mark));
            }
            
            // The caption is passed as both the label and the tooltip text. The result of
            // AddControl2 is cast to the selection box type.
            selectionbox = (PropertyManagerPageSelectionbox) group.AddControl2(id,
                (short) swPropertyManagerPageControlType_e.swControlType_Selectionbox, caption, (short) align,
                CreateDefaultOptions(smallGapAbove), caption);

            // A null result means the control was not created; the message lists the id, caption
            // and alignment.
            if (selectionbox == null)
            {
                throw new Exception(
                    string.Format(CultureInfo.InvariantCulture,
                        "Selectionbox could not be created.\n\tid = {0}\n\tcaption = {1}\n\talign = {2}",
                        id, caption, align));
            }

            this.selectionbox.Mark = mark;

            // Runs after the control exists because it sets properties on it.
            SetSingleSelection(isSingleSelection);
        }

        protected override PropertyManagerPageControl GetControl() => (PropertyManagerPageControl)selectionbox;

        public short Height
        {
            get => selectionbox.Height;
            set => selectionbox.Height = value;
        }

        public int Mark => selectionbox.Mark;

        public bool SingleSelection => selectionbox.SingleEntityOnly;

        public int ItemCount => selectionbox.ItemCount;

        /// <summary>
        /// Wraps the single filter in a one-element int array before passing it to SolidWorks.
        /// </summary>
        public void SetSelectionFilter(swSelectType_e singleFilter)
        {
            var filter = new[] { (int)singleFilter };
            selectionbox.SetSelectionFilters(filter);
        }

        public void SetSelectionFilter(params swSelectType_e[] filters)
        {
            selectionbox.SetSelectionFilters(filters);
        }
        
        /// <summary>
        /// Converts each enum value to its int code before passing them as an array.
        /// </summary>
        public void SetSelectionFilter(System.Collections.Generic.IEnumerable<swSelectType_e> filters)
        {
            var filter = filters.Select(x => (int)x).ToArray();
            selectionbox.SetSelectionFilters(filter);
        }
        
        /// <summary>
        /// Throws when SolidWorks reports that the color could not be set.
        /// </summary>
        public void SetSelectionColor(SelectionColor color)
        {
            if (!selectionbox.SetSelectionColor(true, (int)color))
            {
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Could not set selection color to {0}", color));
            }
        }
        
        /// <summary>
        /// Reads the box's indexer at the given position in its item list.
        /// </summary>
        public int GetSelectionIndex(int itemListIndex)
        {
            return selectionbox[itemListIndex];
        }
        
        public void SetSelectionFocus()
        {
            selectionbox.SetSelectionFocus();
        }

        private void SetSingleSelection(bool isSingleSelection)
        {
            this.selectionbox.SingleEntityOnly = isSingleSelection;
            if (!isSingleSelection)
            {
                this.Height = Selectionbox.MultiSelectionHeight; //Only affects multi selections
            }
        }

        public bool AllowSelectInMultipleBoxes
        {
            get => this.selectionbox.AllowSelectInMultipleBoxes;
            set => this.selectionbox.AllowSelectInMultipleBoxes = value;
        }
    }
}
