/*
 * Exercises the property manager page wrapper against the shared host. A page is built with a
 * handler, a group and controls, then shown. It is driven through the host's page objects as a
 * user would, then closed, and the handler's recorded events show the order of its callbacks.
 * xUnit builds the class again for each test, so the constructor first opens an empty part as the
 * active document. Other tests check that only an Okay close leads to Execute, that handlers must
 * be public, and that the id-generating page numbers its items in creation order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;
using Xunit;
using Zenledex.Core;
using Zenledex.Core.PmpClasses;
using Zenledex.Core.Wrapper;

namespace Wrapper.Tests
{
    /// <summary>
    /// The handler records every override it receives, so the tests can compare the order of
    /// activation, control and execute callbacks; its Messenger is built from fixed test
    /// application details.
    /// </summary>
    public class RecordingHandler : PmpHandlerBase
    {
        public readonly List<string> Events = new List<string>();

        public RecordingHandler(IBasicPmpHandle pmp) : base(pmp, new Messenger(new Application("Tests", typeof(RecordingHandler), "support@example.org", Path.GetTempPath(), 7))) { }

        protected override void Execute() => Events.Add("Execute");
        protected override void AfterActivation(bool wasPinned) => Events.Add("Activated");
        public override void OnCheckboxCheck(int id, bool isChecked) => Events.Add($"Check {id} {isChecked}");
        public override void OnNumberboxChanged(int id, double value) => Events.Add($"Number {id} {value}");
    }

    /// <summary>
    /// This handler is internal, not public, so it exists only to show that CreatePage rejects a
    /// handler type that is not public.
    /// </summary>
    internal class HiddenHandler : RecordingHandler
    {
        public HiddenHandler(IBasicPmpHandle pmp) : base(pmp) { }
    }

    [Collection("host")]
    public class PmpTests
    {
        public PmpTests()
        {
            // Closing a page works on the active document.
            string part = Path.Combine(Path.GetTempPath(), "WrapperTestsPart.sldprt");
            File.WriteAllText(part, string.Empty);
            DocumentHandler.OpenDoc(part, swDocumentTypes_e.swDocPART, false);
        }

        [Fact]
        public void PageShowsItsControlsAndItsHandlerReceivesTheCallbacks()
        {
            var pmp = new PmpBase();
            var handler = new RecordingHandler(pmp);
            pmp.CreatePage("Export", handler);
            var group = pmp.AddGroup(1, "Options");
            var holes = group.AddCheckbox(2, "Holes", "Export holes");
            var offset = group.AddLengthBox(3, "Offset");
            // With the range set to 0..0.5, the later entry of 2.0 is clamped to 0.5, and both the
            // control's value and the handler's number event report 0.5.
            offset.SetRange(0, 0.5);
            pmp.Show();

            var page = TestHost.App.Pages.Last();
            Assert.True(page.Shown);
            Assert.True(page.Groups.Single().Visible && page.Groups.Single().Expanded);
            Assert.True(page.Controls[2].Visible && page.Controls[2].Enabled);
            Assert.Equal((short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge, page.Controls[2].LeftAlign);
            ((PropertyManagerPageCheckboxClass)page.Controls[2]).UserCheck(true);
            ((PropertyManagerPageNumberboxClass)page.Controls[3]).UserEnter(2.0);
            Assert.True(holes.Checked);
            Assert.Equal(0.5, offset.Value);
            // No unit is set on the length box, so millimetres is the displayed unit it starts
            // with.
            Assert.Equal(swLengthUnit_e.swMM, offset.DisplayedUnit);

            pmp.Close(true);
            Assert.False(page.Shown);
            // Activation comes first, then the control events in the order they were entered, and
            // Execute runs last after Close(true).
            Assert.Equal(new[] { "Activated", "Check 2 True", "Number 3 0.5", "Execute" }, handler.Events);
            // Closing the page leaves the feature tree of the active document enabled, which
            // relies on the part opened in the constructor.
            Assert.True(((FeatureManagerClass)TestHost.App.ActiveDoc.FeatureManager).EnableFeatureTree);
        }

        [Theory]
        [InlineData(swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Okay, true)]
        [InlineData(swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Cancel, false)]
        [InlineData(swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_UnknownReason, false)]
        public void OnlyOkayExecutesAfterClose(swPropertyManagerPageCloseReasons_e reason, bool executes)
        {
            var pmp = new PmpBase();
            var handler = new RecordingHandler(pmp);
            pmp.CreatePage("Export", handler);
            // Calls go straight through the host's handler interface, as the host would make them,
            // without showing the page.
            IPropertyManagerPage2Handler9 host = handler;
            host.OnClose((int)reason);
            host.AfterClose();
            // Only the Okay reason makes AfterClose run Execute; Cancel and unknown reasons close
            // the page without it.
            Assert.Equal(executes, handler.Events.Contains("Execute"));
        }

        [Fact]
        public void PageRejectsAHandlerThatIsNotPublic()
            => Assert.Throws<System.ArgumentException>(() => new PmpBase().CreatePage("Export", new HiddenHandler(new PmpBase())));

        [Fact]
        public void IdGeneratorPageNumbersGroupsAndControlsInCreationOrder()
        {
            // Ids start at 10 and are handed out in creation order across the group and its
            // controls. The two selection boxes draw marks 1 and 2 in turn, and the host's control
            // 13 carries the second mark.
            var pmp = new IdGeneratorPmpBase(new IdGenerator(10));
            pmp.CreatePage("Ids", new RecordingHandler(pmp));
            var group = pmp.AddGroup("Group");
            var checkbox = group.AddCheckbox("Check", "Hint");
            var first = group.AddSelectionbox("First");
            var second = group.AddSelectionbox("Second");

            Assert.Equal(new[] { 10, 11, 12, 13 }, new[] { group.Id, checkbox.Id, first.Id, second.Id });
            Assert.Equal(new[] { 1, 2 }, new[] { first.Mark, second.Mark });
            var controls = TestHost.App.Pages.Last().Controls;
            Assert.Equal(2, ((PropertyManagerPageSelectionboxClass)controls[13]).Mark);
        }
    }
}
