/*
 * Settings page for the upward direction and an optional forced interface language, loaded from
 * Settings in the constructor and written back in SaveSettings. The upward direction is stored as
 * the combo box index. The language box is enabled only while its toggle is checked. CheckSettings
 * never reports an error.
 */
using Zenledex.Alu;
using Zenledex.Types.Settings;

using System;
using System.Windows;
using System.Windows.Controls;

namespace Zenledex.AluFrame.SettingsGui
{
    /// <summary>
    /// Interaction logic for GeneralSettingsPage.xaml
    /// </summary>
    public partial class GeneralSettingsPage : SettingsWindowPage
    {
        private readonly Settings settings;

        public GeneralSettingsPage(Settings settings, SettingsWindow window) :
            base("GeneralSettings", Strings.General, window)
        {
            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));

            InitializeComponent();
            UpDirLabel.Text = Strings.UpwardDirection;
            LanguageLabel.Text = Strings.ForceLanguage;
            UpDirBox.SelectedIndex = (int)this.settings.UpDir;
            LanguageToggle.IsChecked = this.settings.UseLanguage;
            LanguageBox.IsEnabled = this.settings.UseLanguage;

            // A language other than English or German selects neither item.
            switch (this.settings.Language)
            {
                case Alu.Language.English:
                    EnglishItem.IsSelected = true;
                    break;

                case Alu.Language.German:
                    GermanItem.IsSelected = true;
                    break;
            }
        }

        public override void SaveSettings()
        {
            settings.UpDir = (UpDir)UpDirBox.SelectedIndex;
            settings.UseLanguage = LanguageToggle.IsChecked!.Value;
            // Any selection other than the German item, including no selection, saves English; the
            // language is saved even when the toggle is off.
            if (GermanItem.IsSelected)
                settings.Language = Alu.Language.German;
            else
                settings.Language = Alu.Language.English;
        }

        private void UpDirBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RaiseSettingChanged();
        }

        public override InvalidSettingMessage? CheckSettings()
        {
            return null;
        }

        private void LanguageToggle_Checked(object sender, RoutedEventArgs e)
        {
            RaiseSettingChanged();
            // Follows the sender's state, so the same handler serves both checking and unchecking.
            if (sender is CheckBox checkbox)
                LanguageBox.IsEnabled = checkbox.IsChecked!.Value;
        }

        private void Language_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RaiseSettingChanged();
        }
    }
}
