using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using VeltaRio.Hilfsklassen;
using Xunit;

namespace VeltaRio.Tests
{
    [Collection("Wizard")]
    public sealed class WizardTests : IDisposable
    {
        private readonly string temp = Path.Combine(Path.GetTempPath(), "veltario-tests-" + Guid.NewGuid().ToString("N"));
        private readonly MessageBoxes boxes = new MessageBoxes();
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
            RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            hklm.DeleteSubKeyTree(@"SOFTWARE\SolidWorks\SOLIDWORKS 2020", false);
            hklm.DeleteSubKeyTree(@"SOFTWARE\Zenledex GmbH\DStVAssistant", false);
            hklm.DeleteSubKeyTree(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Kl_SW2020DStVAssistant1.5", false);
            SWX.SWVersionToInstallFor = -1;
            Dstv.DstvMode = false;
            File.Delete(NX.AllaRelInfoFile);
        }

        private static RegistryKey LocalMachine => RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

        private static List<string> FirstColumn(DataGridView table) => table.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value?.ToString()).ToList();

        [Fact]
        public void ChoosingTheLicenceServerLeadsThroughLanguagePathAndMacPages()
        {
            form = Wizard.Open();
            Assert.Equal("languageTab", form.Page());

            form.Press("langNextBtn");
            Assert.Equal("installChoiceTab", form.Page());

            var products = form.Get<GListBox>("progListBoxImg");
            products.SelectedIndex = products.Items.Cast<GListBoxItem>().ToList().FindIndex(i => i.Text == LangStuff.GetText(142));
            form.Press("progNextBtn");
            Assert.Equal("lcServPathTab", form.Page());

            form.Get<TextBox>("choosePathTxtBox").Text = temp;
            form.Press("choosePathNextBtn");
            Assert.Equal("lcServMacTab", form.Page());
            Assert.Equal(temp, LicenseServer.InstallPath);
        }

        [Fact]
        public void MacPageTakesTheMacOfTheChosenAdapterToTheInstallPage()
        {
            form = Wizard.Open();
            form.GoTo("lcServMacTab");
            var table = form.Get<DataGridView>("macTable");
            form.Call("LadeNetzwerkAdapter");
            Assert.Equal(LicenseServer.GetNetworkAdapters().Select(a => a.MacAddress), table.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()));

            table.Rows.Clear();
            table.Rows.Add("eth0", "0x02FC00000001");
            table.CurrentCell = table[1, 0];
            form.Call("MacTable_CellClick", table, new DataGridViewCellEventArgs(1, 0));
            Assert.True(form.Get<Button>("macNextBtn").Enabled);

