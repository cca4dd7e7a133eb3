// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): the command manager of the stand-in host. It keeps the
// command groups, tabs and flyouts an add-in creates, so a host (or a test) can list them and run their callbacks.
using System.Collections.Generic;
using System.Linq;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public class CommandManagerClass : CommandManager
    {
        private int nextCommandId = 1;

        public List<CommandGroupClass> Groups { get; } = new List<CommandGroupClass>();
        public List<CommandTabClass> Tabs { get; } = new List<CommandTabClass>();
        public List<FlyoutGroupClass> Flyouts { get; } = new List<FlyoutGroupClass>();

        internal int NextCommandId() => nextCommandId++;

        public CommandGroup CreateCommandGroup2(int p1, string p2, string p3, string p4, int p5, bool p6, ref int p7)
        {
            Groups.RemoveAll(g => g.UserId == p1);
            var group = new CommandGroupClass(this, p1, p2, p3, p4);
            Groups.Add(group);
            p7 = (int)swAddCmdGroupErrors_e.swAddCmdGroupSuccess;
            return group;
        }

        public CommandGroup GetCommandGroup(int p1) => Groups.FirstOrDefault(g => g.UserId == p1);
        public CommandGroup[] GetGroups() => Groups.ToArray();

        public int RemoveCommandGroup2(int p1, bool p2)
            => Groups.RemoveAll(g => g.UserId == p1) > 0 ? (int)swRemoveCmdGroupError_e.swRemoveCmdGroup_Success : -1;

        /// <summary>
        /// The stand-in keeps no registry of earlier sessions.
        /// </summary>
        public bool GetGroupDataFromRegistry(int p1, out object p2)
        {
            p2 = new int[0];
            return false;
        }

        public CommandTab AddCommandTab(int p1, string p2)
        {
            var tab = new CommandTabClass(p1, p2);
            Tabs.Add(tab);
            return tab;
        }

        public CommandTab GetCommandTab(int p1, string p2) => Tabs.FirstOrDefault(t => t.DocumentType == p1 && t.Name == p2);
        public bool RemoveCommandTab(CommandTab p1) => Tabs.Remove(p1 as CommandTabClass);

        /// <summary>
        /// The icon lists (p5, p6) and p8 are not kept in this stub, while SolidWorks uses the icon
        /// lists to draw the flyout's buttons.
        /// </summary>
        public FlyoutGroup CreateFlyoutGroup2(int p1, string p2, string p3, string p4, string[] p5, string[] p6, string p7, string p8)
        {
            var flyout = new FlyoutGroupClass(p1, NextCommandId(), p2, p7);
            Flyouts.Add(flyout);
            return flyout;
        }

        public FlyoutGroup GetFlyoutGroup(int p1) => Flyouts.FirstOrDefault(f => f.UserId == p1);
        public bool RemoveFlyoutGroup(int p1) => Flyouts.RemoveAll(f => f.UserId == p1) > 0;
    }
}
