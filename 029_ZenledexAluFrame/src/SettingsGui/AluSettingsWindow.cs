/*
 * Builds a SettingsWindow that is centred on screen and holds six pages. Five of them share one
 * Settings object, and the sixth shows add-in details. Show opens the window non-modally and can
 * attach it to a native owner window.
 */
using Zenledex.Alu;
using Zenledex.Types.Settings;
using System;
using System.IO;
using System.Windows.Interop;

namespace Zenledex.AluFrame.SettingsGui
{
	public class AluSettingsWindow
	{
		private readonly SettingsWindow	Window;


		/// <summary>
		/// Only settings and addinInfo are checked here. iconFile goes straight to the window, and
		/// installFolder goes only to the network page.
		/// </summary>
		public AluSettingsWindow(Settings settings, FileInfo iconFile, AddinInfo addinInfo, DirectoryInfo installFolder)
		{
			if (settings == null) throw new ArgumentNullException(nameof(settings));
			if (addinInfo == null) throw new ArgumentNullException(nameof(addinInfo));

			this.Window				= new SettingsWindow(Strings.AluFrameSettings, iconFile);
			this.Window.AddPage(new GeneralSettingsPage(settings, Window));
			this.Window.AddPage(new BeamSettingsPage(settings, Window));
			this.Window.AddPage(new ConnectionSettingsPage(settings, Window));
			this.Window.AddPage(new BomSettingsPage(settings, Window));
			this.Window.AddPage(new NetworkSettingsPage(settings, Window, installFolder));
			this.Window.AddPage(new AboutPage(addinInfo, Window));

			Window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
		}


		/// <summary>
		/// The owner is set through WindowInteropHelper before Show, which ties the WPF window to a
		/// native window handle. With null, the window opens without an owner.
		/// </summary>
		public void Show(IntPtr? owner)
		{
			if (owner.HasValue)
			{
				var interopHelper = new WindowInteropHelper(this.Window);
				interopHelper.Owner = owner.Value;
			}
			this.Window.Show();
		}
		public void Show() => this.Show(null);
	}
}
