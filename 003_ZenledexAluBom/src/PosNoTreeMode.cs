/*
 * Two named arrangements for a position-number tree: Numbers and TypesFirst.
 */
namespace Zenledex.AluBom
{
    public enum PosNoTreeMode
    {
        Numbers,
        TypesFirst
    }
}
