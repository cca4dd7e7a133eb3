/*
 * Drives the command-manager wrapper against the shared host of the "host" collection. A callback
 * object is registered under cookie 7, and a command group is built, filled, activated and placed
 * in a tab box. The test then reads the host's own group and tab objects back to check ids, item
 * options and text display values. Recorded callback strings are replayed through the host, so the
 * registered object's methods run in item order. Other tests cover removing an unknown group,
 * reading the year from the build name and comparing registry group ids.
 */
using System.Collections.Generic;
using System.Linq;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Xunit;
using Zenledex.Core;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper.CommandManagerClasses;

namespace Wrapper.Tests
{
    /// <summary>
    /// The host calls back into this object; each method appends a marker so the test can see which
    /// callbacks ran and in what order, with Open's argument taken from the callback string.
    /// </summary>
    public class Callbacks
    {
        public readonly List<string> Calls = new List<string>();

        public void Export() => Calls.Add("Export");
        public void Open(string what) => Calls.Add("Open " + what);
    }

    [Collection("host")]
    public class CommandManagerTests
    {
        [Fact]
        public void CommandGroupGetsItsButtonsAndTheHostRunsTheirCallbacks()
        {
            var callbacks = new Callbacks();
            // Cookie 7 ties this callback object to the command manager fetched on the next line;
            // the other tests in this class use the same number.
            Assert.True(Solidworks.SetAddinCallbackInfo(callbacks, 7));
            var manager = Solidworks.GetCommandManager(7);

            var group = manager.CreateCommandGroup(100, "Tools", "Tool commands", true);
            group.HasMenu = true;
            group.AddCommandItem("Export", "Export the part", 0, "Export", "CanExport", 1);
            // The spacer takes an item slot, so the two commands end up at positions 0 and 2; this
            // is why the tab box and the assertions use CommandId(0) and CommandId(2).
            group.AddSpacer();
            group.AddCommandItem("Open", "Open a list", 1, "Open(bom)", "CanOpen", 2);
            group.Activate();
            manager.AddCommandTab(swDocumentTypes_e.swDocPART, "Zen").AddCommandTabBoxFilled(new[] { group.CommandId(0), group.CommandId(2) }, new[] { TextDisplay.TextBelow, TextDisplay.NoText });

            var hostGroup = (CommandGroupClass)manager.GetCommandGroup(100).Raw;
            Assert.Equal(3, hostGroup.NumberOfGroupItems);
            Assert.True(group.CommandId(0) > 0 && group.CommandId(2) > group.CommandId(0));
            // With HasMenu set, each item is expected to be both a menu item and a toolbar item.
            Assert.All(hostGroup.Items, i => Assert.Equal((int)swCommandItemType_e.swMenuItem | (int)swCommandItemType_e.swToolbarItem, i.Options));
            var box = TestHost.App.CommandManager.Tabs.Single(t => t.Name == "Zen").Boxes.Single();
            Assert.Equal(new[] { group.CommandId(0), group.CommandId(2) }, box.CommandIds);
            Assert.Equal(new[] { (int)swCommandTabButtonTextDisplay_e.swCommandTabButton_TextBelow, (int)swCommandTabButtonTextDisplay_e.swCommandTabButton_NoText }, box.TextDisplays);

            // Items with no callback string are skipped; the remaining items are invoked in item
            // order, which gives the expected order of calls.
            foreach (var item in hostGroup.Items.Where(i => i.Callback != null))
                TestHost.App.CallAddinCallback(item.Callback);
            Assert.Equal(new[] { "Export", "Open bom" }, callbacks.Calls);

            // After removal, GetCommandGroup returns null for the id instead of throwing.
            manager.RemoveCommandGroup(100, true);
            Assert.Null(manager.GetCommandGroup(100));
        }

        [Fact]
        public void RemovingAnUnknownGroupThrowsWithTheResourceMessage()
        {
            var manager = Solidworks.GetCommandManager(7);
            // Group 999 was never created, so removal fails and the wrapper throws its own
            // exception carrying the message checked below.
            var error = Assert.Throws<SolidworksException>(() => manager.RemoveCommandGroup(999, true));
            Assert.Equal("Removing a group failed.", error.Message);
        }

        [Fact]
        public void YearVersionIsFoundAtTheEndOfTheBuildName()
        {
            string build = TestHost.App.BuildNumber;
            TestHost.App.BuildNumber = "sw2023";
            try { Assert.Equal("2023", Solidworks.GetSolidworksYearVersion()); }
            finally { TestHost.App.BuildNumber = build; }
        }

        /// <summary>
        /// Registry {3,-1,2,2} matches add-in {2,3} because -1 is dropped and duplicates collapse;
        /// a registry holding only -1 equals an empty list; an id missing on either side makes the
        /// lists differ.
        /// </summary>
        [Theory]
        [InlineData(new[] { 3, -1, 2, 2 }, new[] { 2, 3 }, true)]
        [InlineData(new[] { -1 }, new int[0], true)]
        [InlineData(new[] { 2, 3 }, new[] { 2 }, false)]
        [InlineData(new[] { 2 }, new[] { 2, 4 }, false)]
        public void RegistryGroupIdsCompareAsSetsWithoutMinusOne(int[] registry, int[] addin, bool equal)
            => Assert.Equal(equal, Zenledex.Core.Wrapper.CommandManagerClasses.CommandManager.EqualGroupIds(registry, addin));
    }
}
