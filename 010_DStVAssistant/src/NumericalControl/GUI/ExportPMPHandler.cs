/*
 * Drives a property-manager page that exports beams as DStV NC files. On activation it writes
 * dimension-reference and contour-orientation settings into the static NcSettings and sets the
 * page's export path and extension. When the page closes to execute, BeforeOnClose copies the
 * page's choices and beam list into fields, and Execute works only from those fields. Execute
 * writes one file per beam into a timestamped folder under an order-number folder, and in cost
 * mode opens a costing window over the written files. AfterAfterClose clears the captured state,
 * and the Browse button picks a folder.
 */
using DStVAssistant.AddinClasses;
using DStVAssistant.DebugClasses;
using DStVAssistant.Settings;
using DStVAssistant.WeldWarp;
using Zenledex.Core;
using Zenledex.Core.Wrapper;
using Zenledex.NumericalControl;
using Zenledex.NumericalControl.DSTV;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.NumericalControl.DSTV.Document;
using Zenledex.NcCosting.GUI.ViewModels;
using Zenledex.NcCosting.GUI.Views;
using log4net;
using Ookii.Dialogs.Wpf;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using DStVAssistant.NumericalControl.GUI.Resources;
using Debug = Zenledex.NumericalControl.Debug;
using NcSettings = Zenledex.NumericalControl.Settings;

namespace DStVAssistant.NumericalControl.GUI
{
    public partial class ExportPMPHandler : DStVAPmpHandlerBase
    {
        /// <summary>
        /// The logger is obtained under the DStVAssistantAddin type, so entries from this class
        /// appear under that logger's name.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(DStVAssistantAddin));

        /// <summary>
        /// The page is kept in exportPmp so the lifecycle overrides can read and set its
        /// properties.
        /// </summary>
        public ExportPMPHandler(ExportPMP pmp) : base(pmp)
        {
            exportPmp = pmp;
        }

        protected override void AfterActivation(bool wasPinned)
        {
            // Each of the four view directions maps to its configured dimension reference; these
            // static settings are read later when NC documents are built.
            NcSettings.DimensionReferences = new Dictionary<ViewDirection, DimensionReference>
            {
                {ViewDirection.Front, DimensionReferenceSettings.Instance.FrontViewDimensionReference},
                {ViewDirection.Back, DimensionReferenceSettings.Instance.BackViewDimensionReference},
                {ViewDirection.Top, DimensionReferenceSettings.Instance.TopViewDimensionReference},
                {ViewDirection.Bottom, DimensionReferenceSettings.Instance.BottomViewDimensionReference}
            };
            // True means that view's contour is inverted, which happens when its orientation
            // setting is left-handed; for example, Top set to LeftHanded gives InvertContour[Top]
            // = true.
            NcSettings.InvertContour = new Dictionary<ViewDirection, bool>()
            {
                {
                    ViewDirection.Front,
                    ContourSettings.Instance.FrontViewContourOrientation == ContourOrientation.LeftHanded
                },
                {
                    ViewDirection.Back,
                    ContourSettings.Instance.BackViewContourOrientation == ContourOrientation.LeftHanded
                },
                {
                    ViewDirection.Top,
                    ContourSettings.Instance.TopViewContourOrientation == ContourOrientation.LeftHanded
                },
                {
                    ViewDirection.Bottom,
                    ContourSettings.Instance.BottomViewContourOrientation == ContourOrientation.LeftHanded
                },
            };
            // If the configured NC folder does not exist, the path falls back to the user's
            // Personal folder and a tooltip explains why.
            if (Directory.Exists(PathSettings.Instance.NCFolderPath))
            {
                exportPmp.ExportPath = PathSettings.Instance.NCFolderPath;
            }
            else
            {
                exportPmp.ExportPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                exportPmp.ShowPathTooltip(ResExport.pathErrorTitle, ResExport.invalidExportPathSettings);
            }

            // The extension is reset to Nc on every activation, whatever was chosen last time.
            exportPmp.FileExtension = NcFileExtension.Nc;

            // The base activation runs only after the settings and path are in place.
            base.AfterActivation(wasPinned);
        }

