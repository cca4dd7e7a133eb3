namespace Zenledex.Types.Settings
{
    /// <summary>
    /// Why the settings of one page (by its id) cannot be saved.
    /// </summary>
    public record InvalidSettingMessage(string Id, string Message);
}
