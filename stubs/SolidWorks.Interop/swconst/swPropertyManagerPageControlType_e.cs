// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swPropertyManagerPageControlType_e
    {
        swControlType_Bitmap = 0,
        swControlType_BitmapButton = 1,
        swControlType_Button = 2,
        swControlType_CheckableBitmapButton = 3,
        swControlType_Checkbox = 4,
        swControlType_Combobox = 5,
        swControlType_Label = 6,
        swControlType_Listbox = 7,
        swControlType_Numberbox = 8,
        swControlType_Option = 9,
        swControlType_Selectionbox = 10,
        swControlType_Textbox = 11,
        swControlType_WindowFromHandle = 12
    }
}
