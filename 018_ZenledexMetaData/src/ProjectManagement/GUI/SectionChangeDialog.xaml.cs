/*
 * Copies a dictionary into editable grid rows, applies the caller's limits on editing keys and on
 * adding or deleting rows, and closes with true on OK; the rows are copies, so the dictionary
 * itself is not changed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Zenledex.MetaData.ProjectManagement.GUI
{
    /// <summary>
    /// Edits the entries of a data section in a grid; the caller reads the edited rows from <see cref="Data"/>.
    /// </summary>
    public partial class SectionChangeDialog : Window
    {
        public ObservableCollection<GridEntry> Data { get; }

        public SectionChangeDialog(Dictionary<string, string> data, bool keysEditable, bool canAddRows, bool canDeleteRows)
        {
            Data = new ObservableCollection<GridEntry>((data ?? new Dictionary<string, string>()).Select(pair => new GridEntry { Key = pair.Key, Value = pair.Value }));
            DataContext = this;
            InitializeComponent();
            KeyColumn.IsReadOnly = !keysEditable;
            SectionDataGrid.CanUserAddRows = canAddRows;
            SectionDataGrid.CanUserDeleteRows = canDeleteRows;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Commits a cell still being edited, so its value reaches Data before the dialog
            // closes.
            SectionDataGrid.CommitEdit();
            DialogResult = true;
            Close();
        }
    }
}
