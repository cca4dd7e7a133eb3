// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
namespace SolidWorks.Interop.sldworks
{
    public interface IRevolveFeatureData2
    {
    }

    public interface RevolveFeatureData2 : IRevolveFeatureData2 { }
}
