// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): the view of a stand-in document.
namespace SolidWorks.Interop.sldworks
{
    public class ModelViewClass : ModelView
    {
        public bool EnableGraphicsUpdate { get; set; } = true;
        public void GraphicsRedraw(object p1) { }
    }
}
