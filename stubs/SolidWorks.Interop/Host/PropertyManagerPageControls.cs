// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): the controls of a stand-in page. Each holds the values it
// is given; the User* methods do what a user's input does in the host: change the value, then call the page's handler.
using System;
using System.Collections.Generic;
using System.Linq;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public abstract class PropertyManagerPageControlClass : PropertyManagerPageControl
    {
        public PropertyManagerPage2Class Page { get; private set; }
        public int Id { get; private set; }
        public short LeftAlign { get; private set; }
        public int Options { get; private set; }
        public string Tip { get; private set; }
        public string Tooltip { get; private set; }

        internal void Init(PropertyManagerPage2Class page, int id, string caption, short leftAlign, int options, string tip)
        {
            Page = page;
            Id = id;
            Caption = caption;
            LeftAlign = leftAlign;
            Options = options;
            Tip = tip;
            Visible = (options & (int)swAddControlOptions_e.swControlOptions_Visible) != 0;
            Enabled = (options & (int)swAddControlOptions_e.swControlOptions_Enabled) != 0;
        }

        public string Caption { get; set; }
        public int BackgroundColor { get; set; }
        public bool Enabled { get; set; }
        public short Left { get; set; }
        public int TextColor { get; set; }
        public bool Visible { get; set; }
        public short Width { get; set; }

        public bool SetStandardPictureLabel(int p1) => true;

        /// <summary>
        /// Records the title and message as one string and ignores the bitmap; no bubble is shown.
        /// </summary>
        public void ShowBubbleTooltip(string p1, string p2, string p3) => Tooltip = p1 + ": " + p2;
    }

    public class PropertyManagerPageCheckboxClass : PropertyManagerPageControlClass, PropertyManagerPageCheckbox
    {
        public bool Checked { get; set; }

        public void UserCheck(bool value)
        {
            Checked = value;
            Page.Handler.OnCheckboxCheck(Id, value);
        }
    }

    public class PropertyManagerPageOptionClass : PropertyManagerPageControlClass, PropertyManagerPageOption
    {
        public bool Checked { get; set; }
        public int Style { get; set; }

        /// <summary>
        /// Sets only this option; the host unchecks the other options of the same group, which this
        /// stub leaves checked.
        /// </summary>
        public void UserCheck()
        {
            Checked = true;
            Page.Handler.OnOptionCheck(Id);
        }
    }

    public class PropertyManagerPageButtonClass : PropertyManagerPageControlClass, PropertyManagerPageButton
    {
        public void UserPress() => Page.Handler.OnButtonPress(Id);
    }

    public class PropertyManagerPageLabelClass : PropertyManagerPageControlClass, PropertyManagerPageLabel
    {
        private readonly HashSet<(short, short)> bold = new HashSet<(short, short)>();

        /// <summary>
        /// Whether the characters from start to end are bold.
        /// </summary>
        public bool this[short start, short end]
        {
            get => bold.Contains((start, end));
            set { if (value) bold.Add((start, end)); else bold.Remove((start, end)); }
        }
    }

    public class PropertyManagerPageTextboxClass : PropertyManagerPageControlClass, PropertyManagerPageTextbox
    {
        public short Height { get; set; }
        public int Style { get; set; }
        public string Text { get; set; } = string.Empty;
    }

    public class PropertyManagerPageNumberboxClass : PropertyManagerPageControlClass, PropertyManagerPageNumberbox
    {
        public int DisplayedUnit { get; set; }
        public double Value { get; set; }
        public double Minimum { get; private set; } = double.MinValue;
        public double Maximum { get; private set; } = double.MaxValue;

        /// <summary>
        /// Keeps only the minimum and maximum; the units, increment and other step values are
        /// ignored.
        /// </summary>
        public bool SetRange2(int p1, double p2, double p3, bool p4, double p5, double p6, double p7)
        {
            Minimum = p2;
            Maximum = p3;
            return true;
        }

        /// <summary>
        /// The host keeps an entered value inside the range.
        /// </summary>
        public void UserEnter(double value)
        {
            Value = Math.Max(Minimum, Math.Min(Maximum, value));
            Page.Handler.OnNumberboxChanged(Id, Value);
        }
    }

    public class PropertyManagerPageComboboxClass : PropertyManagerPageControlClass, PropertyManagerPageCombobox
    {
        public List<string> Items { get; } = new List<string>();
        public short CurrentSelection { get; set; } = -1;
        public string EditText { get; set; }
        public int Style { get; set; }

        public void AddItems(string[] p1) => Items.AddRange(p1);
        public void Clear() { Items.Clear(); CurrentSelection = -1; }

        public short DeleteItem(short p1)
        {
            Items.RemoveAt(p1);
            return (short)Items.Count;
        }

        public short InsertItem(short p1, string p2)
        {
            short index = p1 < 0 || p1 > Items.Count ? (short)Items.Count : p1;
            Items.Insert(index, p2);
            return index;
        }

        /// <summary>
        /// A negative index gives the text of the selected item.
        /// </summary>
        public string this[short index] => index < 0 ? (CurrentSelection < 0 ? null : Items[CurrentSelection]) : Items[index];

        public void UserSelect(short index)
        {
            CurrentSelection = index;
            Page.Handler.OnComboboxSelectionChanged(Id, index);
        }
    }

    public class PropertyManagerPageListboxClass : PropertyManagerPageControlClass, PropertyManagerPageListbox
    {
        public List<string> Items { get; } = new List<string>();
        public SortedSet<short> Selected { get; } = new SortedSet<short>();
        public short Height { get; set; }
        public int Style { get; set; }
        public int ItemCount => Items.Count;

        public short CurrentSelection
        {
            get => Selected.Count == 0 ? (short)-1 : Selected.Min;
            set { Selected.Clear(); if (value >= 0) Selected.Add(value); }
        }

        public void AddItems(string[] p1) => Items.AddRange(p1);
        public void Clear() { Items.Clear(); Selected.Clear(); }

        public short DeleteItem(short p1)
        {
            Items.RemoveAt(p1);
            Selected.Remove(p1);
            return (short)Items.Count;
        }

        public short[] GetSelectedItems() => Selected.ToArray();
        public short GetSelectedItemsCount() => (short)Selected.Count;

        public bool SetSelectedItem(short p1, bool p2)
        {
            if (p1 < 0 || p1 >= Items.Count)
                return false;
            if (p2) Selected.Add(p1); else Selected.Remove(p1);
            return true;
        }

        public string this[short index] => Items[index];

        public void UserSelect(short index)
        {
            CurrentSelection = index;
            Page.Handler.OnListboxSelectionChanged(Id, index);
        }
    }

    public class PropertyManagerPageSelectionboxClass : PropertyManagerPageControlClass, PropertyManagerPageSelectionbox
    {
        /// <summary>
        /// Indexes, in the host's selection list, of the items shown in the box.
        /// </summary>
        public List<int> SelectionIndexes { get; } = new List<int>();
        public int[] Filters { get; private set; } = new int[0];
        public int SelectionColor { get; private set; }
        public bool HasFocus { get; private set; }

        public bool AllowSelectInMultipleBoxes { get; set; }
        public short Height { get; set; }
        public int Mark { get; set; }
        public bool SingleEntityOnly { get; set; }
        public int ItemCount => SelectionIndexes.Count;

        public bool SetSelectionColor(bool p1, int p2)
        {
            SelectionColor = p2;
            return true;
        }

        public void SetSelectionFilters(object p1) => Filters = ((Array)p1).Cast<object>().Select(Convert.ToInt32).ToArray();
        /// <summary>
        /// Only sets a flag: other selection boxes keep theirs, whereas the host gives the
        /// selection focus to one box at a time.
        /// </summary>
        public void SetSelectionFocus() => HasFocus = true;
        public int this[int index] => SelectionIndexes[index];
    }

    public class PropertyManagerPageBitmapClass : PropertyManagerPageControlClass, PropertyManagerPageBitmap
    {
        public string Bitmap { get; private set; }

        /// <summary>
        /// Keeps the color bitmap's name and ignores the mask in the second argument.
        /// </summary>
        public bool SetBitmapByName(string p1, string p2)
        {
            Bitmap = p1;
            return true;
        }

        public bool SetStandardBitmap(int p1)
        {
            Bitmap = p1.ToString();
            return true;
        }
    }

    public class PropertyManagerPageBitmapButtonClass : PropertyManagerPageControlClass, PropertyManagerPageBitmapButton
    {
        public string[] Images { get; private set; }
        public bool Checked { get; set; }
        public bool IsCheckable { get; set; }

        public bool SetBitmapsByName3(object p1, object p2)
        {
            Images = (string[])p1;
            return true;
        }
    }

    public class PropertyManagerPageWindowFromHandleClass : PropertyManagerPageControlClass, PropertyManagerPageWindowFromHandle
    {
        public long Handle { get; private set; }
        public int Height { get; set; }

        /// <summary>
        /// Only records the handle; no window is placed in the page.
        /// </summary>
        public bool SetWindowHandle(int p1)
        {
            Handle = p1;
            return true;
        }

        public bool SetWindowHandlex64(long p1)
        {
            Handle = p1;
            return true;
        }
    }
}
