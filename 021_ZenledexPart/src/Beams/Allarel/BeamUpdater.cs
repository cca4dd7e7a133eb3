using Zenledex.Core;
using Zenledex.Core.GUI.ToDoManager;
using Zenledex.Core.Wrapper;
using Zenledex.Part.Beams.Bent;
using Zenledex.Part.Beams.Bent.New;
using Zenledex.Part.Resources;
using Zenledex.Part.WCAs;
using System.Collections.Generic;
using System.Linq;
using BeamRes = Zenledex.Part.Resources.BeamRes;

namespace Zenledex.Part.Beams.Allarel
{
    public sealed class BeamUpdater
    {
        /// <summary>
        /// The three lists are filled only by GetBeamsOfActiveAssembly. The public update methods
        /// iterate whatever the lists hold, so a fresh instance updates nothing until that method
        /// has run.
        /// </summary>
        private readonly List<Component> baseBeamComponents;
        private readonly List<Component> bentBeamComponents;
        private readonly List<Component> wcaList;

        public BeamUpdater()
        {
            baseBeamComponents = new List<Component>();
            bentBeamComponents = new List<Component>();
            wcaList = new List<Component>();
        }

        public static void Update(List<ToDoItem> problems)
        {
            var beamUpdater = new BeamUpdater();

            beamUpdater.GetBeamsOfActiveAssembly();
            beamUpdater.UpdateBeams(problems);
            beamUpdater.UpdateBentBeams(problems);
            beamUpdater.UpdateWcaBeams(problems);

            // A single rebuild after all groups, not one per beam.
            Solidworks.ActiveDoc.EditRebuild();
        }

        private static ToDoItem CreateTemplateToDoItem(Component refcomp, BeamIdentifier beamident)
        {
            // Missing templates are errors, while missing lines and bad orientation are warnings;
            // each item references the affected component.
            return new ToDoItem(ToDoItem.ToDoSeverity.Error,
                string.Format(BeamRes.missingBeamTemplateMessage, beamident.ToUserString()),
                Zenledex.Part.Resources.BeamRes.beams, new List<Component> { refcomp });
        }

        private static ToDoItem CreateConstructionLineToDoItem(Component refcomp)
        {
            return new ToDoItem(ToDoItem.ToDoSeverity.Warning,
                BeamRes.missingBeamConstructionLineMessage + " - " + refcomp.ShortName,
                Zenledex.Part.Resources.BeamRes.beamsUpdate, new List<Component> { refcomp });
        }

        private static ToDoItem CreateOrientationToDoItem(Component refcomp)
        {
            return new ToDoItem(ToDoItem.ToDoSeverity.Warning,
                BeamRes.invalidOrientationMessage + " - " + refcomp.ShortName,
                Zenledex.Part.Resources.BeamRes.beamsUpdate, new List<Component> { refcomp });
        }

        private static void UpdateBeam(Component component, AssemblyDoc assemblyDoc, List<ToDoItem> problems)
        {
            // Loads with a missing line tolerated and template checking on, so the three flags
            // below can be read.
            var part = new BeamPart(component, true, true);
            // The checks run in this order, and the first failure is reported on its own; only a
            // beam passing all three is updated.
            if (part.TemplateMissing)
            {
                problems.Add(CreateTemplateToDoItem(component, part.Identifier));
                return;
            }

            if (part.ConstructionLineLoadingFailed)
            {
                problems.Add(CreateConstructionLineToDoItem(component));
                return;
            }

            if (part.OrientationFailed)
            {
                problems.Add(CreateOrientationToDoItem(component));
                return;
            }

            part.Update();
        }

        private static void UpdateBentBeam(Component component, AssemblyDoc assemblyDoc, List<ToDoItem> problems)
        {
            // Bent beams have no orientation check, and a missing construction curve is reported
            // with the same message as a missing line.
            var part = new BentBeam(component, true);
            if (part.TemplateMissing)
            {
                problems.Add(CreateTemplateToDoItem(component, part.Identifier));
                return;
            }

            if (part.ConstructionCurveMissing)
            {
                problems.Add(CreateConstructionLineToDoItem(component));
                return;
            }

            part.Update();
        }

