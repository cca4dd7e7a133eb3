/*
 * Checks what connecting sets up in the host, and how RegistryInfo picks the install folder when
 * several releases are activated in the registry.
 */
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace AluFrame.Tests
{
    public class StartTests
    {
        [Fact]
        public void ConnectingRegistersThePagesAndTheToolbar()
        {
            using (var host = new AddinHost(enableBeamParsing: true))
            {
                // The add-in registers a CallbackTarget as the object that the host's callbacks
                // are sent to.
                Assert.IsType<Zenledex.AluFrame.CallbackTarget>(host.App.CallbackObject);
                // Ten pages are registered in the host while connecting, before any page is shown.
                Assert.Equal(10, host.App.Pages.Count);
                // The toolbar group is found by its user id and must appear exactly once.
                var group = host.App.CommandManager.Groups.Single(g => g.UserId == 4107);
                // Items without a callback are filtered out, and the rest must appear in exactly
                // this order.
                Assert.Equal(new[] { "ShowBeamPmp", "ShowCutBeamsPmp", "ShowFaceCutPmp", "ShowStdConnInsertPmp", "ShowFootInsertPmp",
                    "ShowDeleteConnPmp", "ShowExportBomPmp", "ShowMetadataPmp", "UpdateAssembly",
                    "ShowStdConnCreatePmp", "ShowFootCreatePmp", "ShowDbBrowser", "ShowSettingsWindow", "SyncBeamArchive" },
                    group.Items.Where(i => i.Callback != null).Select(i => i.Callback));
                // The two flyouts are registered separately from the group, each with its own
                // callback.
                Assert.Equal(new[] { "OpenFlyout(bom)", "OpenFlyout(tool)" }, host.App.CommandManager.Flyouts.Select(f => f.Callback));
            }
        }

        [Fact]
        public void TheNewestActiveReleaseGivesTheInstallFolder()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Zenledex GmbH\AluFrameSw"))
            {
                key.SetValue("Server", "127.0.0.1");
                key.SetValue("Port", AddinHost.LicensePort.ToString());
                // Two activated releases of the same version, ending in .9 and .10, each with its
                // own install folder.
                foreach (string release in new[] { "9", "10" })
                    using (var sub = key.CreateSubKey(@"SW 2099\1.2.3." + release))
                    {
                        sub.SetValue("Activated", 1, RegistryValueKind.DWord);
                        sub.SetValue("InstallPath", Path.Combine(Path.GetTempPath(), "release" + release));
                    }
                var info = new Zenledex.AluFrame.RegistryInfo("2099", "1.2.3");
                info.Retrieve();
                // The subtree is deleted before GetInstallFolder runs, so the folder must come
                // from what Retrieve read.
                key.DeleteSubKeyTree("SW 2099");
                // "release10" is expected, so releases are compared as numbers: 10 is newer than
                // 9, while a text comparison would put "9" after "10".
                Assert.Equal("release10", info.GetInstallFolder().Name);
            }
        }
    }
}
