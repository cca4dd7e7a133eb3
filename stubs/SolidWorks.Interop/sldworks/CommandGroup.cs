// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ICommandGroup
    {
        bool Activate();
        int AddCommandItem2(string p1, int p2, string p3, string p4, int p5, string p6, string p7, int p8, int p9);
        int AddSpacer2(int p1, int p2);
        CommandIDList CommandID { get; }
        bool HasMenu { get; set; }
        bool HasToolbar { get; set; }
        string[] IconList { get; set; }
        string[] MainIconList { get; set; }
        int NumberOfGroupItems { get; }
        string SmallIconList { get; }
        int this[int index] { get; }
        int ToolbarId { get; }
    }

    public interface CommandGroup : ICommandGroup { }
}
