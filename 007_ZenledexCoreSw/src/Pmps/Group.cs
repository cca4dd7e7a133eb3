using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Zenledex.Core.Exceptions;
using Zenledex.Core.Sw.Internal;
using Zenledex.Errors;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw.Pmps;

/// <summary>
/// Implements a group on a Property Manager Page (PMP). A group will contain one or more controls or can collapse or
/// expand to show or hide more controls.
/// </summary>
public class Group {
    #region Properties

    /// <summary>
    /// Gets the encapsulated SolidWorks API object.
    /// </summary>
    internal PropertyManagerPageGroup ApiGroup { get; }

    /// <summary>
    /// Gets the ID of the control.
    /// </summary>
    public int Id { get; }

    /// <summary>
    /// Gets the ISldWorks object.
    /// </summary>
    internal SwInstance SwInstance { get; }
    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the Group class.
    /// </summary>
    internal Group(PropertyManagerPageGroup apiGroup, int id, SwInstance swInstance) {
        ApiGroup = apiGroup ?? throw new ArgumentNullException("apiGroup");
        Id = id;
        // The SwInstance is kept only to be handed on to selection boxes created by
        // AddSelectionbox.
        SwInstance = swInstance ?? throw new ArgumentNullException("swInstance");
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets if the group is expanded or collapsed.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    /// <returns>Returns <c>true</c> if the group is expanded, <c>false</c> otherwise.</returns>
    public bool GetExpanded() {
        try {
            return ApiGroup.Expanded;
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    /// <summary>
    /// Sets if the group is expanded or collapsed.
    /// </summary>
    /// <param name="expanded"><c>true</c> to expand, <c>false</c> to collapse.</param>
    /// 
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    public void SetExpanded(bool expanded) {
        try {
            ApiGroup.Expanded = expanded;
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    /// <summary>
    /// Gets if the group is visible or not.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    /// <returns>Returns <c>true</c> if the group is visible, <c>false</c> otherwise.</returns>
    public bool GetVisible() {
        try {
            return ApiGroup.Visible;
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    /// <summary>
    /// Sets if the group is visible or not.
    /// </summary>
    /// <param name="visible"><c>true</c> to show the group, <c>false</c> to hide the group.</param>
    /// 
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    public void SetVisible(bool visible) {
        try {
            ApiGroup.Visible = visible;
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    [SuppressMessage("Design", "CA1000: Do not declare static members on generic types", Justification = "No.")]
    private T AddControl<T>(swPropertyManagerPageControlType_e type, ControlParams controlParams, string caption,
        string hint) {
        // All three arguments are checked before any API call, so a rejected call adds no control
        // to the group.
        if (controlParams == null) {
            throw new ArgumentNullException(nameof(controlParams));
        }

        if (caption == null) {
            throw new ArgumentNullException(nameof(caption));
        }

        if (hint == null) {
            throw new ArgumentNullException(nameof(hint));
        }

        try {
            // The left alignment and options are narrowed to the integer sizes AddControl2
            // expects. A null result, for example from a wrong type argument or a failed add,
            // becomes a CadCallException that names the API member.
            T obj = ApiGroup.AddControl2(controlParams.Id, (short)type, caption,
                (short)controlParams.GetLeftAlign(), (int)controlParams.GetOptions(), hint);

            if (obj == null) {
                throw new CadCallException(Functions.GetFullMemberName(ApiGroup, nameof(ApiGroup.AddControl2)));
            }

            return obj;
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    /// <summary>
    /// Adds a numberbox for an angle to the group.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    public AngleNumberbox AddAngleNumberbox(ControlParams controlParams, string hint) {
        // Number boxes get an empty caption; only the hint is passed through.
        var apiNumberbox = AddControl<PropertyManagerPageNumberbox>(
            swPropertyManagerPageControlType_e.swControlType_Numberbox, controlParams, string.Empty, hint);

        return new AngleNumberbox(apiNumberbox, controlParams.Id);
    }

    /// <summary>
    /// Adds a numberbox for an length to the group.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    public LengthNumberbox AddLengthNumberbox(ControlParams controlParams, string hint) {
        var apiNumberbox = AddControl<PropertyManagerPageNumberbox>(
            swPropertyManagerPageControlType_e.swControlType_Numberbox, controlParams, string.Empty, hint);

        return new LengthNumberbox(apiNumberbox, controlParams.Id);
    }


    /// <summary>
    /// Adds a listbox to the group.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    public Listbox AddListbox(ControlParams controlParams, bool multiSelect) {
        // Listboxes and labels are created with an empty caption and an empty hint.
        var apiListbox = AddControl<PropertyManagerPageListbox>(
            swPropertyManagerPageControlType_e.swControlType_Listbox, controlParams, string.Empty, string.Empty);

        return new Listbox(apiListbox, controlParams.Id, multiSelect);
    }

    /// <summary>
    /// Adds a button to the group.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    public Button AddButton(ControlParams controlParams, string caption, string hint) {
        var apiButton = AddControl<PropertyManagerPageButton>(
            swPropertyManagerPageControlType_e.swControlType_Button, controlParams, caption, hint);

        return new Button(apiButton, controlParams.Id);
    }

    /// <summary>
    /// Adds a label to the group.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    public Label AddLabel(ControlParams controlParams) {
        var apiLabel = AddControl<PropertyManagerPageLabel>(
            swPropertyManagerPageControlType_e.swControlType_Label, controlParams, string.Empty, string.Empty);

        // The label is created with no caption; its text is set later through SetText.
        return new Label(apiLabel, controlParams.Id);
    }

    /// <summary>
    /// Adds a checkbox to the group.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    public Checkbox AddCheckbox(ControlParams controlParams, string caption, string hint) {
        var apiCheckbox = AddControl<PropertyManagerPageCheckbox>(
            swPropertyManagerPageControlType_e.swControlType_Checkbox, controlParams, caption, hint);

        return new Checkbox(apiCheckbox, controlParams.Id);
    }

    /// <summary>
    /// Adds a combobox to the group.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    public Combobox AddCombobox(ControlParams controlParams, string hint) {
        var apiCombobox = AddControl<PropertyManagerPageCombobox>(
            swPropertyManagerPageControlType_e.swControlType_Combobox, controlParams, string.Empty, hint);

        return new Combobox(apiCombobox, controlParams.Id);
    }

    /// <summary>
    /// Adds an option to the group.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    public Option AddOption(ControlParams controlParams, string caption, string hint, bool first) {
        var apiOption = AddControl<PropertyManagerPageOption>(
            swPropertyManagerPageControlType_e.swControlType_Option, controlParams, caption, hint);

        return new Option(apiOption, controlParams.Id, first);
    }

    /// <summary>
    /// Adds a selectionbox to the group.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    public Selectionbox AddSelectionbox(ControlParams controlParams, string hint, int mark, bool single) {
        var apiSelectionbox = AddControl<PropertyManagerPageSelectionbox>(
            swPropertyManagerPageControlType_e.swControlType_Selectionbox, controlParams, string.Empty, hint);

        return new Selectionbox(apiSelectionbox, controlParams.Id, mark, single, SwInstance);
    }

    /// <summary>
    /// Adds a textbox to the group.
    /// </summary>
    /// 
    /// <exception cref="CadInteropException">The call to the CAD engine failed.</exception>
    public Textbox AddTextbox(ControlParams controlParams, string hint, bool multiLine, bool readOnly) {
        var apiTextbox = AddControl<PropertyManagerPageTextbox>(
            swPropertyManagerPageControlType_e.swControlType_Textbox, controlParams, string.Empty, hint);

        return new Textbox(apiTextbox, controlParams.Id, multiLine, readOnly);
    }

    #endregion
}
