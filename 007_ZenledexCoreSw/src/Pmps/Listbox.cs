using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using Zenledex.Core.Exceptions;
using Zenledex.Core.Sw.Internal;
using Zenledex.Errors;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw.Pmps;

/// <summary>
/// Implements a listbox on a Property Manager Page (PMP). A listbox is a special control with a scrolling window of
/// string items.
/// </summary>
public class Listbox : Control {
    #region Private Constants

    /// <summary>
    /// This is the height in the API's units, applied by the constructor before SetHeight is
    /// called.
    /// </summary>
    private const short DefaultHeight = 56;
    #endregion

    private readonly bool multiSelect;

    #region Properties

    /// <summary>
    /// Gets the encapsulated SolidWorks API object.
    /// </summary>
    internal PropertyManagerPageListbox ApiListbox { get; }

    /// <summary>
    /// Gets the number of items.
    /// </summary>
    public int Count { get; private set; }

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the Listbox class.
    /// </summary>
    internal Listbox(PropertyManagerPageListbox apiListbox, int id, bool multiSelect)
        : base((PropertyManagerPageControl)apiListbox, id) {
        ApiListbox = apiListbox ?? throw new ArgumentNullException(nameof(apiListbox));
        this.multiSelect = multiSelect;

        // With style 0 only one item can be selected, and SetSelectedItems enforces the same rule.
        swPropMgrPageListBoxStyle_e style = 0;

        if (multiSelect) {
            style |= swPropMgrPageListBoxStyle_e.swPropMgrPageListBoxStyle_MultipleItemSelect;
        }

        try {
            apiListbox.Style = (int)style;
            apiListbox.Height = DefaultHeight;
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Sets the visible height of the listbox.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the Cad engine failed.</exception>
    public void SetHeight(short height) {
        if (height < 1) {
            throw new ArgumentOutOfRangeException(nameof(height));
        }

        try {
            ApiListbox.Height = height;
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    /// <summary>
    /// Sets the items of the listbox.
    /// </summary>
    /// 
    /// <exception cref="ArgumentNullException"><paramref name="items"/> is <c>null</c>.</exception>
    /// <exception cref="ArgumentException">One of the items is <c>null</c>.</exception>
    /// <exception cref="CadInteropException">The call to the geometry engine failed.</exception>
    public void SetItems(IList<string> items) {
        if (items == null) {
            throw new ArgumentNullException("items");
        }

        // Null items are rejected before Clear runs, so invalid input leaves the current items
        // untouched.
        if (items.Any(s => s == null)) {
            throw new ArgumentException("One of the items is NULL.");
        }

        try {
            ApiListbox.Clear();

            // AddItems is skipped for an empty list; the box stays cleared and Count becomes 0.
            if (items.Count != 0) {
                ApiListbox.AddItems(items.ToArray());
            }

            // Count is only updated after the API calls succeed. SetSelectedItems iterates over
            // Count, so it must match the API list.
            Count = items.Count;
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    /// <summary>
    /// Clears the listbox of all items.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    public void Clear() {
        try {
            ApiListbox.Clear();
            Count = 0;
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    /// <summary>
    /// Gets the selected items of the listbox.
    /// </summary>
    /// <returns>Returns a hash set containing the indices of the selected items.</returns>
    /// 
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    public HashSet<int> GetSelectedItems() {
        try {
            // A null result from the API is treated as no selection.
            short[] selectedItems = ApiListbox.GetSelectedItems() ?? Array.Empty<short>();
            return selectedItems.Select(i => (int)i).ToHashSet();
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    /// <summary>
    /// Sets the selected items of the listbox.
    /// </summary>
    /// <param name="selectedItems">A list containing the indices of the selected items.</param>
    /// 
    /// <exception cref="ArgumentNullException"><paramref name="selectedItems"/> is <c>null</c>.</exception>
    /// <exception cref="ArgumentException">An item index is outside the range of the items of the listbox.</exception>
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    public void SetSelectedItems(ISet<int> selectedItems) {
        if (selectedItems == null) {
            throw new ArgumentNullException(nameof(selectedItems));
        }

        // A single-select listbox accepts zero or one index. An empty set clears the selection.
        if (!multiSelect && selectedItems.Count > 1) {
            throw new ArgumentException("The listbox does not allow selecting multiple items.", nameof(selectedItems));
        }

        try {
            // Every item from 0 to Count - 1 is written, so items missing from the set are
            // deselected. Indices outside that range are ignored rather than rejected.
            for (int i = 0; i != Count; ++i) {
                bool selected = selectedItems.Contains(i);

                // A false return from the API becomes a CadCallException. Items before the failing
                // index have already been changed.
                if (!ApiListbox.SetSelectedItem((short)i, selected)) {
                    throw new CadCallException(
                        Internal.Functions.GetFullMemberName(ApiListbox, nameof(ApiListbox.SetSelectedItem)));
                }
            }
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    #endregion
}
