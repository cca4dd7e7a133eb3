/*
 * Groups option boxes on a property manager page group into one choice, pairing each box by
 * position with an enum value and by control ID. The first box starts checked, and Selection reads
 * or sets the choice through those enum values.
 */
using SolidWorks.Interop.sldworks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Core.PmpClasses
{
    public class OptionField<TEnum> where TEnum : Enum
    {
        public OptionField(PropertyManagerPageGroup group, (int ID, string Name, string body)[] infos, Align align, bool smallGapAbove)
        {
            // Box i gets the i-th value in Enum.GetValues order, so more infos than enum values
            // throws IndexOutOfRangeException.
            TEnum[] enums = Enum.GetValues(typeof(TEnum)).Cast<TEnum>().ToArray();
            fields = new List<(OptionBox, TEnum, int)>();

            for (int i = 0; i < infos.Length; i++)
            {
                OptionBox field = new OptionBox(group, infos[i].ID, infos[i].Name, infos[i].body, align, smallGapAbove);
                if (i == 0) field.SetFirstInGroup();
                field.Checked = i == 0;
                fields.Add((field, enums[i], infos[i].ID));
            }

        }

        private readonly List<(OptionBox, TEnum, int)> fields;

        /// <summary>
        /// An unknown id makes Find return a default tuple, so this yields null; check Contains
        /// first.
        /// </summary>
        public OptionBox this[int id] => fields.Find(x => x.Item3 == id).Item1;


        public bool Visible
        {
            // True only when every box is visible.
            get => fields.All(x => x.Item1.Visible);
            set => fields.ForEach(x => x.Item1.Visible = value);
        }
        public TEnum Selection
        {
            // Throws if no box is checked.
            get => fields.First(x => x.Item1.Checked).Item2;
            // A value matching no box unchecks all of them, after which the getter throws.
            set => fields.ForEach(x => x.Item1.Checked = Compare(x.Item2, value));
        }

        public bool Contains(int id) => fields.Any(x => x.Item3 == id);


        private bool Compare(TEnum first, TEnum second) => EqualityComparer<TEnum>.Default.Equals(first, second);
    }
}
