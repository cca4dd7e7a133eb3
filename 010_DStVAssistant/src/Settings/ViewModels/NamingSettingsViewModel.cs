/*
 * Loads the stored naming token list into a NamingTargetViewModel. On save, it writes the edited
 * list back to NamingSettings and persists it.
 */
namespace DStVAssistant.Settings.ViewModels
{
    public class NamingSettingsViewModel : ISubMenuViewModel
    {
        public NamingTargetViewModel TargetViewModel
        {
            get;
            set;
        }

        public NamingSettingsViewModel()
        {
            TargetViewModel = new NamingTargetViewModel();
            TargetViewModel.SetNamingTokens(NamingSettings.NamingSettingsItems);
        }

        public void SaveToDatabase()
        {
            var tokenTargets = TargetViewModel.GetSettingsItems();
            // An empty token list is never saved, so the stored items and the database stay as
            // they were.
            if (tokenTargets.Count > 0)
            {
                NamingSettings.NamingSettingsItems = tokenTargets;
                NamingSettings.Instance.SaveToDatabase();
            }
        }
    }
}
