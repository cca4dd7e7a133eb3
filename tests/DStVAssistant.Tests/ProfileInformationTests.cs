/*
 * Drives the report's view model without its WPF view. Each test fills an AnalyzedEntities through
 * Report with chosen bodies or plates, builds the tree with SetTree, then calls one menu action.
 * Providing information opens the coordinate chooser page, and its OK result is fed in directly
 * through ReportResult. The test then checks the NC attribute written on the body and where the
 * node moved; clearing reverses both. Export hands the nodes to the export page, and zoom selects
 * the component in the open assembly. Every test needs Started to have connected the add-in first.
 */
using System;
using System.IO;
using System.Linq;
using DStVAssistant.NumericalControl;
using DStVAssistant.NumericalControl.GUI;
using DStVAssistant.NumericalControl.GUI.Report;
using DStVAssistant.NumericalControl.NcBeams;
using DStVAssistant.NumericalControl.Preparation;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Xunit;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.NumericalControl.DSTV.BeamHandling;

namespace DStVAssistant.Tests
{
    /// <summary>
    /// The report's context menu items past the WPF tree: the view model on an analysis of the stand-in host's bodies.
    /// </summary>
    public class ProfileInformationTests
    {
        /// <summary>
        /// Unit axes at the origin, carried both by the page result and by the user-provided beam.
        /// </summary>
        private static readonly CoordinateSystem Axes = new CoordinateSystem(Vector.UnitX, Vector.UnitY, Vector.UnitZ, Point.Zero);
        /// <summary>
        /// A property, so each read builds a fresh dimensions object. Of its values the tests check
        /// only the profile size "U 100" and the height 0.1 after they are written to the body.
        /// </summary>
        private static NCAttribute.UserProvidedDimensions Dimensions => new NCAttribute.UserProvidedDimensions("U 100", 2, 0.1, 0.05, 0.0085, 0.006, 0, (0, 0), (0, 0), 10.6);

        /// <summary>
        /// The report's tree of an analysis that found only what <paramref name="fill"/> adds.
        /// </summary>
        private static ReportControlViewModel Report(Action<AnalyzedEntities> fill)
        {
            // Reading Connected runs Started's static constructor, which connects the add-in and
            // opens the active part. The test fails here if connecting returned false.
            Assert.True(Started.Connected);
            // The true flag lets Activator use a non-public parameterless constructor.
            var entities = (AnalyzedEntities)Activator.CreateInstance(typeof(AnalyzedEntities), true);
            // Every public field gets a new empty instance of its own type. That way fill can Add
            // to any list, and SetTree sees empty lists for the rest.
            foreach (var list in typeof(AnalyzedEntities).GetFields())
                list.SetValue(entities, Activator.CreateInstance(list.FieldType));
            fill(entities);
            var viewModel = new ReportControlViewModel();
            viewModel.SetTree(entities);
            return viewModel;
        }

