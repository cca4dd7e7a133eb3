// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): the selection of a stand-in document. It holds the
// objects selected in the document, each with its mark; the select data it makes selects into it.
using System.Collections.Generic;
using System.Linq;

namespace SolidWorks.Interop.sldworks
{
    public class SelectionMgrClass : SelectionMgr
    {
        private readonly List<(object Item, int Mark)> selected = new List<(object, int)>();

        public SelectData CreateSelectData() => new SelectDataClass(this);

        /// <summary>
        /// Selects the item under the mark; without append, the selection is emptied first.
        /// </summary>
        internal bool Select(object item, bool append, int mark)
        {
            if (!append)
                Clear();
            selected.Add((item, mark));
            return true;
        }

        internal void Clear() => selected.Clear();

        /// <summary>
        /// The selected items under the mark (-1: every mark), in the order they were selected.
        /// </summary>
        private List<(object Item, int Mark)> Marked(int mark) => selected.Where(s => mark == -1 || s.Mark == mark).ToList();

        public int GetSelectedObjectCount2(int p1) => Marked(p1).Count;

        public object GetSelectedObject6(int p1, int p2)
        {
            var marked = Marked(p2);
            return p1 >= 1 && p1 <= marked.Count ? marked[p1 - 1].Item : null;
        }

        /// <summary>
        /// Deselects the 1-based index or indices under the mark: 1 when each of them was selected, else 0.
        /// </summary>
        public int DeSelect2(object p1, int p2)
        {
            var marked = Marked(p2);
            var indices = p1 as int[] ?? new[] { (int)p1 };
            if (indices.Any(i => i < 1 || i > marked.Count))
                return 0;
            foreach (int index in indices.Distinct())
                selected.Remove(marked[index - 1]);
            return 1;
        }
    }

    public class SelectDataClass : SelectData
    {
        internal SelectDataClass(SelectionMgrClass manager) => Manager = manager;

        internal SelectionMgrClass Manager { get; }
        public dynamic Mark { get; set; } = 0;
        public dynamic Callout { get; set; }
    }
}
