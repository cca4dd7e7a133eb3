/*
 * Checks that settings survive a restart: one add-in instance changes them and is disposed, which
 * disconnects it, and a second instance started without clearing the cache folder reads them back.
 */
using System.IO;
using Xunit;
using Zenledex.Alu;

namespace AluFrame.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsAreSavedOnDisconnectAndLoadedOnTheNextStart()
        {
            string shareFolder = Path.Combine(Path.GetTempPath(), "aluframe-share");
            // Each property is given a value different from what the second run will compare
            // against. The dispose at the end of this block disconnects the add-in.
            using (var host = new AddinHost())
            {
                var settings = host.Addin.Settings;
                settings.UpDir = UpDir.Z;
                settings.InsertVirtualBeams = false;
                settings.CutPreviewTransparency = 0.5;
                settings.ConnectionSubAssemblies = ConnectionSubAssemblies.Always;
                settings.BeamPosNoOffset = 100;
                settings.EnableJointSharing = true;
                settings.RemoteConnectionsFolder = new DirectoryInfo(shareFolder);
            }
            // With clearCache false, the cache folder written by the first run is kept for this
            // start.
            using (var host = new AddinHost(clearCache: false))
            {
                var settings = host.Addin.Settings;
                Assert.Equal(UpDir.Z, settings.UpDir);
                Assert.False(settings.InsertVirtualBeams);
                Assert.Equal(0.5, settings.CutPreviewTransparency);
                Assert.Equal(ConnectionSubAssemblies.Always, settings.ConnectionSubAssemblies);
                // BeamPosNoOffset is unsigned, so the expected value is written as 100u.
                Assert.Equal(100u, settings.BeamPosNoOffset);
                Assert.True(settings.EnableJointSharing);
                Assert.Equal(shareFolder, settings.RemoteConnectionsFolder.FullName);
            }
        }
    }
}
