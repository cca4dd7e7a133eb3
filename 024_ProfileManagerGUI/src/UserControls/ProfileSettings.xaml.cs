/*
 * Holds the beam chosen in the profile dialog, shows its favorite checkbox, and animates the side
 * panel of beam user properties open and closed. SetBeam is the entry point: it stores the beam,
 * enables the control only for a non-null beam, and then forwards the beam to the user-properties
 * panel, the dialog and the profile selection. The checkbox handlers write the favorite flag
 * straight back through BeamController.
 */
using ProfileManager.Helper;
using ProfileManager.Models.Profile;
using ProfileManager.Service.Access.User;
using System.Windows;
using System.Windows.Media.Animation;

namespace ProfileManager.GUI.UserControls
{
    /// <summary>
    /// Interaktionslogik für ProfileSettings.xaml
    /// </summary>
    public partial class ProfileSettings : System.Windows.Controls.UserControl
    {
        private Beam beam;

        public Beam Beam
        {
            get
            {
                return beam;
            }
            set
            {
                beam = value;
            }
        }

        public ProfileSettings()
        {
            InitializeComponent();
            Init();
        }
        /// <summary>
        /// Beam is set before InitializeComponent, and Init runs afterwards because it touches the
        /// checkbox, which exists only once InitializeComponent has run.
        /// </summary>
        public ProfileSettings(Beam beam)
        {
            Beam = beam;
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Init runs first, so the checkbox shows the new beam before the rest of the dialog
        /// reacts. A null beam only disables this control; the user-properties panel and
        /// dialog.SelectedBeam are left unchanged.
        /// </summary>
        public void SetBeam(Beam beam)
        {
            Beam = beam;
            Init();
            if (Beam != null)
            {
                ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.BeamUserProperties.Beam = Beam;
                ProfileManagerDialog.dialog.SelectedBeam = Beam;
                Profile.Start.InvokeEvent();
                ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.UpdateAfterBeamSelection();
            }
        }


        /// <summary>
        /// A disabled WPF control also disables its children, so the favorite checkbox cannot be
        /// toggled while Beam is null. The handlers below dereference Beam without a check and rely
        /// on this.
        /// </summary>
        private void Init()
        {
            if (Beam != null)
            {
                IsEnabled = true;
                IsBeamFavorite.IsChecked = Beam.IsFavorite;
            }
            else
            {
                IsEnabled = false;
            }
        }

        private void IsBeamFavorite_Checked(object sender, RoutedEventArgs e)
        {
            Beam.IsFavorite = true;
            BeamController.SetIsFavorite(Beam);
        }

        private void IsBeamFavorite_Unchecked(object sender, RoutedEventArgs e)
        {
            Beam.IsFavorite = false;
            BeamController.SetIsFavorite(Beam);
        }

        /// <summary>
        /// Makes the panel visible at width 0, then widens the window by 300 and the panel from 0
        /// to 300 in one 200 ms storyboard, so both grow together. For example, a window 900 wide
        /// ends at 1200.
        /// </summary>
        private void ShowBeamProperties(object sender, RoutedEventArgs e)
        {
            ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.BeamUserProperties.Visibility = Visibility.Visible;
            ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.BeamUserProperties.Width = 0;

            ProfileManagerDialog.dialog.Refresh();


            DoubleAnimation adjustDialogWidth = new DoubleAnimation();
            adjustDialogWidth.Duration = new Duration(new System.TimeSpan(0, 0, 0, 0, 200));
            adjustDialogWidth.From = ProfileManagerDialog.Window.Width;
            adjustDialogWidth.To = ProfileManagerDialog.Window.Width + 300;

            DoubleAnimation adjustUserControlWidth = new DoubleAnimation();
            adjustUserControlWidth.Duration = new Duration(new System.TimeSpan(0, 0, 0, 0, 200));
            adjustUserControlWidth.From = 0;
            adjustUserControlWidth.To = 300;

            Storyboard.SetTarget(adjustUserControlWidth, ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.BeamUserProperties);
            Storyboard.SetTargetProperty(adjustUserControlWidth, new PropertyPath(FrameworkElement.WidthProperty));

            Storyboard.SetTarget(adjustDialogWidth, ProfileManagerDialog.Window);
            Storyboard.SetTargetProperty(adjustDialogWidth, new PropertyPath(FrameworkElement.WidthProperty));

            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(adjustDialogWidth);
            storyboard.Children.Add(adjustUserControlWidth);

            // Begins with the window as the containing object, so the window and the panel animate
            // in the same storyboard.
            storyboard.Begin(ProfileManagerDialog.Window);
        }

        /// <summary>
        /// Reverse of ShowBeamProperties: shrinks the window by 300 and the panel from 300 to 0
        /// over 200 ms, leaving the panel Visible at zero width. Each call subtracts 300 from the
        /// current window width, whether or not the panel was shown before.
        /// </summary>
        private void HideBeamProperties(object sender, RoutedEventArgs e)
        {
            DoubleAnimation adjustDialogWidth = new DoubleAnimation();
            adjustDialogWidth.Duration = new Duration(new System.TimeSpan(0, 0, 0, 0, 200));
            adjustDialogWidth.From = ProfileManagerDialog.Window.Width;
            adjustDialogWidth.To = ProfileManagerDialog.Window.Width - 300;

            DoubleAnimation adjustUserControlWidth = new DoubleAnimation();
            adjustUserControlWidth.Duration = new Duration(new System.TimeSpan(0, 0, 0, 0, 200));
            adjustUserControlWidth.From = 300;
            adjustUserControlWidth.To = 0;

            Storyboard.SetTarget(adjustDialogWidth, ProfileManagerDialog.Window);
            Storyboard.SetTargetProperty(adjustDialogWidth, new PropertyPath(FrameworkElement.WidthProperty));

            Storyboard.SetTarget(adjustUserControlWidth, ProfileManagerDialog.dialog.ProfilePage.ProfileSelection.BeamUserProperties);
            Storyboard.SetTargetProperty(adjustUserControlWidth, new PropertyPath(FrameworkElement.WidthProperty));

            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(adjustDialogWidth);
            storyboard.Children.Add(adjustUserControlWidth);



            storyboard.Begin(ProfileManagerDialog.Window);
        }
    }
}
