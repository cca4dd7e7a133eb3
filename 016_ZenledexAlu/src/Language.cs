/*
 * Explicit values 0 and 1 keep each language's number fixed even if members are reordered.
 */
namespace Zenledex.Alu
{
    public enum Language
    {
        English = 0,
        German = 1
    }
}
