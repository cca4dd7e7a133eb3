/*
 * Wraps a SolidWorks PropertyManagerPage tab that is added to a page with an id and a caption, and
 * allows renaming or activating it.
 */
using Zenledex.Core.ErrorHandling;
using SolidWorks.Interop.sldworks;

namespace Zenledex.Core.PmpClasses
{

    public class Tab : IPmpId
    {
        internal readonly PropertyManagerPageTab tab;

        internal Tab(PropertyManagerPage2 page, int id, string caption)
        {
            Id = id;
            // The tab is added with an empty icon path and no options.
            tab = page.AddTab(id, caption, string.Empty, 0);
        }

        public int Id { get; }

        public string Caption
        {
            get => tab.Caption;
            set => tab.Caption = value;
        }
        
        public void Activate()
        {
            // A failed activation is turned into a SolidworksException.
            if (!tab.Activate())
            {
                throw new SolidworksException("Tab could not be activated");
            }
        }
    }
}
