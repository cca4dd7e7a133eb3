/*
 * Shows the selected edge sheet's image and favourite flag, taking the selection from a filter
 * held by the application's global dialog. Once loaded, the control listens to that filter. When
 * the selected element changes, the canvas loads the element's image path, builds a hover tooltip
 * with an inspector of the element, and syncs the favourite checkbox. Hovering opens the tooltip
 * and lets the mouse wheel resize the inspector, while IsFavorite changes on the element are
 * passed to the edge-sheet controller.
 */
using ProfileManager.GUI.Images.SVG;
using ProfileManager.GUI.UserControls.PopUp;
using ProfileManager.Models.EdgeSheet;
using ProfileManager.Service.Access.EdgeSheet;
using SharpVectors.Converters;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ProfileManager.GUI.EdgeSheet.UserControls
{
    /// <summary>
    /// Interaction logic for DisplayAndSettings.xaml
    /// </summary>
    public partial class DisplayAndSettings : UserControl
    {
        /// <summary>
        /// Looked up on every access rather than cached, so it returns null whenever the dialog or
        /// its selection page is not present.
        /// </summary>
        public EdgeSheetFilter Filter
        {
            get 
            {
                if (ProfileManagerDialog.dialog != null && ProfileManagerDialog.dialog.EdgeSheetSelectionPage != null)
                {
                    return ProfileManagerDialog.dialog.EdgeSheetSelectionPage.FilterConfig.EdgeSheetFilter;
                }

                return null;
            }
        }

        public DisplayAndSettings()
        {
            InitializeComponent();

            Loaded += DisplayAndSettings_Loaded;
        }

        /// <summary>
        /// Subscribes only if the filter exists when the control loads; otherwise this control
        /// never receives selection changes.
        /// </summary>
        private void DisplayAndSettings_Loaded(object sender, RoutedEventArgs e)
        {
            if (Filter != null)
            {
                Filter.PropertyChanged += Filter_PropertyChanged;
            }
        }

        private void Filter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Filter != null)
            {
                // Only a SelectedElement change rebuilds the image and tooltip; any other filter
                // property change falls through to ClearCanvas and shows the placeholder.
                if (e.PropertyName == nameof(Filter.SelectedElement))
                {
                    if (Filter.SelectedElement != null && !string.IsNullOrEmpty(Filter.SelectedElement.EdgeSheetIdentifier.ImagePath))
                    {
                        // Clears any stream source so that the image comes from the path Uri set
                        // next.
                        Canvas.StreamSource = null;
                        Canvas.Source = new Uri(Filter.SelectedElement.EdgeSheetIdentifier.ImagePath);

                        CanvasTooltip = new ToolTip()
                        {
                            Content = new Inspector((IInspectable)Filter.SelectedElement, Properties.Resources.Facade_FacadeDimensions)
                        };

                        // Removing before adding keeps exactly one of each handler attached,
                        // however often the selection changes.
                        Canvas.MouseEnter -= Canvas_MouseEnter;
                        Canvas.MouseLeave -= Canvas_MouseLeave;
                        Canvas.MouseEnter += Canvas_MouseEnter;
                        Canvas.MouseLeave += Canvas_MouseLeave;
                    }
                    else
                    {
                        ClearCanvas();
                    }

                    if (Filter.SelectedElement != null)
                    {
                        Filter.SelectedElement.PropertyChanged += SelectedElement_PropertyChanged;
                        IsFavoriteCheckBox.IsChecked = Filter.SelectedElement.IsFavorite;
                    }
                    else
                    {
                        IsFavoriteCheckBox.IsChecked = false;
                    }
                }
                else
                {
                    ClearCanvas();
                }
            }
        }

        private void SelectedElement_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Persists the change through the controller, passing the filter's current selection
            // rather than the sender.
            if (e.PropertyName == nameof(EdgeSheetElement.IsFavorite))
            {
                EdgeSheetElementController.UpdateEdgeSheetElement(Filter.SelectedElement);
            }
        }

        private void ClearCanvas()
        {
            // With the tooltip set to null, the mouse enter, leave and wheel handlers do nothing
            // until an element with an image is selected.
            Canvas.Source = TempSvgImages.QuestionMark;
            CanvasTooltip = null;
        }

        private void Canvas_MouseLeave(object sender, MouseEventArgs e)
        {
            if (CanvasTooltip != null)
            {
                Canvas.MouseWheel -= CanvasTooltip_MouseWheel;
                CanvasTooltip.IsOpen = false;
            }
        }

        private void Canvas_MouseEnter(object sender, MouseEventArgs e)
        {
            if (CanvasTooltip != null)
            {
                CanvasTooltip.IsOpen = true;

                // The wheel handler is attached only while the pointer is over the canvas, and it
                // is removed again on leave.
                Canvas.MouseWheel += CanvasTooltip_MouseWheel;
            }
        }

        private void CanvasTooltip_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (CanvasTooltip != null)
            {
                if (CanvasTooltip.Content is Inspector inspector)
                {
                    // Integer division means a wheel delta of 120 adds 12 to each side and -120
                    // removes 12; for example, height 105 minus 12 gives 93, which is then raised
                    // to the 100 minimum.
                    var height = inspector.ActualHeight + (e.Delta / 10);
                    var width = inspector.ActualWidth + (e.Delta / 10);

                    if (height <= 100)
                    {
                        height = 100;
                    }

                    if (width <= 100)
                    {
                        width = 100;
                    }

                    inspector.Height = height;
                    inspector.Width = width;
                }
            }
        }

        private void IsFavoriteCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (Filter.SelectedElement != null)
            {
                // Reads IsChecked.Value directly, so the checkbox state is assumed to be non-null
                // here.
                Filter.SelectedElement.IsFavorite = IsFavoriteCheckBox.IsChecked.Value;
            }
        }

        private void IsFavoriteCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Filter.SelectedElement != null)
            {
                Filter.SelectedElement.IsFavorite = IsFavoriteCheckBox.IsChecked.Value;
            }
        }

        private ToolTip CanvasTooltip;
    }
}
