// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IConfiguration
    {
        dynamic AlternateName { get; set; }
        dynamic ApplyDisplayState(object p1);
        dynamic CreateDisplayState(object p1);
        dynamic DeleteDisplayState(object p1);
        dynamic GetDisplayStateComponentVisibility(object p1, object p2, object p3, out object p4);
        dynamic GetDisplayStates();
        dynamic RenameDisplayState(object p1, object p2);
        dynamic UseAlternateNameInBOM { get; set; }
    }

    public interface Configuration : IConfiguration { }
}
