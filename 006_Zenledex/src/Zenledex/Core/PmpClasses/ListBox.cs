/*
 * Wraps a page list box. The constructor creates it and applies a style, and the members pass
 * item, selection and height calls to the native control, converting between int and the short
 * values it uses. GetSelectedItems supplies the selected indexes, and SelectedItemStrings turns
 * them into item texts through Itemtext.
 */
using System.Collections.Generic;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
    public class ListBox : Control
    {
        internal readonly PropertyManagerPageListbox listbox;

        internal ListBox(
            PropertyManagerPageGroup group,
            int id,
            string hint,
            Align align,
            bool smallGapAbove,
            swPropMgrPageListBoxStyle_e style)
            : base(id)
        {
            // The hint is passed as both the caption and the tooltip.
            listbox = (PropertyManagerPageListbox)
                group.AddControl2(
                    id,
                    (short)swPropertyManagerPageControlType_e.swControlType_Listbox,
                    hint,
                    (short)align,
                    CreateDefaultOptions(smallGapAbove),
                    hint);
            // The style is set after creation because AddControl2 takes no style argument.
            listbox.Style = (int)style;
        }

        protected override PropertyManagerPageControl GetControl()
        {
            return (PropertyManagerPageControl)listbox;
        }

        /// <summary>
        /// The setter narrows the value to short, as the native control expects.
        /// </summary>
        public int CurrentSelection
        {
            get => listbox.CurrentSelection;
            set => listbox.CurrentSelection = (short)value;
        }

        public int Height
        {
            get => listbox.Height;
            set => listbox.Height = (short)value;
        }

        public int ItemCount => listbox.ItemCount;

        public string Itemtext(int index)
        {
            return listbox[(short)index];
        }

        public swPropMgrPageListBoxStyle_e Style
        {
            get => (swPropMgrPageListBoxStyle_e)listbox.Style;
            set => listbox.Style = (int)value;
        }

        public void AddItems(params string[] items)
        {
            listbox.AddItems(items);
        }

        public void Clear()
        {
            listbox.Clear();
        }

        /// <summary>
        /// A new list is built on every read by mapping each selected index to its text; with items
        /// 0 and 2 selected it returns those two texts in that order.
        /// </summary>
        public List<string> SelectedItemStrings => GetSelectedItemStrings();

        private List<string> GetSelectedItemStrings()
        {
            var items = new List<string>();
            var indexes = GetSelectedItems();
            foreach (var index in indexes)
            {
                items.Add(Itemtext(index));
            }
            return items;
        }

        public int DeleteItem(int index)
        {
            return listbox.DeleteItem((short)index);
        }

        public int[] GetSelectedItems()
        {
            // The native call returns an untyped object, and the as-cast yields null when that
            // object is not a short array.
            var indexes = listbox.GetSelectedItems() as short[];
            if(indexes != null)
            {
                var result = new int[indexes.Length];
                for(var i = 0; i < indexes.Length; i++)
                {
                    result[i] = indexes[i];
                }

                return result;
            }
            else
            {
                // In that case the current selection is returned as the only index, so this branch
                // always yields exactly one entry.
                return new int[] { this.CurrentSelection};
            }
        }

        public int GetSelectedItemCount()
        {
            // The count comes straight from the native control rather than from GetSelectedItems.
            return listbox.GetSelectedItemsCount();
        }

        /// <summary>
        /// Selects or deselects the item at index and returns the native success flag.
        /// </summary>
        public bool SetSelectionStatis(int index, bool selectionStatus)
        {
            return listbox.SetSelectedItem((short)index, selectionStatus);
        }
    }
}
