using Zenledex.Core.GUI;

namespace ProfileManager.GUI.Profile.ViewModels
{
    /// <summary>
    /// Class represents the view model of the CreateDataBase tool
    /// </summary>
    public class CreateDataBaseViewModel : ViewModelBase
    {
        #region private members

        /// <summary>
        /// Name of the settings stored in windows
        /// </summary>
        private const string Settingname = "Beam_Root_Directory";

        /// <summary>
        /// Storage of the given path
        /// </summary>
        private string path = Service.Access.SettingsController.GetSettingValue("Beam_Root_Directory").Result;

        #endregion

        #region public members

        /// <summary>
        /// BaseCommand which open a folder browse dialog
        /// </summary>
        public BaseCommand Browse { get; set; }

        /// <summary>
        /// BaseCommand starts the import of the beams of the given directory into the database
        /// </summary>
        public BaseCommand CreateDatabase { get; set; }

        /// <summary>
        /// Propterty to present and propagate the given path
        /// </summary>
        public string Path
        {
            // Starts with the value read from the "Beam_Root_Directory" setting when the view
            // model is constructed.
            get
            {
                return path;
            }
            set
            {
                path = value;
                OnPropertyChanged("Path");
            }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Initializer of the viewmodel
        /// </summary>
        public CreateDataBaseViewModel()
        {            
            Browse = new BaseCommand(OnBrowse);
            CreateDatabase = new BaseCommand(OnCreateDatabase);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Method open the folder dialog
        /// </summary>
        private void OnBrowse()
        {   

            FolderBrowserForWPF.Dialog dlg = new FolderBrowserForWPF.Dialog();
            dlg.Title = Properties.Resources.FacadeSettings_FolderBrowserTitle;
            // An empty or missing stored path starts the dialog at the drive root instead of an
            // empty location.
            dlg.FileName = string.IsNullOrEmpty(Path) ? "C:" : Path;

            if (dlg.ShowDialog() == true)
            {
                // The setter raises the change notification, so the view shows the chosen folder
                // before it is stored as a setting.
                Path = dlg.FileName;
                //store last selected path
                Service.Access.SettingsController.SetSettingValue(Settingname, Path);
            }
        }

        /// <summary>
        /// Method imports the beams of the given directory into the database
        /// </summary>
        private async void OnCreateDatabase()
        {
            // A path that is empty or no longer exists skips the import silently, with no message
            // to the user.
            if (!string.IsNullOrEmpty(Path) && System.IO.Directory.Exists(Path))
            {
                // The call is not awaited, so the method returns before the import finishes and
                // any failure is not seen here.
                Service.Access.User.ImportController.ReadBeamsFromDirectory(Path);
            }
        }

        #endregion
    }
}
