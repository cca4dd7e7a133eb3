// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): a command group (menu and toolbar) of the stand-in host.
// It keeps its items; Activate gives each item its command id, as the host does.
using System.Collections.Generic;
using System.Linq;

namespace SolidWorks.Interop.sldworks
{
    public class CommandGroupClass : CommandGroup, CommandIDList
    {
        private readonly CommandManagerClass manager;

        internal CommandGroupClass(CommandManagerClass manager, int userId, string title, string toolTip, string hint)
        {
            this.manager = manager;
            UserId = userId;
            Title = title;
            ToolTip = toolTip;
            Hint = hint;
        }

        /// <summary>
        /// One entry of the group; a spacer has no name.
        /// </summary>
        public class CommandItem
        {
            public string Name, Hint, ToolTip, Callback, EnableMethod;
            public int ImageIndex, UserId, Options, CommandId = -1;
        }

        public int UserId { get; }
        public string Title { get; }
        public string ToolTip { get; }
        public string Hint { get; }
        public bool Activated { get; private set; }
        public List<CommandItem> Items { get; } = new List<CommandItem>();

        public bool HasMenu { get; set; }
        public bool HasToolbar { get; set; }
        public string[] IconList { get; set; }
        public string[] MainIconList { get; set; }
        public string SmallIconList => IconList?.FirstOrDefault();
        public int NumberOfGroupItems => Items.Count;
        public int ToolbarId { get; private set; }

        public int AddCommandItem2(string p1, int p2, string p3, string p4, int p5, string p6, string p7, int p8, int p9)
        {
            Items.Add(new CommandItem { Name = p1, Hint = p3, ToolTip = p4, ImageIndex = p5, Callback = p6, EnableMethod = p7, UserId = p8, Options = p9 });
            return Items.Count - 1;
        }

        public int AddSpacer2(int p1, int p2)
        {
            Items.Add(new CommandItem { Options = p2 });
            return Items.Count - 1;
        }

        public bool Activate()
        {
            foreach (var item in Items.Where(i => i.Name != null && i.CommandId < 0))
                item.CommandId = manager.NextCommandId();
            ToolbarId = UserId;
            Activated = true;
            return true;
        }

        /// <summary>
        /// The command id of the item at the index; -1 before Activate.
        /// </summary>
        public int this[int index] => Items[index].CommandId;

        public CommandIDList CommandID => this;
    }
}
