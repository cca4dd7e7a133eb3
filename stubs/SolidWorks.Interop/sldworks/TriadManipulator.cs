// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ITriadManipulator
    {
        dynamic Cursor { set; }
        dynamic DoNotShow { get; set; }
        dynamic Origin { get; set; }
        dynamic PreviousDragPoint { get; }
        dynamic SetColorRefAtIndex(object p1, object p2);
        dynamic UpdatePosition();
        dynamic UpdateScale(object p1);
        dynamic XAxis { get; set; }
        dynamic YAxis { get; set; }
        dynamic ZAxis { get; set; }
    }

    public interface TriadManipulator : ITriadManipulator { }
}
