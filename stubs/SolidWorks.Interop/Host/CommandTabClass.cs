// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): a command tab and its boxes of the stand-in host.
using System.Collections.Generic;
using System.Linq;

namespace SolidWorks.Interop.sldworks
{
    public class CommandTabClass : CommandTab
    {
        internal CommandTabClass(int documentType, string name)
        {
            DocumentType = documentType;
            Name = name;
        }

        public int DocumentType { get; }
        public string Name { get; }
        public List<CommandTabBoxClass> Boxes { get; } = new List<CommandTabBoxClass>();

        public CommandTabBox AddCommandTabBox()
        {
            var box = new CommandTabBoxClass();
            Boxes.Add(box);
            return box;
        }
    }

    public class CommandTabBoxClass : CommandTabBox
    {
        public List<int> CommandIds { get; } = new List<int>();
        public List<int> TextDisplays { get; } = new List<int>();

        public bool AddCommands(int[] p1, int[] p2)
        {
            if (p1 == null || p2 == null || p1.Length != p2.Length)
                return false;
            CommandIds.AddRange(p1);
            TextDisplays.AddRange(p2);
            return true;
        }

        public int GetCommands(out object p1, out object p2)
        {
            p1 = CommandIds.ToArray();
            p2 = TextDisplays.ToArray();
            return CommandIds.Count;
        }

        public bool RemoveCommands(object p1)
        {
            foreach (int id in (int[])p1)
            {
                int index = CommandIds.IndexOf(id);
                if (index < 0)
                    return false;
                CommandIds.RemoveAt(index);
                TextDisplays.RemoveAt(index);
            }
            return true;
        }
    }
}
