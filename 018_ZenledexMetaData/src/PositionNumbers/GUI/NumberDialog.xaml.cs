/*
 * Window that asks for a number, bound to its own inputValue, and closes with a result telling
 * whether one was entered.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zenledex.MetaData.PositionNumbers.GUI
{
    /// <summary>
    /// Interaction logic for NumberDialog.xaml
    /// </summary>
    public partial class NumberDialog : Window
    {
        public int? inputValue { get; set; }
        public NumberDialog()
        {
            this.DataContext = this;
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is true only when a value was entered. An empty input closes the window
            // with false.
            this.DialogResult = inputValue != null;
            this.Close();
        }
    }
}
