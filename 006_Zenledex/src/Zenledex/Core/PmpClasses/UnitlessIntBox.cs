/*
 * Integer number box without units that stores its value as a double in the SolidWorks control and
 * converts it on read and write. A new box starts at 0 with a range of -1,000,000 to 1,000,000.
 */
using System;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
    public class UnitlessIntBox : NumberboxBase
    {
        public const int DefaultMaxValue = 1000000;

        public int Value
        {
            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even value,
            // so 2.5 reads as 2.
            get => Convert.ToInt32(numberbox.Value);
            set => numberbox.Value = Convert.ToDouble(value);
        }

        internal UnitlessIntBox(PropertyManagerPageGroup group, int id, string caption, Align align, bool smallGapAbove)
            : base(group, id, caption, align, smallGapAbove)
        {
            Value = 0;
            SetRange(-DefaultMaxValue, DefaultMaxValue);
        }

        /// <summary>
        /// The same increment is used for the normal, fast and slow steps. The bounds are
        /// inclusive, so SetRange(0, 10, 2) allows 0 and 10 in steps of 2.
        /// </summary>
        public void SetRange(int minValue, int maxValue, int increment = 1)
        {
            double incr = Convert.ToDouble(increment);
            numberbox.SetRange2((int)swNumberboxUnitType_e.swNumberBox_UnitlessInteger, Convert.ToDouble(minValue), 
                Convert.ToDouble(maxValue), true, incr, incr, incr);
        }
    }
}
