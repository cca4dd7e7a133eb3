// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): a flyout button of the stand-in host with its items.
using System.Collections.Generic;

namespace SolidWorks.Interop.sldworks
{
    public class FlyoutGroupClass : FlyoutGroup
    {
        internal FlyoutGroupClass(int userId, int commandId, string title, string callback)
        {
            UserId = userId;
            CmdID = commandId;
            Title = title;
            Callback = callback;
        }

        public int UserId { get; }
        public string Title { get; }
        public string Callback { get; }
        public List<(string Name, string Callback, string EnableMethod)> Items { get; } = new List<(string, string, string)>();

        public int ButtonCount => Items.Count;
        public int CmdID { get; }
        public int FlyoutType { get; set; }

        /// <summary>
        /// Keeps only the name, callback and enable method; the second and third arguments, which
        /// the host shows as text and image, are ignored.
        /// </summary>
        public int AddCommandItem(string p1, string p2, int p3, string p4, string p5)
        {
            Items.Add((p1, p4, p5));
            return Items.Count - 1;
        }

        public bool RemoveAllCommandItems()
        {
            Items.Clear();
            return true;
        }
    }
}
