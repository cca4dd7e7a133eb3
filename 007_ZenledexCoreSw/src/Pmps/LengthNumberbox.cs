using System;
using System.Runtime.InteropServices;

using Zenledex.Core.Exceptions;
using Zenledex.Errors;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw.Pmps;

/// <summary>
/// Implements a Numberbox in a Property Manager Page (PMP) with the predefined unit for the length.
/// </summary>
public class LengthNumberbox : Control {
    #region Private Constants

    /// <summary>
    /// The default increments are 0.01 and 0.0127. The imperial default is 0.0127, which is half an
    /// inch when the values are in meters.
    /// </summary>
    private const double DefaultMetricIncrement = 0.01;
    private const double DefaultImperialIncrement = 0.0127;
    /// <summary>
    /// This is the smallest accepted increment, the smallest width of an exclusive range, and the
    /// margin kept from the bounds of an exclusive range.
    /// </summary>
    private const double LengthResolutionMin = 1e-6;

    #endregion

    #region Constructor

    /// <summary>
    /// Gets the encapsulated SolidWorks API object.
    /// </summary>
    internal PropertyManagerPageNumberbox ApiNumberbox { get; }

    /// <summary>
    /// Initializes a new instance of the LengthNumberbox class.
    /// </summary>
    internal LengthNumberbox(PropertyManagerPageNumberbox apiNumberbox, int id)
        : base((PropertyManagerPageControl)apiNumberbox, id) {
        ApiNumberbox = apiNumberbox ?? throw new ArgumentNullException(nameof(apiNumberbox));

        try {
            // The constructor sets the range from the field defaults: min and max are
            // double.MinValue and double.MaxValue, the range is inclusive, and the increment is
            // the metric default. Both fast and slow steps are derived from the increment.
            // Example: an increment of 0.01 gives a fast step of 0.02 and a slow step of 0.005.
            apiNumberbox.SetRange2((int)(swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_NoScrollArrows
                | swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_Slider), minValue, maxValue,
                inclusiveRange, increment, 2 * increment, increment / 2);
            apiNumberbox.Value = 0;
            apiNumberbox.DisplayedUnit = (int)swLengthUnit_e.swMM;
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Sets the range of the numberbox.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the geometry engine failed.</exception>
    public void SetRange(double minValue, double maxValue, bool inclusive) {
        // An inclusive range may have min equal to max. An exclusive range needs at least
        // LengthResolutionMin between its bounds.
        double delta = maxValue - minValue;

        if (inclusive) {
            if (delta < 0) {
                throw new ArgumentException("The minimum value is larger than the maximum value.");
            }
        } else if (delta < LengthResolutionMin) {
            throw new ArgumentException("The minimum value is larger than or equal to the minimum value.");
        }

        // The fields are stored before the API call, so they keep the new range even if the
        // interop call throws.
        this.minValue = minValue;
        this.maxValue = maxValue;
        inclusiveRange = inclusive;

        try {
            // The current value is read before the range changes and clamped into the new bounds
            // afterwards. Example: a value of 5 with a new range of [0, 2] becomes 2.
            var value = ApiNumberbox.Value;

            ApiNumberbox.SetRange2((int)(swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_NoScrollArrows
                | swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_Slider), minValue, maxValue,
                inclusive, increment, 2 * increment, increment / 2);
            ApiNumberbox.Value = Math.Max(minValue, Math.Min(maxValue, value));
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    /// <summary>
    /// Sets the increment of the numberbox.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the geometry engine failed.</exception>
    public void SetIncrement(double increment) {
        // The increment must be at least LengthResolutionMin, so the derived slow step, increment
        // / 2, never reaches zero.
        if (increment < LengthResolutionMin) {
            throw new ArgumentOutOfRangeException(nameof(increment));
        }

        this.increment = increment;

        try {
            ApiNumberbox.SetRange2((int)(swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_NoScrollArrows
                | swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_Slider), minValue, maxValue,
                inclusiveRange, increment, 2 * increment, increment / 2);
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    /// <summary>
    /// Sets the unit base of the increment and perhaps the increment anew.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the geometry engine failed.</exception>
    public void SetUnitSystem(bool imperial, bool resetIncrement) {
        try {
            // Without a reset, the increment keeps its previous number and only the displayed unit
            // changes.
            if (resetIncrement) {
                increment = imperial ? DefaultImperialIncrement : DefaultMetricIncrement;

                ApiNumberbox.SetRange2((int)(swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_NoScrollArrows
                    | swPropMgrPageNumberBoxStyle_e.swPropMgrPageNumberBoxStyle_Slider), minValue, maxValue,
                    inclusiveRange, increment, 2 * increment, increment / 2);
            }

            ApiNumberbox.DisplayedUnit = imperial ? (int)swLengthUnit_e.swINCHES : (int)swLengthUnit_e.swMM;
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    /// <summary>
    /// Gets the value of the numberbox.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the geometry engine failed.</exception>
    /// <returns>Returns the current value.</returns>
    public double GetValue() {
        try {
            return ApiNumberbox.Value;
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    /// <summary>
    /// Sets the value of the numberbox.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the geometry engine failed.</exception>
    public void SetValue(double value) {
        if (inclusiveRange) {
            if (value < minValue || value > maxValue) {
                throw new ArgumentOutOfRangeException(nameof(value));
            }
        } else {
            // The exclusive check keeps the value at least LengthResolutionMin inside both bounds,
            // in line with the range the API was given.
            if (value < minValue + LengthResolutionMin
                || value > maxValue - LengthResolutionMin) {
                throw new ArgumentOutOfRangeException(nameof(value));
            }
        }

        try {
            ApiNumberbox.Value = value;
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }
    #endregion

    /// <summary>
    /// These fields mirror what was last passed to SetRange2, because every SetRange2 call resends
    /// all the parameters together.
    /// </summary>
    private double minValue = double.MinValue;
    private double maxValue = double.MaxValue;
    private double increment = DefaultMetricIncrement;
    private bool inclusiveRange = true;
}
