// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): a property-manager page of the stand-in host. It keeps
// its groups, tabs and controls, and calls its handler as the host does when the page is shown and closed.
using System.Collections.Generic;
using System.Linq;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;

namespace SolidWorks.Interop.sldworks
{
    public class PropertyManagerPage2Class : PropertyManagerPage2
    {
        public PropertyManagerPage2Class(string title, int options, IPropertyManagerPage2Handler9 handler)
        {
            Title = title;
            Options = options;
            Handler = handler;
        }

        public int Options { get; }
        public IPropertyManagerPage2Handler9 Handler { get; }
        public bool Shown { get; private set; }
        public int Cursor { get; private set; }
        public int Focus { get; private set; } = -1;
        public List<PropertyManagerPageGroupClass> Groups { get; } = new List<PropertyManagerPageGroupClass>();
        public List<PropertyManagerPageTabClass> Tabs { get; } = new List<PropertyManagerPageTabClass>();
        public Dictionary<int, bool> Buttons { get; } = new Dictionary<int, bool>();

        /// <summary>
        /// The controls of all groups, by id.
        /// </summary>
        public Dictionary<int, PropertyManagerPageControlClass> Controls
            => Groups.SelectMany(g => g.Controls).ToDictionary(c => c.Id);

        public string Title { get; set; }
        public bool Pinned { get; set; }

        public PropertyManagerPageGroup AddGroupBox(int p1, string p2, int p3)
        {
            var group = new PropertyManagerPageGroupClass(this, p1, p2, p3);
            Groups.Add(group);
            return group;
        }

        /// <summary>
        /// The tab's bitmap and options are ignored; only its id and caption are kept.
        /// </summary>
        public PropertyManagerPageTab AddTab(int p1, string p2, object p3, int p4)
        {
            var tab = new PropertyManagerPageTabClass(p1, p2);
            Tabs.Add(tab);
            return tab;
        }

        /// <summary>
        /// Calls AfterActivation at once and always reports okay; the option argument is ignored.
        /// </summary>
        public int Show2(int p1)
        {
            Shown = true;
            Handler.AfterActivation();
            return (int)swPropertyManagerPageStatus_e.swPropertyManagerPage_Okay;
        }

        /// <summary>
        /// Closing with okay reports the Okay reason to the handler, else Cancel; then AfterClose follows.
        /// </summary>
        public void Close(bool p1)
        {
            Shown = false;
            Handler.OnClose((int)(p1 ? swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Okay : swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Cancel));
            Handler.AfterClose();
        }

        public bool EnableButton(int p1, bool p2)
        {
            Buttons[p1] = p2;
            return true;
        }

        public int GetFocus() => Focus;

        public bool SetFocus(int p1)
        {
            if (!Controls.ContainsKey(p1))
                return false;
            Focus = p1;
            return true;
        }

        public void SetCursor(int p1) => Cursor = p1;
    }

    public class PropertyManagerPageTabClass : PropertyManagerPageTab
    {
        internal PropertyManagerPageTabClass(int id, string caption)
        {
            Id = id;
            Caption = caption;
        }

        public int Id { get; }
        public string Caption { get; set; }

        public bool Activate() => true;
    }
}
