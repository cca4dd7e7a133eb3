/*
 * Dialog for entering a to-do text and severity for one or more components. The constructors store
 * the initial text and component label, set the window itself as data context and, except the
 * parameterless one, load the three severity icons. GetCompLabelString builds such a label from
 * the selected components, and OK closes with DialogResult true.
 */
using Zenledex.Core.GUI.ToDoManager.Resources;
using Zenledex.Core.Wrapper;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Zenledex.Core.GUI.ToDoManager
{
    /// <summary>
    /// Interaction logic for ToDoContextWindow.xaml
    /// </summary>
    public partial class ToDoContextWindow : Window
    {
        public ToDoContextWindow()
        {
            DataContext = this;
            InitializeComponent();
        }
        
        public ToDoContextWindow(string TextBoxValue, string ComponentNameValue)
        {
            InputValue = TextBoxValue;
            ComponentName = ComponentNameValue;
            DataContext = this;
            InitializeComponent();
            LoadIcons();
        }

        public string InputValue { get; set; }
        public string ComponentName { get; set; }

        public ToDoContextWindow(string ComponentNameValue)
        {
            ComponentName = ComponentNameValue;
            DataContext = this;
            InitializeComponent();
            LoadIcons();
        }

        /// <summary>
        /// Any failure is swallowed: icons assigned before the failing one keep their image, and
        /// later ones stay unset.
        /// </summary>
        private void LoadIcons()
        {
            try
            {
                this.ToDoDropdownValueInformationImage.Source = new BitmapImage(new System.Uri(GetSeverityIconPath(ToDoItem.ToDoSeverity.Information)));
                this.ToDoDropdownValueWarningImage.Source = new BitmapImage(new System.Uri(GetSeverityIconPath(ToDoItem.ToDoSeverity.Warning)));
                this.ToDoDropdownValueErrorImage.Source = new BitmapImage(new System.Uri(GetSeverityIconPath(ToDoItem.ToDoSeverity.Error)));
            }
            catch (System.Exception)
            {
                // kein Icon
            }
        }

        /// <summary>
        /// Unknown severities fall back to the yellow icon, the same as Warning.
        /// </summary>
        private static string GetSeverityIconPath(ToDoItem.ToDoSeverity Serv)
        {
            switch (Serv)
            {
                case ToDoItem.ToDoSeverity.Information:
                    return Path.Combine(CommonGUIResources.IconPath,"light_green.png");
                case ToDoItem.ToDoSeverity.Warning:
                    return Path.Combine(CommonGUIResources.IconPath, "light_yellow.png");
                case ToDoItem.ToDoSeverity.Error:
                    return Path.Combine(CommonGUIResources.IconPath, "light_red.png");
                default:
                    return Path.Combine(CommonGUIResources.IconPath, "light_yellow.png");
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            InputTextBox.Focus();
        }

        public ToDoItem.ToDoSeverity InputSeverity { get; set; }


        /// <summary>
        /// Groups the selection by its shared parent, or else lists names. An empty list returns
        /// "", and a single component is always listed by name.
        /// </summary>
        public static string GetCompLabelString(List<Component> SelComps) {


            List<Component> Parents = SelComps.Select(c => c.GetParent()).ToList();
            // Checking for null first keeps p.ShortName below from dereferencing a missing parent.
            // For example, four components under one parent give "4", the resource text, a newline
            // and that parent's name.
            if (!Parents.Contains(null) && SelComps.Count > 1) {
                if (Parents.Select(p => p.ShortName).Distinct().Count() == 1)
                    return SelComps.Count.ToString() + ToDoRes.ComponentsNameLabelWCA + "\n" + SelComps.First().GetParent().ShortName;
            }

            string complist = "";
            // Each name ends with a newline. Five components give the first three names, then "+
            // 2" plus the addon text.
            if (SelComps.Count <= 3) {
                foreach (Component c in SelComps) {
                    complist = complist + c.ShortName + "\n";
                }
            } else {
                for (int i = 0; i < 3; i++) {
                    complist = complist + SelComps[i].ShortName + "\n";
                }
                complist = complist + "+ " + (SelComps.Count - 3).ToString() + ToDoRes.ComponentNamesLabelAddon;
            }
            return complist;
        }

}
}
