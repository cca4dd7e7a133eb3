/*
 * Hosts the profile selection view, keeps it refreshed when the filter changes, and slides a
 * dimensions panel open or closed. It subscribes to the filter's BeamIdentifierFilter once the
 * filter control has loaded, and calls ProfileSelection.Update on every change unless
 * ProfileSeriesSelection.SuppressEvent is raised. The show and hide handlers animate
 * DimensionBorder by BottomExpandValue and also grow or shrink the dialog window when one exists,
 * so the rest of the layout keeps its size. Both selection handlers raise the same start event.
 */
using ProfileManager.GUI.UserControls.PopUp;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ProfileManager.GUI.UserControls
{
    /// <summary>
    /// Interaction logic for ProfilePage.xaml
    /// </summary>
    public partial class ProfilePage : UserControl
    {
        /// <summary>
        /// Height in WPF units added to or removed from both the dimensions border and the window.
        /// </summary>
        public const double BottomExpandValue = 100;

        public ProfilePage()
        {
            InitializeComponent();

            // Subscription waits for the filter control's Loaded event, the same point at which
            // the filter fills its own lists.
            ProfileSelection.FilterSelection.Loaded += FilterSelection_Loaded;
        }

        private void FilterSelection_Loaded(object sender, RoutedEventArgs e)
        {
            ProfileSelection.FilterSelection.BeamIdentifierFilter.PropertyChanged += BeamIdentifierFilter_PropertyChanged;
        }

        /// <summary>
        /// Reacts to any filter property, not only IsFavorite, so changing Norm or Type refreshes
        /// the profile list.
        /// </summary>
        private void BeamIdentifierFilter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!ProfileSeriesSelection.SuppressEvent)
            {
                ProfileSelection.Update();
            }
        }

        #region event handler

        /// <summary>
        /// Runs two 150 ms animations at the same time: for example, a window 500 high grows to 600
        /// while DimensionBorder grows from 0 to 100.
        /// </summary>
        private void ShowDimensions(object sender, RoutedEventArgs e)
        {
            if (ProfileManagerDialog.Window != null)
            {
                DoubleAnimation animation1 = new DoubleAnimation()
                {
                    Duration = new Duration(new System.TimeSpan(0, 0, 0, 0, 150)),
                    From = ProfileManagerDialog.Window.Height,
                    To = ProfileManagerDialog.Window.Height + BottomExpandValue,
                };

                DoubleAnimation animation2 = new DoubleAnimation()
                {
                    Duration = new Duration(new System.TimeSpan(0, 0, 0, 0, 150)),
                    From = 0,
                    To = BottomExpandValue,
                };

                Storyboard.SetTarget(animation2, DimensionBorder);
                Storyboard.SetTargetProperty(animation2, new PropertyPath(Border.HeightProperty));

                // The window is the target here because its height also has to change, or the
                // expanded border would take space from other content.
                Storyboard.SetTarget(animation1, ProfileManagerDialog.Window);
                Storyboard.SetTargetProperty(animation1, new PropertyPath(Window.HeightProperty));

                Storyboard storyboard = new Storyboard
                {
                    Children = { animation1, animation2 }
                };

                storyboard.Begin(ProfileManagerDialog.Window);
            }
            else
            {
                // Without a dialog window, only the border expands and the control's own height is
                // left to its layout.
                DoubleAnimation animation2 = new DoubleAnimation()
                {
                    Duration = new Duration(new System.TimeSpan(0, 0, 0, 0, 150)),
                    From = 0,
                    To = BottomExpandValue,
                };

                Storyboard.SetTarget(animation2, DimensionBorder);
                Storyboard.SetTargetProperty(animation2, new PropertyPath(Border.HeightProperty));

                Storyboard storyboard = new Storyboard
                {
                    Children = { animation2 }
                };

                storyboard.Begin(this);
            }


        }

        /// <summary>
        /// Reverses ShowDimensions: a window 600 high shrinks to 500 while the border goes from 100
        /// to 0. It assumes the panel is currently open; From is fixed at BottomExpandValue.
        /// </summary>
        private void HideDimensions(object sender, RoutedEventArgs e)
        {
            if (ProfileManagerDialog.Window != null)
            {
                DoubleAnimation animation1 = new DoubleAnimation()
                {
                    Duration = new Duration(new System.TimeSpan(0, 0, 0, 0, 150)),
                    From = ProfileManagerDialog.Window.Height,
                    To = ProfileManagerDialog.Window.Height - BottomExpandValue,
                };

                DoubleAnimation animation2 = new DoubleAnimation()
                {
                    Duration = new Duration(new System.TimeSpan(0, 0, 0, 0, 150)),
                    From = BottomExpandValue,
                    To = 0,
                };

                Storyboard.SetTarget(animation2, DimensionBorder);
                Storyboard.SetTargetProperty(animation2, new PropertyPath(Border.HeightProperty));

                Storyboard.SetTarget(animation1, ProfileManagerDialog.Window);
                Storyboard.SetTargetProperty(animation1, new PropertyPath(Window.HeightProperty));

                Storyboard storyboard = new Storyboard
                {
                    Children = { animation1, animation2 }
                };

                storyboard.Begin(ProfileManagerDialog.Window);
            }
            else
            {
                DoubleAnimation animation2 = new DoubleAnimation()
                {
                    Duration = new Duration(new System.TimeSpan(0, 0, 0, 0, 150)),
                    From = BottomExpandValue,
                    To = 0,
                };

                Storyboard.SetTarget(animation2, DimensionBorder);
                Storyboard.SetTargetProperty(animation2, new PropertyPath(Border.HeightProperty));

                Storyboard storyboard = new Storyboard
                {
                    Children = { animation2 }
                };

                storyboard.Begin(this);
            }
        }

        /// <summary>
        /// Both handlers raise the same start event.
        /// </summary>
        private void SelectBeam(object sender, RoutedEventArgs e)
        {
            Profile.Start.InvokeEvent();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Profile.Start.InvokeEvent();
        }

        #endregion
    }
}
