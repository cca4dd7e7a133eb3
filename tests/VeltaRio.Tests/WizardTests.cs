/*
 * Drives the installer wizard form end to end. Each test opens it through the Wizard helper, moves
 * between tab pages by name, presses buttons or calls private handlers, and checks the page
 * reached, control contents, files written and 64-bit registry keys. Inputs are arranged
 * beforehand as files, zip packages and registry keys, plus static properties on LicenseServer,
 * SWX, NX, Dstv and NXEnv that the form reads. These statics, keys and files outlive a single
 * test, so Dispose puts them back, and the Wizard collection keeps the tests from running in
 * parallel with each other. Installs and downloads finish in the background, so their results are
 * awaited with Wizard.WaitFor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using VeltaRio.Hilfsklassen;
using Xunit;

namespace VeltaRio.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, which these tests need because
    /// they share registry keys, package files and static state.
    /// </summary>
    [Collection("Wizard")]
    public sealed class WizardTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own uniquely named
        /// temp folder.
        /// </summary>
        private readonly string temp = Path.Combine(Path.GetTempPath(), "veltario-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Holds the message boxes shown during a test; tests check their texts through Shown.
        /// </summary>
        private readonly MessageBoxes boxes = new MessageBoxes();
        /// <summary>
        /// Set by each test that opens the wizard and disposed in Dispose; null when a test never
        /// opens it.
        /// </summary>
        private VeltaRioFrm form;

        public WizardTests()
        {
            Directory.CreateDirectory(temp);
            VeltaRioFrm.ValidInternetConnection = true;
        }

        public void Dispose()
        {
            boxes.Dispose();
            form?.Dispose();
            Directory.Delete(temp, true);
            // Removes the registry keys the tests create, in the same 64-bit view the tests write
            // to. Passing false means a key that was never created raises no error.
            RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            hklm.DeleteSubKeyTree(@"SOFTWARE\SolidWorks\SOLIDWORKS 2020", false);
            hklm.DeleteSubKeyTree(@"SOFTWARE\SolidWorks\SOLIDWORKS 2021", false);
            hklm.DeleteSubKeyTree(@"SOFTWARE\Zenledex GmbH\DStVAssistant", false);
            hklm.DeleteSubKeyTree(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Kl_SW2020DStVAssistant1.5", false);
            hklm.DeleteSubKeyTree(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Kl_LS", false);
            hklm.DeleteSubKeyTree(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Kl_SW2020SSP2.1.0", false);
            hklm.DeleteSubKeyTree(@"SOFTWARE\Zenledex GmbH\AllaRelSW", false);
            hklm.DeleteSubKeyTree(@"SOFTWARE\Zenledex GmbH\AllaRelNX", false);
            hklm.DeleteSubKeyTree(@"SOFTWARE\Unigraphics Solutions", false);
            hklm.DeleteSubKeyTree(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Kl_NX12SSP130", false);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\WOW6432Node\Zenledex GmbH\KLls", false);
            // Packages are written at fixed names taken from the language table, so they are
            // deleted here to keep one test's package out of the next.
            File.Delete(LangStuff.GetVarValue("SSP Zip Name"));
            File.Delete(LangStuff.GetVarValue("SW SSP Zip Name"));
            // The static wizard settings outlive the form, so they are reset here or they would
            // carry into the next test.
            SWX.SWVersionToInstallFor = -1;
            SWX.LastSelectedSWVersion = -1;
            Dstv.DstvMode = false;
            File.Delete(NX.AllaRelInfoFile);
            // IsFreshInst is a static property on a type reached by name; tests set it, and it
            // goes back to false here.
            typeof(VeltaRioFrm).Assembly.GetType("VeltaRio.VeltaRio").GetProperty("IsFreshInst").SetValue(null, false);
            // the NX install's copies in the public folder
            string common = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zenledex");
            foreach (string folder in new[] { Path.Combine(common, "Kl_SSP"), Path.Combine(common, "Kl_SSP_gt13x") })
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        /// <summary>
        /// Opens the 64-bit registry view afresh on each use, which is the view Dispose cleans.
        /// </summary>
        private static RegistryKey LocalMachine => RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

        /// <summary>
        /// Returns each row's first-column value as a string, or null for an empty cell, so version
        /// lists can be compared in row order.
        /// </summary>
        private static List<string> FirstColumn(DataGridView table) => table.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value?.ToString()).ToList();

        [Fact]
        public void ChoosingTheLicenceServerLeadsThroughLanguagePathAndMacPages()
        {
            form = Wizard.Open();
            Assert.Equal("languageTab", form.Page());

            form.Press("langNextBtn");
            Assert.Equal("installChoiceTab", form.Page());

            var products = form.Get<GListBox>("progListBoxImg");
            // The product entry is found by its display text, text 142 of the language table.
            products.SelectedIndex = products.Items.Cast<GListBoxItem>().ToList().FindIndex(i => i.Text == LangStuff.GetText(142));
            form.Press("progNextBtn");
            Assert.Equal("lcServPathTab", form.Page());

            // Once the next button accepts the path, it must show up as LicenseServer.InstallPath.
            form.Get<TextBox>("choosePathTxtBox").Text = temp;
            form.Press("choosePathNextBtn");
            Assert.Equal("lcServMacTab", form.Page());
            Assert.Equal(temp, LicenseServer.InstallPath);
        }

        [Fact]
        public void MacPageTakesTheMacOfTheChosenAdapterToTheInstallWhichEndsWithFinish()
        {
            form = Wizard.Open();
            form.GoTo("lcServMacTab");
            var table = form.Get<DataGridView>("macTable");
            // Fills the table from the machine's adapters; column 1 must list the MACs in the
            // order GetNetworkAdapters returns them.
            form.Call("LadeNetzwerkAdapter");
            Assert.Equal(LicenseServer.GetNetworkAdapters().Select(a => a.MacAddress), table.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()));

            table.Rows.Clear();
            // One known test row replaces the real adapters; the click on its MAC cell must enable
            // the next button.
            table.Rows.Add("eth0", "0x02FC00000001");
            table.CurrentCell = table[1, 0];
            form.Call("MacTable_CellClick", table, new DataGridViewCellEventArgs(1, 0));
            Assert.True(form.Get<Button>("macNextBtn").Enabled);

            form.Press("macNextBtn");
            Assert.Equal("lcServInstTab", form.Page());
            // The stored MAC drops the 0x prefix: 0x02FC00000001 becomes 02FC00000001.
            Assert.Equal("02FC00000001", LicenseServer.InstallMac);

            var finish = form.Get<Button>("installBtn");
            // the small server's copy is often done before the install awaits it: each install ends with Finish
            for (int run = 0; run < 10; run++)
            {
                // Each run starts from a reset progress bar and a fresh install folder, so a
                // finished earlier run cannot satisfy the checks.
                form.Get<ProgressBar>("installProgressBar").Value = 0;
                LicenseServer.InstallPath = Path.Combine(temp, "LS" + run);
                form.Press("installBtn");
                Wizard.WaitFor(() => finish.Enabled);
                Assert.True(finish.Enabled);
                Assert.True(File.Exists(Path.Combine(LicenseServer.InstallPath, "Kl_LS.exe")));
            }
            // After the runs the button reads text 17 of the language table.
            Assert.Equal(LangStuff.GetText(17), finish.Text);
        }

        [Theory]
        [InlineData("eth0", "0x02FC00000001", true)]
        [InlineData("eth0", "02FC00000001", false)]
        [InlineData("eth0", "0x000000000000", false)]
        [InlineData("eth0", "0xFFFFFFFFFFFF", false)]
        [InlineData("eth0", "0x02FC0000001G", false)]
        [InlineData("VirtualBox Host-Only Network", "0x0A0027000000", false)]
        public void OnlyAUsableMacOfAPhysicalAdapterIsAccepted(string adapter, string mac, bool valid)
        {
            // A 0x-prefixed MAC on a physical adapter name passes. A missing prefix, all zeros,
            // all F, a non-hex G or a virtual host-only adapter name fails.
            Assert.Equal(valid, LicenseServer.CheckIfMacAddressIsValid(adapter, mac));
        }

        [Fact]
        public void VersionPagesListTheVersionsTheUpdateServerOffers()
        {
            // a package built for NX12 only is not offered for NX 1953
            using (ZipArchive zip = ZipFile.Open(LangStuff.GetVarValue("SSP Zip Name"), ZipArchiveMode.Create))
                zip.CreateEntry("1.3.0/NX12/SSP.dll");
            LocalMachine.CreateSubKey(@"SOFTWARE\SolidWorks\SOLIDWORKS 2020").Dispose();
            form = Wizard.Open();
            // Set before the refresh, which leaves out the local 1.3.0 package. The table must
            // list the remaining versions newest first.
            NX.NXVersion = "1953.0";
            NX.NXVersionMajor = "1953";
            form.Call("RefreshInstalledAndAvailableVersions", true);
            Assert.Equal(new[] { "1.5.0", "1.4.0" }, FirstColumn(form.Get<DataGridView>("sspVersionTable")));

            // with one SOLIDWORKS installed, choosing the product asks the server for its versions
            form.GoTo("installChoiceTab");
            var products = form.Get<GListBox>("progListBoxImg");
            products.SelectedIndex = products.Items.Cast<GListBoxItem>().ToList().FindIndex(i => i.Text == LangStuff.GetText(143));
            form.Press("progNextBtn");
            Assert.Equal("swSSPVers", form.Page());
            Assert.Equal(new[] { "2.1.0", "2.0.0" }, FirstColumn(form.Get<DataGridView>("swSSPVersionTable")));
        }

        [Theory]
        [InlineData("/toswversion=sw2020ssp2.1.0", "solidworks/2.1.0/AllaRel_SW.zip", "2.1.0/SSP4SWX.dll")]
        [InlineData("/tonxversion=nx1953.0ssp1.4.0", "nx/1.4.0/AllaRel_NX.zip", "1.4.0/NX1847/SSP.dll")]
        public void AnOnlineVersionIsFetchedWithTheNewestSetupWhichFindsIt(string toVersion, string package, string entry)
        {
            // the setup as served: the program, its language file and its libs folder; and the version's package
            string setup = Path.Combine(Directory.CreateDirectory(Path.Combine(WizardFixture.Packages, "installer", "4.0.7")).FullName, "Inst.zip");
            package = Path.Combine(WizardFixture.Packages, package);
            // Stale copies from an earlier run are deleted before both zips are rebuilt.
            Directory.CreateDirectory(Path.GetDirectoryName(package));
            File.Delete(setup);
            File.Delete(package);
            // The three files come from the test's working directory under the same relative
            // names. big.bin is 20 << 20 = 20,971,520 bytes, stored without compression.
            using (var zip = ZipFile.Open(setup, ZipArchiveMode.Create))
            {
                foreach (string file in new[] { "VeltaRio.exe", "locale/Inst.sqlite", "libs/Communicator.dll" })
                    zip.CreateEntryFromFile(file, file);
                // a setup larger than the package: the package's download often ends before the setup is unpacked
                using (var big = zip.CreateEntry("big.bin", CompressionLevel.NoCompression).Open())
                    big.Write(new byte[20 << 20], 0, 20 << 20);
            }
            using (var zip = ZipFile.Open(package, ZipArchiveMode.Create))
                zip.CreateEntry(entry);
            LocalMachine.CreateSubKey(@"SOFTWARE\SolidWorks\SOLIDWORKS 2020").Dispose();
            // The switch prefix picks the branch: it decides which buttons lead to the download
            // page and which lookup checks the result.
            bool nx = toVersion.StartsWith("/tonx");
            // processes end while the setup looks for a running CAD program, as the wizard that starts it does
            bool jumped = false;
            // Starts the true process and waits for it, in a loop, until jumped is set. Volatile
            // read and write keep the flag visible across the two threads.
            var ending = Task.Run(() => { while (!Volatile.Read(ref jumped)) Process.Start("true").WaitForExit(); });
            form = Wizard.Open(toVersion);
            if (nx)
            {
                // The nx branch passes the choice page and then the version page; the other branch
                // begins on its version page and goes straight on.
                form.Press("instChoiceNextBtn");
                form.Press("SSPVersNextBtn");
            }
            else form.Press("swSSPVersNextBtn");
            Volatile.Write(ref jumped, true);
            // The process loop is stopped and awaited before the page is checked.
            ending.Wait();
            Assert.Equal(nx ? "downloadSSPVersionTab" : "downloadSWSSPVersionTab", form.Page());
            // The download folder comes from a static property on an internal type, read by
            // reflection.
            string folder = (string)typeof(VeltaRioFrm).Assembly.GetType("VeltaRio.InstDownloader").GetProperty("DownloadedVersionPath").GetValue(null);
            // Blocks until the package file appears in the libs folder of the download folder.
            Wizard.WaitFor(() => File.Exists(Path.Combine(folder, "libs", Path.GetFileName(package))));
            // Cleared so the jump's selection does not carry into the lookups below or into later
            // tests.
            SWX.SelectedVersion = NX.SelectedVersion = null;
            SWX.JumpToVersion = false;

            // the setup started from the download folder looks for its package from there (NX 1953: the NX1847 folders)
            Environment.CurrentDirectory = folder;
            try
            {
                // Only the entry's version folder is expected, for example 2.1.0 from
                // 2.1.0/SSP4SWX.dll.
                Assert.Equal(new[] { entry.Split('/')[0] }, nx ? NX.GetAvailableSSPVersions("1847") : SWX.GetAvailableVersions(2020));
            }
            finally
            {
                // The working directory is restored first, because the folder cannot be deleted
                // while it is the process's current directory.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                Directory.Delete(folder, true);
            }
        }

        [Theory]
        [InlineData("swSSP", false)]
        [InlineData("swSSP", true)]
        [InlineData("ssp", false)]
        [InlineData("ssp", true)]
        public void InstallEndsWithFinishOrWithTheFailureMessage(string page, bool broken)
        {
            // page picks the branch. "ssp" is the nx install and "swSSP" the other, and tab and
            // button names, the package and the expected files all derive from it.
            bool nx = page == "ssp";
            string package = LangStuff.GetVarValue(nx ? "SSP Zip Name" : "SW SSP Zip Name");
            // A broken package is plain text under the zip's name, so opening it as a zip fails.
            if (broken) File.WriteAllText(package, "not a zip");
            else using (ZipArchive zip = ZipFile.Open(package, ZipArchiveMode.Create)) zip.CreateEntry(nx ? "1.3.0/NX12/SSP.dll" : "2.1.0/SSP4SWX.dll");
            // NX's env file, as the info file written from inside NX names it; a fresh install, as chosen on the version page
            File.WriteAllText(Path.Combine(temp, "ugii_env.dat"), "");
            File.WriteAllText(NX.AllaRelInfoFile, "UGII_ENV_FILE=" + Path.Combine(temp, "ugii_env.dat") + "\n");
            // A fresh install is set only for the nx branch.
            typeof(VeltaRioFrm).Assembly.GetType("VeltaRio.VeltaRio").GetProperty("IsFreshInst").SetValue(null, nx);
            form = Wizard.Open();
            // Settings for both branches are set whatever the page; each page reads its own.
            SWX.SWVersionToInstallFor = 2020;
            SWX.Version = "2.1.0";
            SWX.InstallPath = Path.Combine(temp, "SSP4SWX");
            NX.NXVersion = "12.0";
            NX.NXVersionMajor = "12";
            NX.SSPVersion = "1.3.0";
            NX.SSPInstallPath = Path.Combine(temp, "SSP");
            form.GoTo(page + "InstTab");
            boxes.Shown.Clear();
            form.Press(page + "InstBtn");
            // The install button is the one that later reads Finish, so its Enabled state marks
            // success.
            var finish = form.Get<Button>(page + "InstBtn");
            // Waits for either outcome: the button enabled again, or a message box shown.
            Wizard.WaitFor(() => finish.Enabled || boxes.Shown.Count > 0);

            Assert.Equal(!broken, finish.Enabled);
            // On success, text 59 appears in the done label, the dll is copied and an uninstall
            // key is written. On failure, an Error message box appears and none of these happen.
            Assert.Equal(!broken, form.Get<Label>(page + "ActionDoneLbl").Text.Contains(LangStuff.GetText(59)));
            Assert.Equal(broken, boxes.Shown.Any(t => t.StartsWith("Error")));
            Assert.Equal(!broken, File.Exists(nx ? Path.Combine(temp, "SSP", "SSP.dll") : Path.Combine(temp, "SSP4SWX", "SSP4SWX.dll")));
            // The expected names differ by branch: NX 12 with 1.3.0 gives Kl_NX12SSP130 without
            // dots, while SW 2020 with 2.1.0 gives Kl_SW2020SSP2.1.0 with its dots.
            Assert.Equal(!broken, LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Kl_" + (nx ? "NX12SSP130" : "SW2020SSP2.1.0")) != null);
        }

        [Fact]
        public void NXInstallOfAPackageWithItsProfileFolderAndNoOtherProfilePathEndsWithFinish()
        {
            using (ZipArchive zip = ZipFile.Open(LangStuff.GetVarValue("SSP Zip Name"), ZipArchiveMode.Create))
            {
                zip.CreateEntry("1.3.0/NX12/SSP.dll");
                // The Profile folder inside the package must be copied along with the dll.
                zip.CreateEntry("1.3.0/NX12/Profile/profile.xml");
            }
            File.WriteAllText(Path.Combine(temp, "ugii_env.dat"), "");
            File.WriteAllText(NX.AllaRelInfoFile, "UGII_ENV_FILE=" + Path.Combine(temp, "ugii_env.dat") + "\n");
            typeof(VeltaRioFrm).Assembly.GetType("VeltaRio.VeltaRio").GetProperty("IsFreshInst").SetValue(null, true);
            form = Wizard.Open();
            NX.NXVersion = "12.0";
            NX.NXVersionMajor = "12";
            NX.SSPVersion = "1.3.0";
            NX.SSPInstallPath = Path.Combine(temp, "SSP");
            // An empty custom profile path means no other profile location is set.
            NX.CustomProfilePath = "";
            form.GoTo("sspInstTab");
            boxes.Shown.Clear();
            form.Press("sspInstBtn");
            Wizard.WaitFor(() => form.Get<Button>("sspInstBtn").Enabled || boxes.Shown.Count > 0);
            // No message box may appear, and the profile file must land under the install folder's
            // Profile folder.
            Assert.Empty(boxes.Shown);
            Assert.True(File.Exists(Path.Combine(temp, "SSP", "Profile", "profile.xml")));
        }

        [Fact]
        public void NXOptionsShowTheMetricTemplateTheEnvironmentHolds()
        {
            const string environment = @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment";
            using (var key = Registry.LocalMachine.CreateSubKey(environment))
                key.SetValue("KL_NX_APPLICATION_METRIC_TEMPLATE", "model-steel-mm-template");
            try
            {
                // The property must return the value just written to the machine environment key.
                Assert.Equal("model-steel-mm-template", NXEnv.SSPMetricTemplate);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(environment, false);
                // The static NXEnv values are reset, so later tests read the environment afresh.
                NXEnv.SSPMetricTemplate = null;
                NXEnv.EnvVarUsed = false;
            }
        }

        [Theory]
        [InlineData("localhost", 0)]
        [InlineData("no host!", 1)]
        public void LicenceServerTestRefusesAndStaysOnItsPage(string host, int messages)
        {
            form = Wizard.Open();
            form.GoTo("sspLicServerTab");
            form.Set("sspLicServInstallNextClicked", true);
            // The host starts empty, so the assertion shows that the connection test stored
            // nothing.
            NX.SSPLicServHost = "";
            form.Get<ComboBox>("netPCComboBox").Text = host;
            var port = form.Get<TextBox>("portLicServTxtBox");
            port.Text = "15050";
            Color before = port.BackColor;
            boxes.Shown.Clear();
            // localhost shows no message and turns the port box LightCoral; the invalid host name
            // shows one message and leaves the colour as it was. In both cases the page and the
            // empty host stay.
            form.Call("TestLicServerConnection");
            Assert.Equal(messages, boxes.Shown.Count);
            Assert.Equal("sspLicServerTab", form.Page());
            Assert.Equal("", NX.SSPLicServHost);
            Assert.Equal(messages == 0 ? Color.LightCoral : before, port.BackColor);
        }

        [Fact]
        public void FilePermissionCheckListsTheFilesNXUses()
        {
            // Written by relative path into the current directory, which is where the info file
            // points.
            File.WriteAllText("custom_dirs.dat", "");
            // The info file names an existing custom dirs file and a missing env file.
            File.WriteAllText(NX.AllaRelInfoFile, "UGII_MAJOR_VERSION=1953\nUGII_CUSTOM_DIRECTORY_FILE=custom_dirs.dat\nUGII_ENV_FILE=missing_env.dat\n");
            form = Wizard.Open();
            form.GoTo("nxConfigFileTab");
            form.Press("nxConfigFileNextBtn");

            // Pressing next opens the permission check form, which is found among the open forms.
            var check = Application.OpenForms.OfType<CheckFilePermissions_Form>().Single();
            var rows = check.permissionListBox.Items.Cast<GListBoxItem>().ToDictionary(i => i.Text, i => i.ImageIndex);
            // Closed before the asserts, so a failing assert leaves no form open.
            check.Close();
            // The icon indexes match CheckWritePerm's codes: 1 for an existing file, 2 for a
            // missing one.
            Assert.Equal(1, rows["Custom Dirs"]);
            Assert.Equal(2, rows["UGII Env"]);
            // With OpenTheForm set, the wizard must stay on the config page.
            Assert.True(check.OpenTheForm);
            Assert.Equal("nxConfigFileTab", form.Page());
        }

        [Theory]
        [InlineData("dir", 1)]
        [InlineData("file", 1)]
        [InlineData("missing", 2)]
        [InlineData("", 3)]
        public void WritePermissionIsReportedPerPath(string kind, int expected)
        {
            // An empty kind gives an empty path and code 3; an existing directory or file gives 1,
            // and a missing path gives 2.
            string path = kind == "" ? "" : Path.Combine(temp, kind);
            if (kind == "dir") Directory.CreateDirectory(path);
            if (kind == "file") File.WriteAllText(path, "");
            Assert.Equal(expected, CheckFilePermissions.CheckWritePerm(path));
        }

        [Fact]
        public void UninstallRemovesTheRecordedDStVInstallation()
        {
            string installPath = Path.Combine(temp, "DStV 1.5");
            Directory.CreateDirectory(installPath);
            File.WriteAllText(Path.Combine(installPath, "DStVAssistant.dll"), "");
            // The install is recorded as installPath under the release and version key, next to
            // its uninstall key.
            using (var key = LocalMachine.CreateSubKey(@"SOFTWARE\Zenledex GmbH\DStVAssistant\SW 2020\1.5"))
                key.SetValue("installPath", installPath);
            LocalMachine.CreateSubKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Kl_SW2020DStVAssistant1.5").Dispose();

            form = Wizard.Open();
            // DStV mode, with version 1.5 for release 2020, makes the SW uninstall page remove the
            // DStV install.
            Dstv.DstvMode = true;
            SWX.SWVersionToInstallFor = 2020;
            SWX.VersionToUninstall = "1.5";
            form.GoTo("uninstallSWSSPDoItTab");
            // The asserts follow straight after the press, so the uninstall must be complete when
            // the press returns.
            form.Press("uninstallSWSSPDoItBtn");

            Assert.False(Directory.Exists(installPath));
            Assert.Empty(Dstv.GetInstalledVersions(2020));
            Assert.Null(LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Kl_SW2020DStVAssistant1.5"));
            Assert.Equal(100, form.Get<ProgressBar>("uninstallSWSSPProgressBar").Value);
        }

        [Fact]
        public void SWManagementShowsThePathOfEachRelease()
        {
            foreach (string sw in new[] { "2020", "2021" })
            {
                LocalMachine.CreateSubKey(@"SOFTWARE\SolidWorks\SOLIDWORKS " + sw).Dispose();
                // Each release gets a version 2.1.0 key with its own install path.
                using (var key = LocalMachine.CreateSubKey(@"SOFTWARE\Zenledex GmbH\AllaRelSW\SW " + sw + @"\2.1.0"))
                    key.SetValue("installPath", Path.Combine(temp, sw));
            }
            form = Wizard.Open("/modifyswssp");
            var rows = form.Get<DataGridView>("swSSPVersionVerwaltTable").Rows.Cast<DataGridViewRow>();
            // Column 2 must show each release's install path, in release order.
            Assert.Equal(new[] { Path.Combine(temp, "2020"), Path.Combine(temp, "2021") }, rows.Select(r => r.Cells[2].Value));
        }

        [Fact]
        public void NXSwitchPicksItsVersionOnTheVersionPage()
        {
            form = Wizard.Open("/tonxversion=nx1953.0ssp1.4.0");
            form.Press("instChoiceNextBtn");
            Assert.Equal("sspVers", form.Page());
            // The switch's version must be selected in the table, stored in NX.SSPVersion, and
            // must enable next.
            Assert.Equal("1.4.0", form.Get<DataGridView>("sspVersionTable").SelectedRows[0].Cells[0].Value);
            Assert.Equal("1.4.0", NX.SSPVersion);
            Assert.True(form.Get<Button>("SSPVersNextBtn").Enabled);
        }

        [Theory]
        [InlineData("", "languageTab")]
        [InlineData("/uninstall", "languageTab")]
        [InlineData("/modifyswssp", "swSSPVerwaltTab")]
        [InlineData("/tonxversion=nx1953.0ssp1.4.0", "nxInstChoiceTab")]
        public void CommandLineSwitchOpensItsPage(string argument, string page)
        {
            // No argument and /uninstall both open on the language page; each other switch opens
            // its own page.
            form = Wizard.Open(argument);
            Assert.Equal(page, form.Page());
        }

        [Fact]
        public void NXWithAWritableReuseFileGetsTheReuseEntryThatUninstallRemoves()
        {
            // NX's user defaults file (a reuse file without a reuse line yet) and env file, as the info file names them
            string dpv = Path.Combine(temp, "nx_user.dpv"), ssp = Path.Combine(temp, "SSP");
            // The user defaults file holds only an empty PrefValues element, so it has no reuse
            // line yet.
            File.WriteAllText(dpv, "<PrefValues></PrefValues>");
            File.WriteAllText(Path.Combine(temp, "ugii_env.dat"), "");
            File.WriteAllText(NX.AllaRelInfoFile, $"UGII_MAJOR_VERSION=12\nUGII_MINOR_VERSION=0\nUGII_LOCAL_USER_DEFAULTS={dpv}\nUGII_ENV_FILE={Path.Combine(temp, "ugii_env.dat")}\n");
            using (ZipArchive zip = ZipFile.Open(LangStuff.GetVarValue("SSP Zip Name"), ZipArchiveMode.Create)) zip.CreateEntry("1.3.0/NX12/SSP.dll");
            typeof(VeltaRioFrm).Assembly.GetType("VeltaRio.VeltaRio").GetProperty("IsFreshInst").SetValue(null, true);
            form = Wizard.Open();
            form.GoTo("nxConfigFileTab");
            form.Press("nxConfigFileNextBtn");
            // Every permission check form opened by the press is closed before the test goes on.
            foreach (var check in Application.OpenForms.OfType<CheckFilePermissions_Form>().ToList()) check.Close();
            // The writable reuse file is preselected; its combo entry ends with the quoted file
            // name.
            Assert.EndsWith("nx_user.dpv'", form.Get<ComboBox>("writableReuseLibComboBox").SelectedItem.ToString());

            NX.SSPVersion = "1.3.0";
            NX.SSPInstallPath = ssp;
            form.GoTo("sspInstTab");
            form.Press("sspInstBtn");
            Wizard.WaitFor(() => form.Get<Button>("sspInstBtn").Enabled);
            // The install adds a line of the form SSP <version>|<install path>.
            Assert.Contains("SSP 1.3.0|" + ssp, File.ReadAllText(dpv));

            NX.VersionToUninstallSSPFrom = "12.0";
            NX.SSPVersionToUninstall = "1.3.0";
            form.GoTo("uninstallSSPDoItTab");
            form.Press("uninstallSSPDoItBtn");
            // The static reuse file path is cleared so it does not carry into later tests.
            NXReuse.PathToReuseLibFile = null;
            Assert.False(Directory.Exists(ssp));
            // The uninstall must remove the install folder and the reuse line again.
            Assert.DoesNotContain("SSP 1.3.0|", File.ReadAllText(dpv));
        }

        [Fact]
        public void BackFromTheNXSwitchPageListsAWritableReuseFile()
        {
            File.WriteAllText(Path.Combine(temp, "nx_user.dpv"), "<PrefValues></PrefValues>");
            File.WriteAllText(NX.AllaRelInfoFile, "UGII_LOCAL_USER_DEFAULTS=" + Path.Combine(temp, "nx_user.dpv") + "\n");
            form = Wizard.Open("/tonxversion=nx12.0ssp1.3.0");
            // With a writable reuse file named in the info file, Back from the choice page must
            // lead to the reuse page.
            form.Press("instChoiceBackBtn");
            NXReuse.PathToReuseLibFile = null;
            Assert.Equal("nxReuseTab", form.Page());
        }

        [Fact]
        public void NXDetailsShowsTheChangelogTheServerHasForTheVersion()
        {
            form = Wizard.Open("/tonxversion=nx1953.0ssp1.4.0");
            form.Press("instChoiceNextBtn");
            var table = form.Get<DataGridView>("sspVersionTable");
            boxes.Shown.Clear();
            // a click on row 1.4.0's Details button
            typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(table, new object[] { new DataGridViewCellEventArgs(1, FirstColumn(table).IndexOf("1.4.0")) });
            // OnCellContentClick is protected, so it is invoked by reflection on column 1 of the
            // 1.4.0 row; exactly one message box must show that version.
            Assert.Contains("Version 1.4.0", boxes.Shown.Single());
        }

        [Fact]
        public void BackAfterAFailedNXDownloadReturnsToTheVersionPage()
        {
            // the stand-in has no package of 1.3.0 to serve: its download fails
            form = Wizard.Open("/tonxversion=nx1899.0ssp1.3.0");
            form.Press("instChoiceNextBtn");
            form.Press("SSPVersNextBtn");
            Assert.Equal("downloadSSPVersionTab", form.Page());
            // Once the download has failed, the cancel button reads text 2; pressing it then
            // returns to the version page.
            Wizard.WaitFor(() => form.Get<Button>("downloadSSPCancelBtn").Text == LangStuff.GetText(2));
            Assert.Equal(LangStuff.GetText(2), form.Get<Button>("downloadSSPCancelBtn").Text);
            form.Press("downloadSSPCancelBtn");
            Assert.Equal("sspVers", form.Page());
        }

        /// <summary>NX releases as the registry lists them, each with the given SSP versions installed.</summary>
        private void InstallSSP(string nx, params string[] ssps)
        {
            // The release key is created even with no versions. Each version key holds
            // installPath, pointing at a new folder temp/<release>/<version>.
            LocalMachine.CreateSubKey(@"SOFTWARE\Unigraphics Solutions\NX\" + nx).Dispose();
            foreach (string ssp in ssps)
                using (var key = LocalMachine.CreateSubKey(@"SOFTWARE\Zenledex GmbH\AllaRelNX\NX " + nx + @"\SSP " + ssp))
                    key.SetValue("installPath", Directory.CreateDirectory(Path.Combine(temp, nx, ssp)).FullName);
        }

        [Fact]
        public void ShortcutCleanupKeepsTheNXFolderWhileNXVersionsRemain()
        {
            InstallSSP("12.0", "1.3.0");
            form = Wizard.Open();
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu), "Programs",
                LangStuff.GetVarValue("Verz"), LangStuff.GetText(143) + " " + LangStuff.GetText(10));
            Directory.CreateDirectory(folder);
            try
            {
                // The cleanup is a public static method reached by type name. With release 12.0
                // still registered, the product folder must survive.
                typeof(VeltaRioFrm).Assembly.GetType("VeltaRio.VeltaRio").GetMethod("DeleteNXandorSWShortcuts").Invoke(null, null);
                Assert.True(Directory.Exists(folder));
            }
            finally
            {
                // Removed in finally, so the Start menu folder does not outlive the test.
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ManagementTabTakesANXReleaseWithoutADot()
        {
            // A release name without a dot, "12", must still give NXVersionMajor "12".
            InstallSSP("12", "1.3.0");
            form = Wizard.Open();
            form.GoTo("sspVerwaltTab");
            form.Call("SSPVerwaltTab_Enter", form, EventArgs.Empty);
            Assert.Equal("12", NX.NXVersionMajor);

            var table = form.Get<DataGridView>("sspVersionVerwaltTable");
            table.Rows[0].Selected = true;
            // Selecting row 0 sets the options button text from text 253, with the major version
            // filled in.
            form.Call("SSPVersionVerwaltTable_CellClick", table, new DataGridViewCellEventArgs(0, 0));
            Assert.Equal(string.Format(LangStuff.GetText(253), "12"), form.Get<Button>("changeNXOptionsBtn").Text);
        }

        [Fact]
        public void SSPUninstallPageListsANXReleaseWithoutADot()
        {
            InstallSSP("2206", "1.3.0");
            form = Wizard.Open();
            form.GoTo("uninstallSSPTab");
            form.Call("UninstallSSPTab_Enter", form, EventArgs.Empty);
            // The dotless release key 2206 must be listed as it is and also become the major
            // version.
            Assert.Equal(new List<string> { "2206" }, FirstColumn(form.Get<DataGridView>("uninstallSSPVersTable")));
            Assert.Equal("2206", NX.NXVersionMajor);
        }

        [Theory]
        [InlineData("UninstallSSPVersTable_DoubleClick")]
        [InlineData("UninstallSSPVersNextBtn_Click")]
        public void SSPUninstallNamesTheSeriesOfTheChosenRow(string handler)
        {
            InstallSSP("1899.0", "1.3.0");
            InstallSSP("2206", "1.4.0");
            form = Wizard.Open();
            form.GoTo("uninstallSSPTab");
            form.Call("UninstallSSPTab_Enter", form, EventArgs.Empty);
            var table = form.Get<DataGridView>("uninstallSSPVersTable");
            table.ClearSelection();
            // 1899.0 is chosen from two releases; both handlers must name its major version as the
            // series.
            table.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.ToString() == "1899.0").Selected = true;
            form.Call(handler, table, EventArgs.Empty);
            Assert.Equal("NX Version: 1899 Series", form.Get<Label>("uninstallNXVersLbl").Text);
        }

        [Fact]
        public void SSPUninstallFromTheSwitchNamesTheSeriesOfItsRelease()
        {
            InstallSSP("1899.0", "1.3.0");
            InstallSSP("2206", "1.4.0");
            // The switch names only the SSP version, so the release that holds 1.3.0 (1899.0) must
            // be found from it.
            form = Wizard.Open("/uninstallssp=1.3.0");
            form.Press("uninstallSSPNextBtn");
            Assert.Equal("NX Version: 1899 Series", form.Get<Label>("uninstallNXVersLbl").Text);
        }

        [Theory]
        [InlineData(new[] { "1.3.0", "1.4.0" }, new[] { "1.3.0" })]
        [InlineData(new string[0], new string[0])]
        public void ManagementTabIsEnteredAgainWithFewerOrNoVersions(string[] before, string[] after)
        {
            InstallSSP("12.0", before);
            form = Wizard.Open();
            form.GoTo("sspVerwaltTab");
            var table = form.Get<DataGridView>("sspVersionVerwaltTable");
            form.Call("SSPVerwaltTab_Enter", form, EventArgs.Empty);
            // The last row is selected before the rebuild, so re-entering must handle a selection
            // past the new end, or an empty table.
            if (table.Rows.Count > 0) table.Rows[table.Rows.Count - 1].Selected = true;

            // The whole version tree is dropped and recreated with the smaller set before the page
            // is entered again.
            LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Zenledex GmbH\AllaRelNX", false);
            InstallSSP("12.0", after);
            form.Call("SSPVerwaltTab_Enter", form, EventArgs.Empty);
            // Column 1 holds the versions; it must list exactly the remaining ones.
            Assert.Equal(after, table.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()));
        }

        [Fact]
        public void NXUninstallFromTheSwitchRemovesTheProgramAndUninstallKeys()
        {
            // NX 12.0 as its registry lists it, and SSP 1.3.0 installed into it
            InstallSSP("12.0", "1.3.0");
            LocalMachine.CreateSubKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Kl_NX12SSP130").Dispose();
            form = Wizard.Open("/uninstallssp=1.3.0");
            form.Press("uninstallSSPNextBtn");
            form.Press("uninstallSSPDoItBtn");
            // Both registry records for the release and version must be gone after the uninstall.
            Assert.Null(LocalMachine.OpenSubKey(@"SOFTWARE\Zenledex GmbH\AllaRelNX\NX 12.0\SSP 1.3.0"));
            Assert.Null(LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Kl_NX12SSP130"));
        }
    }
}