        protected override void BeforeOnClose(bool willExecute)
        {
            // Values are captured only when the page closes to execute; a cancel leaves the fields
            // untouched.
            if (willExecute)
            {
                exportSettings = exportPmp.GetBlockExportSettings();
                exportPath = exportPmp.ExportPath;
                orderNumber = exportPmp.OrderNumber;
                fileExtension = exportPmp.FileExtension;
                // The list starts empty so quick export can append to it; the two normal export
                // modes replace it with the page's NcBeams list.
                exportBeams = new List<(Component, INcBeam)>();
                mode = exportPmp.PMPMode;
                switch (mode)
                {
                    case ExportPMP.ExportPMPMode.Export:
                    case ExportPMP.ExportPMPMode.ExportWithCost:
                        exportBeams = exportPmp.NcBeams;
                        break;
                    case ExportPMP.ExportPMPMode.QuickExport:
                        // Quick export appends one group from the analyzed assembly for each
                        // enabled option. Nothing here removes a beam that appears in more than
                        // one group. With no option enabled, the list stays empty.
                        if (exportPmp.ExportAllaRelProfiles)
                        {
                            exportBeams.AddRange(exportPmp.AnalyzedAssembly.WrappedBeams.Select(
                                pair => (pair.Comp, (INcBeam) pair.Beam)));
                        }

                        if (exportPmp.ExportIdentifiedProfiles)
                        {
                            exportBeams.AddRange(exportPmp.AnalyzedAssembly.IdentifiedBeams.Select(
                                triple => (triple.Comp, (INcBeam) triple.Beam)));
                        }

                        if (exportPmp.ExportUserDefinedProfiles)
                        {
                            exportBeams.AddRange(exportPmp.AnalyzedAssembly.UserInfoProvided.Select(
                                triple => (triple.Comp, (INcBeam) triple.Beam)));
                        }

                        break;
                }

            }
        }

