/*
 * A user control page that closes its host dialog from its cancel and select buttons and slides a
 * dimensions panel open or shut. ShowDimensions and HideDimensions animate the DimensionBorder
 * height between 0 and 94 over 150 milliseconds. When ProfileManagerDialog.Window exists, the
 * window height is animated by the same 94 in the same storyboard, so the window grows or shrinks
 * along with the panel. Without a window, only the border moves. The window change is relative to
 * its current height, so the window returns to its first size only if show and hide alternate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ProfileManager.GUI.Facade.UserControls {
    /// <summary>
    /// Interaction logic for FacadePage.xaml
    /// </summary>
    public partial class FacadePage : UserControl {
        public FacadePage() {
            InitializeComponent();
        }

        /// <summary>
        /// Exposes the FacadeSelection element declared in the XAML so outside code can reach it
        /// through the page.
        /// </summary>
        public FacadeSelection FacadeSelectionControll { get => FacadeSelection; }

        /// <summary>
        /// Both handlers only close the host window; the null-conditional call makes them do
        /// nothing when the page has no dialog window.
        /// </summary>
        private void OnCancelClick(Object sender, RoutedEventArgs e) => ProfileManagerDialog.Window?.Close();
        private void OnSelectClick(Object sender, RoutedEventArgs e) => ProfileManagerDialog.Window?.Close();
        
        #region Dimension show
        private void ShowDimensions(Object sender, RoutedEventArgs e) {
            if (ProfileManagerDialog.Window != null) {
                // From is read when the click happens, so the window grows by 94 from whatever
                // height it has then, for example 400 to 494.
                DoubleAnimation animParent = new DoubleAnimation {
                    Duration = new Duration(new TimeSpan(0, 0, 0, 0, 150)),
                    From = ProfileManagerDialog.Window.Height,
                    To = ProfileManagerDialog.Window.Height + 94
                };

                DoubleAnimation animation = new DoubleAnimation {
                    Duration = new Duration(new TimeSpan(0, 0, 0, 0, 150)),
                    From = 0,
                    To = 94
                };
                // SetTarget binds each animation to an object reference, so the storyboard needs
                // no names to find its targets.
                Storyboard.SetTarget(animation, DimensionBorder);
                Storyboard.SetTargetProperty(
                    animation,
                    new PropertyPath(HeightProperty));

                Storyboard.SetTarget(animParent, ProfileManagerDialog.Window);
                Storyboard.SetTargetProperty(
                    animParent,
                    new PropertyPath(HeightProperty));

                // Both animations are children of one storyboard, so they start together and run
                // for the same 150 ms, keeping the panel and window growth in step.
                Storyboard storyboard = new Storyboard {
                    Children = { animParent, animation }
                };

                // The storyboard is started on the window because the window is one of its
                // targets.
                storyboard.Begin(ProfileManagerDialog.Window);
            }
            else {
                // With no dialog window, only the panel is animated, and the storyboard is started
                // on this page instead.
                DoubleAnimation animation = new DoubleAnimation {
                    Duration = new Duration(new TimeSpan(0, 0, 0, 0, 150)),
                    From = 0,
                    To = 94
                };
                Storyboard.SetTarget(animation, DimensionBorder);
                Storyboard.SetTargetProperty(
                    animation,
                    new PropertyPath(HeightProperty));

                Storyboard storyboard = new Storyboard {
                    Children = { animation }
                };

                storyboard.Begin(this);
            } 
        }

        private void HideDimensions(Object sender, RoutedEventArgs e) {
            if (ProfileManagerDialog.Window != null) {
                // The mirror of the show step: a window at 494 shrinks to 400. Two hides in a row
                // would take another 94 off the window height.
                DoubleAnimation animParent = new DoubleAnimation {
                    Duration = new Duration(new TimeSpan(0, 0, 0, 0, 150)),
                    From = ProfileManagerDialog.Window.Height,
                    To = ProfileManagerDialog.Window.Height - 94
                };

                DoubleAnimation animation = new DoubleAnimation {
                    Duration = new Duration(new TimeSpan(0, 0, 0, 0, 150)),
                    From = 94,
                    To = 0
                };
                Storyboard.SetTarget(animation, DimensionBorder);
                Storyboard.SetTargetProperty(
                    animation,
                    new PropertyPath(HeightProperty));

                Storyboard.SetTarget(animParent, ProfileManagerDialog.Window);
                Storyboard.SetTargetProperty(
                    animParent,
                    new PropertyPath(HeightProperty));

                Storyboard storyboard = new Storyboard {
                    Children = { animParent, animation }
                };

                storyboard.Begin(ProfileManagerDialog.Window);
            } else {
                DoubleAnimation animation = new DoubleAnimation {
                    Duration = new Duration(new TimeSpan(0, 0, 0, 0, 150)),
                    From = 94,
                    To = 0
                };
                Storyboard.SetTarget(animation, DimensionBorder);
                Storyboard.SetTargetProperty(
                    animation,
                    new PropertyPath(HeightProperty));

                Storyboard storyboard = new Storyboard {
                    Children = { animation }
                };

                storyboard.Begin(this);
            }
        }
        #endregion
    }
}
