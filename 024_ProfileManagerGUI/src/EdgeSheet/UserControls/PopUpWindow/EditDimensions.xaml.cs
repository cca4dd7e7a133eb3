/*
 * Window for editing one edge sheet element's list of dimensions. The constructor routes the
 * passed element through the property setter, which rewraps its dimensions in an
 * ObservableCollection so that rows added by AddDimension show up in bound views. Okay saves the
 * element through EdgeSheetElementController and sets CloseOkay before closing, while Cancel only
 * closes. The window edits the passed instance itself, so the caller's object carries any
 * in-memory changes even after Cancel.
 */
using ProfileManager.Models.EdgeSheet;
using ProfileManager.Service.Access.EdgeSheet;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using ProfileManager.GUI;

namespace ProfileManager.GUI.EdgeSheet.UserControls.PopUpWindow
{
    /// <summary>
    /// Interaction logic for EditDimensions.xaml
    /// </summary>
    public partial class EditDimensions : Window, INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Starts false and becomes true only in Okay, so after the window closes the caller can
        /// tell a saved edit from a cancelled one.
        /// </summary>
        public bool CloseOkay = false;

        private EdgeSheetElement edgeSheetElement;
        public EdgeSheetElement EdgeSheetElement
        {
            // Never returns null, because a missing element is replaced by a default one on first
            // read.
            get
            {
                if(edgeSheetElement == null)
                    edgeSheetElement = InitEdgeSheetElement();                

                return edgeSheetElement;
            }
            set
            {
                edgeSheetElement = value;
                // The value and its EdgeSheetDimensions must not be null here; the new collection
                // is also assigned back onto the caller's element object.
                edgeSheetElement.EdgeSheetDimensions = new ObservableCollection<EdgeSheetDimension>(edgeSheetElement.EdgeSheetDimensions);
                
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("EdgeSheetElement"));
            }
        }
        
        public EditDimensions(EdgeSheetElement element)
        {
            InitializeComponent();
            EdgeSheetElement = element;
        }

        /// <summary>
        /// Sets the backing field itself and raises the change notice; the default element holds
        /// one dimension named "Dimension" of type x with value "0".
        /// </summary>
        private EdgeSheetElement InitEdgeSheetElement()
        {
            edgeSheetElement = new EdgeSheetElement
            {
                IsFavorite = false,
                Size = "",
                EdgeSheetIdentifier = new EdgeSheetIdentifier()
                {
                    ImagePath = "",
                    PartPath = "",
                    EdgeSheetType = EdgeSheetType.Undefined,
                    Series = ""
                },
                EdgeSheetDimensions = new ObservableCollection<EdgeSheetDimension>()
                {
                    new EdgeSheetDimension()
                    {
                        Dimension = new Dimension() { Name = "Dimension", Type = DimensionType_EdgeSheet.x },
                        Value = "0",
                    }
                }
            };

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("EdgeSheetElement"));

            return edgeSheetElement;
        }


        private void AddDimension(object sender, RoutedEventArgs e)
        {
            // ElementID ties the new row to the edited element; the row reaches bound views
            // through the ObservableCollection created in the setter.
            EdgeSheetElement.EdgeSheetDimensions.Add(new EdgeSheetDimension()
            {
                Value = "0",
                ElementID = EdgeSheetElement.ID,
                Dimension = new Dimension() { Name = "Dimension", Type = DimensionType_EdgeSheet.x }
            });

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("EdgeSheetDimensions"));
        }

        private void Cancel(object sender, RoutedEventArgs e) => this.Close();

        private void Okay(object sender, RoutedEventArgs e)
        {
            // Saving comes first, and CloseOkay is already true by the time Close runs.
            EdgeSheetElementController.UpdateEdgeSheetElement(EdgeSheetElement);
            CloseOkay = true;
            this.Close();
        }
    }
}