        protected override void Execute()
        {
            // This hooks the debug geometry viewer factory into the NC library before any
            // documents are created.
            Debug.DebugData.GeometryViewerCreator = DebugClasses.DebugViewer.CreateDebugViewer;
            // Execution continues after this warning, and CreateDirectory below also creates any
            // missing parent folders, including exportPath itself.
            if (!Directory.Exists(exportPath))
                DStVAssistantAddin.messengerInstance.SendMessageToUser(
                    string.Format(ResExport.invalidFilePathError, exportPath), swMessageBoxIcon_e.swMbWarning,
                        swMessageBoxBtn_e.swMbOk, "DStV Assistant");

            // The order number, with characters not allowed in folder names replaced by '-', is used
            // as a subfolder name, so every export of one order lands under the same parent folder.
            var finalPath = Path.Combine(exportPath, new string(orderNumber.Select(
                c => Path.GetInvalidFileNameChars().Contains(c) ? '-' : c).ToArray()));
            // If the order number is empty, Path.Combine returns exportPath unchanged, so files go
            // directly under it.
            if (!Directory.Exists(finalPath))
                Directory.CreateDirectory(finalPath);

            // create directory with time, since there would be no other option
            var folderPath = Path.Combine(finalPath, "NcExport " + DateTime.Now.ToString("f").Replace(':', '-'));
            // The "f" format gives the full date and a short time, and colons are replaced because
            // they are invalid in folder names. Two exports within the same minute share one
            // folder, and the copy numbering below keeps their files apart.
            if (!Directory.Exists(folderPath))
                Directory.CreateDirectory(folderPath);

            // Block export settings and two decimal places are set globally before any document is
            // created.
            NcSettings.BlockExport = exportSettings;
            NcSettings.DecimalPoints = 2;

            var handler = new DStVHandler(new MetaData());
            // The custom template is used only when it is enabled and its file exists; otherwise
            // the path is set to an empty string.
            NcSettings.CustomTemplatePath = GeneralSettings.Instance.UseCustomTemplate &&
                                                File.Exists(GeneralSettings.Instance.CustomTemplatePath)
                ? GeneralSettings.Instance.CustomTemplatePath
                : "";
            var exportedFiles = new List<string>();
            foreach (var (component, ncBeam) in exportBeams)
            {
                string ncBeamName;

                // The name comes from the naming settings, and every character that is invalid in
                // a file name is then replaced by '-'.
                ncBeamName = NamingSettings.Apply(component, ncBeam.BeamBody, orderNumber);

                var invalidChars = Path.GetInvalidFileNameChars();
                ncBeamName =
                    ncBeamName.Select(c => invalidChars.Contains(c) ? '-' : c).Aggregate(string.Empty,
                                                                                           (acc, next) =>
                                                                                               $"{acc}{next}");

                // Each beam's part data receives the order number, the cleaned name as its part
                // number, and the fixed drawing number "none".
                ncBeam.GetPartData().OrderNumber = orderNumber;
                ncBeam.GetPartData().PartNumber = ncBeamName;
                ncBeam.GetPartData().DrawingNumber = "none";

                var fileName = ncBeamName + fileExtension.ToExtension();

                // Names that already exist get a counter: if "B1.nc" exists, the loop tries
                // "B1(1).nc", then "B1(2).nc", and so on.
                var copy = 1;
                while (File.Exists(Path.Combine(folderPath, fileName)))
                {
                    fileName = ncBeamName + $"({copy}){fileExtension.ToExtension()}";
                    copy++;
                }

                // A failure on one beam is logged and reported to the user, and the loop moves on;
                // the failed beam's path is not added to exportedFiles.
                try
                {
                    var ncDoc = handler.CreateDStVNcDocument(ncBeam);

                    var weldWarpFactor = WeldWarpHandler.GetWeldWarpFactor(component);
                    // Any factor above 1e-6 counts as non-zero. The profile length is written to
                    // the component's properties, and then the warp is applied to the document.
                    if (weldWarpFactor > 1e-6)
                    {
                        WeldWarpHandler.WriteAdditionalProperties(component, ncDoc.ProfileData.Length);
                        ncDoc.ApplyWeldWarp(weldWarpFactor);
                    }

                    // The full file name, including the counter and extension, is cleaned once
                    // more just before writing.
                    var invalidCharacters = new HashSet<char>(Path.GetInvalidFileNameChars());
                    fileName = new string(fileName.Select(
                        character => invalidCharacters.Contains(character) ? '-' : character).ToArray());

                    var fullPath = Path.Combine(folderPath, fileName);
                    File.WriteAllText(fullPath, ncDoc.ToString());
                    exportedFiles.Add(fullPath);
                }
                catch (Exception e)
                {
                    log.Error(e);
                    DStVAssistantAddin.messengerInstance.SendMessageToUser(
                        string.Format(ResExport.beamExportError, e.Message), swMessageBoxIcon_e.swMbWarning,
                        swMessageBoxBtn_e.swMbOk, "DStV Assistant");
                }

            }
            // The costing window receives only the paths that were written successfully. It is
            // shown modelessly, and its owner is set to the SolidWorks window.
            if (mode == ExportPMP.ExportPMPMode.ExportWithCost)
            {
                var viewModel = new ApplicationControlViewModel(exportedFiles);
                var controlView = new ApplicationControl { DataContext = viewModel };
                var window = new Window { Title = "Nc Costing", Content = controlView, Height = 520, Width = 900 };
                var helper = new WindowInteropHelper(window)
                {
                    Owner = Solidworks.GetWindowHandle()
                };
                window.Show();
            }
        }

        /// <summary>
        /// Only the beam list, order number and path are reset here; the other captured fields keep
        /// their values until the next BeforeOnClose.
        /// </summary>
        protected override void AfterAfterClose()
        {
            exportBeams = null;
            orderNumber = "";
            exportPath = "";
        }

        public override void OnButtonPress(int id)
        {
            // The folder dialog starts in the active document's folder. If reading that path
            // throws ArgumentException, it starts in the Personal folder and a tooltip is shown
            // instead. The chosen path is applied only when the dialog returns true.
            if (id == (int) ExportPMP.ItemId.Browse)
            {
                var dialog = new VistaFolderBrowserDialog();
                try
                {
                    if (Directory.Exists(Path.GetDirectoryName(Solidworks.ActiveDoc.GetPathName())))
                    {
                        dialog.SelectedPath =
                            Path.GetDirectoryName(Solidworks.ActiveDoc.GetPathName()) ?? string.Empty;
                    }
                }
                catch (ArgumentException)
                {
                    dialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    exportPmp.ShowPathTooltip(ResExport.pathErrorTitle, ResExport.invalidPathError);
                }

                if (dialog.ShowDialog() == true)
                {
                    exportPmp.ExportPath = dialog.SelectedPath;
                }
            }
        }
    }
}
