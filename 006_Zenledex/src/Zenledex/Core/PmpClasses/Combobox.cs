/*
 * Wraps a PropertyManager page combo box created inside a group. The constructor adds the control
 * to the group under the given id and applies the style, and every member then reads or writes
 * that same interop object. Item text, selection and editing pass straight through, with int
 * indices cast to short for the interop calls. GetControl hands the object to the Control base, so
 * shared properties such as Enabled and Visible act on this combo box.
 */
using System.Collections.Generic;
using System.Linq;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
	public class Combobox : Control
	{

		#region Internal

		internal readonly PropertyManagerPageCombobox combobox;
		internal Combobox(PropertyManagerPageGroup group, int id, string hint, Align align, bool smallGapAbove, swPropMgrPageComboBoxStyle_e style)
			: base(id)
		{
			// The hint is used as both caption and tooltip, and CreateDefaultOptions adds its
			// extra flag only when smallGapAbove is set.
			combobox = (PropertyManagerPageCombobox)group.AddControl2(id, (short)swPropertyManagerPageControlType_e.swControlType_Combobox, hint, (short)align, CreateDefaultOptions(smallGapAbove), hint);
			combobox.Style = (int)style;
		}

		#endregion Internal

		#region Protected

		protected override PropertyManagerPageControl GetControl() => (PropertyManagerPageControl)combobox;

		#endregion Protected

		#region Properties

		/// <summary>
		/// index of selected item (zero-based)
		/// </summary>
		public int CurrentSelection
		{
			get => combobox.CurrentSelection;
			set => combobox.CurrentSelection = (short)value;
		}

		public string CurrentSelectionText => combobox[-1]; // negative index returns the text of the selected item
		public string EditText
		{
			get => combobox.EditText;
			set => combobox.EditText = value;
		}
		public swPropMgrPageComboBoxStyle_e Style
		{
			get => (swPropMgrPageComboBoxStyle_e)combobox.Style;
			set => combobox.Style = (int)value;
		}

		#endregion Properties

		#region Methods

		public string GetItemText(int index) => combobox[(short)index];
		public void AddItems(IEnumerable<string> texts) => combobox.AddItems(texts.ToArray());
		public void AddItems(params string[] texts) => combobox.AddItems(texts);
		public void Clear() => combobox.Clear();
		public int DeleteItem(int index) => combobox.DeleteItem((short)index);
		public int InsertItem(int index, string text) => combobox.InsertItem((short)index, text);

		#endregion Methods

	}
}