            form.Press("macNextBtn");
            Assert.Equal("lcServInstTab", form.Page());
            Assert.Equal("02FC00000001", LicenseServer.InstallMac);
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
            Assert.Equal(valid, LicenseServer.CheckIfMacAddressIsValid(adapter, mac));
        }

        [Fact]
        public void VersionPagesListTheVersionsTheUpdateServerOffers()
        {
            form = Wizard.Open();
            NX.NXVersion = "1953.0";
            NX.NXVersionMajor = "1953";
            form.Call("RefreshInstalledAndAvailableVersions", true);
            Assert.Equal(new[] { "1.5.0", "1.4.0" }, FirstColumn(form.Get<DataGridView>("sspVersionTable")));

            LocalMachine.CreateSubKey(@"SOFTWARE\SolidWorks\SOLIDWORKS 2020").Dispose();
            SWX.SWVersionToInstallFor = 2020;
            form.Call("RefreshInstalledAndAvailableVersionsForSW", 2020);
            Assert.Equal(new[] { "2.1.0", "2.0.0" }, FirstColumn(form.Get<DataGridView>("swSSPVersionTable")));
        }

        [Fact]
        public void AnOnlineVersionFirstFetchesTheNewestInstaller()
        {
            string package = Path.Combine(Directory.CreateDirectory(Path.Combine(WizardFixture.Packages, "installer", "4.0.7")).FullName, "Inst.zip");
            File.Delete(package);
            using (var zip = ZipFile.Open(package, ZipArchiveMode.Create))
                zip.CreateEntryFromFile(typeof(VeltaRioFrm).Assembly.Location, "VeltaRio.exe");
            LocalMachine.CreateSubKey(@"SOFTWARE\SolidWorks\SOLIDWORKS 2020").Dispose();
            form = Wizard.Open("/toswversion=sw2020ssp2.1.0");
            form.Press("swSSPVersNextBtn");
            var downloaded = typeof(VeltaRioFrm).Assembly.GetType("VeltaRio.InstDownloader").GetProperty("DownloadedVersionPath");
            string installer = Path.Combine((string)downloaded.GetValue(null), "VeltaRio.exe");
            for (int i = 0; i < 100 && !File.Exists(installer); i++) { Application.DoEvents(); System.Threading.Thread.Sleep(100); }
            SWX.SelectedVersion = null;
            SWX.JumpToVersion = false;
            Assert.Equal("downloadSWSSPVersionTab", form.Page());
            Assert.True(File.Exists(installer));
            Directory.Delete(Path.GetDirectoryName(installer), true);
        }

        [Theory]
        [InlineData("localhost", 0)]
        [InlineData("no host!", 1)]
        public void LicenceServerTestRefusesAndStaysOnItsPage(string host, int messages)
        {
            form = Wizard.Open();
            form.GoTo("sspLicServerTab");
            form.Set("sspLicServInstallNextClicked", true);
            NX.SSPLicServHost = "";
            form.Get<ComboBox>("netPCComboBox").Text = host;
            var port = form.Get<TextBox>("portLicServTxtBox");
            port.Text = "15050";
            Color before = port.BackColor;
            boxes.Shown.Clear();
            form.Call("TestLicServerConnection");
            Assert.Equal(messages, boxes.Shown.Count);
            Assert.Equal("sspLicServerTab", form.Page());
            Assert.Equal("", NX.SSPLicServHost);
            Assert.Equal(messages == 0 ? Color.LightCoral : before, port.BackColor);
        }

        [Fact]
        public void FilePermissionCheckListsTheFilesNXUses()
        {
            File.WriteAllText("custom_dirs.dat", "");
            File.WriteAllText(NX.AllaRelInfoFile, "UGII_MAJOR_VERSION=1953\nUGII_CUSTOM_DIRECTORY_FILE=custom_dirs.dat\nUGII_ENV_FILE=missing_env.dat\n");
            form = Wizard.Open();
            form.GoTo("nxConfigFileTab");
            form.Press("nxConfigFileNextBtn");

            var check = Application.OpenForms.OfType<CheckFilePermissions_Form>().Single();
            var rows = check.permissionListBox.Items.Cast<GListBoxItem>().ToDictionary(i => i.Text, i => i.ImageIndex);
            check.Close();
            Assert.Equal(1, rows["Custom Dirs"]);
            Assert.Equal(2, rows["UGII Env"]);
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
            using (var key = LocalMachine.CreateSubKey(@"SOFTWARE\Zenledex GmbH\DStVAssistant\SW 2020\1.5"))
                key.SetValue("installPath", installPath);
            LocalMachine.CreateSubKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Kl_SW2020DStVAssistant1.5").Dispose();

            form = Wizard.Open();
            Dstv.DstvMode = true;
            SWX.SWVersionToInstallFor = 2020;
            SWX.VersionToUninstall = "1.5";
            form.GoTo("uninstallSWSSPDoItTab");
            form.Press("uninstallSWSSPDoItBtn");

            Assert.False(Directory.Exists(installPath));
            Assert.Empty(Dstv.GetInstalledVersions(2020));
            Assert.Null(LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Kl_SW2020DStVAssistant1.5"));
            Assert.Equal(100, form.Get<ProgressBar>("uninstallSWSSPProgressBar").Value);
        }

        [Theory]
        [InlineData("", "languageTab")]
        [InlineData("/uninstall", "languageTab")]
        [InlineData("/modifyswssp", "swSSPVerwaltTab")]
        [InlineData("/tonxversion=nx1953.0ssp1.4.0", "nxInstChoiceTab")]
        public void CommandLineSwitchOpensItsPage(string argument, string page)
        {
            form = Wizard.Open(argument);
            Assert.Equal(page, form.Page());
        }
    }
}
