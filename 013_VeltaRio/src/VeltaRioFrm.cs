/*
 * Sets up the installer form and moves the user between its tab pages. On load it restores the
 * saved language and checks for the required .NET Framework. It then reads the command-line
 * argument and either jumps straight to one tab page or runs a one-shot action and closes. After
 * that it fills the language combo boxes and builds the image list boxes. The remaining handlers
 * move between pages, react to the overwrite dialog closing, scan the network in the background
 * and fill the reuse library combo box. Much of the state passes through static members of NX,
 * SWX, Dstv and LicenseServer, which are set here and read later by the pages this code selects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Windows.Forms;
using System.Globalization;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Timers;
using System.Diagnostics.CodeAnalysis;
using static VeltaRio.VeltaRio;

namespace VeltaRio
{
	public partial class VeltaRioFrm : Form
	{
		/// <summary>
		/// Setup runs in a fixed order: language, runtime check, argument dispatch, then control
		/// setup. The argument branches that close the form return early, so nothing after them
		/// runs.
		/// </summary>
		void VeltaRioFrm_Load(object sender, EventArgs e)
		{
			try
			{
				// The registry value name is itself looked up through LangStuff under "Sprache".
				// An empty or missing value leaves the current language unchanged.
				string regLang = ReadValueFromRegistry(LangStuff.GetVarValue("Sprache"));
				if(!string.IsNullOrEmpty(regLang))
				{
					// The language is assigned only when it differs, so an equal value triggers no
					// reassignment.
					if(LangStuff.Language != regLang)
					{
						LangStuff.Language = regLang;
					}
				}
			}
			catch(Exception ex)
			{
				// A failed registry read is only logged, and loading continues with the default
				// language.
				Log.Debug(ex);
			}

			if(!DotNetMinVersionInstalled())
			{
				// The message is shown in both German and English because the chosen language
				// cannot be relied on before the runtime check passes.
				DialogResult result = MessageBox.Show("Bitte installieren Sie mindestens .NET-Framework v4.7.2, um die Installation ausführen zu können." + Environment.NewLine + Environment.NewLine + "Please install at least .NET Framework v4.7.2 to run the installation.", "Minimum .NET-Framework version not found.", MessageBoxButtons.OK, MessageBoxIcon.Error);
				if(result == DialogResult.OK)
				{
					// directClose is set before SoftClose, so the close path can tell this exit
					// apart from a user-initiated close.
					directClose = true;
					SoftClose();
					return;
				}
			}

			// Flat buttons with a 0×1 fixed item size make the tab headers invisible, so pages
			// change only when code sets SelectedTab.
			installTabCtrl.Appearance = TabAppearance.FlatButtons;
			installTabCtrl.ItemSize = new Size(0, 1);
			installTabCtrl.SizeMode = TabSizeMode.Fixed;

    		// The argument is lower-cased with the invariant culture and prefixed with "/", so an
    		// empty argument becomes "/". The parameter values below are lower-cased too, and are
    		// matched against this form.
    		string arg = "/" + cmdLineArg.ToLower(CultureInfo.InvariantCulture);

			// This developer-copy mode never shows the UI. It extracts the public folder file,
			// stores the update path if there is one, and closes.
			if(arg.Equals("/swdevcopy"))
			{
				SWXZip.ExtractSWSSPCabPublicFolderFile();
				// The path is written only when SWX.CheckUpdatePath is non-empty, so an existing
				// registry value is not overwritten with an empty one.
				if (!string.IsNullOrEmpty(SWX.CheckUpdatePath))
					WriteValueToRegistry("SOFTWARE\\Zenledex GmbH\\AllaRelSW\\", "checkUpdatePath", SWX.CheckUpdatePath, false, true);
					
				directClose = true; SoftClose();
				return;
			}
			else
			{
				
				// Collects the SSP versions from every installed NX version into one flat list. An
				// empty list blocks both the SSP manage branch and the SSP uninstall branch below.
				List<string> nxVersions = NXRegistry.GetInstalledNXVersions();
	            List<string> sspVersions = new List<string>();
				foreach(string version in nxVersions)
                {
					foreach(string sspVersion in NXRegistry.GetInstalledSSPVersions(version))
                    {
						sspVersions.Add(sspVersion);
                    }
                }

				// The parameter texts come from LangStuff and are lower-cased so they can be
				// compared with the lower-cased argument.
				string verwaltParam = LangStuff.GetVarValue("ModifyParameter").ToLower(CultureInfo.InvariantCulture);
				string verwaltSSPParam = LangStuff.GetVarValue("ModifySSPParameter").ToLower(CultureInfo.InvariantCulture);
				string verwaltSWSSPParam = LangStuff.GetVarValue("ModifySWSSPParameter").ToLower(CultureInfo.InvariantCulture);
				string uninstParam = LangStuff.GetVarValue("UninstallParameter").ToLower(CultureInfo.InvariantCulture);
				string uninstSSPParam = LangStuff.GetVarValue("UninstallSSPParameter").ToLower(CultureInfo.InvariantCulture);
				string uninstSWSSPParam = LangStuff.GetVarValue("UninstallSWSSPParameter").ToLower(CultureInfo.InvariantCulture);
				string uninstSWDstvParam = LangStuff.GetVarValue("UninstallSWDstvParameter").ToLower(CultureInfo.InvariantCulture);
				string purgeSWSSPParam = LangStuff.GetVarValue("PurgeSWSSPParameter").ToLower(CultureInfo.InvariantCulture);
				// The branches are tested in order and the first match wins. The manage and
				// uninstall branches for the license server also need
				// CheckForExisitingInstallation to return true.
				if(arg.Equals(verwaltParam) && LicenseServer.CheckForExisitingInstallation())
				{
					// Every manage and uninstall branch clears ValidInternetConnection before
					// picking its page.
					ValidInternetConnection = false;
					Icon = Properties.Resources.ICN_Lock_closed_ICO;
					installTabCtrl.SelectedTab = verwaltTab;
                    closeFromLCVerwalt = true;
				}
				//uninstall LC if exists
				else if(arg.Equals(uninstParam) && LicenseServer.CheckForExisitingInstallation())
				{
					// caseUninstall marks the session as an uninstall for the code that later
					// reads it.
					ValidInternetConnection = false;
					caseUninstall = true;
					installTabCtrl.SelectedTab = uninstallTab;
				}
				//uninstall LC after forcing wait for old filehandle to be released
				else if(arg.Equals("/continueuninstall") && LicenseServer.CheckForExisitingInstallation()
				|| (arg.Equals("/continueuninstall") && !LicenseServer.CheckForExisitingInstallation() && !string.IsNullOrEmpty(LicenseServer.OldLCVersionInstalled)))
				{
					// Matches "/continueuninstall" when an installation exists, or when none
					// exists but OldLCVersionInstalled is non-empty. The uninstall button handler
					// is then called directly with null event args, so uninstalling starts without
					// user input.
					ValidInternetConnection = false;
					caseUninstall = true;
					installTabCtrl.SelectedTab = uninstallDoItTab;
					uninstallActionCaptionLbl.Text = "";
					uninstallActionDoneLbl.Text = "";
					UninstallDoItBtn_Click(uninstallDoItBtn, null);
				}
				else if(arg.Equals(verwaltSSPParam) && sspVersions.Count > 0)
				{
					// The SSP manage page needs at least one SSP version under some NX version.
					// IsVerwaltTool and closeFromSSPVerwalt mark this as a manage-only session.
					ValidInternetConnection = false;
					Icon = Properties.Resources.SSPIcon;
					installTabCtrl.SelectedTab = sspVerwaltTab;
                    LicenseServer.IsVerwaltTool = true;
                    closeFromSSPVerwalt = true;
				}
				else if(arg.Equals(verwaltSWSSPParam))
				{
					// The installed and available SW versions are refreshed only when
					// NXAndOrSwInstalled returns 1 or 2.
					ValidInternetConnection = false;
					if(NXAndOrSwInstalled() == 1 || NXAndOrSwInstalled() == 2)
						RefreshInstalledAndAvailableVersionsForSW(SWX.SWVersionToInstallFor);

					Icon = Properties.Resources.ICN_SSP4SWX_ICO;
					installTabCtrl.SelectedTab = swSSPVerwaltTab;
                    LicenseServer.IsVerwaltTool = true;
                    closeFromSSPVerwalt = true;
				}
				else if(arg.Contains(uninstSSPParam) && sspVersions.Count > 0)
				{
					// Contains is used instead of Equals, so the argument may carry a version
					// after the parameter text. Removing the parameter text leaves that version in
					// ver.
					ValidInternetConnection = false;
					// If the argument is exactly the parameter text, ver is empty. The version
					// lookup is then skipped and the uninstall page opens without a preselected
					// version.
					string ver = arg.Replace(uninstSSPParam, "");
					string ntx = string.Empty;
					int verExists = 0;
					if(!string.IsNullOrEmpty(ver))
					{
						try
						{
							// Counts how many NX versions hold an SSP version equal to ver.
							// NX.SSPVersionToUninstall and VersionToUninstallSSPFrom are set only
							// when exactly one matches. With zero or several matches nothing is
							// preselected, but the page still opens.
							List<string> nxVersNum = NXRegistry.GetInstalledNXVersions();
							foreach(string nxVer in nxVersNum)
							{
								List<string> sspVersions2 = NXRegistry.GetInstalledSSPVersions(nxVer);
								foreach(string sspVer in sspVersions2)
								{
									if (ver.Equals(sspVer))
									{
										verExists++;
										ntx = nxVer;
									}
								}
							}
            
							if (verExists == 1)
							{
								NX.SSPVersionToUninstall = ver;
								NX.VersionToUninstallSSPFrom = ntx;
							}
						}
						catch(Exception ex)
						{
							Log.NXError(ex);
						}
					}
					installTabCtrl.SelectedTab = uninstallSSPTab;
				}
				else if(arg.Contains(uninstSWSSPParam.Substring(0, uninstSWSSPParam.IndexOf("{"))) && arg.Contains("ssp"))
				{
					// The branch is chosen when the argument contains the template text before its
					// first "{" and also contains "ssp". This expects the template to contain a
					// "{" placeholder.
					ValidInternetConnection = false;
					string ver = "";
					int swVer = -1;
					// Formatting the template with two empty strings gives its fixed length. Only
					// a longer argument can carry an SW version and an SSP version.
					if (arg.Length > string.Format(CultureInfo.InvariantCulture, uninstSWSSPParam, "", "").Length)
					{
						try
						{
							string genericUninstSWSSPParam = uninstSWSSPParam.Substring(0, uninstSWSSPParam.IndexOf("{"));
							string uninstallParam = arg.Replace(genericUninstSWSSPParam, "");
							// The remainder after the template prefix is split at "ssp". For
							// example, "2022ssp1.4" gives swVer 2022. Removing "2022" and then
							// "ssp" leaves ver as "1.4".
							swVer = int.Parse(uninstallParam.Substring(0, uninstallParam.IndexOf("ssp")));
							ver = uninstallParam.Replace(swVer.ToString(CultureInfo.InvariantCulture), "").Replace("ssp", "");
						}
						catch(Exception ex)
						{
							Log.SWError(ex);
							// A parse failure returns from the whole Load handler, so the language
							// setup and list-box setup below are skipped as well.
							return; //no version given in param no install
						}

						int verExists = 0;
						if (!string.IsNullOrEmpty(ver) && swVer != -1)
						{
							try
							{
								SWX.SWVersionToInstallFor = swVer;
								List<string> sspVers = SWX.GetInstalledVersions(false);
								foreach (string sspVer in sspVers)
								{
									if (ver.Equals(sspVer))
									{
										verExists++;
									}
								}
            
								if (verExists == 1)
								{
									SWX.VersionToUninstall = ver;								
								}
							}
							catch(Exception ex)
							{
								Log.SWError(ex);
							}
						}
					}
					installTabCtrl.SelectedTab = uninstallSWSSPTab;
				}
				else if(arg.Contains(uninstSWDstvParam.Substring(0, uninstSWDstvParam.IndexOf("{"))) && arg.Contains("dstv"))
				{
					// DstvMode is set before parsing, so it stays on even if parsing returns
					// early. Later it picks the DSTV refresh at the end of Load and changes the
					// language refresh call.
					ValidInternetConnection = false;
				    Dstv.DstvMode = true;
					string ver = "";
					int swVer = -1;
					// Same parsing as the SSP uninstall branch, with "dstv" as the separator. The
					// version is checked against Dstv.GetInstalledVersions but stored in
					// SWX.VersionToUninstall, and the same uninstall page is shown.
					if (arg.Length > string.Format(CultureInfo.InvariantCulture, uninstSWDstvParam, "", "").Length)
					{
						try
						{
							string genericUninstSWDstvParam = uninstSWDstvParam.Substring(0, uninstSWDstvParam.IndexOf("{"));
							string uninstallParam = arg.Replace(genericUninstSWDstvParam, "");
							swVer = int.Parse(uninstallParam.Substring(0, uninstallParam.IndexOf("dstv")));
							ver = uninstallParam.Replace(swVer.ToString(CultureInfo.InvariantCulture), "").Replace("dstv", "");
						}
						catch(Exception ex)
						{
							Log.SWError(ex);
							return; //no version given in param no install
						}

						int verExists = 0;
						if (!string.IsNullOrEmpty(ver) && swVer != -1)
						{
							try
							{
								SWX.SWVersionToInstallFor = swVer;
								foreach (string dstvVer in Dstv.GetInstalledVersions())
								{
									if (ver.Equals(dstvVer))
									{
										verExists++;
									}
								}
            
								if (verExists == 1)
								{
									SWX.VersionToUninstall = ver;								
								}
							}
							catch(Exception ex)
							{
								Log.SWError(ex);
							}
						}
					}
					installTabCtrl.SelectedTab = uninstallSWSSPTab;
				}
				else if(arg.ToLower(CultureInfo.InvariantCulture).StartsWith(LangStuff.GetVarValue("SWSSPToVersionParameter"), StringComparison.OrdinalIgnoreCase))
				{					
					// StartsWith ignores case, so this branch matches whatever the case of the
					// LangStuff value. Only text after the prefix is parsed.
					string paramStart = LangStuff.GetVarValue("SWSSPToVersionParameter");
					if(arg.ToLower(CultureInfo.InvariantCulture).Length > paramStart.Length)
					{
						string UnprefixedParam = arg.ToLower(CultureInfo.InvariantCulture).Substring(paramStart.Length);

						// Split on "ssp".ToCharArray() cuts at the first 's' or 'p', not at the
						// whole word. For example, "sw2022ssp1.4" gives SWVersion "2022", and
						// Substring(2 + 4 + 3) gives "1.4" as the SSP version.
						if(UnprefixedParam.StartsWith("sw", StringComparison.OrdinalIgnoreCase) && UnprefixedParam.Contains("ssp"))
						{
							//get the SW Version
							string SWVersion = UnprefixedParam.Substring(2).Split("ssp".ToCharArray())[0];
							//get the SSP Version that is selected
							string sspVersion = UnprefixedParam.Substring("sw".Length + SWVersion.Length + "ssp".Length);

							// SW Version int value to check for
							bool b = int.TryParse(SWVersion, out int swVersionInt);
							// If the SW version does not parse, it is only logged and
							// SWX.SWVersionToInstallFor keeps its previous value. The selected
							// version and the jump flag are still set.
							if (b)
								SWX.SWVersionToInstallFor = swVersionInt;
							else
							{
								Log.SWError("Couldn't convert SW Version '" + SWVersion + "' to int.");
							}
							
							// SelectedVersion together with JumpToVersion asks the version page to
							// open with this version preselected.
							SWX.SelectedVersion = sspVersion;
							SWX.JumpToVersion = true;
						}
					}
					Icon = Properties.Resources.ICN_SSP4SWX_ICO;
					installTabCtrl.SelectedTab = swSSPVers;
				}
				else if(arg.ToLower(CultureInfo.InvariantCulture).StartsWith(LangStuff.GetVarValue("SWDSTVToVersionParameter"), StringComparison.OrdinalIgnoreCase))
				{					
					// Mirrors the SSP jump for DSTV. The split here cuts at the first 'd', 's',
					// 't' or 'v'. For example, "sw2022dstv3.0" gives "2022" and "3.0".
					string paramStart = LangStuff.GetVarValue("SWDSTVToVersionParameter");
					if(arg.ToLower(CultureInfo.InvariantCulture).Length > paramStart.Length)
					{
						string UnprefixedParam = arg.ToLower(CultureInfo.InvariantCulture).Substring(paramStart.Length);

						if(UnprefixedParam.StartsWith("sw", StringComparison.OrdinalIgnoreCase) && UnprefixedParam.Contains("dstv"))
						{
							//get the SW Version
							string SWVersion = UnprefixedParam.Substring(2).Split("dstv".ToCharArray())[0];
							//get the DSTV Version that is selected
							string dstvVersion = UnprefixedParam.Substring("sw".Length + SWVersion.Length + "dstv".Length);

							// SW Version int value to check for
							bool b = int.TryParse(SWVersion, out int swVersionInt);
							if (b)
								SWX.SWVersionToInstallFor = swVersionInt;
							else
							{
								Log.SWError("Couldn't convert SW Version '" + SWVersion + "' to int.");
							}
							// DSTV mode is turned on before the language and version refreshes, so
							// both use the DSTV texts and the DSTV version lists for the parsed SW
							// version.
							Dstv.SelectedVersion = dstvVersion;
							Dstv.DstvMode = true;
							RefreshLanguageForDstv(false);
							RefreshInstalledAndAvailableVersionsForDstvSW(SWX.SWVersionToInstallFor);
							SWX.JumpToVersion = true;
						}
					}
					Icon = Properties.Resources.ICN_DSTV4SWX_ICO;
					installTabCtrl.SelectedTab = swSSPVers;
				}
				else if(arg.ToLower(CultureInfo.InvariantCulture).StartsWith(LangStuff.GetVarValue("NXSSPToVersionParameter"), StringComparison.OrdinalIgnoreCase))
				{					
					// Same layout with an "nx" prefix. For example, "nx2206ssp5.1" gives NXVersion
					// "2206" and SSP version "5.1".
					string paramStart = LangStuff.GetVarValue("NXSSPToVersionParameter");
					if(arg.ToLower(CultureInfo.InvariantCulture).Length > paramStart.Length)
					{
						string UnprefixedParam = arg.ToLower(CultureInfo.InvariantCulture).Substring(paramStart.Length);
						
						if(UnprefixedParam.StartsWith("nx", StringComparison.OrdinalIgnoreCase) && UnprefixedParam.Contains("ssp"))
						{
							//get the NX Version
							string NXVersion = UnprefixedParam.Substring(2).Split("ssp".ToCharArray())[0];
							//get the SSP Version that is selected
							string sspVersion = UnprefixedParam.Substring("nx".Length + NXVersion.Length + "ssp".Length);
							
							NX.NXVersion = NXVersion;
                            // An NX version without ".", e.g. "2206", is its own major.
                            NX.NXVersionMajor = NX.GetMajorVersion(NXVersion);
							// The reuse library path from the registry is used only if that file
							// exists; otherwise an empty path is passed.
							string reuseFile = NXRegistry.GetReuseLibFilePathFromRegistry();
							NXReuse.SetUserReuseLibPath(File.Exists(reuseFile) ? reuseFile : "");
							NX.SelectedVersion = sspVersion;
							// The versions are refreshed after NX.NXVersion and SelectedVersion
							// are set, because the refresh depends on them.
							RefreshInstalledAndAvailableVersions(false);
						}
					}
					Icon = Properties.Resources.SSPIcon;
					installTabCtrl.SelectedTab = nxInstChoiceTab;
				}
				else if(arg.ToLower(CultureInfo.InvariantCulture).StartsWith(purgeSWSSPParam, StringComparison.OrdinalIgnoreCase))
				{
					// Purging needs a Yes. The form closes either way, and a No skips every
					// deletion.
					DialogResult dialogResult = MessageBox.Show(LangStuff.GetText(295), "WARNING", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
					if (dialogResult == DialogResult.Yes)
					{
						// Each purge step runs even if an earlier one reported errors. Folder
						// errors are collected into one message with one line per entry.
						List<string> errorDeleteFolders = SWXPurge.DeleteAndUnregisterAllSWProgramFiles();
						if (errorDeleteFolders.Count > 0)
						{
							string errorMessage = "Errors occured while deleting program folders: " + Environment.NewLine;
							foreach (string error in errorDeleteFolders)
							{
								errorMessage += error;
								errorMessage += Environment.NewLine;
							}
							MessageBox.Show(errorMessage, "ERROR(S)", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						
						// Registry errors come back as a single string, and an empty string means
						// success.
						string errorDeleteRegistry = SWXPurge.DeleteAllRegistryEntries();
						if(!string.IsNullOrEmpty(errorDeleteRegistry))
							MessageBox.Show(errorDeleteRegistry, "ERROR(S)", MessageBoxButtons.OK, MessageBoxIcon.Error);
						
						// Assembly cleanup and removal of the uninstall keys report nothing back
						// here.
						SWXCleanup.AssemblyCleanup();

						SWXRegistry.DeleteAllUninstallKeysFromRegistry();
						
						List<string> errorDeletePublicFolder = SWXPurge.DeletePublicFolderStuff();
						if (errorDeletePublicFolder.Count > 0)
						{
							string errorMessage = "Errors occured while deleting public folders: " + Environment.NewLine;
							foreach (string error in errorDeletePublicFolder)
							{
								errorMessage += error;
								errorMessage += Environment.NewLine;
							}
							MessageBox.Show(errorMessage, "ERROR(S)", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}						
					}
					
					// The purge mode never shows the main UI, whatever the user chose.
					directClose = true;
					SoftClose();
					return;
				}
			}

			// The general texts are refreshed first. The DSTV refresh gets true when DSTV mode is
			// off.
			RefreshLanguage();
			RefreshLanguageForDstv(!Dstv.DstvMode);

			// cultureAbbrvs gets a lower-cased two-letter code only for languages whose
			// CultureInfo resolves. It is later used as an index into the combo boxes.
			List<string> cultureAbbrvs = new List<string>();

			// All four language combo boxes get the same items in the same order, so one index
			// selects the same language in each.
			foreach(string lang in langlist)
			{
				langComboBox.Items.Add(lang);
				uninstallComboBox.Items.Add(lang);
				uninstallSSPComboBox.Items.Add(lang);
				uninstallSWSSPComboBox.Items.Add(lang);
				
				// A language whose culture cannot be resolved is still listed in the combo boxes
				// but gets no code.
				CultureInfo cul = GetCultureInfo(lang);
				if(cul != null)
					cultureAbbrvs.Add(cul.TwoLetterISOLanguageName.ToLower(CultureInfo.InvariantCulture));
			}

			if(langComboBox.Items.Count > 0)
			{
				// langlist holds this German message text when no languages were found. The
				// message is shown and the Next button is disabled, so the wizard cannot go on.
				if(langlist.Contains("Keine verfügbaren Sprachen gefunden."))
				{
					MessageBox.Show("Keine verfügbaren Sprachen gefunden.\nBitte wenden Sie sich an den Zenledex Suppor.\n\n\nNo available languages found.\nPlease contact Zenledex support.", "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Error);
					langNextBtn.Enabled = false;
				}
				else
				{
					string langInReg = ReadValueFromRegistry(LangStuff.GetVarValue("Sprache"));
					// The language is chosen in order: the registry value, then the system
					// language, then "en". If "en" is not in the list, IndexOf returns -1 and the
					// combo boxes are left with no selection.
					if(cultureAbbrvs.Contains(langInReg.ToLower(CultureInfo.InvariantCulture)))
					{
						langComboBox.SelectedIndex = cultureAbbrvs.IndexOf(langInReg);
						uninstallComboBox.SelectedIndex = cultureAbbrvs.IndexOf(langInReg);
						uninstallSSPComboBox.SelectedIndex = cultureAbbrvs.IndexOf(langInReg);
						uninstallSWSSPComboBox.SelectedIndex = cultureAbbrvs.IndexOf(langInReg);
					}
					else if(cultureAbbrvs.Contains(LangStuff.SystemLang.ToLower(CultureInfo.InvariantCulture)))
					{
						langComboBox.SelectedIndex = cultureAbbrvs.IndexOf(LangStuff.SystemLang);
						uninstallComboBox.SelectedIndex = cultureAbbrvs.IndexOf(LangStuff.SystemLang);
						uninstallSSPComboBox.SelectedIndex = cultureAbbrvs.IndexOf(LangStuff.SystemLang);
						uninstallSWSSPComboBox.SelectedIndex = cultureAbbrvs.IndexOf(LangStuff.SystemLang);
					}
					else
					{
						langComboBox.SelectedIndex = cultureAbbrvs.IndexOf("en");
						uninstallComboBox.SelectedIndex = cultureAbbrvs.IndexOf("en");
						uninstallSSPComboBox.SelectedIndex = cultureAbbrvs.IndexOf("en");
						uninstallSWSSPComboBox.SelectedIndex = cultureAbbrvs.IndexOf("en");
					}
				}
			}

			// The images are added in order, so image indexes 0, 1 and 2 are the lock, SSP and
			// DSTV icons.
			ImageList img = new ImageList { ImageSize = new Size(45, 45) };
			img.Images.Add(Properties.Resources.ICN_Lock_closed);
			img.Images.Add(Properties.Resources.ICN_SSP4SWX);
			img.Images.Add(Properties.Resources.ICN_DSTV4SWX);
			progListBoxImg.ImageList = img;
			Controls.Add(progListBoxImg);
			progListBoxImg.Parent = installChoiceTab;
			progListBoxImg.BringToFront();
			progListBoxImg.Font = new Font("Calibri Light", 16);
			progListBoxImg.BorderStyle = BorderStyle.None;
			// The list is sized to ten text lines and each item to three. This leaves room beside
			// the 45-pixel icons.
			progListBoxImg.Height = progListBoxImg.Font.Height * 10;
			progListBoxImg.Width = progListBox.Width;
			progListBoxImg.Location = progListBox.Location;
			progListBoxImg.Focus();
			progListBoxImg.ItemHeight = progListBoxImg.Font.Height * 3;
			// Click is wired to the handler named DoubleClick, so a single click already advances
			// like the Next button.
			progListBoxImg.Click += ProgListBoxImg_DoubleClick;
			progListBoxImg.MouseMove += ListBoxHover_MouseMove;
			progListBoxImg.MouseLeave += ListBoxHover_MouseLeave;

			// Index 0 is the nx image and index 1 is the second product image, both at 100×100.
			ImageList img2 = new ImageList { ImageSize = new Size(100, 100) };
			img2.Images.Add(Properties.Resources.nx);
			img2.Images.Add(Properties.Resources.solidworks);
			swOrNXListBox.ImageList = img2;
			Controls.Add(swOrNXListBox);
			swOrNXListBox.Parent = swOrNX;
			swOrNXListBox.BringToFront();
			swOrNXListBox.Font = new Font("Calibri Light", 18);
			swOrNXListBox.BorderStyle = BorderStyle.None;
			// The list is nine text lines tall with four-line items, and it takes the position and
			// width of progListBox.
			swOrNXListBox.Height = swOrNXListBox.Font.Height * 9;
			swOrNXListBox.Width = progListBox.Width;
			swOrNXListBox.Location = progListBox.Location;
			swOrNXListBox.Focus();
			swOrNXListBox.ItemHeight = swOrNXListBox.Font.Height * 4;
			swOrNXListBox.Click += SWOrNXListBox_DoubleClick;
			swOrNXListBox.MouseMove += ListBoxHover_MouseMove;
			swOrNXListBox.MouseLeave += ListBoxHover_MouseLeave;

			// The reuse list box is set up after the image lists; none of the argument branches
			// above touch it.
			InitializeReuseListBox();

			// Each control returned here is cast to Button.
			foreach(Control c in CustomButtonColor.GetAll(this, typeof(Button)))
            {
                var btn = (Button)c;
                try
                {
                    // Only buttons with text and no background image are recolored. If reading the
                    // button fails, the error is logged and the button is recolored anyway.
                    var bgImg = btn.BackgroundImage;
                    if (bgImg == null && !string.IsNullOrEmpty(btn.Text))
                        CustomButtonColor.ChangeButtonColor(btn);
                }
                catch (Exception ex)
                {
                    Log.Debug(ex);
                    CustomButtonColor.ChangeButtonColor(btn);
                }
            }

			// The final refresh depends on DstvMode, which the argument branches may have set. It
			// runs only when NXAndOrSwInstalled returns 1 or 2.
			if(NXAndOrSwInstalled() == 1 || NXAndOrSwInstalled() == 2)
				if (Dstv.DstvMode)
                {
					RefreshInstalledAndAvailableVersionsForDstvSW(SWX.SWVersionToInstallFor);
                }
                else
                {
					RefreshInstalledAndAvailableVersionsForSW(SWX.SWVersionToInstallFor);
                }
		}

		/// <summary>
		/// Enter acts like Next only while the image list has focus and an item is selected.
		/// </summary>
		private void ProgListBoxImg_KeyUp(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				if(progListBoxImg.Focused)
				{
					if(progListBoxImg.SelectedIndex > -1)
					{
						ChooseProgNextClick(sender, null);
					}
				}
			}
		}

		/// <summary>
		/// Wired to Click in Load, so a single click moves to the next step.
		/// </summary>
		void ProgListBoxImg_DoubleClick(object sender, EventArgs e)
		{
			ChooseProgNextClick(sender, e);
		}

		/// <summary>
		/// Wired to Click in Load; it runs the same logic as the Next button.
		/// </summary>
		void SWOrNXListBox_DoubleClick(object sender, EventArgs e)
		{
			SWOrNxNextBtn_Click(sender, e);
		}

		/// <summary>
		/// Nothing happens when no item is selected.
		/// </summary>
		private void SWOrNxNextBtn_Click(object sender, EventArgs e)
		{
			if(swOrNXListBox.SelectedIndex > -1)
			{
				// The choice is found by comparing the item text with localized text 4. Any other
				// selected text takes the SW path.
				string nx = LangStuff.GetText(4);
				string sw = LangStuff.GetText(5);

                // The title joins texts 143 and 9, then text 36 formatted with the chosen product
                // name on a new line.
                if (swOrNXListBox.Text.Equals(nx))
				{
					titleLbl.Text = LangStuff.GetText(143) + " " + LangStuff.GetText(9) + "\n" + string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(36), nx);
					installTabCtrl.SelectedTab = nxConfigFileTab;
				}
				else
                {
					// SWX.InstalledSWVersions being null counts as not more than one, so the
					// version choice page is skipped.
					titleLbl.Text = LangStuff.GetText(143) + " " + LangStuff.GetText(9) + "\n" + string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(36), sw);
					//if more than one sw version installed show sw version choice tab (custom ssp installation (standard includes all existing versions))
					if (SWX.InstalledSWVersions?.Count > 1)
						installTabCtrl.SelectedTab = swSSPSWVersionsTab;
					else
                    {
						// Switching to swOrNX and back to swSSPVers after clearing the table
						// selection makes the tab control register a fresh change to swSSPVers.
						installTabCtrl.SelectedTab = swSSPVers;
						//to reload all sw version dependent checkboxes for the selected Row(monster: verwalt and install page)
                        swSSPVersionTable.ClearSelection();
						installTabCtrl.SelectedTab = swOrNX;
                        installTabCtrl.SelectedTab = swSSPVers;
						// The info message is shown after the page switch when
						// NoSWVersionsAvailable is set.
						if (NoSWVersionsAvailable)
							MessageBox.Show(LangStuff.GetText(89), LangStuff.GetText(75), MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
		}

		/// <summary>
		/// Handles closing of the SSP overwrite dialog. The cast to SSPOverwrite throws for any
		/// other sender, and that exception is logged.
		/// </summary>
		void Frm_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				SSPOverwrite sspOverwrite = (SSPOverwrite)sender;
				// Acts only when ClosedNormally is false and a row is selected. Otherwise the
				// current page stays as it is.
				if (!sspOverwrite.ClosedNormally)
				{
					int selRow = sspOverwrite.selectedRow;
					if (selRow > -1)
					{
						// Column 1 of the selected row holds an install path, and the SSP version
						// is looked up from that path.
						string version = sspOverwrite.sspOverwVersionTable[1, selRow].Value.ToString();
						VersionToOverwrite = NXRegistry.GetSSPVersionFromInstallPath(version);
						// On the custom install path, the path and profile text boxes are filled
						// and the NX options page follows. The standard path submits the options
						// at once and goes to the license server page.
						if (customInstRadio.Checked)
						{
							sspChoosePathTxtBox.Text = version;
							NX.SSPInstallPath = version;
							sspCustomProfilePathTxtBox.Text = NX.GetProfilePathForSSPVersion(VersionToOverwrite);
							NX.CustomProfilePath = NX.GetProfilePathForSSPVersion(VersionToOverwrite);
							string profilePath = NX.GetProfilePathForSSPVersion(VersionToOverwrite);
							// Asks only when the profile directory exists and has any file or
							// subfolder. Yes and No set OverwriteProfileDir; Cancel returns before
							// the page changes.
							if (Directory.Exists(profilePath) && (Directory.GetDirectories(profilePath).Length != 0 || Directory.GetFiles(profilePath).Length != 0))
							{
								// With three buttons, Cancel returns and leaves the user on the
								// current page.
								DialogResult result = MessageBox.Show(LangStuff.GetText(41) + "\n" + LangStuff.GetText(42), LangStuff.GetText(76), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);
								if (result == DialogResult.Yes)
								{
									NX.OverwriteProfileDir = true;
								}
								else if (result == DialogResult.No)
								{
									NX.OverwriteProfileDir = false;
								}
								else return;
							}
							installTabCtrl.SelectedTab = NXOptionsTab;
						}
						else
						{
							// The standard path sets the install and profile paths before
							// SubmitNXOptions, so the submitted options use them.
							NX.SSPInstallPath = version;
							NX.CustomProfilePath = NX.GetProfilePathForSSPVersion(VersionToOverwrite);
							// The overwrite question below comes after the options have already
							// been submitted.
							SubmitNXOptions();
							string profilePath = NX.GetProfilePathForSSPVersion(VersionToOverwrite);
							if (Directory.Exists(profilePath) && (Directory.GetDirectories(profilePath).Length != 0 || Directory.GetFiles(profilePath).Length != 0))
							{
								DialogResult result = MessageBox.Show(LangStuff.GetText(41) + "\n" + LangStuff.GetText(42), LangStuff.GetText(76), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);
								if (result == DialogResult.Yes)
								{
									NX.OverwriteProfileDir = true;
								}
								else if (result == DialogResult.No)
								{
									NX.OverwriteProfileDir = false;
								}
								else return;
							}
							// With an existing, non-empty profile folder, this page is reached
							// only if the user answered Yes or No.
							installTabCtrl.SelectedTab = sspLicServerTab;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure while reading the dialog or querying paths is logged, and the page
				// is left unchanged.
				Log.NXError(ex);
			}
		}

		/// <summary>
		/// Both network computer combo boxes show text 198 as a placeholder while the scan runs on
		/// a BackgroundWorker, which keeps the UI responsive.
		/// </summary>
		public void GetNetworkComputers()
		{
			// A new worker is created on every call, so repeated calls start separate scans.
			System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();
			netPCComboBox.Items.Clear();
			swNetPCComboBox.Items.Clear();
			netPCComboBox.Items.Add(LangStuff.GetText(198));
			swNetPCComboBox.Items.Add(LangStuff.GetText(198));

			bw.DoWork += Bw_DoWork;
			bw.RunWorkerCompleted += Bw_RunWorkerCompleted;

			// The scan runs in Bw_DoWork. The combo boxes are filled only in the completed
			// handler.
			bw.RunWorkerAsync();
		}

		/// <summary>
		/// Runs on a worker thread, so it only stores the list in e.Result and does not touch any
		/// control.
		/// </summary>
		void Bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			ArrayList pcs = NetworkBrowser.GetNetworkComputers();
			e.Result = pcs;
		}

		/// <summary>
		/// Clears the placeholder, then lists "localhost" first and each found computer name after
		/// it, the same in both combo boxes.
		/// </summary>
		void Bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			ArrayList pcs = (ArrayList)e.Result;

			netPCComboBox.Items.Clear();
			swNetPCComboBox.Items.Clear();
			netPCComboBox.Items.Add("localhost");
			swNetPCComboBox.Items.Add("localhost");

			foreach(string name in pcs)
			{
				netPCComboBox.Items.Add(name);
				swNetPCComboBox.Items.Add(name);
			}
		}

		/// <summary>
		/// Each item shows the key, then the path in quotes. The item whose path equals
		/// NXReuse.PathToReuseLibFile is preselected.
		/// </summary>
		private void FillWritableReuseComboBox()
		{
			writableReuseLibComboBox.Items.Clear();
			Dictionary<string, string> openableFiles = NXReuse.GetWritableReuseFiles();
			if(openableFiles.Count > 0)
			{
				int indexSelect = -1;
				foreach(KeyValuePair<string, string> kvp in openableFiles)
				{
					// If several entries have that path, the last one wins because indexSelect is
					// overwritten on each match.
					int index = writableReuseLibComboBox.Items.Add($"{kvp.Key} | '{kvp.Value}'");
					if(NXReuse.PathToReuseLibFile.Equals(kvp.Value))
						indexSelect = index;
				}
				if(indexSelect != -1)
				{
					// The change handler is detached while the index is set in code, so
					// preselecting does not run it. It is then attached again.
					writableReuseLibComboBox.SelectedValueChanged -= writableReuseLibComboBox_SelectedValueChanged;
					writableReuseLibComboBox.SelectedIndex = indexSelect;
					writableReuseLibComboBox.SelectedValueChanged += writableReuseLibComboBox_SelectedValueChanged;
				}
			}
		}

		/// <summary>
		/// Returns true as soon as any one of the six option checkboxes is checked. No other state
		/// is compared.
		/// </summary>
		private bool NXOptionsChanged()
		{
			return referenceSetCheckBox.Checked || metricTemplateCheckBox.Checked || inchTemplateCheckBox.Checked || langCheckBox.Checked || teamCentNodeCheckBox.Checked || teamCentItemTypeCheckBox.Checked;
		}
	}
}
