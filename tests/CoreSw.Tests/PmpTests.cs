/*
 * Tests the property manager page layer against in-process host objects. A page is built with a
 * group holding a checkbox and a button, and its callbacks go to a handler that records each one.
 * The tests also check how cursor states and button ids translate to host values, and that None
 * and Undefined are refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Xunit;
using Zenledex.Core.Sw;
using Zenledex.Core.Sw.Pmps;

namespace CoreSw.Tests
{
    public class RecordingHandler : Handler
    {
        /// <summary>
        /// Entries are added in the order the page raises the callbacks, and the first test
        /// compares that whole sequence.
        /// </summary>
        public readonly List<string> Events = new List<string>();

        public override void BeforeShow() => Events.Add("BeforeShow");
        public override void AfterActivation(bool wasPinned) => Events.Add("Activated");
        public override void OnCheckboxCheck(int id, bool check) => Events.Add($"Check {id} {check}");
        public override void OnButtonPress(int id) => Events.Add($"Press {id}");
        public override void BeforeClose(bool willExecute) => Events.Add($"BeforeClose {willExecute}");
        public override void Execute(bool isPinned) => Events.Add("Execute");
        public override void AfterClose() => Events.Add("AfterClose");
    }

    public class FramePmp : Pmp
    {
        public readonly RecordingHandler Recorder = new RecordingHandler();
        public Checkbox Holes;

        public FramePmp(SwInstance instance) : base("Frame", false, false, instance) { }

        public override Handler GetHandler() => Recorder;

        public override void Build()
        {
            var group = AddGroup("Options", 1);
            // Ids 2 and 3 are the keys the test later uses to find these controls in the host
            // page's Controls.
            Holes = group.AddCheckbox(new ControlParams { Id = 2, LeftAlign = LeftAlign.Indent }, "Holes", "Drill holes");
            group.AddButton(new ControlParams { Id = 3, SmallGapAbove = true }, "Apply", "Apply now");
        }
    }

    public class PmpTests
    {
        private readonly SldWorksClass app = new SldWorksClass();
        private readonly SwInstance instance;

        /// <summary>
        /// The handler turns any exception caught in a callback into a thrown one, so a failing
        /// callback fails the test.
        /// </summary>
        public PmpTests() => instance = new SwInstance(app, new ThrowingHandler(), 7);

        [Fact]
        public void PageBuiltFromGroupsRunsItsHandlersCallbacks()
        {
            var pmp = new FramePmp(instance);
            instance.AddPmp(pmp);
            var page = app.Pages.Single();
            var holes = (PropertyManagerPageCheckboxClass)page.Controls[2];
            Assert.Equal("Options", page.Groups.Single().Caption);
            Assert.Equal((short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent, holes.LeftAlign);

            pmp.Show();
            // UserCheck and UserPress act like a user on the host controls, raising the page's
            // callbacks with ids 2 and 3.
            holes.UserCheck(true);
            ((PropertyManagerPageButtonClass)page.Controls[3]).UserPress();
            Assert.True(pmp.Holes.GetChecked());
            pmp.SetButtonState(BuiltInButton.OK, false);
            Assert.False(page.Buttons[(int)swPropertyManagerPageButtons_e.swPropertyManagerPageButton_Ok]);
            // Closing with OK raises BeforeClose(True), then Execute, then AfterClose, which
            // completes the expected sequence.
            page.Close(true);

            Assert.Equal(new[] { "BeforeShow", "Activated", "Check 2 True", "Press 3", "BeforeClose True", "Execute", "AfterClose" }, pmp.Recorder.Events);
        }

        [Theory]
        [InlineData(CursorState.Arrow, (int)swPropertyManagerPageCursors_e.swPropertyManagerPageCursors_Arrow)]
        [InlineData(CursorState.SketchEntity, (int)swPropertyManagerPageCursors_e.swPropertyManagerPageCursors_SketchEntity)]
        public void CursorStatesAreHandedToTheHostAsItsOwnValues(CursorState state, int expected)
        {
            var pmp = new FramePmp(instance);
            instance.AddPmp(pmp);
            pmp.SetCursorState(state);
            // The host page holds the host enumeration's integer, not the library's CursorState
            // value.
            Assert.Equal(expected, app.Pages.Single().Cursor);
        }

        [Fact]
        public void ButtonNoneAndUndefinedAlignAreRefused()
        {
            var pmp = new FramePmp(instance);
            instance.AddPmp(pmp);
            Assert.Throws<ArgumentOutOfRangeException>(() => pmp.SetButtonState(BuiltInButton.None, true));
            // The ControlParams setter throws by itself, before any control is built.
            Assert.Throws<ArgumentOutOfRangeException>(() => new ControlParams { LeftAlign = LeftAlign.Undefined });
        }
    }
}
