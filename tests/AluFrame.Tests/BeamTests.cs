/*
 * Checks how the add-in handles profiles. Each test connects a fresh add-in through AddinHost,
 * fills its beam and section databases with AddProfiles, and then either drives the "Profiles"
 * page with the ShowBeamPmp callback or calls the chooser directly. The page tests close the page
 * with true and then check what the add-in wrote: the stored user input and the features and
 * components of the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolidWorks.Interop.sldworks;
using Xunit;
using Zenledex.Alu;
using Zenledex.Alu.Sqlite;
using Zenledex.Core.Numerics;
using Zenledex.Sections;
using Zenledex.SectionSqlite;
using Line = Zenledex.Sections.Line;

namespace AluFrame.Tests
{
    public class BeamTests
    {
        /// <summary>
        /// Adds one profile per name, all with the same first three id parts. Each template is
        /// inserted first, and the section is then stored under the uid that GetUid returns for
        /// that id, so the section needs its template already in place. Every profile gets the same
        /// square section, 0.04 wide on each side.
        /// </summary>
        internal static void AddProfiles(AddinHost host, params string[] names)
        {
            foreach (string name in names)
            {
                var id = new AluBeamId("Alu", "8", "40", name);
                // The template has outer size 0.04 by 0.04, one channel "1" at the origin, one
                // slot "S1" at (0.02, 0) with direction (1, 0), and no properties.
                var template = new AluTemplateData(id, (0.04, 0.04), new List<AluChannelData> { new AluChannelData(id, "1", (0, 0)) },
                    new List<AluSlotData> { new AluSlotData(id, "S1", (0.02, 0), (1, 0), false) }, new Dictionary<string, string>());
                // The template needs a part file that exists, so a file holding only the text
                // "part" is written to a unique temp path.
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".SLDPRT");
                File.WriteAllText(file, "part");
                ((BeamDb)host.Addin.BeamDb).InsertTemplate(template, new FileInfo(file));
                // The square is closed: each line ends where the next one starts, and the fourth
                // line returns to (-0.02, -0.02).
                var square = new Contour(new Segment[]
                {
                    new Line(new Point(-0.02, -0.02, 0), new Point(0.02, -0.02, 0)), new Line(new Point(0.02, -0.02, 0), new Point(0.02, 0.02, 0)),
                    new Line(new Point(0.02, 0.02, 0), new Point(-0.02, 0.02, 0)), new Line(new Point(-0.02, 0.02, 0), new Point(-0.02, -0.02, 0)),
                });
                ((SectionSource)host.Addin.SectionDb).InsertSection(host.Addin.BeamDb.GetUid(id).Value, new Section(new[] { square }));
            }
        }

        [Fact]
        public void InsertingMarksTheFrameAndRemembersTheProfileChosen()
        {
            using (var host = new AddinHost())
            {
                AddProfiles(host, "40x40", "40x80");
                var assembly = host.OpenAssembly();
                host.Call("ShowBeamPmp");
                var page = host.App.Pages.Single(p => p.Title == "Profiles");
                // The combobox lists the profiles in the order AddProfiles inserted them, so index
                // 1 in the next line selects "40x80".
                Assert.Equal(new[] { "40x40", "40x80" }, ((PropertyManagerPageComboboxClass)page.Controls[204]).Items);
                ((PropertyManagerPageComboboxClass)page.Controls[204]).UserSelect(1);
                page.Close(true);

                // After the page closes, the name chosen in the combobox is read back from the
                // user inputs stored under the key "AluBeamPmp".
                Assert.Equal("40x80", host.Addin.AluDatabase.LoadUserInput("AluBeamPmp", "Name", "Alu_8_40"));
                // The frame's identifier, which every inserted beam refers to, is written to the assembly.
                Assert.Equal("Attribute", assembly.Features.Single().GetTypeName2());
            }
        }

        [Fact]
        public void UpdatingAFrameWithoutProfilesChangesNothing()
        {
            using (var host = new AddinHost())
            {
                AddProfiles(host, "40x40");
                var assembly = host.OpenAssembly();
                host.Call("ShowBeamPmp");
                host.App.Pages.Single(p => p.Title == "Profiles").Close(true);

                host.Call("UpdateAssembly");
                // Running the update right after the page closed leaves the frame attribute as the
                // only feature, and no beam component is added.
                Assert.Equal("Attribute", assembly.Features.Single().GetTypeName2());
                Assert.Empty(assembly.Components);
            }
        }

        [Fact]
        public void ChoosingAProfileMissingFromTheDatabaseKeepsTheChosenOne()
        {
            using (var host = new AddinHost())
            {
                AddProfiles(host, "40x40", "40x80");
                var chooser = new Zenledex.AluFrame.AluBeamChooser(host.Addin);
                chooser.SetBeam(new AluBeamId("Alu", "8", "40", "40x80"));
                // "40x120" was never added, so this call leaves the earlier choice in place, as
                // the next assertion checks.
                chooser.SetBeam(new AluBeamId("Alu", "8", "40", "40x120"));
                Assert.Equal(new AluBeamId("Alu", "8", "40", "40x80"), chooser.ChosenBeam);
            }
        }
    }
}
