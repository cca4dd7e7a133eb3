namespace Zenledex.FacadeLibrary.EdgeSheet
{
    /// <summary>
    /// Manages one edge sheet; handed to its builder and parts.
    /// </summary>
    public class EdgeSheetManager
    {
    }
}
