/*
 * Lets the user pick an assembly from the active document. When that document is an assembly, it
 * gathers the documents of its sub-assembly components, one per title, adds the top assembly, and
 * keys them all by title. The titles fill AssemblyList, and the top assembly's title is
 * preselected. ChosenAssembly looks up the combo box text in that map, so it is null for unknown
 * text or when the active document is not an assembly. OK closes with DialogResult true.
 */
using Zenledex.Core.Wrapper;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Zenledex.Core.GUI.ToDoManager
{
    /// <summary>
    /// Interaktionslogik für ChooseAssemDialog.xaml
    /// </summary>
    public partial class ChooseAssemDialog : Window
    {
        public AssemblyDoc ChosenAssembly
        {
            get { return assemblyByTitle.ContainsKey(AssemblyComboBox.Text) ? assemblyByTitle[AssemblyComboBox.Text] : null; }
        }
        public List<string> AssemblyList { get; set; }
        private readonly Dictionary<string, AssemblyDoc> assemblyByTitle;
        private readonly int defaultIndex = -1;
        public ChooseAssemDialog()
        {
            ModelDoc modelDoc = Solidworks.ActiveDoc;
            if (modelDoc.IsAssemblyDoc)
            {
                AssemblyDoc assembly = (AssemblyDoc)modelDoc;

                IEnumerable<ModelDoc> distinctSubAssembliesDocs = assembly.GetComponents(false)
                    .Where(comp => comp.IsAssembly)
                    .Select(comp => comp.GetModelDoc())
                    .Distinct(new TitleComparer());

                // Distinct with TitleComparer leaves only unique titles, so ToDictionary gets no
                // duplicate keys.
                assemblyByTitle = distinctSubAssembliesDocs.ToDictionary(doc => doc.GetTitle(), doc => doc.ToAssemblyDoc());
                // The indexer overwrites instead of throwing if a sub-assembly shares the top
                // assembly's title.
                assemblyByTitle[modelDoc.GetTitle()] = assembly;

                AssemblyList = assemblyByTitle.Keys.ToList();
                defaultIndex = AssemblyList.IndexOf(modelDoc.GetTitle());
            }
            else
            {
                assemblyByTitle = new Dictionary<string, AssemblyDoc>();
                AssemblyList = new List<string>();
            }
            InitializeComponent();
            DataContext = this;

            // Stays -1 when the active document is not an assembly, so nothing is selected.
            if (defaultIndex >= 0)
            {
                AssemblyComboBox.SelectedIndex = defaultIndex;
            }
        }

        private class TitleComparer : IEqualityComparer<ModelDoc>
        {
            /// <summary>
            /// string.Equals is ordinal and case-sensitive, so titles differing only in case count
            /// as distinct.
            /// </summary>
            public bool Equals(ModelDoc x, ModelDoc y) => x.GetTitle().Equals(y.GetTitle());

            public int GetHashCode(ModelDoc obj) => obj.GetTitle().GetHashCode();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
