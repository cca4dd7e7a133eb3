// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IManipulator
    {
        dynamic GetSpecificManipulator();
        dynamic Name { get; set; }
        dynamic Options { get; set; }
        dynamic Remove();
        dynamic Select(object p1, object p2);
        dynamic Selectable { get; set; }
        dynamic Show(object p1);
        dynamic Visible { get; set; }
    }

    public interface Manipulator : IManipulator { }
}
