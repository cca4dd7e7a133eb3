/*
 * Turns the start page's choices into an analysis run and shows the result. On activation it
 * copies dimension references and contour orientation into the numerical-control Settings and
 * opens the profile database on first use. When the page closes with execution pending,
 * CollectData stores the mode, resolution, part-level flag and the selected assemblies or bodies
 * in fields. Execute reads only those fields, so it depends on CollectData having run. It first
 * offers to resolve lightweight components and may stop there, then analyses and opens a report
 * window owned by the SolidWorks main window.
 */
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.NumericalControl;
using Zenledex.NumericalControl.DSTV;
using DStVAssistant.AddinClasses;
using DStVAssistant.NumericalControl.GUI.Report;
using DStVAssistant.NumericalControl.GUI.Resources;
using DStVAssistant.NumericalControl.Preparation;
using DStVAssistant.ProfileDatabase;
using DStVAssistant.Settings;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Component = Zenledex.Core.Wrapper.Component;

namespace DStVAssistant.NumericalControl.GUI
{
    public partial class StartAssistantPMPHandler : DStVAPmpHandlerBase
    {
        #region constructors
        public StartAssistantPMPHandler(StartAssistantPMP pmp) : base(pmp)
        {
            startAssistantPMP = pmp;
        }
        static StartAssistantPMPHandler()
        {
            // One logger is shared by all handler instances for the errors Execute reports.
            log = LogManager.GetLogger(typeof(StartAssistantPMPHandler));
        }
        #endregion

        #region processStageFunctions
        protected override void AfterActivation(bool wasPinned)
        {
            // Rebuilt on every activation so settings changed since the last opening take effect;
            // each of the four view directions gets its configured reference.
            Zenledex.NumericalControl.Settings.DimensionReferences = new Dictionary<ViewDirection, Zenledex.NumericalControl.DSTV.Document.DimensionReference>()
            {
                { ViewDirection.Front, DimensionReferenceSettings.Instance.FrontViewDimensionReference },
                { ViewDirection.Back, DimensionReferenceSettings.Instance.BackViewDimensionReference },
                { ViewDirection.Top, DimensionReferenceSettings.Instance.TopViewDimensionReference },
                { ViewDirection.Bottom, DimensionReferenceSettings.Instance.BottomViewDimensionReference }
            };
            // A view's contour is inverted only when its configured orientation is LeftHanded; any
            // other value maps to false.
            Zenledex.NumericalControl.Settings.InvertContour = new Dictionary<ViewDirection, bool>()
            {
                { ViewDirection.Front, ContourSettings.Instance.FrontViewContourOrientation == ContourOrientation.LeftHanded },
                { ViewDirection.Back, ContourSettings.Instance.BackViewContourOrientation == ContourOrientation.LeftHanded },
                { ViewDirection.Top, ContourSettings.Instance.TopViewContourOrientation == ContourOrientation.LeftHanded },
                { ViewDirection.Bottom, ContourSettings.Instance.BottomViewContourOrientation == ContourOrientation.LeftHanded }
            };

            // The database is created on the first activation and kept on the static Instance for
            // later ones.
            if (ProfileDatabase.ProfileDatabase.Instance == null) //when this is executed for the first time
            {
                ProfileDatabase.ProfileDatabase.Instance = new ProfileDatabase.ProfileDatabase(@"C:\ProgramData\Zenledex\DStV Assistant\profiles.sqlite");
            }
        }

        protected override void BeforeOnClose(bool willExecute)
        {
            // Only a close that will execute gathers the page state; a cancelled close leaves the
            // fields as they were.
            if (willExecute)
            {
                CollectData();
            }
        }

        protected override void AfterAfterClose()
        {
            ResetData();
        }

