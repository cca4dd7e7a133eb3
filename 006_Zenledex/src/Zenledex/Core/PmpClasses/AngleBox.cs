/*
 * Wraps a property-page numberbox for angles. The base class supplies the numberbox, and this
 * class sets a degree display, a zero start value, an angle icon and a default range, which
 * callers can then change through Value and SetRange. Values and limits are in radians, as the
 * π/180 factors show.
 */
using System;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
    public class AngleBox : NumberboxBase
    {
        /// <summary>
        /// The default limits of ±2π radians are one full turn either way, shown as -360 to 360
        /// degrees.
        /// </summary>
        private const double MaximumValue = 2.0 * Math.PI;
        private const double MinimumValue = -2.0 * Math.PI;

        public swAngleUnit_e DisplayedUnit { get => (swAngleUnit_e)numberbox.DisplayedUnit; set => numberbox.DisplayedUnit = (int)value; }

        public double Value { get => numberbox.Value; set => numberbox.Value = value; }

        internal AngleBox(PropertyManagerPageGroup group, int id, string caption, Align align, bool smallGapAbove) : base(group, id, caption, align, smallGapAbove)
        {
            DisplayedUnit = swAngleUnit_e.swDEGREES;
            Value = 0.0;
            SetPictureLabel(swControlBitmapLabelType_e.swBitmapLabel_AngularDistance);
            // The default range excludes its limits and uses a normal step of 5°, a fast step of
            // 10° and a slow step of 1°, each converted to radians.
            numberbox.SetRange2(
                                        (int)swNumberboxUnitType_e.swNumberBox_Angle,
                                        MinimumValue,
                                        MaximumValue,
                                        false,
                                        5.0 * Math.PI / 180.0,
                                        10.0 * Math.PI / 180.0,
                                        1.0 * Math.PI / 180.0);
        }

        /// <summary>
        /// The fast and slow steps follow from increment, so the default of one degree gives a 10°
        /// fast step and a 0.1° slow step. Inclusive decides whether minValue and maxValue
        /// themselves are allowed.
        /// </summary>
        public void SetRange(double minValue, double maxValue, double increment = Math.PI / 180.0, bool inclusive = true)
        {
            numberbox.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Angle, minValue, maxValue, inclusive, increment, increment * 10.0, increment * 0.1);
        }
    }
}
