// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ICommandTabBox
    {
        bool AddCommands(int[] p1, int[] p2);
        int GetCommands(out object p1, out object p2);
        bool RemoveCommands(object p1);
    }

    public interface CommandTabBox : ICommandTabBox { }
}
