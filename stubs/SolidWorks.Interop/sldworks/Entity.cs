// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IEntity
    {
        dynamic FindAttribute(AttributeDef p1, int p2);
        Component2 GetComponent();
        dynamic GetSafeEntity();
        dynamic IsSafe { get; }
        bool Select4(bool p1, SelectData p2);
    }

    public interface Entity : IEntity { }
}
