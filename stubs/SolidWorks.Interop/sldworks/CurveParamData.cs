// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ICurveParamData
    {
        dynamic CurveTag { get; }
        dynamic CurveType { get; }
        dynamic EndPoint { get; }
        dynamic Sense { get; }
        dynamic StartPoint { get; }
        dynamic UMaxValue { get; }
        dynamic UMinValue { get; }
    }

    public interface CurveParamData : ICurveParamData { }
}
