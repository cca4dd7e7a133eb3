/*
 * Checks that the assembly commands stay disabled when no license can be had, whether the license
 * server is missing or running without a license, and that the reason is shown only once.
 */
using System.IO;
using SolidWorks.Interop.sldworks;
using Xunit;
using Zenledex.AluFrame;
using Zenledex.License.Server;

namespace AluFrame.Tests
{
    public class LicenceTests
    {
        [Theory]
        [InlineData(false, "The connection to the license server failed.")]
        [InlineData(true, "No license is available for the AluFrame Assistant.")]
        public void AssemblyCommandsStayDisabledWithoutALicence(bool serverRuns, string message)
        {
            // When serverRuns is false, nothing listens on the port the registry names. Because
            // using accepts null, no server is created and nothing is disposed.
            using (var server = serverRuns ? new LicenseServer(AddinHost.LicensePort) : null)
            using (var host = new AddinHost())
            {
                host.OpenAssembly();
                // The assembly commands report 0 (disabled), while commands that are always
                // available still report 1.
                Assert.Equal(0, host.Call("EnableInAssembly"));
                Assert.Equal(1, host.Call("EnableAlways"));
                Assert.Equal(new[] { message }, host.App.Messages);
                // Reported once; later polls stay disabled quietly.
                Assert.Equal(0, host.Call("EnableInAssembly"));
                Assert.Single(host.App.Messages);
            }
        }
    }
}
