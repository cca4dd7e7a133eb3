/*
 * An axis choice: X is first, so a default UpDir is X.
 */
namespace Zenledex.Alu
{
    public enum UpDir
    {
        X,
        Y,
        Z
    }
}
