/*
 * Wraps a property-page number box for angles and keeps its own copy of the allowed range, so
 * values are checked before they reach the COM control. The constructor opens the range to all
 * doubles, writes 0 and switches the display to degrees. SetRange later narrows the range, clamps
 * the current value into it and pushes the step sizes. Each COM failure (ExternalException) is
 * rethrown as CadInteropException.
 */
using Zenledex.Core.Exceptions;
using Zenledex.Core.Sw.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.Runtime.InteropServices;

namespace Zenledex.Core.Sw.Pmps
{
    // Tutorial: http://help.solidworks.com/2016/english/api/sldworksapi/using_property_manager_pages_in_macros.htm

    public class AngleNumberbox : Control
    {
        /// <summary>
        /// One eighteenth of pi; read as radians, this is a 10 degree step.
        /// </summary>
        private const double DefaultIncrement = Math.PI/18;

        public double MinValue { get; private set; }
        public double MaxValue { get; private set; }
        public bool InclusiveRange { get; private set; }

        internal PropertyManagerPageNumberbox ApiNumberBox { get; }

        /****************************************************************************/

        internal AngleNumberbox(PropertyManagerPageNumberbox apiNumberbox, int id)
            : base((PropertyManagerPageControl) apiNumberbox, id)
        {
            ApiNumberBox = apiNumberbox ?? throw new ArgumentNullException(nameof(apiNumberbox));

            // The range has to be set before SetValue runs. Otherwise the range properties default
            // to 0, 0 and exclusive, and SetValue(0) would fail its 0 <= 0 check.
            SetRange(double.MinValue, double.MaxValue, true);
            SetValue(0);

            try
            {
                apiNumberbox.DisplayedUnit = (int) swAngleUnit_e.swDEGREES;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /****************************************************************************/

        public double GetValue()
        {
            try
            {
                return ApiNumberBox.Value;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void SetValue(double value)
        {
            // Inclusive accepts the closed interval, while exclusive also rejects the bounds: with
            // min 0, max 1 and exclusive, both 0 and 1 throw.
            if (InclusiveRange ? (value < MinValue || value > MaxValue) : (value <= MinValue || value >= MaxValue))
                throw new ArgumentOutOfRangeException(nameof(value));

            try
            {
                ApiNumberBox.Value = value;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void SetRange(double minValue, double maxValue, bool inclusive)
        {
            SetRange(minValue, maxValue, inclusive, DefaultIncrement);
        }

        public void SetRange(double minValue, double maxValue, bool inclusive, double increment)
        {
            if (inclusive)
            {
                if (minValue > maxValue)
                    throw new ArgumentException(InternalStrings.PmpNumberboxInclusiveOverlap);
            }
            else
            {
                // An exclusive range needs room for the clamp below, which keeps the value 1e-6
                // inside each bound.
                if (maxValue - minValue < 2.0E-06)
                    throw new ArgumentException(InternalStrings.PmpNumberboxExclusiveOverlap);
            }

            if (increment < 1.0E-06)
                throw new ArgumentOutOfRangeException(nameof(increment));


            try
            {
                var oldValue = ApiNumberBox.Value;
                // Clamps the old value into the new range: with min 0, max 1 and old value 5,
                // inclusive gives 1 and exclusive gives 0.999999.
                var newValue = inclusive
                    ? Math.Min(maxValue, Math.Max(minValue, oldValue))
                    : Math.Min(maxValue - 1.0E-06, Math.Max(minValue + 1.0E-06, oldValue));

                // Passes the increment, plus twice and half of it as further step sizes; the
                // default increment gives steps of pi/18, pi/9 and pi/36.
                ApiNumberBox.SetRange2((int) swNumberboxUnitType_e.swNumberBox_Angle, minValue, maxValue,
                                       inclusive, increment, 2.0*increment, increment/2);
                // The cached range is stored only after SetRange2 returns, so an exception leaves
                // the bounds that SetValue checks unchanged.
                MinValue = minValue;
                MaxValue = maxValue;
                InclusiveRange = inclusive;

                ApiNumberBox.Value = newValue;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }
    }
}
