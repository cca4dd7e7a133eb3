using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

using System;

namespace Zenledex.Core.Sw.Pmps;

/// <summary>
/// Contains the parameters for adding a Property Manager Page (PMP) control.
/// </summary>
public class ControlParams() {

    /// <summary>
    /// Gets or sets the ID of the control.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// Gets or sets the left alignment of the control.
    /// </summary>
    /// 
    /// <exception cref="ArgumentOutOfRangeException">The property is set to <c>LeftAlign.Undefined</c>.</exception>
    public LeftAlign LeftAlign {
        get => leftAlign;
        set {
            // IsDefined rejects integers cast to LeftAlign that are not declared members.
            // Undefined is declared but still refused, so the stored value is always a usable
            // alignment.
            if (!Enum.IsDefined(typeof(LeftAlign), value) || value == LeftAlign.Undefined) {
                throw new ArgumentOutOfRangeException("value");
            }

            leftAlign = value;
        }
    }

    /// <summary>
    /// Gets or sets if the control has a small gap above it.
    /// </summary>
    public bool SmallGapAbove { get; set; }

    /// <summary>
    /// Gets the widgets options of the control based on the parameters.
    /// </summary>
    internal swAddControlOptions_e GetOptions() {
        // Controls are always added enabled and visible. Only the small gap above is configurable.
        swAddControlOptions_e options = swAddControlOptions_e.swControlOptions_Enabled
            | swAddControlOptions_e.swControlOptions_Visible;

        if (SmallGapAbove) {
            options |= swAddControlOptions_e.swControlOptions_SmallGapAbove;
        }

        return options;
    }

    /// <summary>
    /// Gets the left align of the control based on the parameters.
    /// </summary>
    internal swPropertyManagerPageControlLeftAlign_e GetLeftAlign() {
        swPropertyManagerPageControlLeftAlign_e leftAlign;

        switch (this.leftAlign) {
            case LeftAlign.Indent:
                leftAlign = swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent;
                break;
            case LeftAlign.DoubleIndent:
                leftAlign = swPropertyManagerPageControlLeftAlign_e.swControlAlign_DoubleIndent;
                break;
            // LeftEdge and any other value map to the left edge.
            default:
                leftAlign = swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;
                break;
        }

        return leftAlign;
    }

    /// <summary>
    /// The default is LeftEdge, so GetLeftAlign has a defined value even if the setter is never
    /// called.
    /// </summary>
    private LeftAlign leftAlign = LeftAlign.LeftEdge;
}
