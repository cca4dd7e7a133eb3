// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ISheet
    {
        dynamic CustomPropertyView { get; set; }
        dynamic GetName();
        dynamic GetProperties2();
        dynamic GetSheetFormatName();
        dynamic GetSize(ref double p1, ref double p2);
        dynamic GetViews();
        dynamic IsLoaded();
        dynamic SetName(object p1);
        dynamic SetProperties2(object p1, object p2, object p3, object p4, object p5, object p6, object p7, object p8);
        dynamic SetSheetFormatName(object p1);
    }

    public interface Sheet : ISheet { }
}
