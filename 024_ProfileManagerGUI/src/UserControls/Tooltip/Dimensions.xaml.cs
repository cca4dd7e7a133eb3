/*
 * Shows one inspectable object's dimensions in a grid whose columns are built at run time, one per
 * pair returned by GetDimensions. Setting Inspectable replaces the Inspectables collection with
 * that object, or leaves it empty for null, and then rebuilds the columns through Init. Init
 * returns without effect until InitializeComponent has created MyGrid.
 */
using ProfileManager.Helper;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;

namespace ProfileManager.GUI.UserControls.Tooltip
{
    /// <summary>
    /// Interaction logic for Dimensions.xaml
    /// </summary>
    public partial class Dimensions : UserControl
    {
        public List<KeyValuePair<string, string>> InspectableDimensions { get; set; } = new List<KeyValuePair<string, string>>();
        public ObservableCollection<IInspectable> Inspectables { get; set; } = new ObservableCollection<IInspectable>();

        IInspectable inspectable;
        string headerText = "";

        public string HeaderText
        {
            get
            {
                return headerText;
            }
            set
            {
                headerText = value;
            }
        }

        public IInspectable Inspectable
        {
            set
            {
                inspectable = value;
                Inspectables.Clear();
                if (inspectable != null)
                {
                    Inspectables.Add(inspectable);
                }
                Init();
            }
            get
            {
                return inspectable;
            }
        }

        /// <summary>
        /// Inspectable is assigned before InitializeComponent, so its setter's Init returns early
        /// on the null MyGrid, and the explicit Init call then builds the columns.
        /// </summary>
        public Dimensions(IInspectable beam, string headertext = "")
        {
            Inspectable = beam;
            InitializeComponent();
            Init();
            HeaderText = headertext;
        }

        public Dimensions()
        {
            InitializeComponent();
        }

        private void Init()
        {
            if (MyGrid == null)
            {
                return;
            }
            if (Inspectable != null)
            {
                InspectableDimensions.Clear();
                MyGrid.Columns.Clear();
                int index = 0;
                foreach (KeyValuePair<string, string> element in Inspectable.GetDimensions())
                {
                    InspectableDimensions.Add(element);
                    // Headers come from GetDimensions, while the value of column i is bound by
                    // position to the row item's Dimensions[i].Value. For example, the third pair
                    // gives the path "Dimensions[2].Value" under that pair's key.
                    MyGrid.Columns.Add(new DataGridTextColumn() { Header = element.Key, Binding = new Binding(string.Format("Dimensions[{0}].Value", index)) });
                    index++;
                }
            }
            else
            {
                InspectableDimensions.Clear();
                MyGrid.Columns.Clear();
            }
        }

    }
}
