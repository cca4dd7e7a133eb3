/*
 * Represents a group box on a PropertyManager page and acts as the factory for the controls placed
 * inside it. A Group either creates its box on a page through the internal constructor or wraps an
 * existing interop group through the public one. Each Add method passes the wrapped interop group,
 * plus the caller's id, text, alignment and spacing, to the matching control's constructor, and
 * the Group keeps no list of what it created. Caption, Checked, Expanded and Visible read and
 * write the interop group directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
	public class Group : IPmpElement, IPmpId
	{

		#region Internal

		/// <summary>
		/// Every Add method below passes this one interop object, so all controls created through a
		/// Group land in the same box.
		/// </summary>
		internal readonly PropertyManagerPageGroup group;

		internal Group(PropertyManagerPage2 page, int id, string caption, bool hasCheckbox)
		{
			if (page == null)
				throw new ArgumentNullException(nameof(page));
			// The starting options are fixed, and a checkbox request sets the lowest bit on top of
			// them, so hasCheckbox turns 12 into 13.
			int options = 12;
			if (hasCheckbox)
				options |= 1;
			Id = id;
			group = (PropertyManagerPageGroup)page.AddGroupBox(id, caption, options);
			// A null result from AddGroupBox becomes an exception that lists id, caption and
			// options, so a failed creation stops here rather than at a later member access.
			if (group == null)
				throw new Exception(string.Format(CultureInfo.InvariantCulture, "PMP group could not be created.\n" +
					"\tid = {0}\n\tcaption = {1}\n\toptions = {2}", id, caption, options));
		}

		#endregion Internal

		#region Public

		/// <summary>
		/// Wraps an existing interop group without a null check and without adding anything to a
		/// page; the caller chooses the id.
		/// </summary>
		public Group(PropertyManagerPageGroup group, int id)
		{
			Id = id;
			this.group = group;
		}

		#endregion Public

		#region Properties

		/// <summary>
		/// Gets unique identification number of the control.
		/// </summary>
		public int Id { get; }

		/// <summary>
		/// Gets and sets the text label for the group box.
		/// </summary>
		public string Caption
		{
			get => group.Caption;
			set => group.Caption = value;
		}
		public bool Checked
		{
			get => group.Checked;
			set => group.Checked = value;
		}
		public bool Expanded
		{
			get => group.Expanded;
			set => group.Expanded = value;
		}
		public bool Visible
		{
			get => group.Visible;
			set => group.Visible = value;
		}

		#endregion Properties

		#region Controls

		/// <summary>
		/// The Group does no lookup by id, so each call constructs a new wrapper.
		/// </summary>
		public AngleBox AddAngleBox(int id, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false) => new AngleBox(group, id, hint, align, smallGapAbove);
		public LengthBox AddLengthBox(int id, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false) => new LengthBox(group, id, hint, align, smallGapAbove);
		public UnitlessIntBox AddUnitlessIntBox(int id, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false) => new UnitlessIntBox(group, id, hint, align, smallGapAbove);
		public UnitlessFloatBox AddUnitlessFloatBox(int id, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false) => new UnitlessFloatBox(group, id, hint, align, smallGapAbove);

		/// <summary>
		/// mark is passed to the selection box unchanged; singleSelection defaults to true.
		/// </summary>
		public Selectionbox AddSelectionbox(int id, string hint, int mark, Align align = Align.LeftEdge, bool smallGapAbove = false, bool singleSelection = true) => new Selectionbox(group, id, hint, mark, align, smallGapAbove, singleSelection);
		public FaceSelectionbox AddFaceSelectionbox(int id, string hint, int mark, Align align = Align.LeftEdge, bool smallGapAbove = false, bool singleSelection = true) => new FaceSelectionbox(group, id, hint, mark, align, smallGapAbove, singleSelection);
		public ComponentSelectionbox AddComponentSelectionbox(int id, string hint, int mark, Align align = Align.LeftEdge, bool smallGapAbove = false, bool singleSelection = true) => new ComponentSelectionbox(group, id, hint, mark, align, smallGapAbove, singleSelection);

		/// <summary>
		/// The spacing defaults differ: the numeric boxes and most other controls default
		/// smallGapAbove to false, while Checkbox, OptionBox and OptionField default it to true.
		/// </summary>
		public Checkbox AddCheckbox(int id, string caption, string hint, Align align = Align.LeftEdge, bool smallGapAbove = true) => new Checkbox(group, id, caption, hint, align, smallGapAbove);
		public OptionBox AddOptionBox(int id, string caption, string hint, Align align = Align.LeftEdge, bool smallGapAbove = true) => new OptionBox(group, id, caption, hint, align, smallGapAbove);
		public Bitmap AddBitmap(int id, string caption, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false) => new Bitmap(group, id, caption, hint, align, smallGapAbove);
		public Button AddButton(int id, string caption, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false) => new Button(group, id, caption, hint, align, smallGapAbove);
		public BitmapButton AddBitmapButton(int id, string caption, string hint, bool checkable, Align align = Align.LeftEdge, bool smallGapAbove = false) => new BitmapButton(group, id, caption, hint, align, smallGapAbove, checkable);
		/// <summary>
		/// The combo box defaults to the read-only edit style, so the user picks from the list
		/// instead of typing.
		/// </summary>
		public Combobox AddCombobox(int id, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false, swPropMgrPageComboBoxStyle_e style = swPropMgrPageComboBoxStyle_e.swPropMgrPageComboBoxStyle_EditBoxReadOnly) => new Combobox(group, id, hint, align, smallGapAbove, style);
		public ListBox AddListBox(int id, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false, swPropMgrPageListBoxStyle_e style = default) => new ListBox(group, id, hint, align, smallGapAbove, style);
		public Label AddLabel(int id, string caption, Align align = Align.LeftEdge, bool smallGapAbove = false) => new Label(group, id, caption, align, smallGapAbove);
		public WindowFromHandle AddWindowFromHandle(int id, string caption, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false) => new WindowFromHandle(group, id, caption, hint, align, smallGapAbove);
		/// <summary>
		/// optionInfos is copied to an array here, so a lazy sequence is enumerated once, at
		/// construction, and TEnum must be an enum type.
		/// </summary>
		public OptionField<TEnum> AddOptionField<TEnum>(IEnumerable<(int id, string caption, string hint)> optionInfos, Align align = Align.LeftEdge, bool smallGapAbove = true)
			where TEnum : Enum
			=> new OptionField<TEnum>(group, optionInfos.ToArray(), align, smallGapAbove);

		/// <summary>
		/// SelectAll command is bugged in multiline texboxes.
		/// </summary>
		public TextBox AddReadOnlyTextBox(int id, string caption, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false, bool multiLine = false)
			=> new TextBox(group, id, caption, hint, align, smallGapAbove, TextBox.CreateTextOptions(true, multiLine));
		/// <summary>
		/// Both text box factories share one constructor and differ only in the read-only flag
		/// passed to CreateTextOptions.
		/// </summary>
		public TextBox AddTextbox(int id, string caption, string hint, Align align = Align.LeftEdge, bool smallGapAbove = false, bool multiLine = false)
			=> new TextBox(group, id, caption, hint, align, smallGapAbove, TextBox.CreateTextOptions(false, multiLine));

		/// <summary>
		/// Add WpfControl with resizing information the align.LeftEdge, align.Stretch or align.RightEdge. Other Options are not supported.
		/// </summary>
		public WpfControl AddWpfControl(int id, Align align = Align.LeftEdge, bool smallGapAbove = false)
			=> new WpfControl(group, id, string.Empty, string.Empty, align, smallGapAbove);
		/// <summary>
		/// This overload hands an existing WPF UserControl to the wrapper; both overloads pass an
		/// empty caption and hint.
		/// </summary>
		public WpfControl AddWpfControl(int id, UserControl userControl, Align align = Align.LeftEdge, bool smallGapAbove = false)
			=> new WpfControl(group, id, userControl, string.Empty, string.Empty, align, smallGapAbove);

		#endregion Controls

	}
}
