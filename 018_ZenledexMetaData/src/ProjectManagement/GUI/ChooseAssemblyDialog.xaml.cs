/*
 * Lists the active assembly followed by its sub-assembly components, binds their titles to a list
 * box and returns the picked document when OK is pressed with a selection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Zenledex.Core;
using Zenledex.Core.Wrapper;

namespace Zenledex.MetaData.ProjectManagement.GUI
{
    /// <summary>
    /// Lets the user choose the active assembly or one of its sub-assemblies.
    /// </summary>
    public partial class ChooseAssemblyDialog : Window
    {
        private readonly List<AssemblyDoc> assemblies;

        public List<string> Titles { get; }

        public AssemblyDoc ChosenAssembly { get; private set; }

        public ChooseAssemblyDialog()
        {
            AssemblyDoc active = Solidworks.ActiveDoc.ToAssemblyDoc();
            assemblies = new List<AssemblyDoc> { active };
            // Grouping by path keeps one entry per file, so an assembly inserted several times
            // appears once; each index in Titles matches the same index in assemblies.
            assemblies.AddRange(active.GetComponents(false).Where(comp => comp.IsAssembly)
                .GroupBy(comp => comp.GetPathName()).Select(group => group.First().GetModelDoc().ToAssemblyDoc()));
            Titles = assemblies.Select(assembly => ((ModelDoc)assembly).GetTitle()).ToList();
            DataContext = this;
            InitializeComponent();
            AssemblyListBox.SelectedIndex = 0;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Without a selection the dialog stays open and ChosenAssembly stays null.
            if (AssemblyListBox.SelectedIndex < 0)
                return;
            ChosenAssembly = assemblies[AssemblyListBox.SelectedIndex];
            DialogResult = true;
            Close();
        }
    }
}
