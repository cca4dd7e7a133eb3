/*
 * Groups IHighlightable items so they can be highlighted or cleared together, skipping null
 * entries. Highlight lets exceptions through, but RemoveHighlight swallows each item's exception
 * so one failing item does not stop the rest.
 */
using System;
using System.Collections.Generic;

namespace Zenledex.Part.Connections
{
    public class HighlightableList : IHighlightable
    {
        private List<IHighlightable> highlightables = new List<IHighlightable>();

        public void Highlight()
        {
            foreach (var highlightable in highlightables)
            {
                highlightable?.Highlight();
            }
        }

        public void RemoveHighlight()
        {
            foreach (var highlightable in highlightables)
            {
                try
                {
                    highlightable?.RemoveHighlight();
                }
                catch (Exception)
                {
                }
            }
        }

        public void RemoveHighlightAndClear()
        {
            this.RemoveHighlight();
            highlightables.Clear();
        }

        /// <summary>
        /// Clears the old items first, then keeps the given list itself (not a copy), or an empty
        /// list for null, and highlights it.
        /// </summary>
        public void ReplaceAndHighlight(List<IHighlightable> newHighlightables)
        {
            RemoveHighlight();
            highlightables = newHighlightables ?? new List<IHighlightable>();
            Highlight();

        }

    }
}
