using ProfileManager.GUI.Helper;
using ProfileManager.GUI.Images.SVG;
using ProfileManager.GUI.UserControls.PopUp;
using ProfileManager.Service.Access.Facade.User;
using SharpVectors.Converters;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ProfileManager.GUI.Facade.UserControls
{
    /// <summary>
    /// Interaction logic for SelectedItemDisplay.xaml
    /// </summary>
    public partial class SelectedItemDisplay : UserControl
    {
        #region Private members

        // Shows the picture as PopUp at mouseover from the current Element in the select
        private ToolTip CanvasToolTip;

        // Flag to indicate that we are loaded
        private bool isLoaded;
        #endregion
        public SelectedItemDisplay()
        {
            InitializeComponent();
            Loaded += SelectedItemDisplay_Loaded;
        }

        #region Events

        /// <summary>
        /// Actions after loading
        /// </summary>
        private void SelectedItemDisplay_Loaded(object sender, RoutedEventArgs e)
        {
            isLoaded = true;
            // Subscribes only once loaded; the handler also checks isLoaded, so selections raised
            // before loading are ignored.
            FacadeFilter.ElementSelected += OnFacadeElementSelected;
        }

        /// <summary>
        /// Handles an element selected event from other controls
        /// </summary>
        private void OnFacadeElementSelected()
        {
            if (isLoaded)
            {
                // A missing element, an empty path or the "-" placeholder all fall back to the
                // question-mark image.
                if (FacadeFilter.SelectedFacadeElement != null && !string.IsNullOrEmpty(FacadeFilter.SelectedFacadeElement.FacadeIdentifier.ImagePath))
                {
                    if (FacadeFilter.SelectedFacadeElement.FacadeIdentifier.ImagePath != "-")
                    {
                        // The stream source is reset before the new Uri is set so the previous
                        // image is not shown in place of the new one.
                        Canvas.StreamSource = null; // Delete old image if a neu one will be loaded
                        Canvas.Source = new Uri(FacadeFilter.SelectedFacadeElement.FacadeIdentifier.ImagePath);
                        // A fresh Inspector is built for each selection, so the popup always shows
                        // the currently selected facade.
                        CanvasToolTip = new ToolTip() { Content = new Inspector(FacadeFilter.SelectedFacadeElement, ProfileManager.GUI.Properties.Resources.Facade_FacadeDimensions) };

                        // These handlers are attached again on every selection, so after several
                        // selections each mouse event runs them more than once.
                        Canvas.MouseEnter += Canvas_MouseEnter;
                        Canvas.MouseLeave += Canvas_MouseLeave;
                    }
                    else ClearCanvas();
                }
                else ClearCanvas();

                // The favourite toggle follows the selected element even when no image is
                // available.
                if (FacadeFilter.SelectedFacadeElement != null)
                    IsFavoriteCheckBox.IsChecked = FacadeFilter.SelectedFacadeElement.IsFavorite;
            }
        }
        #endregion

        #region Private members

        /// <summary>
        /// Clears all stuff that is displayed for the image
        /// </summary>
        private void ClearCanvas()
        {
            Canvas.Source = TempSvgImages.QuestionMark;
            // With no tooltip, the mouse handlers do nothing, so no popup opens over the
            // placeholder image.
            CanvasToolTip = null;
        }

        /// <summary>
        /// Closes the displayed image at mousemove if existing
        /// </summary>
        private void Canvas_MouseLeave(object sender, MouseEventArgs e)
        {
            if (CanvasToolTip != null)
            {
                // The wheel handler is attached only while the popup is open, so scrolling over
                // the canvas zooms only when the popup is visible.
                Canvas.MouseWheel -= CanvasToolTip_MouseWheel;
                CanvasToolTip.IsOpen = false;
            }
        }

        /// <summary>
        /// Shows or creates an Image for a MouseEnter Event
        /// </summary>
        private void Canvas_MouseEnter(object sender, MouseEventArgs e)
        {
            if (CanvasToolTip != null)
            {
                CanvasToolTip.IsOpen = true;
                Canvas.MouseWheel += CanvasToolTip_MouseWheel;
            }
        }

        /// <summary>
        /// Defines the scroll behavior for the picture window
        /// </summary>
        private void CanvasToolTip_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (CanvasToolTip != null && CanvasToolTip.Content is Inspector content)
            {
                // One wheel notch (Delta 120) grows the popup by 12 units, and -120 shrinks it by
                // 12.
                var height = content.ActualHeight + e.Delta / 10;
                var width = content.ActualWidth + e.Delta / 10;

                // Both sides stop at 100 so the popup cannot shrink to nothing.
                if (height <= 100)
                    height = 100;
                if (width <= 100)
                    width = 100;

                content.Height = height;
                content.Width = width;
            }
        }
        #endregion

        #region Favorite Events 

        private void IsFavoriteCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Every change of the toggle is saved at once through PutFacade, including a change
            // caused by OnFacadeElementSelected.
            FacadeFilter.SelectedFacadeElement.IsFavorite = IsFavoriteCheckBox.IsChecked.Value;
            FacadeController.PutFacade(FacadeFilter.SelectedFacadeElement);
        }

        private void IsFavoriteCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            FacadeFilter.SelectedFacadeElement.IsFavorite = IsFavoriteCheckBox.IsChecked.Value;
            FacadeController.PutFacade(FacadeFilter.SelectedFacadeElement);
        }
        #endregion
    }
}
