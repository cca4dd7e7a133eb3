/*
 * Handles the add-in's command callbacks: opening WPF windows owned by the SolidWorks main window,
 * and reporting whether commands are enabled as 1 or 0. StartDStVAssistantWindow runs the analysis
 * on the active assembly first, hands the result tree to the report control, and only then wraps
 * that control in a window and shows it. Command enabling depends on the active document and its
 * blocking state, and for the part and assembly commands also on the license and document type.
 * Pages are shown through PMPList, which can refuse while an assembly is being edited in context.
 */
using DStVAssistant.NumericalControl.GUI;
using Zenledex.NcCosting.GUI.ViewModels;
using Zenledex.NcCosting.GUI.Views;
using log4net;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using DStVAssistant.NumericalControl.GUI.Report;
using SolidWorks.Interop.swconst;
using Window = System.Windows.Window;
using SolidWorksWrapper = Zenledex.Core;

namespace DStVAssistant.AddinClasses
{
  public class AddinCallbacks
  {
    private static readonly ILog log;

    static AddinCallbacks()
    {
      log = LogManager.GetLogger(typeof(AddinCallbacks));
      // Loads the SharpVectors WPF converter assembly once, when the class is first used and
      // before any window here is built.
      System.Reflection.Assembly.Load(new System.Reflection.AssemblyName("SharpVectors.Converters.Wpf"));
    }

    public AddinCallbacks()
    { }

    public void StartDStVAssistantWindow()
    {
      // The analysis runs before any UI exists and outside the try block, so an exception thrown
      // here leaves this method without any window being created.
      var analyzedEntities = NumericalControl.Preparation.AnalyzedEntities.AnalyzeAssemblies(false, 2,
        new Zenledex.Core.Wrapper.AssemblyDoc[] { SolidWorksWrapper.Solidworks.ActiveAssembly });
      var dstvReportControl = new NCReportControl();
      // Marking the exception handled keeps the UI thread running; the user sees the message and
      // the full exception goes to the log.
      dstvReportControl.Dispatcher.UnhandledException += (sender, args) =>
      {
        args.Handled = true;
        MessageBox.Show(args.Exception.Message, "Error", MessageBoxButton.OK);
        log.Error(args.Exception);
      };
      dstvReportControl.SetCurrentTree(analyzedEntities);

      var ncAssistant = new System.Windows.Window
        { Title = "DStV Assistant", Content = dstvReportControl, Width = 500, Height = 800 };

      // Setting the Win32 owner to the SolidWorks main window keeps this modeless window above it
      // and minimizes it with it.
      var windowHandle = new WindowInteropHelper(ncAssistant);
      windowHandle.Owner = SolidWorksWrapper.Solidworks.GetWindowHandle();
      try
      {
        ncAssistant.Dispatcher.UnhandledException += (sender, args) =>
        {
          args.Handled = true;
          MessageBox.Show(args.Exception.Message, "Error", MessageBoxButton.OK);
          log.Error(args.Exception);
        };
        // Show is modeless and returns at once, so this method ends while the window stays open.
        ncAssistant.Show();
      }
      catch (Exception e)
      {
        log.Error(e.Message);
        MessageBox.Show(e.Message);
      }
    }

    public void AnalyzePart()
    { }

    public void OpenSettings()
    {
      try
      {
        var settings = new DStVAssistant.Settings.Views.SettingsView();
        var windowHandle = new WindowInteropHelper(settings);
        windowHandle.Owner = SolidWorksWrapper.Solidworks.GetWindowHandle();
        settings.Show();
      }
      catch (Exception e)
      {
        MessageBox.Show("Error: Could not open settings:\n" + e.Message, "Error", MessageBoxButton.OK);
      }
    }

    public void OpenCostingDatabase()
    {
      try
      {
        // The costing view model starts from an empty string list.
        var costingDbViewModel = new ApplicationControlViewModel(new List<string>());
        var costingDbView = new ApplicationControl { DataContext = costingDbViewModel};

        var costingDb = new Window { Title = "Nc Costing", Content = costingDbView, Height = 520, Width = 900};
        var windowHandle = new WindowInteropHelper(costingDb);
        windowHandle.Owner = SolidWorksWrapper.Solidworks.GetWindowHandle();
        costingDb.Show();
      }
      catch (Exception e)
      {
        MessageBox.Show("Error: Could not open costing database:\n" + e.Message,
          "Error", MessageBoxButton.OK);
      }
    }

    /// <summary>
    /// Returns 1 only when licensed, a document is active, its type matches and its blocking state
    /// is 0; for example, an active part with the assembly type requested gives 0.
    /// </summary>
    private static int EnableInType(swDocumentTypes_e documentType)
    {
      if (!(DStVAssistantAddin.LicenseClient.IsLicensed)) return 0;
      var model = SolidWorksWrapper.Solidworks.ActiveDoc;
      if (model != null && model.GetDocumentType() == documentType
                        && (int)model.GetBlockingState() == 0)
        return 1;
      return 0;
    }

    public int EnableInAssembly()
    {
      return EnableInType(swDocumentTypes_e.swDocASSEMBLY);
    }

    public int EnableInPart()
    {
      return EnableInType(swDocumentTypes_e.swDocPART);
    }

    /// <summary>
    /// Unlike EnableInType, this checks neither the license nor the document type, only that a
    /// document is active and not blocked.
    /// </summary>
    public int EnableAlways()
    {
      return SolidWorksWrapper.Solidworks.ActiveDoc == null
      || (int)SolidWorksWrapper.Solidworks.ActiveDoc.GetBlockingState() != 0
      ? 0
      : 1;
    }

    /// <summary>
    /// Calls the export page directly, so it skips the edit-context check that TryShowPMP does for
    /// the other pages.
    /// </summary>
    public void ShowNCExportPMP()
    {
      DStVAssistant.NumericalControl.GUI.Report.NCReportControl.ExportPMP.ShowInQuickExportmode();
    }
    public void ShowStartAssistantPMP()
    {
      PMPList.TryShowPMP(PMPList.Instance.StartAssistantPMP);
    }

    public void ShowSignaturesPMP()
    {
      PMPList.TryShowPMP(PMPList.Instance.SignaturePMP);
    }
  }
}
