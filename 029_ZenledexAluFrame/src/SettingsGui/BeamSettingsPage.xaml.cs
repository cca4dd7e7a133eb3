/*
 * Settings page for beam preview options. The constructor copies values from the shared Settings
 * into the controls. Each control's change handler calls RaiseSettingChanged, and SaveSettings
 * writes the control values back. Colours are converted component by component between
 * System.Drawing colours and WPF brushes. Transparencies move between double in Settings and
 * decimal in the controls.
 */
using Zenledex.Alu;
using Zenledex.Types.Settings;
using System;
using System.Windows;

namespace Zenledex.AluFrame.SettingsGui
{
	public partial class BeamSettingsPage : SettingsWindowPage
	{
		/// <summary>
		/// Shared with the other pages; this page writes to it only in SaveSettings.
		/// </summary>
		private readonly Settings settings;

		public BeamSettingsPage(Settings settings, SettingsWindow window) : base("BeamSettings", Strings.Profiles, window)
		{
			this.settings			= settings ?? throw new ArgumentNullException(nameof(settings));
			InitializeComponent();
			VirtualBeamsLabel		.Text		= Strings.InsertVirtualProfileComponents;
			PreviewColorLabel		.Text		= Strings.ProfilePreviewColor;
			PreviewTransparencyLabel.Text		= Strings.ProfilePreviewTransparency;
			PreviewColor			.Content	= Strings.PickCommand;
			AxisColorLabel			.Text		= Strings.AxisColor;
			AxisTransparencyLabel	.Text		= Strings.AxisTransparency;
			AxisColor				.Content	= Strings.PickCommand;
			CutPreviewTransparencyLabel.Text	= Strings.CutPreviewTransparency;


			// Runs after InitializeComponent, so the named controls exist before they are filled.
			VirtualBeams		.IsChecked	= settings.InsertVirtualBeams;
			PreviewColor		.Background	= GetColorBrush(settings.BeamPreviewColor);
			PreviewTransparency	.Value		= (decimal)settings.BeamPreviewTransparency;
			AxisColor			.Background	= GetColorBrush(settings.AxisPreviewColor);
			AxisTransparency	.Value		= (decimal)settings.AxisPreviewTransparency;
			CutPreviewTransparency.Value	= (decimal)settings.CutPreviewTransparency;
		}


		/// <summary>
		/// Copies alpha, red, green and blue one to one; for example, A=255, R=200, G=0, B=0 gives
		/// a brush with exactly those bytes.
		/// </summary>
		private System.Windows.Media.SolidColorBrush GetColorBrush(System.Drawing.Color drawingColor)
		{
			return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(drawingColor.A, drawingColor.R, drawingColor.G, drawingColor.B));
		}

		/// <summary>
		/// Inverse of GetColorBrush, reading the four channels of the brush's colour.
		/// </summary>
		private System.Drawing.Color GetColor(System.Windows.Media.SolidColorBrush colorBrush)
		{
			return System.Drawing.Color.FromArgb(colorBrush.Color.A,colorBrush.Color.R, colorBrush.Color.G, colorBrush.Color.B);
		}

		private void VirtualBeams_Checked(object sender, RoutedEventArgs e) => base.RaiseSettingChanged();

		private void PreviewColor_Click(object sender, RoutedEventArgs e)
		{
			// SolidColorOnly limits the dialog to solid colours. The brush changes and the change
			// is raised only on OK; cancelling leaves both untouched.
			var dialog = new System.Windows.Forms.ColorDialog() { AnyColor = true, SolidColorOnly = true };
			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.PreviewColor.Background = this.GetColorBrush(dialog.Color);
				base.RaiseSettingChanged();
			}
		}

		private void PreviewTransparency_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e) => base.RaiseSettingChanged();

		private void AxisColor_Click(object sender, RoutedEventArgs e)
		{
			// Same flow as the preview colour picker, applied to the axis colour button.
			var dialog = new System.Windows.Forms.ColorDialog() { AnyColor = true, SolidColorOnly = true };
			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.AxisColor.Background = this.GetColorBrush(dialog.Color);
				base.RaiseSettingChanged();
			}
		}

		private void AxisTransparency_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e) => base.RaiseSettingChanged();

		/// <summary>
		/// IsChecked.Value and Value.Value throw if the control holds null. GetColor needs each
		/// Background to be a SolidColorBrush, which the constructor and the colour handlers always
		/// assign. The decimal values are cast back to double.
		/// </summary>
		public override void SaveSettings()
		{
			this.settings.InsertVirtualBeams		= this.VirtualBeams.IsChecked.Value;
			this.settings.BeamPreviewColor			= this.GetColor(this.PreviewColor.Background as System.Windows.Media.SolidColorBrush);
			this.settings.BeamPreviewTransparency	= (double)this.PreviewTransparency.Value.Value;
			this.settings.AxisPreviewColor			= this.GetColor(this.AxisColor.Background as System.Windows.Media.SolidColorBrush);
			this.settings.AxisPreviewTransparency	= (double)this.AxisTransparency.Value.Value;
			this.settings.CutPreviewTransparency	= (double)this.CutPreviewTransparency.Value.Value;
		}

		/// <summary>
		/// No validation for this page; null means every value is accepted.
		/// </summary>
		public override InvalidSettingMessage CheckSettings() { return null; }

		private void CutPreviewTransparency_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e) => base.RaiseSettingChanged();
	}
}
