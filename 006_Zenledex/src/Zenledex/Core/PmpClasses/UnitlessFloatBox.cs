using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
    public class UnitlessFloatBox : NumberboxBase
    {
        /// <summary>
        /// It was found that if the numberbox gets to big and to precise it will remove all .000 and cut after 9 digits
        /// example: 99999.00001 will be 99999.0000
        /// example: 123456789.00001 will be 123456789
        /// This default max prevents the conversation issue.
        /// </summary>
        public const double DefaultMaxValue = 1000000.0;

        /// <summary>
        /// Unitless value, so no unit conversion is applied on get or set.
        /// </summary>
        public double Value { get => numberbox.Value; set => numberbox.Value = value; }

        internal UnitlessFloatBox(PropertyManagerPageGroup group, int id, string caption, Align align, bool smallGapAbove) : base(group, id, caption, align, smallGapAbove)
        {
            Value = 0;
            SetRange(-DefaultMaxValue, DefaultMaxValue);
        }

        
        /// <summary>
        /// Inclusive range; the host's large and small steps are ten times and a tenth of the
        /// increment, e.g. 1.0 gives 10.0 and 0.1.
        /// </summary>
        public void SetRange(double minValue, double maxValue, double increment = 1.0)
        {
            numberbox.SetRange2((int)swNumberboxUnitType_e.swNumberBox_UnitlessDouble , minValue, maxValue, true, increment, increment * 10.0, increment * 0.1);
        }
    }
}
