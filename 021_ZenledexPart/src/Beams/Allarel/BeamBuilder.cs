/*
 * Creates, changes and deletes steel beam components in the active assembly, using the one
 * identifier and offsets given to the constructor. CreateBeams sorts the lines by length and
 * builds the first beam from the shortest. It copies the previous beam for each further line,
 * swaps in that line, then fixes all new components and rebuilds once. ChangeBeams acts only on
 * SteelBeam instances: some are changed in place, and the rest are deleted and recreated, grouped
 * by owning assembly, with each owning document activated in turn.
 */
using Zenledex.Core;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.GUI.ToDoManager;
using Zenledex.Core.Wrapper;
using Zenledex.Part.Attributes;
using Zenledex.Part.Geometry;
using Zenledex.Part.WCAs;
using Zenledex.Types.Beams;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Part.Beams.Allarel
{
	public class BeamBuilder
	{
		#region Properties
		/// <summary>
		/// Passed to every BeamPart this builder creates, so set it before creating beams.
		/// </summary>
		public string AssemblyUid { get; set; }

		private readonly BeamIdentifier identifier;
		private readonly BeamOffsets offsets;

		#endregion
		public BeamBuilder(BeamIdentifier identifier, BeamOffsets offsets)
		{
			this.identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
			this.offsets = offsets ?? throw new ArgumentNullException(nameof(offsets));
		}

		/// <summary>
		/// Empty input returns an empty list without touching the document. Example: lines of
		/// length 300, 100 and 200 build a beam on 100, then copies for 200 and 300; the result
		/// follows that sorted order.
		/// </summary>
		public List<BeamPart> CreateBeams(IEnumerable<IConstructionLine> constructionLines)
		{
			if (!constructionLines.Any())
			{
				return new List<BeamPart>();
			}
			var sortedConstructionLines = constructionLines.ToList();
			sortedConstructionLines.Sort((x, y) => x.Length.CompareTo(y.Length));

			BeamPart baseBeam = new BeamPart(sortedConstructionLines[0], identifier, offsets, AssemblyUid);
			List<BeamPart> beams = new List<BeamPart> { baseBeam };
			for (int i = 1; i < sortedConstructionLines.Count; ++i)
			{
				baseBeam = baseBeam.CopyBeam();
				baseBeam.ChangeConstructionLine(sortedConstructionLines[i]);
				beams.Add(baseBeam);
			}

			// The new components are fixed in the active assembly, then the document is rebuilt
			// once for the whole batch.
			ModelDoc doc = Solidworks.ActiveDoc;
			doc.ToAssemblyDoc().FixComponents(beams.Select(b => b.Component));
			doc.EditRebuild();

			return beams;
		}

		/// <summary>
		/// The active document is cast to AssemblyDoc, so it must be an assembly.
		/// </summary>
		public BeamPart CreateBeam(IConstructionLine constructionLine)
		{
			if (constructionLine == null)
			{
				throw new ArgumentNullException(nameof(constructionLine));
			}

			BeamPart newBeam = new BeamPart(constructionLine, identifier, offsets, AssemblyUid);

			ModelDoc doc = Solidworks.ActiveDoc;
			((AssemblyDoc)doc).FixComponents(newBeam.Component);
			doc.EditRebuild();
			return newBeam;
		}

		/// <summary>
		/// Inputs that are not SteelBeam are ignored and left out of the result. A rebuild runs
		/// whenever the input is non-empty, even if nothing was changed.
		/// </summary>
		public List<BeamPart> ChangeBeams(IEnumerable<IBaseBeam> baseBeams)
		{
			List<BeamPart> changed = new List<BeamPart>();
			if (!baseBeams.Any())
			{
				return changed;
			}
			var steelBeams = baseBeams.OfType<SteelBeam>();
			if (steelBeams.Any())
			{
				changed = ChangeSteelBeam(steelBeams);
			}
			Solidworks.ActiveDoc.EditRebuild();
			return changed;
		}

		/// <summary>
		/// A beam is changed in place when DiffersMaybeInSize holds against the new identifier and
		/// its flip setting is unchanged. Its component is unfixed around the change and fixed
		/// again afterwards. All other beams are recreated after the loop, so the result lists
		/// in-place changes first.
		/// </summary>
		private List<BeamPart> ChangeSteelBeam(IEnumerable<SteelBeam> beams)
		{
			List<BeamPart> changed = new List<BeamPart>();
			List<SteelBeam> recreate = new List<SteelBeam>();
			foreach (var beam in beams)
			{
				if (beam.Identifier.DiffersMaybeInSize(identifier) &&
					beam.Offsets.FlipStartToEnd == offsets.FlipStartToEnd)
				{
					var assem = Solidworks.ActiveAssembly;
					assem.UnfixComponents(beam.Component);
					beam.Part.Change(identifier, offsets, false);
					assem.FixComponents(beam.Component);
					changed.Add(beam.Part);
				}
				else
				{
					recreate.Add(beam);
				}
			}
			changed.AddRange(RecreateSteelBeam(recreate));

			return changed;
		}


		/// <summary>
		/// Construction lines are grouped by owning assembly UID before Delete, because the
		/// components no longer exist afterwards. For each group, the owning assembly is activated
		/// if it is not current, and new beams are created there. The assembly is closed unless it
		/// is the starting document, which is reactivated at the end. An unknown UID throws only
		/// after the deletion has already happened.
		/// </summary>
		private List<BeamPart> RecreateSteelBeam(List<SteelBeam> recreate)
		{
			List<BeamPart> changed = new List<BeamPart>();
			Dictionary<string, List<IConstructionLine>> assemBeams = recreate
				.GroupBy(b => new PartAttribute(b.Component).AssemblyUID, b => b.ConstructionLine)
				.ToDictionary(g => g.Key, g => g.ToList());

			Delete(recreate);

			string initialDoc = Solidworks.ActiveDoc.GetPathName();
			string currentDoc = initialDoc;
			foreach (var subAssem in assemBeams)
			{
				if (!AssemblyDoc.TryGetByUid(subAssem.Key, out var assem))
				{
					throw new LoggedException("Encountered an invalid assemblyUid in part attribute");
				}
				string assemPath = assem.GetPathName();
				if (assemPath != currentDoc)
				{
					DocumentHandler.ActivateDoc(assemPath, true);
					currentDoc = assemPath;
				}

				var changedBeams = CreateBeams(subAssem.Value);
				changed.AddRange(changedBeams);

				if (assemPath != initialDoc)
				{
					DocumentHandler.CloseDoc(assemPath);
				}
			}
			DocumentHandler.ActivateDoc(initialDoc);
			return changed;
		}


		public static void UpdateTopLevelBeams(List<ToDoItem> problems)
		{
			BeamUpdater.Update(problems);
		}

		/// <summary>
		/// All beam components are selected and deleted in one call. Then each containing WCA
		/// component, deduplicated by name, is deleted if it has no children left. Components
		/// without a WCA are skipped in that second pass.
		/// </summary>
		public static void Delete(IEnumerable<IBaseBeam> beams)
		{
			var components = beams.Select(b => b.Component).ToList();
			var assemblies = components.Select(c => c.GetWCA()).Where(a => a != null).GroupBy(a => a.WcaComponent.Name).Select(g => g.First()).ToList();
			ModelDoc doc = Solidworks.ActiveDoc;
			doc.ClearSelection();
			foreach (var c in components)
			{
				SelectionManager.SelectById(c.GetSelectionName(), "COMPONENT", true, 0);
			}
			doc.DeleteSelection(true, true);
			doc.ClearSelection();
			foreach (var a in assemblies)
			{
				Component comp = a.WcaComponent;
				if (!comp.GetChildren(false).Any())
				{
					SelectionManager.SelectById(comp.GetSelectionName(), "COMPONENT", true, 0);
				}
			}
			doc.DeleteSelection(true, true);
		}
	}
}
