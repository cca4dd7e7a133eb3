// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): a group box of a stand-in page; AddControl2 makes the
// control of the kind asked for.
using System.Collections.Generic;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// A group box that keeps the page, id and options it was made with and the controls added to
    /// it; Checked, Expanded and Visible start from the option bits and can be set freely
    /// afterwards.
    /// </summary>
    public class PropertyManagerPageGroupClass : PropertyManagerPageGroup
    {
        internal PropertyManagerPageGroupClass(PropertyManagerPage2Class page, int id, string caption, int options)
        {
            Page = page;
            Id = id;
            Caption = caption;
            Options = options;
            Checked = (options & (int)swAddGroupBoxOptions_e.swGroupBoxOptions_Checked) != 0;
            Expanded = (options & (int)swAddGroupBoxOptions_e.swGroupBoxOptions_Expanded) != 0;
            Visible = (options & (int)swAddGroupBoxOptions_e.swGroupBoxOptions_Visible) != 0;
        }

        public PropertyManagerPage2Class Page { get; }
        public int Id { get; }
        public int Options { get; }
        public List<PropertyManagerPageControlClass> Controls { get; } = new List<PropertyManagerPageControlClass>();

        public string Caption { get; set; }
        public bool Checked { get; set; }
        public bool Expanded { get; set; }
        public bool Visible { get; set; }

        public dynamic AddControl2(int p1, short p2, string p3, short p4, int p5, string p6)
        {
            PropertyManagerPageControlClass control;
            switch ((swPropertyManagerPageControlType_e)p2)
            {
                case swPropertyManagerPageControlType_e.swControlType_Checkbox: control = new PropertyManagerPageCheckboxClass(); break;
                case swPropertyManagerPageControlType_e.swControlType_Option: control = new PropertyManagerPageOptionClass(); break;
                case swPropertyManagerPageControlType_e.swControlType_Button: control = new PropertyManagerPageButtonClass(); break;
                case swPropertyManagerPageControlType_e.swControlType_Label: control = new PropertyManagerPageLabelClass(); break;
                case swPropertyManagerPageControlType_e.swControlType_Textbox: control = new PropertyManagerPageTextboxClass(); break;
                case swPropertyManagerPageControlType_e.swControlType_Numberbox: control = new PropertyManagerPageNumberboxClass(); break;
                case swPropertyManagerPageControlType_e.swControlType_Combobox: control = new PropertyManagerPageComboboxClass(); break;
                case swPropertyManagerPageControlType_e.swControlType_Listbox: control = new PropertyManagerPageListboxClass(); break;
                case swPropertyManagerPageControlType_e.swControlType_Selectionbox: control = new PropertyManagerPageSelectionboxClass(); break;
                case swPropertyManagerPageControlType_e.swControlType_Bitmap: control = new PropertyManagerPageBitmapClass(); break;
                case swPropertyManagerPageControlType_e.swControlType_BitmapButton:
                case swPropertyManagerPageControlType_e.swControlType_CheckableBitmapButton: control = new PropertyManagerPageBitmapButtonClass(); break;
                case swPropertyManagerPageControlType_e.swControlType_WindowFromHandle: control = new PropertyManagerPageWindowFromHandleClass(); break;
                default: return null;
            }
            control.Init(Page, p1, p3, p4, p5, p6);
            Controls.Add(control);
            return control;
        }
    }
}