        protected override void Execute()
        {
            AnalyzedEntities result = null;

            // Stops here when the user cancels the lightweight prompt, or answers Yes to the error
            // prompt after resolving fails.
            if (HandleLightweightSelection())
                return;

            switch (mode)
            {
                // AnalyzeAll shares the assembly path because CollectData put the active assembly
                // into selectedAssemblies as its only entry.
                case StartAssistantPMP.ModeOption.AnalyzeAll:
                case StartAssistantPMP.ModeOption.AnalyzeAssemblies:
                    result = AnalyzedEntities.AnalyzeAssemblies(usePartLevel, resolution, selectedAssemblies.ToArray());
                    break;
                case StartAssistantPMP.ModeOption.AnalyzeBodies:
                    // Bodies arrive already grouped by their owning component.
                    result = AnalyzedEntities.AnalyzeBodies(selectedBodies, resolution);
                    break;
                // With no mode, result stays null and that null is passed to the report control.
                default:
                    break;
            }
            var rc = new NCReportControl();
            rc.SetCurrentTree(result);
            var wnd = new Window
            {
                Title = "DStV Assistant",
                Content = rc,
                Width = 500,
                Height = 800
            };

            // Giving the WPF window the SolidWorks main window as owner keeps it above SolidWorks.
            var wih = new WindowInteropHelper(wnd)
            {
                Owner = Zenledex.Core.Solidworks.GetWindowHandle()
            };
            try
            {
                // Errors raised later on this window's dispatcher are marked handled, shown and
                // logged instead of ending the dispatcher loop; the catch below covers only errors
                // while setting up and showing.
                wnd.Dispatcher.UnhandledException += (sender, args) =>
                {
                    args.Handled = true;
                    MessageBox.Show(args.Exception.Message, "Error", MessageBoxButton.OK);
                    log.Error(args.Exception);
                };
                // Show is non-modal, so Execute returns while the report stays open.
                wnd.Show();
            }
            catch (Exception e)
            {
                log.Error(e.Message);
                MessageBox.Show(e.Message);
            }
        }
        #endregion
        #region functions
        private void CollectData()
        {
            mode = startAssistantPMP.Mode;
            resolution = startAssistantPMP.Resolution;
            switch (mode)
            {
                case StartAssistantPMP.ModeOption.AnalyzeAll:
                    selectedAssemblies = new List<AssemblyDoc>()
                    {
                        Zenledex.Core.Solidworks.ActiveAssembly
                    };
                    usePartLevel = startAssistantPMP.PartLevel;
                    break;
                case StartAssistantPMP.ModeOption.AnalyzeAssemblies:
                    // Each selected component's model document is taken as an assembly;
                    // OnSubmitSelection has already refused components that are not assemblies.
                    selectedAssemblies = SelectionManager.GetSelectedComponents(StartAssistantPMP.SelectionBoxMark)
                        .Select(comp => comp.GetModelDoc().ToAssemblyDoc()).ToList();
                    usePartLevel = startAssistantPMP.PartLevel;
                    break;
                case StartAssistantPMP.ModeOption.AnalyzeBodies:
                    // Bodies are grouped by the component owning their first face, and
                    // ReferenceComparer makes different wrappers of one component fall into one
                    // group.
                    selectedBodies = SelectionManager.GetSelectedObjects<Body>(StartAssistantPMP.SelectionBoxMark).GroupBy(
                        body => body.GetFaces().First().GetComponentOfEntity(), new ReferenceComparer()).ToList();
                    // Part level is forced off for bodies, matching the disabled checkbox on the
                    // page.
                    usePartLevel = false;
                    break;
                default:
                    return;
            }
        }

        private void ResetData()
        {

        }

        /// <summary>
        /// Accepts a pick only if it fits the current mode: assembly components in
        /// AnalyzeAssemblies, objects that convert to Body in AnalyzeBodies; AnalyzeAll and None
        /// refuse every pick.
        /// </summary>
        public override bool OnSubmitSelection(int id, object selection, int selType)
        {
            switch (mode)
            {
                case StartAssistantPMP.ModeOption.AnalyzeAssemblies:
                    return SwConverter.Convert<Component>(selection).IsAssembly;
                case StartAssistantPMP.ModeOption.AnalyzeBodies:
                    return !(SwConverter.Convert<Body>(selection) is null);
                default:
                    return false;
            }
        }

