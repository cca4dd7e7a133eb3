/*
 * Holds one shared set of property manager pages and gates when they may be shown. TryShowPMP
 * first checks whether an assembly is being edited in context; if so, it warns the user and shows
 * nothing. Otherwise it calls the page's Show through GenericErrorHandling with the add-in's
 * messenger.
 */
using DStVAssistant.NumericalControl.GUI;
using DStVAssistant.NumericalControl.Signatures.GUI;
using Zenledex.Core.PmpClasses;
using Zenledex.Core;
using Zenledex.Core.ErrorHandling;
using SolidWorks.Interop.swconst;
using System.Windows;

namespace DStVAssistant.AddinClasses
{
  internal partial class PMPList
  {
    internal static PMPList Instance { get; } = new PMPList();

    public static void TryShowPMP(IBasicPmpHandle pmp)
    {
      if (CurrentlyInEditContext())
        return;
      GenericErrorHandling.InvokeAction(DStVAssistantAddin.messengerInstance, () => pmp.Show());
    }

    /// <summary>
    /// Non-assembly documents never count as editing in context; for assemblies, the selection is
    /// cleared as a side effect before the check.
    /// </summary>
    private static bool CurrentlyInEditContext()
    {
      var activeModel = Solidworks.ActiveDoc;
      if (!activeModel.IsAssemblyDoc)
        return false;
      activeModel.ClearSelection();
      var activeAssembly = Solidworks.ActiveAssembly;
      var editedAssemblyDoc = activeAssembly.GetEditTarget();
      // Equal titles mean the top-level assembly is its own edit target, so no subassembly or part
      // is being edited in place.
      if (activeModel.GetTitle() == editedAssemblyDoc.GetTitle())
        return false;
      DStVAssistantAddin.messengerInstance.SendMessageToUser(string.Format(Resources.GlobalResources.editContextError, "DStV Assistant"),
        swMessageBoxIcon_e.swMbWarning, swMessageBoxBtn_e.swMbOk, "DStV Assistant");
      return true;
    }

    public PMPList()
    {
      StartAssistantPMP = new StartAssistantPMP();
      NCExportPMP = new ExportPMP();
      SignaturePMP = new SignaturePMP();
    }
  }
}
