/*
 * Turns weld warp database rows into list items for display. WeldWarpListViewItem copies one
 * entry's fields, and WeldWarpListViewModel holds an observable collection of them. The collection
 * is loaded on construction and refreshed by ReReadDatabase.
 */
using DStVAssistant.WeldWarp.Database;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace DStVAssistant.WeldWarp.GUI.ViewModels
{
    public class WeldWarpListViewItem
    {
        public string Index { get; set; }
        public double WeldWarpFactor { get; set; }
        public string Description { get; set; }
        public string ProfileCategory { get; set; }
        /// <summary>
        /// Copies the values once, so edits to the item are not written back to the entry or the
        /// database.
        /// </summary>
        public WeldWarpListViewItem(WeldWarpDatabaseEntry dbEntry)
        {
            Index = dbEntry.ID;
            WeldWarpFactor = dbEntry.Factor;
            Description = dbEntry.Description;
            ProfileCategory = dbEntry.Category;
        }
    };
    public class WeldWarpListViewModel
    {
        public ObservableCollection<WeldWarpListViewItem> WeldWarpEntries { get; set; }
        /// <summary>
        /// Raises no change notification; the view reads it on demand through GetChosenFactor.
        /// </summary>
        public WeldWarpListViewItem CurrentSelection {  get; set; }
        public WeldWarpListViewModel()
        {
            WeldWarpEntries = new ObservableCollection<WeldWarpListViewItem>(
                WeldWarpDatabase.GetAllEntries().Select(
                    (entry => new WeldWarpListViewItem(entry))));
        }
        internal void ReReadDatabase()
        {
            // Clears and refills the same collection instead of replacing it, so anything bound to
            // it, including a grouped view over it, stays attached.
            WeldWarpEntries.Clear();
            foreach (var entry in WeldWarpDatabase.GetAllEntries().Select(
                (entry => new WeldWarpListViewItem(entry))))
            {
                WeldWarpEntries.Add(entry);
            }
        }
    }
}
