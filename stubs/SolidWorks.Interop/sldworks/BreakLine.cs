// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IBreakLine
    {
        dynamic BreakSketchBlocks { get; set; }
        dynamic GetPosition(object p1);
        dynamic GetView();
        dynamic Layer { get; set; }
        dynamic Orientation { get; }
        dynamic Select(object p1, object p2);
        dynamic SetPosition(object p1, object p2);
        dynamic ShapeIntensity { get; set; }
        dynamic Style { get; set; }
    }

    public interface BreakLine : IBreakLine { }
}