        private static void UpdateNewBentBeam(Component component, AssemblyDoc assemblyDoc, List<ToDoItem> problems)
        {
            var part = new NewBentBeam(component, true);
            if (part.TemplateMissing)
            {
                problems.Add(CreateTemplateToDoItem(component, part.Identifier));
                return;
            }

            if (part.ConstructionCurveMissing)
            {
                problems.Add(CreateConstructionLineToDoItem(component));
                return;
            }

            part.Update();
        }

        public void UpdateBeams(List<ToDoItem> problems)
        {
            var assemblyDoc = Solidworks.ActiveAssembly;
            // If an update throws, the rest of the loop and the refixing below are not reached.
            assemblyDoc.UnfixComponents(baseBeamComponents);

            foreach (var comp in baseBeamComponents)
            {
                UpdateBeam(comp, assemblyDoc, problems);
            }

            assemblyDoc.FixComponents(baseBeamComponents);
        }

        public void UpdateBentBeams(List<ToDoItem> problems)
        {
            var assemblyDoc = Solidworks.ActiveAssembly;
            assemblyDoc.UnfixComponents(bentBeamComponents);
            foreach (var comp in bentBeamComponents)
            {
                // The two checks are separate ifs, each handing the component to its own wrapper
                // class.
                if (BeamUtility.IsBentBeam(comp))
                {
                    UpdateBentBeam(comp, assemblyDoc, problems);
                }

                if (BeamUtility.IsNewBentBeam(comp))
                {
                    UpdateNewBentBeam(comp, assemblyDoc, problems);
                }
            }

            assemblyDoc.FixComponents(bentBeamComponents);
        }

        private void GetBeamsOfActiveAssembly()
        {
            var allComps = Solidworks.ActiveAssembly.GetComponents(true);

            // Pattern instances are skipped. Each remaining component lands in at most one list,
            // tested as base beam, then bent beam of either style, then WCA.
            foreach (var comp in allComps.Where(comp => !comp.IsPatternInstance()))
            {
                if (BeamUtility.IsBaseBeam(comp))
                {
                    baseBeamComponents.Add(comp);
                }
                else if (BeamUtility.IsBentBeam(comp) || BeamUtility.IsNewBentBeam(comp))
                {
                    bentBeamComponents.Add(comp);
                }
                else if (comp.IsWca())
                {
                    wcaList.Add(comp);
                }
            }
        }

        /// <summary>
        /// Each WCA is handled on its own, entering and leaving its edit in turn.
        /// </summary>
        public void UpdateWcaBeams(List<ToDoItem> problems)
        {
            foreach (var comp in wcaList)
            {
                UpdateWcaBeams(comp, problems);
            }
        }

        private static void UpdateWcaBeams(Component wcaComponent, List<ToDoItem> problems)
        {
            ModelDoc activeDoc = Solidworks.ActiveDoc;
            AssemblyDoc activeAssembly = (AssemblyDoc)activeDoc;

            // The edit target read after EditAssembly is used as the WCA's assembly; after
            // ClearSelection, EditAssembly is called again to leave it.
            wcaComponent.SelectStrict(false, SelectionManager.CreateSelectData(512));
            activeAssembly.EditAssembly();

            ModelDoc editTarget = activeAssembly.GetEditTarget();

            // Base and old-style bent beams come from the edit target's components, but new bent
            // beams come from the WCA component's child parts. Only the first two groups are
            // unfixed and refixed.
            var baseBeams = editTarget.ToAssemblyDoc().GetComponents(true).Where(BeamUtility.IsBaseBeam).ToList();
            var bentBeams = editTarget.ToAssemblyDoc().GetComponents(true).Where(BeamUtility.IsBentBeam).ToList();
            var newBeams = wcaComponent.GetChildParts(false).Where(BeamUtility.IsNewBentBeam).ToList();

            editTarget.ToAssemblyDoc().UnfixComponents(Enumerable.Concat(baseBeams, bentBeams));
            foreach (var comp in baseBeams) { UpdateBeam(comp, activeAssembly, problems); }
            foreach (var comp in bentBeams) { UpdateBentBeam(comp, activeAssembly, problems); }
            foreach (var comp in newBeams) { UpdateNewBentBeam(comp, activeAssembly, problems); }
            editTarget.ToAssemblyDoc().FixComponents(Enumerable.Concat(baseBeams, bentBeams));

            activeDoc.ClearSelection();
            activeAssembly.EditAssembly();
        }
    }
}
