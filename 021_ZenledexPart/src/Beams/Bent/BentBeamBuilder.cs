/*
 * Creates bent beam components in the active assembly and deletes them again. Each creation path
 * builds the beam object, lets it update its geometry, fixes its component in the assembly and
 * saves the component's own model document. The overloads that take a BeamId only translate it
 * into a BeamIdentifier. Deletion removes the beam components first, then any WCA components those
 * beams belonged to that are left empty.
 */
using System;
using System.Linq;
using Zenledex.Core;
using Zenledex.Core.Common.Steel;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.Part.Beams.Bent.New;
using Zenledex.Part.Beams.Allarel;
using Zenledex.Part.WCAs;
using Zenledex.Types;

namespace Zenledex.Part.Beams.Bent
	{
	public static class BentBeamBuilder
		{

		public static BentBeam CreateBeam(ConstructionCurve curve, BeamIdentifier identifier, BentBeamOffsets offsets,string assemblyUid)
			{
		
			// The active document must be an assembly, or the cast throws InvalidCastException.
			var assembly = (AssemblyDoc) Solidworks.ActiveDoc;	

			// A null assemblyUid falls back to the uid taken from the active assembly itself.
			var bentBeam = new BentBeam(curve,identifier,assemblyUid ?? assembly.GetOrCreateUid(),offsets);
			bentBeam.Update(  );

			// The order is update, fix in the assembly, then save the part document, so the saved
			// file holds the geometry that Update produced.
			assembly.FixComponents(new [] { bentBeam.Component });
			bentBeam.Component.GetModelDoc().SaveDocument(  );

			return bentBeam;
			}

		public static BentBeam CreateBeam(ConstructionCurve curve, BeamIdentifier identifier, BentBeamOffsets offsets)
			{return CreateBeam(curve,identifier,offsets,null);}

		public static BentBeam CreateBeam(ConstructionCurve curve, BeamId identifier, BentBeamOffsets offsets, string assemblyUid)
			{
			// The enum Type is passed on as its member name string, while Region, Series and Size
			// are copied as they are.
			var beamIdentifier = new BeamIdentifier(identifier.Region,identifier.Type.ToString(),
				identifier.Series,identifier.Size);
			return CreateBeam(curve,beamIdentifier,offsets,assemblyUid);
			}

		public static BentBeam CreateBeam(ConstructionCurve curve, BeamId identifier, BentBeamOffsets offsets)
			{return CreateBeam(curve,identifier,offsets,null);}

		public static NewBentBeam CreateNewBeam(ConstructionPath path, BeamIdentifier identifier, BentBeamOffsets offsets, string assemblyUID)
			{
			var assembly = (AssemblyDoc) Solidworks.ActiveDoc;	

			// Same sequence as CreateBeam, but driven by a ConstructionPath and producing a
			// NewBentBeam.
			var bentBeam = new NewBentBeam(path,identifier,assemblyUID ?? assembly.GetOrCreateUid(),offsets);
			bentBeam.Update(  );

			assembly.FixComponents(new [] { bentBeam.Component });
			bentBeam.Component.GetModelDoc().SaveDocument(  );
			
			return bentBeam;
			}

		/// <summary>
		/// Methode löscht Bauteil in active assembly und im Anschluß die entsprechende wca und ihre children
		/// </summary>
		public static void Delete(params NewBentBeam[] beams)
			{
			var compsOfBeams = beams.Select(b=> b.Component).ToList();
			// WCAs are looked up before the beams are deleted, while the components still exist.
			// Beams without a WCA are dropped, and several beams sharing one WCA yield it once,
			// keyed by component name.
			var wcas = compsOfBeams.Select(c => c.GetWCA()).Where(a=>a!=null).GroupBy(a=> a.WcaComponent.Name)
				.Select(g =>g.First()).ToList();
			
			var doc = Solidworks.ActiveDoc;
			doc.ClearSelection();
			foreach (var comp in compsOfBeams)
				{
				SelectionManager.SelectById(comp.GetSelectionName(),SelectionManager.DocumenTypeSelection.COMPONENT);	
				}
			// All beam components go in one delete, so the WCA check below sees the assembly
			// without them.
			doc.DeleteSelection();

			doc.ClearSelection();
			foreach (var wca in wcas)
				{
				var comp = wca.WcaComponent;
				// Only WCAs left with no children are removed; a WCA still holding other
				// components stays.
				if (!comp.GetChildren().Any())
					{
					SelectionManager.SelectById(comp.GetSelectionName(),SelectionManager.DocumenTypeSelection.COMPONENT);					
					}
				}
			doc.DeleteSelection();
			
			}
		}
	}