        public override void OnOptionCheck(int id)
        {
            switch (id)
            {
                case StartAssistantPMP.AnalyzeAllOptionID:
                case StartAssistantPMP.AnalyzeSelectAssembliesOptionID:
                case StartAssistantPMP.AnalyzeSelectBodiesOptionID:
                    startAssistantPMP.ModeChange();
                    break;
            }

            // Refreshed after every option check, whatever the id, so OnSubmitSelection filters by
            // the option now shown.
            mode = startAssistantPMP.Mode;
        }

        /// <summary>
        /// Returns true when Execute should stop. No on the first prompt, or Yes with every
        /// component resolved, goes on to the analysis. Cancel or closing the prompt stops. If
        /// resolving fails, Yes on the error prompt stops and any other answer continues.
        /// </summary>
        private bool HandleLightweightSelection()
        {
            var result = false;
            var lightweightComponents = new List<Component>();
            switch (mode)
            {
                case StartAssistantPMP.ModeOption.AnalyzeAll:
                case StartAssistantPMP.ModeOption.AnalyzeAssemblies:
                    lightweightComponents = selectedAssemblies.SelectMany(assem => assem.GetComponents(false, false)).ToList();
                    // Collects the components of every selected assembly through
                    // GetComponents(false, false) and keeps only the lightweight ones.
                    lightweightComponents = selectedAssemblies.SelectMany(assem => assem.GetComponents(false, false))
                        .Where(comp => comp.IsLightweight).ToList();
                    break;
                case StartAssistantPMP.ModeOption.AnalyzeBodies:
                    // In body mode only the components owning the selected bodies are checked.
                    lightweightComponents = selectedBodies.Select(group => group.Key).Where(comp => comp.IsLightweight).ToList();
                    break;
            }

            if (lightweightComponents.Any())
            {
                switch (MessageBox.Show(ResStartAssistant.LightweightComponentsDetectedMessage, ResStartAssistant.LightweightComponentsDetectedTitle, MessageBoxButton.YesNoCancel))
                {
                    case MessageBoxResult.Yes:
                        // Because acc && next short-circuits, once one component fails to resolve,
                        // the rest are not attempted.
                        if (lightweightComponents.Aggregate(true, (acc, next) => acc && next.SetLightweightToResolved())
                            || (MessageBox.Show(ResStartAssistant.LightweightComponentsErrorMessage, ResStartAssistant.LightweightComponentsErrorTitle, MessageBoxButton.YesNo)
                                != MessageBoxResult.Yes))
                        {
                            break;
                        }

                        result = true;
                        break;
                    case MessageBoxResult.No:
                        break;
                    default:
                        result = true;
                        break;
                }
            }

            return result;
        }

        internal partial class ReferenceComparer : IEqualityComparer<Component>
        {
            /// <summary>
            /// By default, persistent references are built against the active assembly.
            /// </summary>
            internal ReferenceComparer() : this(Zenledex.Core.Solidworks.ActiveAssembly)
            { }

            internal ReferenceComparer(AssemblyDoc assemblyDoc)
            {
                referencingAssembly = assemblyDoc;
            }
            public bool Equals(Component x, Component y)
            {
                // Two components are equal when their persistent references in the same assembly
                // are equal, so separate wrapper objects for one component compare equal.
                return PersistReference.Create(x, referencingAssembly).Equals(PersistReference.Create(y, referencingAssembly));
            }

            public int GetHashCode(Component obj)
            {
                // The hash comes from the same persistent reference as Equals, so equal components
                // always share a hash.
                return PersistReference.Create(obj, referencingAssembly).GetHashCode();
            }
        }
        #endregion
    }
}
