/*
 * Settings page that only displays add-in details taken from an AddinInfo. It has nothing
 * editable, so CheckSettings reports no problem and SaveSettings does nothing.
 */
using Zenledex.Alu;
using Zenledex.Types.Settings;
using System;
using System.Windows.Controls;

namespace Zenledex.AluFrame.SettingsGui
{
	public partial class AboutPage : SettingsWindowPage
	{
		public AboutPage(AddinInfo info, SettingsWindow window) : base("About", Strings.Info, window)
		{
			// Checked before InitializeComponent, so a null info fails before any controls are
			// built.
			if (info == null) throw new ArgumentNullException(nameof(info));
			InitializeComponent();

			this.ThirdPartyHeader.Text = Strings.ThirdPartyTech;
			this.AddinName.Text				= info.Name;
			this.AddinVersionName.Text		= info.VersionName;
			this.AddinVersionNo.Text		= info.VersionNo;
			this.AddinCopyright.Text		= info.Copyright;
			this.ThirdParty.Text			= info.ThirdPartyText;
		}


		public override InvalidSettingMessage	CheckSettings() { return null; }
		public override void					SaveSettings() { }
	}
}
