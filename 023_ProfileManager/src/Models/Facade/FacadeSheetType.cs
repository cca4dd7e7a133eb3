/*
 * Facade sheet kinds, each pinned to a value from 0 to 3.
 */
namespace ProfileManager.Models.Facade
{
    public enum FacadeSheetType
    {
        None = 0,

        CorrugatedSheet = 1,

        Panel = 2,

        Custom = 3
    }
}
