/*
 * Wraps a property-page combobox as a read-only list of strings. Count mirrors how many items the
 * wrapper has put in. The selection methods check Count first and throw InvalidOperationException
 * when it is 0, instead of asking the COM control. SetItems replaces the whole list and selects
 * the first entry, and Clear empties it.
 */
using Zenledex.Core.Exceptions;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Zenledex.Core.Sw.Pmps
{
    // Tutorial: http://help.solidworks.com/2016/english/api/sldworksapi/using_property_manager_pages_in_macros.htm

    public class Combobox : Control
    {
        internal PropertyManagerPageCombobox ApiCombobox { get; }

        /****************************************************************************/

        public int Count { get; private set; }

        /****************************************************************************/

        internal Combobox(PropertyManagerPageCombobox apiCombobox, int id)
            : base((PropertyManagerPageControl) apiCombobox, id)
        {
            ApiCombobox = apiCombobox ?? throw new ArgumentNullException(nameof(apiCombobox));

            try
            {
                // The read-only edit style keeps the box's text from being typed into directly.
                apiCombobox.Style = (int) swPropMgrPageComboBoxStyle_e.swPropMgrPageComboBoxStyle_EditBoxReadOnly;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /****************************************************************************/

        public void Clear()
        {
            try
            {
                ApiCombobox.Clear();
                Count = 0;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void SetItems(IList<string> items)
        {
            if (items == null)
                throw new ArgumentNullException(nameof(items));
            // Checked before Clear, so a list with a null entry leaves the existing items
            // untouched.
            if (items.Any(s => s == null))
                throw new ArgumentException("One of the items is NULL.");

            try
            {
                ApiCombobox.Clear();

                // An empty list skips AddItems and the selection, which leaves the box cleared
                // with Count 0.
                if (items.Count != 0)
                {
                    ApiCombobox.AddItems(items.ToArray());
                    // Selecting index 0 gives GetSelectedItem an entry to return right after
                    // loading.
                    ApiCombobox.CurrentSelection = 0;
                }

                Count = items.Count;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public int GetCurrentSelection()
        {
            if (Count == 0)
                throw new InvalidOperationException("The combobox is empty.");

            try
            {
                return ApiCombobox.CurrentSelection;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void SetCurrentSelection(int index)
        {
            if (Count == 0)
                throw new InvalidOperationException("The combobox is empty.");
            // Bounds come from Count, so for three items only 0, 1 and 2 pass.
            if (index < 0 || index >= Count)
                throw new ArgumentOutOfRangeException(nameof(index));

            try
            {
                ApiCombobox.CurrentSelection = (short) index;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public string GetSelectedItem()
        {
            if (Count == 0)
                throw new InvalidOperationException("The combobox is empty.");

            try
            {
                // Reads the selected index, then fetches that entry through the COM indexer and
                // casts it to string.
                var index = ApiCombobox.CurrentSelection;
#pragma warning disable IDE1006 // Naming Styles
                return (string) ApiCombobox[index];
#pragma warning restore IDE1006 // Naming Styles
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }
    }
}
