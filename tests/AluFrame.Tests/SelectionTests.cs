/*
 * Checks that the selection boxes of the profile pages refuse components they cannot use, and that
 * each refusal puts its reason in the box's tooltip. Each test opens an assembly, adds one
 * component, shows the page either through its callback or with Show2, and submits that component
 * to the boxes through the page handler.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SolidWorks.Interop.sldworks;
using Xunit;
using Zenledex.Alu;
using Zenledex.Alu.Sqlite;
using Zenledex.Core;

namespace AluFrame.Tests
{
    /// <summary>
    /// Every profile job starts with picking profiles (or sketch lines); a component that is no
    /// profile is refused.
    /// </summary>
    public class SelectionTests
    {
        /// <summary>
        /// Each case gives the callback that shows the page, or null to show it directly, the page
        /// title, the id of the selection box, and the tooltip expected after the refusal.
        /// </summary>
        [Theory]
        [InlineData("ShowBeamPmp", "Profiles", 101, "Invalid selection: The selected sketch segment is not a line.")]
        [InlineData("ShowCutBeamsPmp", "Cut profiles", 101, "Invalid selection: The selected component is not a profile, or it is the assembly itself.")]
        [InlineData("ShowFaceCutPmp", "Face cut", 201, null)]
        // ShowStdConnInsertPmp and ShowFootInsertPmp also hold the (WPF) wait dialog of the optional
        // sync, which Mono cannot compile: the host page is shown as those callbacks show it.
        [InlineData(null, "Insert joint", 101, "Invalid selection: The selected component is not a profile.")]
        [InlineData(null, "Insert end cap", 101, "Invalid selection: The selected component is not a profile.")]
        [InlineData("ShowStdConnCreatePmp", "Create joint", 101, "Invalid selection: The selected component is not a profile.")]
        [InlineData("ShowFootCreatePmp", "Create end cap", 101, "Invalid selection: The selected component is not a profile.")]
        [InlineData("ShowDeleteConnPmp", "Delete connections", 101, "Invalid selection: The selected component is not a profile, or it is the assembly itself.")]
        public void APartThatIsNoProfileIsRefused(string callback, string title, int box, string message)
        {
            using (var host = new AddinHost())
            {
                var assembly = host.OpenAssembly();
                // The part has no beam attribute and no template in the beam database, so none of
                // the pages treats it as a profile.
                var part = new PartDocClass(Path.Combine(Path.GetDirectoryName(assembly.PathName), "Bracket.SLDPRT"));
                var component = new ComponentClass(part, "Bracket-1");
                assembly.Components.Add(component);

                // The page is looked up before any callback runs, so the pages must already exist
                // once the add-in has connected.
                var page = host.App.Pages.Single(p => p.Title == title);
                if (callback != null)
                    host.Call(callback);
                else
                    page.Show2(0);
                Assert.True(page.Shown);
                string text = null;
                // The component is offered with selection type 20. A false return refuses it, and
                // text stays whatever the handler leaves there.
                Assert.False(page.Handler.OnSubmitSelection(box, component, 20, ref text));
                // For "Face cut" the expected message is null, so that refusal leaves no tooltip.
                Assert.Equal(message, ((PropertyManagerPageControlClass)page.Controls[box]).Tooltip);
                page.Close(false);
            }
        }

        /// <summary>
        /// Joints and end caps sit on a profile's slots and channels, which come from its template
        /// in the beam database: a profile without them gets neither.
        /// </summary>
        [Theory]
        [InlineData("Insert end cap", new[] { 101 }, "Invalid selection: The selected profile has no channels.")]
        [InlineData("Create end cap", new[] { 101 }, "Invalid selection: The selected profile has no channels.")]
        [InlineData("Insert joint", new[] { 201, 101 }, "Invalid selection: The axes of the selected profiles do not meet.")]
        public void AProfileWithoutSlotsOrChannelsGetsNoJoint(string title, int[] boxes, string message)
        {
            using (var host = new AddinHost())
            {
                var assembly = host.OpenAssembly();
                // The template inserted for this id has no channels and no slots, so the profile
                // is known but has nothing for a joint or an end cap to sit on.
                var id = new AluBeamId("Alu", "8", "40", "Flat");
                string file = Path.Combine(host.DocumentFolder.FullName, "Flat.SLDPRT");
                File.WriteAllText(file, "part");
                ((BeamDb)host.Addin.BeamDb).InsertTemplate(new AluTemplateData(id, (0.04, 0.01), new List<AluChannelData>(),
                    new List<AluSlotData>(), new Dictionary<string, string>()), new FileInfo(file));
                var component = new ComponentClass(new PartDocClass(file), "Flat-1");
                assembly.Components.Add(component);
                ((IAssemblyModel)host.Addin.SldWorks.GetActiveModel()).GetComponentByName("Flat-1").AddAttribute("KlAluBeam")
                    .SetContent(new XElement("AluBeam", id.ToXml()).ToString());

                var page = host.App.Pages.Single(p => p.Title == title);
                page.Show2(0);
                string text = null;
                // Every box except the last must accept the component. For "Insert joint", the
                // same component goes to box 201 and then to box 101, and the second submission is
                // refused with the axes message.
                foreach (int box in boxes.Take(boxes.Length - 1))
                    Assert.True(page.Handler.OnSubmitSelection(box, component, 20, ref text));
                Assert.False(page.Handler.OnSubmitSelection(boxes.Last(), component, 20, ref text));
                Assert.Equal(message, ((PropertyManagerPageControlClass)page.Controls[boxes.Last()]).Tooltip);
                page.Close(false);
            }
        }
    }
}
