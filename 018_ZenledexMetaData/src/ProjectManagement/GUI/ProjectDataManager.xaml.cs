/*
 * Edits project data for an assembly: an order number plus four key/value viewers for author,
 * customer, folders and custom data. Loading and saving both act only when the active document is
 * an assembly, and only after the user confirms an assembly in a dialog. Loading reads the stored
 * data of that assembly's attribute into the order number and viewers. Saving gathers the current
 * order number and each viewer's dictionary into one data object, then writes it through an
 * attribute and as metadata on the chosen assembly.
 */
using Zenledex.Core;
using Zenledex.MetaData.ProjectManagement.Data;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zenledex.MetaData.ProjectManagement.GUI
{
    /// <summary>
    /// Interaction logic for ProjectDataManager.xaml
    /// </summary>
    public partial class ProjectDataManager : UserControl, INotifyPropertyChanged
    {
        private string ordernumber;
        /// <summary>
        /// Raises a change notification on every set, so the bound text follows loads.
        /// </summary>
        public string OrderNumber
        {
            get { return ordernumber; }
            set
            {
                ordernumber = value;
                OnPropertyChanged("OrderNumber");
            }
        }

        public Resources resourceData { get; set; }

        public ProjectDataManager()
        {
            resourceData = new Resources();
            // Set before InitializeComponent so bindings built from the markup resolve against
            // this control.
            this.DataContext = this;
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Works out which text box the context menu was opened on and only acts on a text box.
        /// </summary>
        private void OrderNumberChange_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (((ContextMenu)(sender as MenuItem).Parent).PlacementTarget is TextBox itemAsTextBox)
            {
                ValueChangeDialog orderNumberChangeDialog = new ValueChangeDialog(itemAsTextBox.Text);

                Core.ErrorHandling.WPFHelper.SetSolidworksAsOwner(orderNumberChangeDialog);

                if (orderNumberChangeDialog.ShowDialog() == true)
                {
                    // The text box keeps its text when the dialog is cancelled.
                    itemAsTextBox.Text = orderNumberChangeDialog.InputValue;
                }
            }
        }

        private void LoadDataButton_Click(object sender, RoutedEventArgs e)
        {
            if (Solidworks.ActiveDoc != null && Solidworks.ActiveDoc.IsAssemblyDoc)
            {
                ChooseAssemblyDialog chooseAssemblyDialog = new ChooseAssemblyDialog();

                Core.ErrorHandling.WPFHelper.SetSolidworksAsOwner(chooseAssemblyDialog);

                if (chooseAssemblyDialog.ShowDialog() == true)
                {
                    // Only the storedData of this attribute is read; the passed-in PMData object
                    // is not used afterwards here.
                    PMAttribute AttributeData = new PMAttribute(chooseAssemblyDialog.ChosenAssembly, new PMData(), false);

                    // Each viewer gets its dictionary through SetData, which replaces its whole
                    // collection.
                    OrderNumber = AttributeData.storedData.OrderNumber;
                    AuthorPartyViewer.SetData(AttributeData.storedData.Author);
                    CustomerPartyViewer.SetData(AttributeData.storedData.Customer);
                    DefaultFoldersViewer.SetData(AttributeData.storedData.Folders);
                    CustomDataViewer.SetData(AttributeData.storedData.CustomData);
                }
            }
        }

        private void SaveDataButton_Click(object sender, RoutedEventArgs e)
        {
            if (Solidworks.ActiveDoc != null && Solidworks.ActiveDoc.IsAssemblyDoc)
            {
                ChooseAssemblyDialog chooseAssemblyDialog = new ChooseAssemblyDialog();

                Core.ErrorHandling.WPFHelper.SetSolidworksAsOwner(chooseAssemblyDialog);

                if (chooseAssemblyDialog.ShowDialog() == true)
                {
                    Core.Wrapper.AssemblyDoc document = chooseAssemblyDialog.ChosenAssembly;

                    // Holds references to the viewers' current dictionaries, with no copies made
                    // here.
                    PMData data = new PMData(OrderNumber,
                        AuthorPartyViewer.Data,
                        CustomerPartyViewer.Data,
                        DefaultFoldersViewer.Data,
                        CustomDataViewer.Data);

                    // The attribute object is not kept; the metadata write follows it on the same
                    // document.
                    new PMAttribute(document, data, true);
                    data.SaveAsMetadata(document);
                }
            }
        }

        private void PMTree_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}
