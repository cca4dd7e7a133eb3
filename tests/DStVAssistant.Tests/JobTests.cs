/*
 * Integration tests of the add-in running in the shared in-process host from Started. They cover
 * the command bar and its enable checks, NC export of a single plate beam, the weld warp
 * properties stored on the component, registry-based install detection and the update check, the
 * start assistant's component filter, and settings and profile database persistence. Tests share
 * the connected add-in, the settings singletons and the database file, so several of them restore
 * what they change before ending.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Microsoft.Win32;
using DStVAssistant.NumericalControl.GUI;
using DStVAssistant.NumericalControl.GUI.Report;
using DStVAssistant.Settings;
using DStVAssistant.Settings.ViewModels;
using NumericalControl.Tests;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Xunit;
using Zenledex.Core.Wrapper;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.NumericalControl.DSTV.Document;
using Zenledex.NumericalControl.ProfileDetection;
using ProfileDb = DStVAssistant.ProfileDatabase.ProfileDatabase;
using ProfileEntry = DStVAssistant.ProfileDatabase.ProfileDatabaseEntry;

namespace DStVAssistant.Tests
{
    public class JobTests
    {
        private static readonly SldWorksClass App = Started.App;

        [Fact]
        public void StartAddsTheCommandBarWhoseLicensedCommandsStayOffWithoutALicence()
        {
            Assert.True(Started.Connected);
            CommandGroupClass group = Assert.Single(App.CommandManager.Groups);
            Assert.Equal(165590, group.UserId);
            Assert.Equal(new[] { "StartDStVAssistantWindow", "ShowNCExportPMP", "ShowStartAssistantPMP", "OpenCostingDatabase", "OpenSettings" },
                group.Items.Select(item => item.Callback));
            Assert.Equal("DStV Assistant", Assert.Single(App.CommandManager.Tabs).Name);
            // An assembly is active: the licence stand-in refuses, so only the commands without a licence check are on.
            string assembly = Path.Combine(Started.Folder, "Frame.SLDASM");
            File.WriteAllText(assembly, "");
            int errors = 0, warnings = 0;
            Assert.NotNull(App.OpenDoc6(assembly, (int)swDocumentTypes_e.swDocASSEMBLY, 0, "", ref errors, ref warnings));
            Assert.Equal(new object[] { 0, 0, 0, 1, 1 }, group.Items.Select(item => App.CallAddinCallback(item.EnableMethod)));
            // Closing the assembly leaves no active document for later tests.
            App.CloseDoc(assembly);

            App.CallAddinCallback("ShowStartAssistantPMP");
            Assert.Contains(App.Pages, page => page.Shown && page.Handler is StartAssistantPMPHandler);
        }

        /// <summary>
        /// A plate beam 0.5 long, 0.2 wide and 0.01 thick whose body is named Body1, a name that
        /// appears in the exported file name. Each call builds a new one, so tests do not share it.
        /// </summary>
        internal static FakeBeam Plate() => new FakeBeam
        {
            BeamBody = new Func<FakeBody>(() => { var body = FakeBody.Plate(0.5, 0.2, 0.01, (0.1, 0.05, 0.022), (0.4, 0.15, 0.018)); body.Name = "Body1"; return body; })(),
            ProfileSize = "BL10*200", TypeAbbreviation = NcBeamType.B,
            Length = 0.5, Width = 0.2, WebThickness = 0.01, WeightPerMeter = 15.7, CoatingArea = 0.42,
            PartData = new PartData { Material = "S235JR", Quantity = 2 },
        };

        /// <summary>
        /// The export page on the selected beams, as the report's context menu opens it, confirmed with OK.
        /// </summary>
        private static string[] Export((Component, INcBeam) beam, Action<ExportPMP> choose = null, string order = "A100", string orderFolder = "A100")
        {
            // Each export goes to its own new folder, so any .nc file found there belongs to this
            // call.
            string folder = Started.NewFolder();
            var page = new ExportPMP();
            page.ShowPMP(new List<(Component, INcBeam)> { beam }, false);
            choose?.Invoke(page);
            page.ExportPath = folder;
            page.OrderNumber = order;
            // Close(true) confirms the page, and the export runs. The files are then searched for
            // recursively below the folder named after the order.
            page.Close(true);
            return Directory.GetFiles(Path.Combine(folder, orderFolder), "*.nc", SearchOption.AllDirectories);
        }

        [Fact]
        public void ExportWritesTheNcFileOfEachBeam()
        {
            var (component, _) = FakeComponent.Create("Beam-1");
            string file = Assert.Single(Export((component, Plate())));
            // Named after the default naming settings: position number, component and body.
            Assert.Equal("0-Beam-1-Body1.nc", Path.GetFileName(file));
            string[] lines = File.ReadAllLines(file);
            // ST opens the file and EN closes it. The order number and the part name each sit on
            // an indented line of their own.
            Assert.Equal("ST", lines[0]);
            Assert.Contains("  A100", lines);
            Assert.Contains("  0-Beam-1-Body1", lines);
            Assert.Equal("EN", lines.Last());
        }

        [Fact]
        public void ExportOfAnOrderNumberWithASlashLandsInOneFolderNamedAfterIt()
        {
            var (component, _) = FakeComponent.Create("Beam-8");
            // The expected folder is 24-17, which is the order with its slash turned into a dash,
            // and exactly one file must be found beneath it.
            Assert.Single(Export((component, Plate()), order: "24/17", orderFolder: "24-17"));
        }

        [Theory]
        [InlineData("2", "0.501", "0.001")]
        [InlineData(null, null, null)]
        public void ExportLengthensTheBeamByItsWeldWarpFactor(string factor, string lengthBefore, string addition)
        {
            var (component, fake) = FakeComponent.Create("Beam-2");
            if (factor != null)
                fake.Properties.Add3("klWeldWarp", 30, factor, 1);
            string file = Assert.Single(Export((component, Plate())));
            Assert.Equal(lengthBefore, Property(fake, "klLengthBeforeWeldWarp"));
            Assert.Equal(addition, Property(fake, "klWeldWarpAddition"));
            // For the 0.5 plate, the length line is 500.00 without a factor. With factor 2, the
            // export stores 0.501 as the length before weld warp and 0.001 as the addition, and
            // writes 501.00. Without a factor, neither property is written.
            Assert.Contains(File.ReadAllLines(file), line => line.Trim() == (factor == null ? "500.00" : "501.00"));
        }

        [Fact]
        public void WeldWarpAssignedInTheReportIsReadByTheExport()
        {
            var (component, fake) = FakeComponent.Create("Beam-6");
            // The node's beam is not read: the factor goes to the component owning it.
            var beam = (IdentifiedNcBeam)FormatterServices.GetUninitializedObject(typeof(IdentifiedNcBeam));
            ReportControlViewModel.AssignWeldWarp(new IdentifiedProfileNode(component, null, beam), () => 2);
            Export((component, Plate()));
            // Factor 2 set through the report gives the same 0.501 as setting the property
            // directly.
            Assert.Equal("0.501", Property(fake, "klLengthBeforeWeldWarp"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ExportWritesTheBlocksChosenOnThePage(bool boreHoles)
        {
            var (component, _) = FakeComponent.Create("Beam-4");
            string file = Assert.Single(Export((component, Plate()), page => page.ExportBoreBlocks = boreHoles));
            string[] lines = File.ReadAllLines(file);
            // BO lines appear only when bore blocks are chosen, while AK is written in both cases.
            Assert.Equal(boreHoles, lines.Contains("BO"));
            Assert.Contains("AK", lines);
        }

        private static string Property(FakeComponent component, string name) =>
            component.Properties.Get6(name, false, out string value, out string _, out bool present, out bool _) is int && present ? value : null;

        [Fact]
        public void StartOffersTheNewerVersionTheUpdateToolReports()
        {
            // The built 005 CheckForUpdate asks the update stand-in (its config) and reads its region database from ../libs.
            string tool = Path.Combine(Started.Folder, "CheckForUpdate.exe"), libs = Path.Combine(Started.Folder, "..", "libs");
            // The update tool's config points both its update server and its IP check at the local
            // server started below on port 18406.
            File.WriteAllText(tool + ".config", "<configuration><appSettings><add key=\"UpdateServer\" value=\"http://127.0.0.1:18406\" />" +
                "<add key=\"CheckIpUrl\" value=\"http://127.0.0.1:18406/checkip\" /></appSettings></configuration>");
            Directory.CreateDirectory(libs);
            File.Copy(Path.Combine(Started.Folder, "dbip-country-lite-2018-10.mmdb"), Path.Combine(libs, "dbip-country-lite-2018-10.mmdb"), true);
            using (var server = new UpdateServer.UpdateServer(18406))
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Zenledex GmbH\DStVAssistant"))
            {
                // The server answers from the release list read from releases.txt.
                server.AddCheckForUpdateRoutes(UpdateServer.Release.Read(File.ReadAllLines(Path.Combine(Started.Folder, "releases.txt"))));
                server.Start();
                // Connecting reads this registry value to find the update tool. The value is
                // deleted right after connecting, so later connects do not find it.
                key.SetValue("checkUpdatePath", tool);
                Assert.True(new DStVAssistantAddin().ConnectToSW(App, 1));
                key.DeleteValue("checkUpdatePath");
            }
            // The add-in reports the newer version through the messages collected in
            // AddinHost.WpfTypesForMono.
            Assert.Contains(AddinHost.WpfTypesForMono.Messages, message => message.StartsWith("A new version of DStV Assistant is available"));
        }

        [Fact]
        public void DisconnectRemovesTheCommandGroup()
        {
            var addin = new DStVAssistantAddin();
            Assert.True(addin.ConnectToSW(App, 1));
            // Removes the group, then fails to release the manager: Marshal.ReleaseComObject refuses the stand-in's plain object.
            Record.Exception(() => addin.DisconnectFromSW());
            Assert.Empty(App.CommandManager.Groups);
            // Connected again for the other tests.
            Assert.True(new DStVAssistantAddin().ConnectToSW(App, 1));
        }

        [Theory]
        [InlineData(RegistryValueKind.DWord, 1, true)]
        [InlineData(RegistryValueKind.DWord, 0, false)]
        [InlineData(RegistryValueKind.String, "1", false)]
        public void StartCountsAnInstallOnlyWhenActivatedByANonZeroDword(RegistryValueKind kind, object activated, bool counts)
        {
            Assert.True(Started.Connected);
            var addin = new DStVAssistantAddin();
            using (var install = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Zenledex GmbH\DStVAssistant\DStVA 1.0.0"))
            {
                install.SetValue("Activated", activated, kind);
                // ReadRegistry is expected to throw unless Activated is a non-zero DWORD: 1
                // counts, but 0 and the string "1" do not.
                Exception error = Record.Exception(() => addin.ReadRegistry(out string port, out string server));
                // Activated is reset to DWORD 1 before the key is disposed, which leaves an
                // activated install for the other tests.
                install.SetValue("Activated", 1, RegistryValueKind.DWord);
                Assert.Equal(counts, error == null);
            }
            Assert.Equal(counts ? Started.Folder : null, addin.InstallPath);
            // On success, the install path is Started.Folder and the version is 1.0.0, as in the
            // key's name. On failure, both stay null.
            Assert.Equal(counts ? "1.0.0" : null, addin.FullVersionAsString);
        }

        /// <summary>
        /// The start-assistant analysis opens a WPF progress window before its first step, so it cannot run here: this
        /// begins at the filter it puts each component of the assemblies through.
        /// </summary>
        [Theory]
        [InlineData(true, "Bought", false)]
        [InlineData(true, "Made", true)]
        [InlineData(false, "Bought", true)]
        public void AnalysisLeavesOutTheComponentsTheCustomPropertyFilterMatches(bool filter, string value, bool analysed)
        {
            Assert.True(Started.Connected);
            var (component, fake) = FakeComponent.Create("Beam-5");
            fake.Properties.Add3("Supply", 30, value, 1);
            FilterSettings settings = FilterSettings.Instance;
            (settings.FilterCustomProperty, settings.CustomProperty, settings.CustomPropertyValue) = (filter, "Supply", "Bought");
            // ApplyFilter returns whether the component is analysed. With the filter on, Supply =
            // Bought is left out and Made is kept. With the filter off, the component is kept.
            Assert.Equal(analysed, settings.ApplyFilter(component));
            // Reloading from the database undoes the changes to the shared settings singleton.
            settings.LoadFromDatabase();
        }

        [Fact]
        public void SettingsSavedFromTheViewModelAreLoadedAgain()
        {
            var viewModel = new DimensionReferenceSettingsViewModel { FrontReference = DimensionReference.SymmetricAxis, TopReference = DimensionReference.TopEdge };
            viewModel.SaveToDatabase();
            // Changing the singleton after saving shows that loading really restores the saved
            // value, rather than keeping the in-memory one.
            DimensionReferenceSettings.Instance.FrontViewDimensionReference = DimensionReference.None;
            DimensionReferenceSettings.Instance.LoadFromDatabase();

            // A new view model is expected to take its values from the reloaded settings.
            var loaded = new DimensionReferenceSettingsViewModel();
            Assert.Equal(DimensionReference.SymmetricAxis, loaded.FrontReference);
            Assert.Equal(DimensionReference.TopEdge, loaded.TopReference);
        }

        [Fact]
        public void ProfileDatabaseStartsFromItsSeedAndKeepsWhatIsAdded()
        {
            // The start copied the seed into the profile database.
            Assert.True(Started.Connected);
            var database = new ProfileDb(ProfileDb.DatabasePath);
            Assert.True(database.TryGetMatchingProfiles(NcBeamType.I, "EN", 0.10002, 0.055, 0.0057, 0.0041, out var found, 0.0001));
            Assert.Equal("IPE 100", found.First().Name);

            // A new GUID on each run keeps the standard unique, since the database file keeps
            // entries from earlier runs.
            string standard = "Works " + Guid.NewGuid();
            database.AddEntry(new ProfileEntry { Name = "SHS 40x4", Standard = standard, BeamType = NcBeamType.M, Height = 0.04, Width = 0.04, FlangeThickness = 0.004, WebThickness = 0.004, WeightPerMeter = 4.4 });
            database.SaveDatabase();

            // Reopening from the path shows that the entry was written to the file and not only
            // kept in memory.
            var reopened = new ProfileDb(ProfileDb.DatabasePath);
            Assert.Contains(standard, reopened.GetProfileStandards());
            Assert.True(reopened.TryGetMatchingProfiles(NcBeamType.M, standard, 0.04, 0.04, 0.004, 0.004, out found, 0.0001));
            Assert.Equal(4.4, found.Single().WeightPerMeter);
        }
    }
}
