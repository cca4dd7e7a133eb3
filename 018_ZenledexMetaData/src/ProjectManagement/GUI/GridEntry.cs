namespace Zenledex.MetaData.ProjectManagement.GUI
{
    /// <summary>
    /// One key/value row of an editable grid.
    /// </summary>
    public class GridEntry
    {
        public string Key { get; set; } = "";

        public string Value { get; set; } = "";
    }
}
