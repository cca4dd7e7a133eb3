namespace Zenledex.MetaData.ProjectManagement.GUI
{
    /// <summary>
    /// Resources bound by the project data view; the view binds none yet.
    /// </summary>
    public class Resources
    {
    }
}
