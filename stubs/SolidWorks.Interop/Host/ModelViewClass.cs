// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): the view of a stand-in document; it counts redraws.
namespace SolidWorks.Interop.sldworks
{
    public class ModelViewClass : ModelView
    {
        public bool EnableGraphicsUpdate { get; set; } = true;
        public int Redraws { get; private set; }

        public void GraphicsRedraw(object p1) => Redraws++;
    }
}
