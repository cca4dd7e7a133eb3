using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace Zenledex.MetaData.ProjectManagement.GUI
{
    /// <summary>
    /// Shows and edits the default folders (name to path) of a project.
    /// </summary>
    public partial class FolderDataViewer : UserControl
    {
        public ObservableCollection<GridEntry> Entries { get; } = new ObservableCollection<GridEntry>();

        /// <summary>
        /// The rows as folder name to path; of rows with the same name the first counts.
        /// </summary>
        public Dictionary<string, string> Data => Entries.Where(entry => !string.IsNullOrEmpty(entry.Key))
            .GroupBy(entry => entry.Key).ToDictionary(group => group.Key, group => group.First().Value);

        public FolderDataViewer()
        {
            DataContext = this;
            InitializeComponent();
        }

        public void SetData(Dictionary<string, string> folders)
        {
            Entries.Clear();
            foreach (var pair in folders ?? new Dictionary<string, string>())
                Entries.Add(new GridEntry { Key = pair.Key, Value = pair.Value });
        }
    }
}
