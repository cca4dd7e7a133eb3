/*
 * Shows an image of the beam currently selected in the dialog, with a hover tooltip listing its
 * dimensions. Update passes refresh requests on to ProfileSeriesSelection.
 * UpdateAfterBeamSelection either loads the image from the beam's ImagePath and builds a tooltip,
 * or falls back to a question-mark image. The mouse handlers open or close whichever tooltip is
 * current.
 */
using System;
using System.Windows.Controls;
using ProfileManager.GUI.Images.SVG;
using System.Windows.Input;
using ProfileManager.GUI.UserControls.PopUp;
using ProfileManager.Helper;

namespace ProfileManager.GUI.UserControls
{
    /// <summary>
    /// Interaction logic for ProfileSelection.xaml
    /// </summary>
    public partial class ProfileSelection : UserControl
    {
        /// <summary>
        /// Null whenever no valid image is shown; the mouse handlers test for this.
        /// </summary>
        private ToolTip CanvasToolTip;

        public ProfileSelection()
        {
            Log.Write("Create ProfileSelection.");
            Log.Write("Start Initialize Components for ProfileSelection.");
            InitializeComponent();
        }

        public void Update()
        {
            ProfileSeriesSelection.Update();
        }

        #region event handler

        public void UpdateAfterBeamSelection()
        {
            // A null beam, an empty path or the "-" path all lead to the question-mark image.
            var model = ProfileManagerDialog.dialog.SelectedBeam;

            if (model != null && !string.IsNullOrEmpty(model.BeamIdentifier.ImagePath))
            {
                if (model.BeamIdentifier.ImagePath != "-")
                {
                    // StreamSource is cleared so that the image comes from the new Source URI.
                    Canvas.StreamSource = null;
                    Canvas.Source = new Uri(ProfileManagerDialog.dialog.SelectedBeam.BeamIdentifier.ImagePath);

                    CanvasToolTip = new ToolTip()
                    {
                        Content = new Inspector(model, GUI.Properties.Resources.ProfileSelection_BeamDimension)
                    };

                    // The handlers read CanvasToolTip at hover time, so they always show the
                    // newest tooltip.
                    Canvas.MouseEnter += Canvas_MouseEnter;
                    Canvas.MouseLeave += Canvas_MouseLeave;
                }
                else
                {
                    ClearCanvas();
                }
            }
            else
            {
                ClearCanvas();
            }
        }

        #endregion

        /// <summary>
        /// The mouse handlers stay attached, but because the tooltip is null, hovering shows
        /// nothing.
        /// </summary>
        private void ClearCanvas()
        {
            Canvas.Source = TempSvgImages.QuestionMark;
            CanvasToolTip = null;

        }

        private void Canvas_MouseLeave(object sender, MouseEventArgs e)
        {
            if (CanvasToolTip != null)
                CanvasToolTip.IsOpen = false;

        }

        private void Canvas_MouseEnter(object sender, MouseEventArgs e)
        {
            if (CanvasToolTip != null)
                CanvasToolTip.IsOpen = true;
        }
    }
}
