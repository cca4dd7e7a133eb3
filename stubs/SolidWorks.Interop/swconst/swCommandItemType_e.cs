// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swCommandItemType_e
    {
        swMenuItem = 1,
        swCommandItemType_MenuItem = 1,
        swToolbarItem = 2,
        swCommandItemType_ToolbarItem = 2
    }
}
