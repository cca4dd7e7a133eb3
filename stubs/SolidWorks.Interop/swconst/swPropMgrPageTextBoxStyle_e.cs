// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swPropMgrPageTextBoxStyle_e
    {
        swPropMgrPageTextBoxStyle_Multiline = 1,
        swPropMgrPageTextBoxStyle_NotEditable = 2,
        swTextBoxStyle_Multiline = swPropMgrPageTextBoxStyle_Multiline,
        swTextBoxStyle_ReadOnly = swPropMgrPageTextBoxStyle_NotEditable
    }
}
