namespace Zenledex.FacadeLibrary.Facade.WpfControl
{
    /// <summary>
    /// One entry of the package list shown by PackageManagerWpf.
    /// </summary>
    public class PackageEntry
    {
    }
}
