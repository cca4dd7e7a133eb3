// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IAnnotation
    {
        dynamic GetAttachedEntities3();
        dynamic GetAttachedEntityTypes();
        dynamic GetName();
        dynamic GetPosition();
        dynamic GetTextFormat(object p1);
        dynamic GetTextFormatCount();
        new int GetType();
        dynamic Select3(object p1, object p2);
        dynamic SetPosition2(object p1, object p2, object p3);
        dynamic SetTextFormat(object p1, object p2, object p3);
    }

    public interface Annotation : IAnnotation { }
}
