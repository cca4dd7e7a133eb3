/*
 * Settings page for connection parts: how part sub-assemblies are created, the part preview colour
 * and its transparency. Values are copied from Settings in the constructor and back in
 * SaveSettings. The sub-assembly choice is stored as the combo box index, so the order of the
 * box's items must match the ConnectionSubAssemblies values. Between load and save, the colour
 * lives only as the picker button's background brush, converted between System.Drawing and WPF
 * colours by the two helpers. CheckSettings accepts every state.
 */
using Zenledex.Alu;
using Zenledex.Types.Settings;

using System;
using Color = System.Drawing.Color;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Zenledex.AluFrame.SettingsGui
{
    /// <summary>
    /// Interaction logic for ConnectionSettingsPage.xaml
    /// </summary>
    public partial class ConnectionSettingsPage : SettingsWindowPage
    {
        private readonly Settings settings;

        public ConnectionSettingsPage(Settings settings, SettingsWindow window) :
            base("ConnectionSettings", Strings.Connections, window)
        {
            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));

            InitializeComponent();
            ConnectionSubAssembliesLabel.Text = Strings.ConnectionPartSubAssemblies;
            ConnectionSubAssembliesNever.Content = Strings.Never;
            ConnectionSubAssembliesAlways.Content = Strings.Always;
            ConnectionSubAssembliesMultipleParts.Content = Strings.ForMultipleParts;
            PartPreviewColorLabel.Text = Strings.PartPreviewColor;
            PartPreviewColor.Content = Strings.PickCommand;
            PartPreviewTransparencyLabel.Text = Strings.PartPreviewTransparency;

            // The enum's numeric value is used as the item index; for example, a value of 1
            // selects the second item.
            ConnectionSubAssembliesBox.SelectedIndex = (int)settings.ConnectionSubAssemblies;
            PartPreviewColor.Background = GetColorBrush(settings.PartPreviewColor);
            // Transparency is a double in settings and a decimal in the control, converted in each
            // direction.
            PartPreviewTransparency.Value = (decimal)settings.PartPreviewTransparency;
        }

        /// <summary>
        /// All four ARGB channels are copied, so alpha survives the round trip through GetColor.
        /// </summary>
        private SolidColorBrush GetColorBrush(Color drawingColor)
        {
            return new SolidColorBrush(
                System.Windows.Media.Color.FromArgb(drawingColor.A, drawingColor.R, drawingColor.G, drawingColor.B));
        }

        private Color GetColor(SolidColorBrush colorBrush)
        {
            return Color.FromArgb(colorBrush.Color.A, colorBrush.Color.R, colorBrush.Color.G, colorBrush.Color.B);
        }

        public override InvalidSettingMessage? CheckSettings()
        {
            return null;
        }

        public override void SaveSettings()
        {
            settings.ConnectionSubAssemblies = (ConnectionSubAssemblies)ConnectionSubAssembliesBox.SelectedIndex;
            // The cast expects Background to still hold the SolidColorBrush set by GetColorBrush.
            settings.PartPreviewColor = GetColor((SolidColorBrush)PartPreviewColor.Background!);
            settings.PartPreviewTransparency = (double)PartPreviewTransparency.Value!.Value;
        }

        private void ConnectionSubAssembliesBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RaiseSettingChanged();
        }

        private void PartPreviewColor_Click(object sender, RoutedEventArgs e)
        {
            var cd = new System.Windows.Forms.ColorDialog { AnyColor = true, SolidColorOnly = true };
            // Only an OK result replaces the brush and marks the page changed; cancelling keeps
            // the current colour.
            if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                PartPreviewColor.Background = GetColorBrush(cd.Color);
                RaiseSettingChanged();
            }
        }

        private void PartPreviewTransparency_ValueChanged(
            object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            RaiseSettingChanged();
        }
    }
}
