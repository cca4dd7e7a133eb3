/*
 * Something that can be highlighted and un-highlighted again.
 */
namespace Zenledex.Part.Connections
{
    public interface IHighlightable
    {
        void Highlight();

        void RemoveHighlight();
    }
}
