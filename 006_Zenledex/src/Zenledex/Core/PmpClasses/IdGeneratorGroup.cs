/*
 * Builds one group box on a property page and adds controls to it. Each control id, and each
 * selection-box mark, is drawn from one IdGenerator that the group shares with its page, so ids
 * stay distinct across the page without callers tracking them. The bitmap, bitmap button and list
 * box factories take a caller-supplied id instead and leave the counter untouched, so those ids
 * must be chosen not to clash with generated ones. The remaining properties read and write the
 * native group directly.
 */
using System;
using System.Linq;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;

namespace Zenledex.Core.PmpClasses
{
    public class IdGeneratorGroup : IPmpElement, IPmpId
    {
        /// <summary>
        /// This native group is passed to the constructor of every control this class adds.
        /// </summary>
        internal readonly PropertyManagerPageGroup group;

        /// <summary>
        /// This is the shared counter handed in by the page, not one created for each group.
        /// </summary>
        public IdGenerator IdGenerator { get; }

        internal IdGeneratorGroup(PropertyManagerPage2 page, IdGenerator idGenerator, string caption, bool hasCheckbox)
        {
            // Groups start visible and expanded, and a title checkbox is added only when
            // hasCheckbox is true.
            int options = (int)(swAddGroupBoxOptions_e.swGroupBoxOptions_Visible | swAddGroupBoxOptions_e.swGroupBoxOptions_Expanded);
            if (hasCheckbox)
                options |= (int)swAddGroupBoxOptions_e.swGroupBoxOptions_Checkbox;

            IdGenerator = idGenerator;

            // The id is drawn before the group box is created because AddGroupBox needs it, and it
            // uses up one number from the shared sequence.
            Id = idGenerator.GetId();
            group = (PropertyManagerPageGroup)page.AddGroupBox(Id, caption, options);
        }

        public int Id { get; }

        public string Caption { get => group.Caption; set => group.Caption = value; }

        public bool Checked { get => group.Checked; set => group.Checked = value; }

        public bool Expanded { get => group.Expanded; set => group.Expanded = value; }

        public bool Visible { get => group.Visible; set => group.Visible = value; }

        /// <summary>
        /// Each numeric-box factory consumes one id, and the hint argument is passed on as the
        /// box's caption.
        /// </summary>
        public AngleBox AddAngleBox(string hint, Align align = Align.LeftEdge, bool smallGapAbove = false)
            => new AngleBox(group, IdGenerator.GetId(), hint, align, smallGapAbove);

        public LengthBox AddLengthBox(string hint, Align align = Align.LeftEdge, bool smallGapAbove = false)
            => new LengthBox(group, IdGenerator.GetId(), hint, align, smallGapAbove);

        public UnitlessIntBox AddUnitlessIntBox(string hint, Align align = Align.LeftEdge, bool smallGapAbove = false)
            => new UnitlessIntBox(group, IdGenerator.GetId(), hint, align, smallGapAbove);

        /// <summary>
        /// Selection boxes draw an id and then a mark. On a fresh generator the first selection box
        /// gets mark 1 and the next gets mark 2, so their selections can be told apart.
        /// </summary>
        public Selectionbox AddSelectionbox(string hint, Align align = Align.LeftEdge, bool smallGapAbove = false, bool singleSelection = true)
            => new Selectionbox(group, IdGenerator.GetId(), hint, IdGenerator.GetMark(), align, smallGapAbove, singleSelection);
        public FaceSelectionbox AddFaceSelectionbox(string hint, Align align = Align.LeftEdge, bool smallGapAbove = false, bool singleSelection = true)
            => new FaceSelectionbox(group, IdGenerator.GetId(), hint, IdGenerator.GetMark(), align, smallGapAbove, singleSelection);
        public ComponentSelectionbox AddComponentSelectionbox(string hint, Align align = Align.LeftEdge, bool smallGapAbove = false, bool singleSelection = true)
            => new ComponentSelectionbox(group, IdGenerator.GetId(), hint, IdGenerator.GetMark(), align, smallGapAbove, singleSelection);

