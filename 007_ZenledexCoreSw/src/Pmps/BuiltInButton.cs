using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw.Pmps
{
    /// <summary>
    /// A built-in button of a page; the values are the host's <see cref="swPropertyManagerPageButtons_e"/>.
    /// </summary>
    public enum BuiltInButton
    {
        None = -1,
        Ok = (int)swPropertyManagerPageButtons_e.swPropertyManagerPageButton_Ok,
        Okay = Ok,
        OK = Ok
    }
}
