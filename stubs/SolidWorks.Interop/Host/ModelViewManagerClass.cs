// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): the model-view manager of a stand-in document and the
// triad manipulators it creates. A manipulator holds the values it is given; nothing is drawn.
namespace SolidWorks.Interop.sldworks
{
    public class ModelViewManagerClass : ModelViewManager
    {
        public dynamic CreateManipulator(object p1, object p2) => new ManipulatorClass();
    }

    public class ManipulatorClass : Manipulator
    {
        private readonly TriadManipulatorClass triad = new TriadManipulatorClass();

        public dynamic GetSpecificManipulator() => triad;
        public dynamic Name { get; set; }
        public dynamic Options { get; set; }
        public dynamic Remove() => true;
        public dynamic Select(object p1, object p2) => false;
        public dynamic Selectable { get; set; }
        public dynamic Show(object p1) => Visible = true;
        public dynamic Visible { get; set; }
    }

    public class TriadManipulatorClass : TriadManipulator
    {
        public dynamic Cursor { set { } }
        public dynamic DoNotShow { get; set; }
        public dynamic Origin { get; set; }
        public dynamic PreviousDragPoint => null;
        public dynamic SetColorRefAtIndex(object p1, object p2) => true;
        public dynamic UpdatePosition() => true;
        public dynamic UpdateScale(object p1) => true;
        public dynamic XAxis { get; set; }
        public dynamic YAxis { get; set; }
        public dynamic ZAxis { get; set; }
    }
}