        public Checkbox AddCheckbox(string caption, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false)
            => new Checkbox(group, IdGenerator.GetId(), caption, hint, align, smallGapAbove);

        public OptionBox AddOptionBox(string caption, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false)
            => new OptionBox(group, IdGenerator.GetId(), caption, hint, align, smallGapAbove);

        /// <summary>
        /// The id comes from the caller, and the generator is not advanced.
        /// </summary>
        public Bitmap AddBitmap(int id, string caption, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false)
            => new Bitmap(group, id, caption, hint, align, smallGapAbove);

        public Button AddButton(string caption, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false)
            => new Button(group, IdGenerator.GetId(), caption, hint, align, smallGapAbove);

        /// <summary>
        /// As with AddBitmap, the caller's id is used, and checkable is forwarded to the bitmap
        /// button.
        /// </summary>
        public BitmapButton AddBitmapButton(int id, string caption, string hint, bool checkable, Align align = Align.LeftEdge, bool smallGapAbove = false)
            => new BitmapButton(group, id, caption, hint, align, smallGapAbove, checkable);


        /// <summary>
        /// The default style makes the edit part read-only, so the user chooses from the list.
        /// </summary>
        public Combobox AddCombobox(string hint, Align align = Align.LeftEdge, bool smallGapAbove = false, swPropMgrPageComboBoxStyle_e style = swPropMgrPageComboBoxStyle_e.swPropMgrPageComboBoxStyle_EditBoxReadOnly)
            => new Combobox(group, IdGenerator.GetId(), hint, align, smallGapAbove, style);

        /// <summary>
        /// The style defaults to the enum's zero value, and the id comes from the caller.
        /// </summary>
        public ListBox AddListBox(int id, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false, swPropMgrPageListBoxStyle_e style = default(swPropMgrPageListBoxStyle_e))
            => new ListBox(group, id, hint, align, smallGapAbove, style);

        /// <summary>
        /// Labels also consume a generated id.
        /// </summary>
        public Label AddLabel(string caption, Align align = Align.LeftEdge, bool smallGapAbove = false)
            => new Label(group, IdGenerator.GetId(), caption, align, smallGapAbove);
        
        public WindowFromHandle AddWindowFromHandle(string caption, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false)
            => new WindowFromHandle(group, IdGenerator.GetId(), caption, hint, align, smallGapAbove);

        /// <summary>
        /// One id is drawn per option, in the order given. ToArray forces this to happen once,
        /// right now; a lazy sequence would draw ids each time it was enumerated. For example,
        /// three options on a generator standing at 7 get ids 7, 8 and 9.
        /// </summary>
        public OptionField<TEnum> AddOptionField2<TEnum>(System.Collections.Generic.IEnumerable<(string caption, string hint)> optionInfos, Align align = Align.LeftEdge, bool smallGapAbove = false) where TEnum : System.Enum
        {
            var optionInfosWithIds = optionInfos.Select(t => (IdGenerator.GetId(), t.caption, t.hint)).ToArray();
            return new OptionField<TEnum>(group, optionInfosWithIds, align, smallGapAbove);
        }

        /// <summary>
        /// The read-only and editable text boxes differ only in the first flag passed to
        /// TextBox.CreateTextOptions.
        /// </summary>
        public TextBox AddReadOnlyTextBox(
            string caption,
            string hint,
            Align align = Align.LeftEdge,
            bool smallGapAbove = false,
            bool multiLine = false)
            => new TextBox(group, IdGenerator.GetId(), caption, hint, align, smallGapAbove, TextBox.CreateTextOptions(true, multiLine));

        public TextBox AddTextbox(
            string caption,
            string hint,
            Align align = Align.LeftEdge,
            bool smallGapAbove = false,
            bool multiLine = false)
            => new TextBox(group, IdGenerator.GetId(), caption, hint, align, smallGapAbove, TextBox.CreateTextOptions(false, multiLine));
    }
}
