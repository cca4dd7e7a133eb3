/*
 * Edge-sheet kinds with values 0, 1 and 2.
 */
namespace ProfileManager.Models.EdgeSheet
{
    public enum EdgeSheetType
    {
        None = 0,
        Default,
        Undefined
    }
}
