using MaterialDesignThemes.Wpf;
using ProfileManager.GUI.EdgeSheet.UserControls;
using ProfileManager.GUI.Facade.UserControls;
using ProfileManager.GUI.Preset.UserControls;
using ProfileManager.GUI.UserControls;
using ProfileManager.Models.EdgeSheet;
using ProfileManager.Models.Facade;
using ProfileManager.Models.Profile;
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI
{
    /// <summary>
    /// Hosts the page of one part of the profile manager (beams, facades, edge sheets, presets)
    /// inside the DialogHost "dialogHost" the pages show their questions in, and holds what was
    /// selected. The pages reach the open dialog and its window through the static members.
    /// </summary>
    public class ProfileManagerDialog : UserControl
    {
        public static Window Window { get; set; }
        public static ProfileManagerDialog dialog { get; set; }

        public ProfilePage ProfilePage { get; private set; }
        public FacadePage FacadePage { get; private set; }
        public EdgeSheetSelection EdgeSheetSelectionPage { get; private set; }

        public Beam SelectedBeam { get; set; }
        public FacadeElement SelectedFacade { get; set; }
        public EdgeSheetElement EdgeSheetElement { get; set; }

        public ProfileManagerDialog(GuiTitle title)
        {
            dialog = this;
            GeneralUiSettings.GuiTitle = title;
            Resources["MaterialDesignFlatButton"] = new Style(typeof(Button));
            UserControl page;
            switch (title)
            {
                case GuiTitle.Facade: page = FacadePage = new FacadePage(); break;
                case GuiTitle.EdgeSheet: page = EdgeSheetSelectionPage = new EdgeSheetSelection(); break;
                case GuiTitle.Preset: page = new EditSelection(); break;
                default: page = ProfilePage = new ProfilePage(); break;
            }
            Content = new DialogHost { Identifier = "dialogHost", Content = page };
        }

        public void Refresh() => UpdateLayout();

        /// <summary>
        /// Shows the dialog for the given part in its own window and returns when it is closed.
        /// </summary>
        public static bool? ShowWindow(GuiTitle title)
        {
            Window = new Window { Title = title.ToString(), SizeToContent = SizeToContent.WidthAndHeight, Content = new ProfileManagerDialog(title) };
            try
            {
                return Window.ShowDialog();
            }
            finally
            {
                Window = null;
                dialog = null;
            }
        }
    }
}
