/*
 * An item shown in the tree that can report its name and toggle its highlight. It also gets and
 * sets a position number.
 */
namespace Zenledex.AluBom
{
    public interface IAluPosNoTreeEntity : IHasPosNumber
    {
        void Highlight();
        void RemoveHighlight();
        string GetName();
    }
}
