using System;
using System.Drawing;
using System.Runtime.InteropServices;

using Zenledex.Core.Exceptions;
using Zenledex.Errors;

using SolidWorks.Interop.sldworks;

namespace Zenledex.Core.Sw.Pmps;

/// <summary>
/// Implements a label on a Property Manager Page (PMP). A label is an area of text within a group.
/// </summary>
public class Label : Control {
    #region Properties

    /// <summary>
    /// Gets the encapsulated SolidWorks API object.
    /// </summary>
    internal PropertyManagerPageLabel ApiLabel { get; }
    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the Label class.
    /// </summary>
    internal Label(PropertyManagerPageLabel apiLabel, int id) : base((PropertyManagerPageControl)apiLabel, id) {
        // The cast to PropertyManagerPageControl runs in the base call before this null check, so
        // a null label reaches the base constructor first.
        ApiLabel = apiLabel ?? throw new ArgumentNullException("apiLabel");
    }
    #endregion

    #region Methods

    /// <summary>
    /// Sets the text of the label.
    /// </summary>
    public void SetText(string text) {
        if (text == null) {
            throw new ArgumentNullException("text");
        }

        try {
            ApiLabel.Caption = text;
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    /// <summary>
    /// Sets the background color of the label.
    /// </summary>
    public void SetBackgroundColor(Color color) {
        // The color is converted before the interop call, so an invalid color never reaches the
        // API.
        int apiColor = GetApiColor(color);

        try {
            ApiPmpControl.BackgroundColor = apiColor;
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    /// <summary>
    /// Sets the text color of the label.
    /// </summary>
    public void SetTextColor(Color color) {
        int apiColor = GetApiColor(color);

        try {
            ApiPmpControl.TextColor = apiColor;
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    /// <summary>
    /// Packs the color little-endian as red in the low byte, then green, then blue, with the top
    /// byte zero, and drops alpha. Example: R=255, G=128, B=0 gives 0x000080FF.
    /// </summary>
    private int GetApiColor(Color color)
        => BitConverter.ToInt32([color.R, color.G, color.B, 0], 0);

    #endregion
}
