/*
 * Exposes a ManipulatorHandler subclass to COM without adding any members of its own.
 */
using System.Runtime.InteropServices;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Manipulator;
using SolidWorks.Interop.sldworks;

namespace Zenledex.Core.Tools
{
    [ComVisible(true)]
    public class CoordinateShowHandler : ManipulatorHandler
    {

    }
}
