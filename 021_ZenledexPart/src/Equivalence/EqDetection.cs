using Zenledex.Core;
using Zenledex.Core.GUI.Progress;
using Zenledex.Core.Wrapper;
using Zenledex.Part.Attributes;
using Zenledex.Part.Beams;
using Zenledex.Part.Resources;
using Zenledex.Part.StdParts;
using Zenledex.Part.WCAs;
using Zenledex.Types.Equivalence;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Part.Equivalence
{
	public class EqDetection
	{
		readonly List<Component> rawData;
		readonly bool simpleMode;
		readonly AssemblyDoc assembly;
		readonly Dictionary<string, StructureEqData> structureData;

		readonly List<Component> unclassifiedBeams = [];
		readonly List<Component> unclassifiedBentBeams = [];
		readonly List<Component> unclassifiedNewBentBeams = [];
		readonly List<Component> unclassifiedPlates = [];
		readonly List<Component> unclassifiedStandardParts = [];
		readonly List<WeldedComponentAssembly> unclassifiedWcas = [];
		readonly List<Component> unclassifiedExternal = [];
		readonly List<Component> unclassifiedFacade = [];
		Dictionary<string, List<ConnectionAttribute>> unclassifiedStructures = [];

		HashSet<IEqClass<Component>> beamClasses = [];
		HashSet<IEqClass<Component>> bentBeamClasses = [];
		HashSet<IEqClass<Component>> newBentBeamClasses = [];
		HashSet<IEqClass<Component>> plateClasses = [];
		HashSet<IEqClass<Component>> standardPartClasses = [];
		HashSet<IEqClass<WeldedComponentAssembly>> wcaClasses = [];
		HashSet<IEqClass<Component>> externalClasses = [];
		HashSet<IEqClass<Component>> facadeClasses = [];
		readonly Dictionary<string, HashSet<IEqClass<ConnectionAttribute>>> structureClasses = [];

		/// <summary>
		/// Erstellt ein EqDetection Objekt zum Erkennen und Zählen von äquivalenten Bauteilen.
		/// Es können die äquivalenten Bauteile kategorieweise aus der Baugruppe abgefragt werden.
		/// </summary>
		/// <param name="assembly">Assembly, welche nach äquivalenten Bauteilen durchsucht werden soll.</param>
		/// <param name="simpleMode">Schneller Betrieb der Äquivalenzerkennung mit weniger Genauigkeit. (Nutzt den Bauteilpfad als gemeinsames Merkmal.)</param>
		/// <param name="structureData">Konstruktionssatz Äquivalenzdaten</param>
		public EqDetection(AssemblyDoc assembly, bool simpleMode = false, params StructureEqData[] structureData)
		{
			this.assembly = assembly;
			// ToDictionary throws if two entries share a StructureType, so each type may be passed
			// at most once.
			this.structureData = structureData.ToDictionary((data) => { return data.StructureType; });
			this.simpleMode = simpleMode;

			// Classes are built lazily by the Get...Classes methods; the constructor only sorts
			// components into the unclassified lists.
			rawData = assembly.GetComponents(false).ToList();
			SortInputData();
		}

		/// <summary>
		/// Erstellt ein EqDetection Objekt zum Erkennen und Zählen von äquivalenten Bauteilen nach bestimmten Regeln.
		/// Es können die äquivalenten Bauteile kategorieweise aus der Baugruppe abgefragt werden.
		/// </summary>
		/// <param name="inputData">Bauteile, welche nach äquivalenten Bauteilen durchsucht werden sollen.</param>
		/// <param name="simpleMode">Schneller Betrieb der Äquivalenzerkennung mit weniger Genauigkeit. (Nutzt den Bauteilpfad als gemeinsames Merkmal.)</param>
		/// <param name="structureData">Konstruktionssatz Äquivalenzdaten</param>
		public EqDetection(IEnumerable<Component> inputData, bool simpleMode = false, params StructureEqData[] structureData)
		{
			// A null assembly tells SortInputData to search only sub-assemblies in the input for
			// structures.
			assembly = null;
			this.structureData = structureData.ToDictionary((data) => { return data.StructureType; });
			this.simpleMode = simpleMode;

			rawData = inputData.ToList();
			SortInputData();
		}

		void SortInputData()
		{
			// Suppressed components are skipped here and in the assembly scan below.
			var unsupressedData = rawData.Where((comp) => !comp.IsSuppressed());
			foreach (var component in unsupressedData)
			{
				// Order of checks decides the category: a component matching several tests lands
				// only in the first. Standard parts are tested before the feature checks, and
				// custom connection parts fall through to the later tests.
				if (StandardPartUtility.CheckIsStdPart(component) && StandardPartUtility.GetStdPartType(component) != StandardPartType.CustomConnectionPart)
				{
					// Bolting parts are dropped entirely; they appear in no category.
					if (StandardPartUtility.CheckIsBoltingPart(component))
						continue;

					unclassifiedStandardParts.Add(component);
					continue;
				}

				if (component.GetFeatureByName("KlBeam") != null)
				{
					unclassifiedBeams.Add(component);
					continue;
				}

				if (BeamUtility.IsBentBeam(component))
				{
					unclassifiedBentBeams.Add(component);
					continue;
				}

				if (BeamUtility.IsNewBentBeam(component))
				{
					unclassifiedNewBentBeams.Add(component);
					continue;
				}

				if (component.GetFeatureByName("KLFacade") != null || component.GetFeatureByName("KLRoofExtension") != null)
				{
					unclassifiedFacade.Add(component);
					continue;
				}

				if (component.GetFeatureByName("KlPart") != null)
				{
					unclassifiedPlates.Add(component);
					continue;
				}

				if (component.GetFeatureByName("KlWCA") != null)
				{
					var wcaClass = new WeldedComponentAssembly(component);
					unclassifiedWcas.Add(wcaClass);
					continue;
				}

				// Anything left that has a body counts as external; components with no body are
				// ignored.
				if (component.GetBody() != null)
					unclassifiedExternal.Add(component);
			}

			// The top assembly is only known in the assembly constructor; with a plain component
			// list only sub-assemblies found in the list are searched for connection attributes.
			var assemblies = assembly != null ? new List<AssemblyDoc>() { assembly } : new List<AssemblyDoc>();
			assemblies.AddRange(unsupressedData.Where((comp) => comp.IsAssembly).Select((comp) => comp.GetModelDoc().ToAssemblyDoc()));

			// Only attribute types with a matching StructureEqData entry are kept, so
			// GetStructureClasses can always look up structureData[key].
			unclassifiedStructures = assemblies.SelectMany(ConnectionAttribute.LoadFromAssembly).Where((attr) => { return structureData.ContainsKey(attr.Type); })
				.GroupBy((attr) => { return attr.Type; }).ToDictionary((group) => { return group.Key; }, (group) => { return group.ToList(); });
		}

		/// <summary>
		/// Greedy grouping: each element joins the first existing class whose TryAdd accepts it,
		/// else it seeds a new class. Results depend on input order. With classes A and B both able
		/// to take an element, only the one enumerated first gets it.
		/// </summary>
		private static HashSet<IEqClass<T>> CreateClasses<T>(ISet<IEqClass<T>> existingClasses, IEnumerable<T> unclassifiedElements, string classIdPrefix, IEqRelation<T> equalityComparer)
		{
			bool showProgressBar = PartSettings.ShowProgressBarForEqualPartDetection;
			var progressHandler = showProgressBar ? new ProgressHandler(
				Solidworks.GetWindowHandle(),
				EquivalenceRes.progressBarTitle,
				unclassifiedElements.Count()) : null;
			// The setting is switched off while this call runs, so a nested CreateClasses started
			// from a TryAdd or relation opens no second progress bar; the finally block restores
			// it.
			PartSettings.ShowProgressBarForEqualPartDetection = false;

			try
			{
				progressHandler?.StartThread();

				// Existing classes are copied into a new set, so the set passed in is not changed
				// by this call.
				var returnList = new HashSet<IEqClass<T>>(existingClasses);

				int counter = 0;
				foreach (T element in unclassifiedElements)
				{
					if (!returnList.Any((c) => c.TryAdd(element)))
					{
						// Ids are prefix plus a per-call counter in invariant culture, e.g.
						// "Beam0", "Beam1"; the counter rises only when a new class is made, so
						// ids stay gapless within one call.
						returnList.Add(new EqRelationClass<T>($"{classIdPrefix}{counter.ToString(System.Globalization.CultureInfo.InvariantCulture)}", equalityComparer, element));
						counter++;
					}

					progressHandler?.StepFinished();
				}

				return returnList;
			}
			finally
			{
				progressHandler?.Close();
				PartSettings.ShowProgressBarForEqualPartDetection = showProgressBar;
			}
		}

		/// <summary>
		/// Liefert eine Liste von Listen von äquivalenten Balken Componenten.
		/// </summary>
		/// <returns> Liste von Listen von gefundenen Balken Componenten </returns>
		public List<List<Component>> GetBeams() { return GetBeamClasses().Select((c) => c.ToList()).ToList(); }

		/// <summary>
		/// Liefert eine Liste von Listen von äquivalenten gebogener Balken Componenten.
		/// </summary>
		/// <returns> Liste von Listen von gefundenen gebogener Balken Componenten </returns>
		public List<List<Component>> GetBentBeams() { return GetBentBeamClasses().Select((c) => c.ToList()).ToList(); }

		/// <summary>
		/// Liefert eine Liste von Listen von äquivalenten Balken Componenten.
		/// </summary>
		/// <returns> Liste von Listen von gefundenen Balken Componenten </returns>
		public List<List<Component>> GetNewBentBeams() { return GetNewBentBeamClasses().Select((c) => c.ToList()).ToList(); }

		/// <summary>
		/// Liefert eine Liste von Listen von äquivalenten Blech Componenten.
		/// </summary>
		/// <returns> Liste von Listen von gefundenen Blech Componenten </returns>
		public List<List<Component>> GetPlates() { return GetPlateClasses().Select((c) => c.ToList()).ToList(); }

		/// <summary>
		/// Liefert eine Liste von Listen von äquivalenten WCAs.
		/// </summary>
		/// <returns> Liste von Listen von gefundenen WCAs </returns>
		public List<List<Component>> GetWcas() { return GetWcaClasses().Select((c) => c.Select((a) => a.WcaComponent).ToList()).ToList(); }


		/// <summary>
		/// Liefert eine Liste von Listen von äquivalenten externen Bauteilen.
		/// </summary>
		/// <returns> Liste von Listen von gefundenen externen Bauteilen </returns>
		public List<List<Component>> GetExternalComponents() { return GetExternalClasses().Select((c) => c.ToList()).ToList(); }

		/// <summary>
		/// Liefert eine Liste von Listen von äquivalenten standard Bauteilen.
		/// </summary>
		/// <returns> Liste von Listen von gefundenen Standard Bauteilen </returns>
		public List<List<Component>> GetStandardParts() { return GetStandardPartClasses().Select((c) => c.ToList()).ToList(); }

		/// <summary>
		/// Liefert eine Liste von Listen von äquivalenten Fassaden Teilen.
		/// </summary>
		/// <returns> Liste von Listen von gefundenen Fassaden Teilen </returns>
		public List<List<Component>> GetFacadeParts() { return GetFacadeClasses().Select((c) => c.ToList()).ToList(); }

		/// <summary>
		/// Liefert eine Liste von Listen von äquivalenten Bauteilen.
		/// </summary>
		/// <returns> Liste von Listen von gefundenen Bauteilen </returns>
		public List<List<Component>> GetAllComponents()
		{
			// Standard parts are not included in this combined list.
			return GetBeams().Concat(GetBentBeams()).Concat(GetNewBentBeams())
				.Concat(GetPlates()).Concat(GetFacadeParts()).Concat(GetWcas())
				.Concat(GetExternalComponents()).ToList();
		}

		/// <summary>
		/// Liefert eine Liste von Listen von äquivalenten Konstruktionssatz Strukturen.
		/// </summary>
		public List<List<ConnectionAttribute>> GetAllStructures() { return GetStructureClasses().SelectMany((cs) => cs.Value).Select((c) => c.ToList()).ToList(); }

		/// <summary>
		/// Liefert eine Hasmenge von äquivalenten Balken Componenten.
		/// </summary>
		/// <returns> Hasmenge von äquivalenten Balken Componenten </returns>
		public HashSet<IEqClass<Component>> GetBeamClasses()
		{
			// Lazy build on first call; later calls return the cached set. With an empty input
			// list the empty set is returned and nothing is built.
			if (beamClasses.Count == 0 && unclassifiedBeams.Count != 0)
				beamClasses = CreateClasses(beamClasses, unclassifiedBeams, "Beam", simpleMode ? (IEqRelation<Component>)new FilePathEqRelation() : new ComponentGeoEqRelation());

			return beamClasses;
		}

		/// <summary>
		/// Liefert eine Hashmenge von äquivalenten gebogener Balken Componenten.
		/// </summary>
		/// <returns> Hasmenge von äquivalenten gebogener Balken Componenten </returns>
		public HashSet<IEqClass<Component>> GetBentBeamClasses()
		{
			if (bentBeamClasses.Count == 0 && unclassifiedBentBeams.Count != 0)
				bentBeamClasses = CreateClasses(bentBeamClasses, unclassifiedBentBeams, "BentBeam", simpleMode ? (IEqRelation<Component>)new FilePathEqRelation() : new ComponentGeoEqRelation());

			return bentBeamClasses;
		}

		/// <summary>
		/// Liefert eine Hasmenge von äquivalenten Balken Componenten.
		/// </summary>
		/// <returns> Hasmenge von äquivalenten Balken Componenten </returns>
		public HashSet<IEqClass<Component>> GetNewBentBeamClasses()
		{
			if (newBentBeamClasses.Count == 0 && unclassifiedNewBentBeams.Count != 0)
				newBentBeamClasses = CreateClasses(newBentBeamClasses, unclassifiedNewBentBeams, "NewBentBeam", simpleMode ? (IEqRelation<Component>)new FilePathEqRelation() : new ComponentGeoEqRelation());

			return newBentBeamClasses;
		}

		/// <summary>
		/// Liefert eine Hasmenge von äquivalenten Blech Componenten.
		/// </summary>
		/// <returns> Hasmenge von äquivalenten Blech Componenten </returns>
		public HashSet<IEqClass<Component>> GetPlateClasses()
		{
			if (plateClasses.Count == 0 && unclassifiedPlates.Count != 0)
				plateClasses = CreateClasses(plateClasses, unclassifiedPlates, "Plate", simpleMode ? (IEqRelation<Component>)new FilePathEqRelation() : new ComponentGeoEqRelation());

			return plateClasses;
		}

		/// <summary>
		/// Liefert eine Hasmenge von äquivalenten standard Bauteilen.
		/// </summary>
		/// <returns> Hasmenge von äquivalenten standard Bauteilen </returns>
		public HashSet<IEqClass<Component>> GetStandardPartClasses()
		{
			// Standard parts use their own relation in normal mode instead of the geometry
			// comparison used for beams and plates.
			if (standardPartClasses.Count == 0 && unclassifiedStandardParts.Count != 0)
				standardPartClasses = CreateClasses(standardPartClasses, unclassifiedStandardParts, "StandardPart", simpleMode ? (IEqRelation<Component>)new FilePathEqRelation() : new StandardPartEqRelation());

			return standardPartClasses;
		}

		/// <summary>
		/// Liefert eine Hasmenge von äquivalenten WCAs.
		/// </summary>
		/// <returns> Hasmenge von äquivalenten WCAs </returns>
		public HashSet<IEqClass<WeldedComponentAssembly>> GetWcaClasses()
		{
			// WCAs always use WcaEqRelation; simple mode has no effect here.
			if (wcaClasses.Count == 0 && unclassifiedWcas.Count != 0)
				wcaClasses = CreateClasses(wcaClasses, unclassifiedWcas, "WCA", new WcaEqRelation());

			return wcaClasses;
		}

		/// <summary>
		/// Liefert eine Hasmenge von äquivalenten fassaden Teilen.
		/// </summary>
		/// <returns> Hasmenge von äquivalenten fassaden Teilen </returns>
		public HashSet<IEqClass<Component>> GetFacadeClasses()
		{
			// Facade parts are compared by size rather than full geometry in normal mode.
			if (facadeClasses.Count == 0 && unclassifiedFacade.Count != 0)
				facadeClasses = CreateClasses(facadeClasses, unclassifiedFacade, "Facade", simpleMode ? (IEqRelation<Component>)new FilePathEqRelation() : new ComponentSizeEqRelation());

			return facadeClasses;
		}

		/// <summary>
		/// Liefert eine Hasmenge von äquivalenten externen Componenten.
		/// </summary>
		/// <returns> Hasmenge von äquivalenten externen Componenten </returns>
		public HashSet<IEqClass<Component>> GetExternalClasses()
		{
			if (externalClasses.Count == 0 && unclassifiedExternal.Count != 0)
				externalClasses = CreateClasses(externalClasses, unclassifiedExternal, "External", simpleMode ? (IEqRelation<Component>)new FilePathEqRelation() : new ComponentGeoEqRelation());

			return externalClasses;
		}

		/// <summary>
		/// Liefert eine Hasmenge von äquivalenten Konstruktionssatz Componenten.
		/// </summary>
		/// <returns>Hasmenge von äquivalenten Konstruktionssatz Componenten</returns>
		public Dictionary<string, HashSet<IEqClass<ConnectionAttribute>>> GetStructureClasses()
		{
			// Each structure type gets its own class set, with the type key as id prefix, e.g. ids
			// key0, key1.
			if (structureClasses.Count == 0 && unclassifiedStructures.Count != 0)
			{
				foreach (string key in unclassifiedStructures.Keys)
				{
					structureClasses[key] = CreateClasses(new HashSet<IEqClass<ConnectionAttribute>>(), unclassifiedStructures[key], key, structureData[key].GetRelation());
				}
			}

			return structureClasses;
		}
	}
}