        [Fact]
        public void ProvidedInformationIsWrittenToTheBodyAndMovesTheNodeUntilCleared()
        {
            // Component Beam-6 with one body. The quantity 3 given with it must survive both moves
            // of the node.
            var (component, fake) = FakeComponent.Create("Beam-6");
            Body body = fake.AddBody();
            var viewModel = Report(entities => entities.UnidentifiedBodies.Add((body, component, 3)));
            // Order of the tree's roots that this test depends on: index 4 holds unidentified
            // bodies and index 5 bodies with user-provided information.
            ReportTreeNode unidentified = viewModel.Nodes[4], userDefined = viewModel.Nodes[5];

            // The report is on an assembly: the page isolates the component in it.
            string assembly = Path.Combine(Started.Folder, "Report.SLDASM");
            // The assembly only has to exist as a file to be opened. It is the active document
            // while ProvideInformation runs and is closed right after.
            File.WriteAllText(assembly, "");
            int errors = 0, warnings = 0;
            Started.App.OpenDoc6(assembly, (int)swDocumentTypes_e.swDocASSEMBLY, 0, "", ref errors, ref warnings);
            viewModel.ProvideInformation(unidentified.Children.Single());
            Started.App.CloseDoc(assembly);
            // The page must still be shown after the assembly has closed, with a
            // CoordinateChooserPMPHandler as its handler.
            Assert.Contains(Started.App.Pages, page => page.Shown && page.Handler is CoordinateChooserPMPHandler);
            // What the page reports on OK.
            ReportControlViewModel.CoordinatePMP.ReportResult(Axes, NcBeamType.U, Dimensions);
            // Reporting the result writes the attribute and moves the node: unidentified is left
            // empty, and user-defined holds one UserInfoProvidedNode whose beam kept quantity 3.
            Assert.Empty(unidentified.Children);
            var node = Assert.IsType<UserInfoProvidedNode>(Assert.Single(userDefined.Children));
            Assert.Equal(3u, node.userProvidedBeam.PartData.Quantity);
            // Reads the attribute back from component and body to check the type U, the profile
            // size and the height 0.1.
            var written = new NCAttribute(component, body);
            Assert.Equal((NcBeamType.U, "U 100", 0.1), (written.BeamType, written.UserDimensions.ProfileSize, written.UserDimensions.Height));

            // Clearing removes the attribute from the body and moves the node back, again carrying
            // quantity 3.
            viewModel.ClearInformation(node);
            Assert.False(NCAttribute.HasNCAttribute(body));
            Assert.Empty(userDefined.Children);
            Assert.Equal(3u, Assert.IsType<UnidentifiedProfileNode>(Assert.Single(unidentified.Children)).quantity);
        }

        [Fact]
        public void ExportAllHandsTheBeamsOfEveryRootToTheExportPage()
        {
            // A beam body that gets user-provided data, and a plate component marked by a
            // PartAttribute of type Plate.
            var (profile, fake) = FakeComponent.Create("Beam-7");
            var (plate, _) = FakeComponent.Create("Plate-1");
            Body body = fake.AddBody();
            new Zenledex.Part.Attributes.PartAttribute(plate, "Plate", "");
            var viewModel = Report(entities =>
            {
                entities.UserInfoProvided.Add((new UserProvidedNcBeam(profile, body, Axes, Dimensions, NcBeamType.U, 1), body, profile));
                entities.WrappedPlates.Add((new DStVNcPlate(new Zenledex.Part.Plate(plate), false), plate));
            });
            viewModel.ExportItems(false);
            // Plates come before user-provided beams in the list handed to the export page. This
            // matches their root order: index 2 comes before index 5.
            Assert.Equal(new[] { "Plate-1", "Beam-7" }, ReportControlViewModel.ExportPMP.NcBeams.Select(pair => pair.Item1.Name));
        }

        [Fact]
        public void ZoomSelectsTheNodesComponentInTheActiveDocument()
        {
            string assembly = Path.Combine(Started.Folder, "Zoom.SLDASM");
            File.WriteAllText(assembly, "");
            int errors = 0, warnings = 0;
            // This assembly is the active document during ZoomTo, and its selection manager is
            // what the asserts read.
            var document = Started.App.OpenDoc6(assembly, (int)swDocumentTypes_e.swDocASSEMBLY, 0, "", ref errors, ref warnings);
            // The ComponentClass is kept so Assert.Same can compare the selected object with it.
            // SwConverter gives the Component interface that the plate wrapper takes.
            var placed = new ComponentClass(new PartDocClass("Plate-2.SLDPRT"), "Plate-2");
            var plate = SwConverter.Convert<Component>(placed);
            new Zenledex.Part.Attributes.PartAttribute(plate, "Plate", "");
            var viewModel = Report(entities => entities.WrappedPlates.Add((new DStVNcPlate(new Zenledex.Part.Plate(plate), false), plate)));
            try
            {
                // Nodes[2] holds the plates; ZoomTo is static and takes the single plate node.
                ReportControlViewModel.ZoomTo(viewModel.Nodes[2].Children.Single());
                // Mark -1 counts selections of any mark. Exactly one object is selected, and it is
                // the placed component itself.
                Assert.Equal(1, document.SelectionManager.GetSelectedObjectCount2(-1));
                Assert.Same(placed, document.SelectionManager.GetSelectedObject6(1, -1));
            }
            finally
            {
                // Closed in finally, so a failing assert does not leave the assembly open for
                // later tests, which share one application and run one at a time.
                Started.App.CloseDoc(assembly);
            }
        }
    }
}
