/*
 * Takes a file path for an SVG image and exposes it as an absolute Uri for display. Setting
 * UriFileLocation checks that the file exists, then either builds the Uri or clears it. It raises
 * the change notification under the name SVGPath.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Zenledex.Core.GUI.WpfControl
{
    /// <summary>
    /// Interaktionslogik für SVGDisplay.xaml
    /// </summary>
    public partial class SVGDisplay : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Setting this directly raises no notification; only UriFileLocation's setter announces a
        /// new value.
        /// </summary>
        public Uri SVGPath
        {
            get
            {
                return svgpath;
            }
            set
            {
                svgpath = value;
            }
        }

        public string UriFileLocation
        {
            get
            {
                return uriFileLocation;
            }
            set
            {
                uriFileLocation = value;
                // A null, empty or missing path clears the Uri. Path.GetFullPath resolves a
                // relative path against the current working directory, so "icons\a.svg" run from
                // C:\app becomes a file Uri for C:\app\icons\a.svg.
                if (!string.IsNullOrEmpty(uriFileLocation) && File.Exists(uriFileLocation))
                {
                    svgpath = new Uri(Path.GetFullPath(uriFileLocation));
                }
                else
                {
                    svgpath = null;
                }
                // Only SVGPath is announced; listeners of UriFileLocation get no notification.
                OnPropertyChanged("SVGPath");
            }
        }

        private Uri svgpath;
        private string uriFileLocation;

        public SVGDisplay()
        {
            InitializeComponent();
        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyname));
            }
        }
    }
}
