/*
 * Derives from ManipulatorHandler and adds only a parameterless constructor, so every behavior
 * comes from the base handler.
 */
using Zenledex.Core.Numerics;
using static Zenledex.Core.Solidworks;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Manipulator;

namespace DStVAssistant.NumericalControl.GUI
{
    public class CoordinateChooserManipulatorHandler : ManipulatorHandler
    {
        public CoordinateChooserManipulatorHandler()
        {
        }
    }
}
