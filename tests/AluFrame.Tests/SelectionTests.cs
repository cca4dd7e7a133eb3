using System.IO;
using System.Linq;
using SolidWorks.Interop.sldworks;
using Xunit;

namespace AluFrame.Tests
{
    /// <summary>
    /// Every profile job starts with picking profiles (or sketch lines); a component that is no
    /// profile is refused.
    /// </summary>
    public class SelectionTests
    {
        [Theory]
        [InlineData("ShowBeamPmp", "Profiles", 101, "Invalid selection: Sketch segment not line message")]
        [InlineData("ShowCutBeamsPmp", "Cut profiles", 101, "Invalid selection: Component not profile or root")]
        [InlineData("ShowFaceCutPmp", "Face cut", 201, null)]
        // ShowStdConnInsertPmp and ShowFootInsertPmp also hold the (WPF) wait dialog of the optional
        // sync, which Mono cannot compile: the host page is shown as those callbacks show it.
        [InlineData(null, "Insert joint", 101, "Invalid selection: Component not profile message")]
        [InlineData(null, "Insert end cap", 101, "Invalid selection: Component not profile message")]
        [InlineData("ShowStdConnCreatePmp", "Create joint", 101, "Invalid selection: Component not profile message")]
        [InlineData("ShowFootCreatePmp", "Create end cap", 101, "Invalid selection: Component not profile message")]
        [InlineData("ShowDeleteConnPmp", "Delete connections", 101, "Invalid selection: Component not profile or root")]
        public void APartThatIsNoProfileIsRefused(string callback, string title, int box, string message)
        {
            using (var host = new AddinHost())
            {
                var assembly = host.OpenAssembly();
                var part = new PartDocClass(Path.Combine(Path.GetDirectoryName(assembly.PathName), "Bracket.SLDPRT"));
                var component = new ComponentClass(part, "Bracket-1");
                assembly.Components.Add(component);

                var page = host.App.Pages.Single(p => p.Title == title);
                if (callback != null)
                    host.Call(callback);
                else
                    page.Show2(0);
                Assert.True(page.Shown);
                string text = null;
                Assert.False(page.Handler.OnSubmitSelection(box, component, 20, ref text));
                Assert.Equal(message, ((PropertyManagerPageControlClass)page.Controls[box]).Tooltip);
                page.Close(false);
            }
        }
    }
}
