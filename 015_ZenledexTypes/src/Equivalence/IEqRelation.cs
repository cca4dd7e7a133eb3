/*
 * Declares a test of whether two elements count as equivalent.
 */
namespace Zenledex.Types.Equivalence
{
    public interface IEqRelation<T>
    {
        bool AreElementsEqual(T element1, T element2);
    }
}
