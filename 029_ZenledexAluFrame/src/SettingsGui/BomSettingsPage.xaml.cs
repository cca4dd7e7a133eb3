/*
 * Settings page for bill-of-materials options. The constructor fills the controls from the shared
 * Settings object, every control edit calls RaiseSettingChanged, CheckSettings validates the
 * template folder path and SaveSettings writes the controls back. The folder text box and browse
 * button are enabled only while the toggle is checked, and the folder path is validated and stored
 * only in that state. The two position-number offsets are copied straight between the settings and
 * their numeric controls.
 */
using Zenledex.Alu;
using Zenledex.Types.Settings;

using System;
using System.Windows;
using System.Windows.Controls;

namespace Zenledex.AluFrame.SettingsGui
{
    /// <summary>
    /// Interaction logic for BomSettingsPage.xaml
    /// </summary>
    public partial class BomSettingsPage : SettingsWindowPage
    {
        private readonly Settings settings;

        public BomSettingsPage(Settings settings, SettingsWindow window) :
            base("BomSettings", Strings.BillOfMaterials, window)
        {
            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
            InitializeComponent();
            TemplateFolderLabel.Text = Strings.CustomTemplateFolder;
            TemplateFolderBrowse.Content = Strings.BrowseCommand;
            BeamNoOffsetLabel.Text = Strings.ProfilePosNoOffset;
            PartNoOffsetLabel.Text = Strings.PartPosNoOffset;

            // Sets the enabled state to match the toggle, so the page opens as the Checked handler
            // would leave it.
            if (this.settings.UseBomTemplateFolder)
            {
                TemplateFolderToggle.IsChecked = true;
                TemplateFolder.IsEnabled = true;
                TemplateFolderBrowse.IsEnabled = true;
            }
            else
            {
                TemplateFolderToggle.IsChecked = false;
                TemplateFolder.IsEnabled = false;
                TemplateFolderBrowse.IsEnabled = false;
            }

            // A missing folder shows as an empty box.
            TemplateFolder.Text = this.settings.BomTemplateFolder?.FullName ?? String.Empty;

            BeamNoOffset.Value = this.settings.BeamPosNoOffset;
            PartNoOffset.Value = this.settings.PartPosNoOffset;
        }

        private void TemplateFolderToggle_Checked(object sender, RoutedEventArgs e)
        {
            // Reads the toggle instead of assuming it is checked, so this one handler serves both
            // states.
            if (TemplateFolderToggle.IsChecked!.Value)
            {
                TemplateFolder.IsEnabled = true;
                TemplateFolderBrowse.IsEnabled = true;
            }
            else
            {
                TemplateFolder.IsEnabled = false;
                TemplateFolderBrowse.IsEnabled = false;
            }

            RaiseSettingChanged();
        }

        private void TemplateFolder_TextChanged(object sender, TextChangedEventArgs e)
        {
            RaiseSettingChanged();
        }

        private void BeamNoOffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            RaiseSettingChanged();
        }

        private void PartNoOffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            RaiseSettingChanged();
        }

        public override void SaveSettings()
        {
            if (TemplateFolderToggle.IsChecked!.Value)
            {
                // When the toggle is off, only the flag is cleared and the earlier folder stays in
                // settings.
                settings.UseBomTemplateFolder = true;
                // The text is expanded to an absolute path, with a relative path resolved against
                // the current working directory; GetFullPath throws on text it cannot parse, the
                // same call CheckSettings uses to report such text.
                settings.BomTemplateFolder = new System.IO.DirectoryInfo(
                    System.IO.Path.GetFullPath(TemplateFolder.Text));
            }
            else
                settings.UseBomTemplateFolder = false;

            // Value! expects the numeric controls to hold a value at save time.
            settings.BeamPosNoOffset = BeamNoOffset.Value!.Value;
            settings.PartPosNoOffset = PartNoOffset.Value!.Value;
        }

        public override InvalidSettingMessage? CheckSettings()
        {
            // The path matters only while the toggle is checked; an unchecked page is always
            // valid.
            if (TemplateFolderToggle.IsChecked!.Value)
            {
                try
                {
                    System.IO.Path.GetFullPath(TemplateFolder.Text);
                }
                catch (Exception ex)
                {
                    // The exception text becomes the page's error, tagged with this page's Id.
                    return new InvalidSettingMessage(Id, ex.Message);
                }
            }

            return null;
        }

        private void TemplateFolderBrowse_Click(object sender, RoutedEventArgs e)
        {
            // Starts at the current text, so an existing path opens preselected.
            var fd = new System.Windows.Forms.FolderBrowserDialog
            {
                RootFolder = Environment.SpecialFolder.Desktop,
                SelectedPath = TemplateFolder.Text
            };

            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                TemplateFolder.Text = fd.SelectedPath;
                RaiseSettingChanged();
            }
        }
    }
}
