// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swAddGroupBoxOptions_e
    {
        swGroupBoxOptions_Checkbox = 1,
        swGroupBoxOptions_Checked = 2,
        swGroupBoxOptions_Expanded = 4,
        swGroupBoxOptions_Visible = 8
    }
}
