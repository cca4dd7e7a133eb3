// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ISelectData
    {
        dynamic Mark { get; set; }
        dynamic Callout { get; set; }
    }

    public interface SelectData : ISelectData { }
}
