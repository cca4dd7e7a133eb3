/*
 * Shows and edits a set of string key/value pairs for data binding, with its own instance as the
 * data context. The data can be replaced whole through SetData or grown one entry at a time
 * through AddDataEntry. The context-menu handlers open owned dialogs and only touch the data when
 * the dialog is confirmed.
 */
using Zenledex.Core.ErrorHandling;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Zenledex.MetaData.ProjectManagement.GUI
{
    /// <summary>
    /// Interaction logic for AdditionalDataViewer.xaml
    /// </summary>
    public partial class AdditionalDataViewer : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The bound collection; a plain dictionary raises no collection-change events, so in-place
        /// edits also need a grid refresh.
        /// </summary>
        public Dictionary<string, string> Data { get; set; }

        /// <summary>
        /// Swaps in a new dictionary reference and announces it, so bindings re-read the whole
        /// collection.
        /// </summary>
        public void SetData(Dictionary<string, string> newData)
        {
            Data = newData;
            OnPropertyChanged("Data");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Null key or value becomes an empty string; an existing key is overwritten, so keys stay
        /// unique.
        /// </summary>
        public void AddDataEntry(string key, string value)
        {
            if (key == null) key = "";
            if (value == null) value = "";
            Data[key] = value;
            OnPropertyChanged("Data");
        }

        public AdditionalDataViewer()
        {
            // Created before InitializeComponent so bindings never see a null Data.
            Data = new Dictionary<string, string>();
            this.DataContext = this;
            InitializeComponent();
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private void AddEntryMenuItem_Click(object sender, RoutedEventArgs e)
        {
            AddEntryDialog ChooseAddEntryDialog = new AddEntryDialog();

            WPFHelper.SetSolidworksAsOwner(ChooseAddEntryDialog);

            if (ChooseAddEntryDialog.ShowDialog() == true)
            {
                AddDataEntry(ChooseAddEntryDialog.KeyInput, ChooseAddEntryDialog.ValueInput);
                // The dictionary was changed in place, so the grid is refreshed explicitly.
                CustomDataGrid.Items.Refresh();
            }
        }

        private void ChangeSectionMenuItem_Click(object sender, RoutedEventArgs e)
        {
            SectionChangeDialog sectionChangeDialog = new SectionChangeDialog(Data, true, false, false);

            WPFHelper.SetSolidworksAsOwner(sectionChangeDialog);

            if (sectionChangeDialog.ShowDialog() == true)
            {
                // Distinct keeps the first entry seen per key, so ToDictionary cannot hit a
                // duplicate key: (a,1),(a,2),(b,3) gives {a:1, b:3}.
                SetData(
                    sectionChangeDialog.Data.Distinct(new KeyComparer())
                    .ToDictionary(pair => pair.Key, pair => pair.Value));
            }
        }

        /// <summary>
        /// Treats two entries as equal when their keys match, ignoring values.
        /// </summary>
        private class KeyComparer : IEqualityComparer<GridEntry>
        {
            public bool Equals(GridEntry x, GridEntry y) => x.Key.Equals(y.Key);

            public int GetHashCode(GridEntry obj) => obj.Key.GetHashCode();
        }
    }
}
