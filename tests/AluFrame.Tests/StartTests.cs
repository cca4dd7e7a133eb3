using System.Linq;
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
                Assert.IsType<Zenledex.AluFrame.CallbackTarget>(host.App.CallbackObject);
                Assert.Equal(10, host.App.Pages.Count);
                var group = host.App.CommandManager.Groups.Single(g => g.UserId == 4107);
                Assert.Equal(new[] { "ShowBeamPmp", "ShowCutBeamsPmp", "ShowFaceCutPmp", "ShowStdConnInsertPmp", "ShowFootInsertPmp",
                    "ShowDeleteConnPmp", "ShowExportBomPmp", "ShowMetadataPmp", "UpdateAssembly",
                    "ShowStdConnCreatePmp", "ShowFootCreatePmp", "ShowDbBrowser", "ShowSettingsWindow", "SyncBeamArchive" },
                    group.Items.Where(i => i.Callback != null).Select(i => i.Callback));
                Assert.Equal(new[] { "OpenFlyout(bom)", "OpenFlyout(tool)" }, host.App.CommandManager.Flyouts.Select(f => f.Callback));
            }
        }
    }
}
