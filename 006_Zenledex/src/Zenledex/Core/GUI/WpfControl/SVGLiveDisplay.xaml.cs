/*
 * Holds SVG markup as a string and announces each change through PropertyChanged so bound views
 * can redraw it.
 */
using System.Windows;
using System.Windows.Controls;


namespace Zenledex.Core.GUI.WpfControl
{
    /// <summary>
    /// Interaktionslogik für SVGLiveDisplay.xaml
    /// </summary>
    public partial class SVGLiveDisplay : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        private string svgContent;

        public SVGLiveDisplay()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the string as given, without parsing it; every assignment raises PropertyChanged,
        /// including a repeat of the same value or null.
        /// </summary>
        public string SVGContent
        {
            get
            {
                return svgContent;
            }
            set
            {
                svgContent = value;
                OnPropertyChanged("SVGContent");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Checks for subscribers first, so an event with no handlers is not invoked.
        /// </summary>
        private void OnPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyname));
            }
        }
    }
}
