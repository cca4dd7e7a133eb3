/*
 * Chooses when connections use subassemblies: never, for multiple parts, or always.
 */
namespace Zenledex.Alu
{
    public enum ConnectionSubAssemblies
    {
        Never,
        MultipleParts,
        Always
    }
}
