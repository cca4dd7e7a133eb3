// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IModelView
    {
        bool EnableGraphicsUpdate { get; set; }
        void GraphicsRedraw(object p1);
    }

    public interface ModelView : IModelView { }
}
