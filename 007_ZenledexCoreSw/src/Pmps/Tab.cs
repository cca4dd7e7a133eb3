using System;
using System.Runtime.InteropServices;

using Zenledex.Core.Exceptions;
using Zenledex.Errors;

using SolidWorks.Interop.sldworks;

namespace Zenledex.Core.Sw.Pmps;

/// <summary>
/// Implements a tab on a Property Manager Page (PMP). All tab pages on a PMP appear stacked vertical, just below a
/// vertical column of tab buttons, one button per tab page along the left. Only the selected tab button appear as
/// pressed; all other tab buttons appear raised. Clicking an unselected tab will activate that tab page. Clicking a tab
/// button will show that tab page and make others invisible.
/// <para />
/// You can add tabs to the Page Manager, and set the appearance of this page control in the SOLIDWORKS object model
/// Property Manager Page PageHandler methods.
/// </summary>
public class Tab {
    #region Properties

    /// <summary>
    /// Gets the encapsulated SolidWorks API object.
    /// </summary>
    internal PropertyManagerPageTab ApiTab { get; }

    /// <summary>
    /// Gets the ID of the tab. Used to identify controls that you wish to associate with this tab in
    /// Page.AddTab(string, ControlParams, int[]).
    /// </summary>
    public int Id { get; }
    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the Tab class.
    /// </summary>
    internal Tab(PropertyManagerPageTab apiTab, int id) {
        // The id is kept unvalidated, so callers can match controls to this tab by it.
        ApiTab = apiTab ?? throw new ArgumentNullException(nameof(apiTab));
        Id = id;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Activates this tab.
    /// </summary>
    /// 
    /// <exception cref="CadCallException">The method call was unsuccssful.</exception>
    /// <exception cref="CadInteropException">The call to the Cad engine failed.</exception>
    public void Activate() {
        try {
            // The API reports failure through its return value rather than an exception, so a
            // false result is turned into a CadCallException here.
            if (!ApiTab.Activate()) {
                throw new CadCallException(Internal.Functions.GetFullMemberName(ApiTab, nameof(ApiTab.Activate)));
            }
        } catch (ExternalException exc) {
            throw new CadInteropException(exc);
        }
    }

    #endregion
}
