/*
 * Holds the ordered naming tokens a user builds. It converts between stored NamingSettingsItem
 * lists and bindable TargetNameTokenViewModel entries.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DStVAssistant.Settings.ViewModels
{
    public class NamingTargetViewModel
    {
        public ObservableCollection<TargetNameTokenViewModel> TokenTarget
        {
            get;
            set;
        }

        public NamingTargetViewModel()
        {
            TokenTarget = new ObservableCollection<TargetNameTokenViewModel>();
        }

        public void SetNamingTokens(List<NamingSettingsItem> namingSettingsItems)
        {
            // Clearing first makes this a full replace, so calling it twice does not duplicate
            // tokens. The order follows the input list.
            TokenTarget.Clear();
            foreach (NamingSettingsItem settingsItem in namingSettingsItems)
            {
                TokenTarget.Add(new TargetNameTokenViewModel(settingsItem));
            }
        }

        /// <summary>
        /// Order is kept, so the saved list matches the on-screen sequence.
        /// </summary>
        public List<NamingSettingsItem> GetSettingsItems()
        {
            return TokenTarget.Select(token => token.ToSettingsItem()).ToList();
        }
    }
}
