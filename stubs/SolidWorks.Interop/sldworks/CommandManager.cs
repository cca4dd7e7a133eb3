// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ICommandManager
    {
        CommandTab AddCommandTab(int p1, string p2);
        CommandGroup CreateCommandGroup2(int p1, string p2, string p3, string p4, int p5, bool p6, ref int p7);
        FlyoutGroup CreateFlyoutGroup2(int p1, string p2, string p3, string p4, string[] p5, string[] p6, string p7, string p8);
        CommandGroup GetCommandGroup(int p1);
        CommandTab GetCommandTab(int p1, string p2);
        FlyoutGroup GetFlyoutGroup(int p1);
        bool GetGroupDataFromRegistry(int p1, out object p2);
        CommandGroup[] GetGroups();
        int RemoveCommandGroup2(int p1, bool p2);
        bool RemoveCommandTab(CommandTab p1);
        bool RemoveFlyoutGroup(int p1);
    }

    public interface CommandManager : ICommandManager { }
}
