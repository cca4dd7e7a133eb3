/*
 * Wraps a SolidWorks assembly document and adds operations for components, mates, edit context and
 * isolation, converting COM objects to wrapper types through converters. A string identifier is
 * stored in an XML attribute feature named "AssemblyUID". The static TryGet methods use that
 * identifier to find the active assembly, or a sub-assembly under it, and they write new
 * identifiers onto assemblies that lack one as they search. Many operations act on the
 * application's selection: they clear the active document's selection, select components by their
 * select-by-ID strings, then call a SolidWorks method that works on whatever is selected, so these
 * steps must run in that order. Failure status codes from SolidWorks are turned into exceptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Tools;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Component = Zenledex.Core.Wrapper.Component;
using Feature = Zenledex.Core.Wrapper.Entities.Feature;

namespace Zenledex.Core.Wrapper
{
	public sealed class AssemblyDoc : IWrapper, IHasConverter<AssemblyDoc>
	{
		/// <summary>
		/// Every member dereferences this COM object, so it must be set, normally through
		/// IWrapper.Data by the converter, before any other member is used.
		/// </summary>
		public SolidWorks.Interop.sldworks.AssemblyDoc swAssemblyDoc { get; private set; }
		
		object IWrapper.Data
		{
			get { return swAssemblyDoc; }
			// The cast throws InvalidCastException for any object that is not an assembly
			// document; null passes through unchanged.
			set { swAssemblyDoc = (SolidWorks.Interop.sldworks.AssemblyDoc) value; }
		}

		IConverter<AssemblyDoc> IHasConverter<AssemblyDoc>.GetConverter()
		{
			return Converter;
		}

		/// <summary>
		/// A single static converter is shared by all instances and is handed out through
		/// IHasConverter.
		/// </summary>
		internal static IConverter<AssemblyDoc> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.AssemblyDoc, AssemblyDoc>();

		public bool EnableAssemblyRebuild
		{
			get { return swAssemblyDoc.EnableAssemblyRebuild; }
			set { swAssemblyDoc.EnableAssemblyRebuild = value; }
		}
		
		/// <summary>
		/// Re-wraps the same underlying COM object as a ModelDoc so that GetTitle and GetPathName
		/// can reuse the general document wrapper.
		/// </summary>
		public static explicit operator ModelDoc(AssemblyDoc document)
		{
			return ModelDoc.Converter.Convert(document.swAssemblyDoc);
		}

		public string GetTitle() => ((ModelDoc)this).GetTitle();

		public string GetPathName() => ((ModelDoc)this).GetPathName();

		/// <summary>
		/// This is not a pure read: when no identifier exists, it adds a feature to the document.
		/// Because it goes through SetUid, it throws on a WCA assembly.
		/// </summary>
		public string GetOrCreateUid()
		{
			var uid = GetUid();
			
			if (uid == null)
			{
				uid = Guid.NewGuid().ToString();
				SetUid(uid);
			}

			return uid;
		}
		
		public bool HasUID()
		{
			return GetUid() != null;
		}

		public void SetUid(string uid)
		{
			if (uid == null)
				throw new ArgumentNullException(nameof(uid));
			if (IsWca())
				throw new InvalidOperationException("The assembly is a WCA.");
			
			// An existing AssemblyUID attribute is reused, and assigning XmlTree replaces its
			// whole previous content.
			var feature = GetFeatureByName("AssemblyUID")?.GetAsSpecificFeature<XmlAttribute>();

			if (feature == null)
			{
				feature = XmlAttribute.CreateAttributeInAssembly(this, "AssemblyUID");
			}

			// The stored tree is <assembly><version>1.0</version><data UID="…"/></assembly>, and
			// GetUid reads back exactly data/@UID.
			feature.XmlTree = new XElement("assembly",
				new XElement("version", "1.0"),
				new XElement("data", new XAttribute("UID", uid)));
		}

		public string GetUid()
		{
			// Returns null only when the feature is absent. A present feature must hold the data
			// element with a UID attribute, as SetUid writes it, or the chained Element and
			// Attribute calls throw.
			return GetFeatureByName("AssemblyUID")
			       ?.GetAsSpecificFeature<XmlAttribute>()
			       .XmlTree.Element("data")
			       .Attribute("UID")
			       .Value;
		}

		public void SetFinalizedFlag(bool value)
		{
			XmlAttribute feature;

			if (GetFeatureByName("KlFinalized") != null)
			{
				feature = GetFeatureByName("KlFinalized").GetAsSpecificFeature<XmlAttribute>();
			}
			else
			{
				feature = XmlAttribute.CreateAttributeInAssembly(this, "KlFinalized");
			}

				// bool.ToString writes "True" or "False", which Boolean.Parse in GetFinalizedFlag
				// reads back.
				feature.XmlTree = new XElement("IsFinalized",
					value.ToString(CultureInfo.InvariantCulture));
			
		}

		public bool GetFinalizedFlag()
		{
			XmlAttribute feature;
			if (GetFeatureByName("KlFinalized") != null)
			{
				feature = GetFeatureByName("KlFinalized").GetAsSpecificFeature<XmlAttribute>();
			}
			else
			{
				// A document that never had the flag set counts as not finalized.
				return false;
			}
			return Boolean.Parse(feature.XmlTree.Value);
		}
		
		
		/// <summary>
		/// A WCA is recognised only by the presence of a feature named "KlWCA". Such assemblies are
		/// skipped by the UID lookups and cannot be given a UID.
		/// </summary>
		public bool IsWca()
		{
			return GetFeatureByName("KlWCA") != null;
		}

		/// <summary>
		/// Checks the active document first and then every unsuppressed assembly component at any
		/// depth, comparing UIDs case-insensitively. If the active document is not an assembly, or
		/// is a WCA, the result is false without any search.
		/// </summary>
		public static bool TryGetByUid(string assemblyUid, out AssemblyDoc document)
		{
			if (assemblyUid == null)
			{
				document = null;
				return false;
			}
			
			var modelDoc = Solidworks.ActiveDoc;

			if (modelDoc.GetDocumentType() != swDocumentTypes_e.swDocASSEMBLY)
			{
				document = null;
				return false;
			}

			var assemblyDoc = (AssemblyDoc) modelDoc;
			
			if (assemblyDoc.IsWca())
			{
				document = null;
				return false;
			}

			// The root match takes priority, so a sub-assembly that shares the root's UID is never
			// returned.
			if (assemblyDoc.GetOrCreateUid().Equals(assemblyUid, StringComparison.OrdinalIgnoreCase))
			{
				document = assemblyDoc;
				return true;
			}

			// The query is lazy, so FirstOrDefault stops at the first match. UIDs are created only
			// on the assemblies examined before that match; with no match, every non-WCA
			// sub-assembly receives one.
			document =
				(from component in assemblyDoc.GetComponents(false)
				 where component.IsAssembly
				 select (AssemblyDoc) component.GetModelDoc())
				.FirstOrDefault(assembly => !assembly.IsWca() && assembly.GetOrCreateUid().Equals(assemblyUid, StringComparison.OrdinalIgnoreCase));

			return document != null;
		}

		public static bool TryGetUidComponent(string assemblyUid, out Component component)
		{
			return TryGetUidComponent(assemblyUid, out component, false);
		}

		/// <summary>
		/// Works like TryGetByUid but returns the component instance instead of its document. When
		/// the active root itself matches, the result depends only on includeRoot: true returns the
		/// edit-target component, false returns false without searching the children.
		/// </summary>
		public static bool TryGetUidComponent(string assemblyUid, out Component component, bool includeRoot)
		{
			if (assemblyUid == null)
			{
				component = null;
				return false;
			}

			var modelDoc = Solidworks.ActiveDoc;

			if (modelDoc.GetDocumentType() != swDocumentTypes_e.swDocASSEMBLY)
			{
				component = null;
				return false;
			}

			var assemblyDoc = (AssemblyDoc) modelDoc;

			if (assemblyDoc.IsWca())
			{
				component = null;
				return false;
			}

			if (assemblyDoc.GetOrCreateUid().Equals(assemblyUid, StringComparison.OrdinalIgnoreCase))
			{
				if (includeRoot)
				{
					component = assemblyDoc.GetEditTargetComponent();
					return true;
				}
				else
				{
					component = null;
					return false;
				}
			}
			
			(component, _) =
				(from candidate in assemblyDoc.GetComponents(false)
				 where candidate.IsAssembly
				 select (candidate, (AssemblyDoc) candidate.GetModelDoc())
				 into assembly
				 where !assembly.Item2.IsWca()
				 select (assembly.candidate, assemblyUid: assembly.Item2.GetOrCreateUid()))
				.FirstOrDefault(c => c.assemblyUid.Equals(assemblyUid, StringComparison.OrdinalIgnoreCase));

			// When nothing matches, FirstOrDefault yields a default tuple whose candidate is null,
			// and that null makes the result false.
			return component != null;
		}

		/// <summary>
		/// Searches the components of this document rather than the active one. It uses GetUid, so
		/// it neither creates UIDs nor skips WCA assemblies. A sub-assembly without a UID compares
		/// against null and never matches.
		/// </summary>
		public bool TryGetUidInstanceComponent(string assemblyUid, out Component component)
		{
			if (assemblyUid == null)
			{
				component = null;
				return false;
			}

			(component, _) =
				(from candidate in GetComponents(false)
					where candidate.IsAssembly
					select (candidate, (AssemblyDoc) candidate.GetModelDoc())
					into assembly
					select assembly)
					.FirstOrDefault(c => assemblyUid.Equals(c.Item2.GetUid(), StringComparison.OrdinalIgnoreCase));

			return component != null;
		}

		public void EditSelectedPart()
		{
			EditSelectedPart(false);
		}

		public void EditSelectedPart(bool allowReadOnlyParts)
		{
			var statusCode = 0;
			// The first argument makes SolidWorks edit the selected component; a non-zero result
			// is treated as failure, and statusCode then carries the reason.
			var result = swAssemblyDoc.EditPart2(true, allowReadOnlyParts, ref statusCode);

			if (result != 0)
			{
				var status = (swEditPartCommandStatus_e) statusCode;

				Exception exception;
				
				switch (status)
				{
					case swEditPartCommandStatus_e.swEditPartAsmMustBeSaved:
					    exception = new InvalidOperationException("The assembly was not saved.");
					    break;
					case swEditPartCommandStatus_e.swEditPartCompMustBeResolved:
						exception = new InvalidOperationException("The selected component was not resolved.");
					  	break;
					case swEditPartCommandStatus_e.swEditPartCompMustBeSelected:
						exception = new InvalidOperationException("No component was selected.");
						break;
					case swEditPartCommandStatus_e.swEditPartCompMustHaveWriteAccess:
						exception = new InvalidOperationException("The selected component was read-only.");
						break;
					default:
					   	exception = new SolidworksException("The selected component could not be opened for editing.");
					   	break;
				}

				// The raw integer is attached even for the generic default case, so callers can
				// tell failure reasons apart beyond the exception type.
				exception.Data["swEditPartCommandStatus"] = statusCode;

				throw exception;
			}
		}

		public void EditAssembly()
		{
			swAssemblyDoc.EditAssembly();
		}

		public ModelDoc GetEditTarget()
		{
			return ModelDoc.Converter.Convert(swAssemblyDoc.GetEditTarget());
		}

		/// <summary>
		/// Only unsuppressed components are included. Distinct keeps the first component of each
		/// group that ComponentDocComparer considers equal.
		/// </summary>
		public Component[] GetUniqueComponents(bool topLevelOnly)
		{
	 		return GetComponents(topLevelOnly, true)
				.Distinct(new ComponentDocComparer())
				.ToArray();
		}

		public Component[] GetComponents(bool topLevelOnly = false)
		{
			return GetComponents(topLevelOnly, true);
		}

		/// <summary>
		/// A null array from COM becomes an empty result. When unsuppressed is true, suppressed
		/// components are filtered out; when false, all components are returned.
		/// </summary>
		public Component[] GetComponents(bool topLevelOnly, bool unsuppressed)
		{
			IEnumerable<Component> components = 
				((object[]) (swAssemblyDoc.GetComponents(topLevelOnly) ?? Array.Empty<object>()))
					.Select(o => Component.Converter.Convert(o));
			if (!unsuppressed) return components.ToArray();
			return components.Where(c => !c.IsSuppressed()).ToArray();
		}

		public Component GetTopLevelComponentByName(string name)
		{
			if (name == null)
				throw new ArgumentNullException(nameof(name));

			var component = swAssemblyDoc.GetComponentByName(name);

			return Component.Converter.Convert(component);
		}

		public Component GetEditTargetComponent()
		{
			var component = swAssemblyDoc.GetEditTargetComponent();

			return Component.Converter.Convert(component);
		}

		public Feature GetFeatureByName(string name)
		{
			if (name == null)
				throw new ArgumentNullException(nameof(name));

			return Feature.Converter.Convert(swAssemblyDoc.FeatureByName(name));
		}

		/// <summary>
		/// The extension check runs even when dontCheckFileExists is true and ignores case. A path
		/// without an extension gets "" from Path.GetExtension and is rejected. A null config tells
		/// AddComponent5 that no configuration is specified.
		/// </summary>
		public Component AddComponent(string filePath, string config, bool dontCheckFileExists = false)
		{
			if (filePath == null) 
				throw new ArgumentNullException(nameof(filePath));

			if (!dontCheckFileExists && !File.Exists(filePath))
			{
				throw new FileNotFoundException("The component file does not exist.", filePath);
			}

			var extension = Path.GetExtension(filePath);

			if (!extension.Equals(".SLDPRT", StringComparison.OrdinalIgnoreCase) &&
				!extension.Equals(".SLDASM", StringComparison.OrdinalIgnoreCase))
			{
				throw new ArgumentException(
					GenericErrorHandling.BuildExceptionMessage("The file is neither a part nor assembly file.", 
						("filePath", filePath)));
			}

			var component = swAssemblyDoc.AddComponent5(filePath, 0, null, 
				config != null, config, 0, 0, 0);

			if (component == null)
			{
				throw new Exception(
					GenericErrorHandling.BuildExceptionMessage("The component could not be added to the assembly.", 
						("filePath", filePath), 
						("config", config)));
			}

			return Component.Converter.Convert(component);
		}

		public Component AddComponent(string filePath, bool dontCheckFileExists = false)
		{
			return AddComponent(filePath, null, dontCheckFileExists);
		}

		public Component AddNewVirtualPart(string name)
		{
			if (name == null)
				throw new ArgumentNullException(nameof(name));

			// DisableExternalReferences returns the previous state, which is restored right after
			// the insert and before the result check.
			var preferenceState = UserPreferences.DisableExternalReferences(true);
			
			var result = swAssemblyDoc.InsertNewVirtualPart(null, out var component);
			
			UserPreferences.DisableExternalReferences(preferenceState);

			// 1 is the only result code accepted as success.
			if (result != 1 || component == null)
			{
				throw new SolidworksException(
					GenericErrorHandling.BuildExceptionMessage("A new virtual part could not be created.", 
						("Code", result), 
						("name", name)));
			}

			// The name is applied only after SolidWorks has created the component under its own
			// default name.
			component.Name2 = name;

			return Component.Converter.Convert(component);
		}

		public Component AddNewVirtualAssembly(string name)
		{
			if (name == null)
				throw new ArgumentNullException(nameof(name));

			var result = swAssemblyDoc.InsertNewVirtualAssembly(out var component);

			if (result != 1 || component == null)
			{
				throw new SolidworksException(
					GenericErrorHandling.BuildExceptionMessage("A new virtual assembly could not be created.",
						("Code", result), 
						("name", name)));
			}
			
			component.Name2 = name;

			return Component.Converter.Convert(component);
		}

		public bool MakeSelectedComponentIndependent(string filename)
		{
			if (filename == null) 
				throw new ArgumentNullException(nameof(filename));

			return swAssemblyDoc.MakeIndependent(filename);
		}

		public bool Isolate()
		{
			return swAssemblyDoc.Isolate();
		}
		
		public bool ExitIsolate()
		{
			return swAssemblyDoc.ExitIsolate();
		}
		
		public void SetIsolateVisibility(swIsolateVisibility_e visibilityOption)
		{
			swAssemblyDoc.SetIsolateVisibility((int) visibilityOption);
		}

		public bool MakeComponentIndependent(Component component, string filename)
		{
			if (component == null) 
				throw new ArgumentNullException(nameof(component));

			if (filename == null)
				throw new ArgumentNullException(nameof(filename));

			// && short-circuits, so MakeIndependent runs only if selecting the component
			// succeeded. Append is false, so this selection replaces any earlier one.
			return SelectionManager.SelectById(component.GetSelectByIDString(), "COMPONENT", false, 0) && 
			       MakeSelectedComponentIndependent(filename); 
		}

		public bool DissolveSubAssembly(Component assemblyComponent)
		{
			if (assemblyComponent == null)
				throw new ArgumentNullException(nameof(assemblyComponent));

			return SelectionManager.SelectById(assemblyComponent.GetSelectByIDString(), "COMPONENT", false, 0) && 
				swAssemblyDoc.DissolveSubAssembly();
		}

		/// <summary>
		/// Groups components by a persistent reference to their parent, so that each call to
		/// SolidWorks moves siblings together. Top-level components, which have no parent, share
		/// the null key. Each group is moved into the given assembly, or into the current
		/// edit-target component when none is given. The result is false if any group fails to
		/// select or move, but the remaining groups are still processed.
		/// </summary>
		public bool ReorganizeComponents(IEnumerable<Component> components, Component assembly = null)
		{
			PersistReference? CreateGrouping(Component component)
			{
				var parent = component.GetParent();
				
				return parent == null ? (PersistReference?) null : PersistReference.Create(parent);
				
			}
			
			// The application-wide warning suppression stays on for the whole loop and is switched
			// off again before returning.
			Solidworks.SupressReorganizationWarning = true;
			
			if (components == null)
				throw new ArgumentNullException(nameof(components));
			if (assembly != null && assembly.GetModelDoc().GetDocumentType() != swDocumentTypes_e.swDocASSEMBLY)
				throw new ArgumentException("The target component is not an assembly.");

			var grouped = components.GroupBy(CreateGrouping);

			var assemblyComponent = assembly ?? GetEditTargetComponent();

			var result = true;

			foreach (var componentGroup in grouped)
			{
				// The selection is cleared for each group, so that ReorganizeComponents only sees
				// the current group's components.
				Solidworks.ActiveDoc.ClearSelection();
				
				// Aggregate without a seed cannot fail here because GroupBy never yields an empty
				// group. Each SelectById runs while the sequence is enumerated, so every member is
				// selected even after one fails. For example, results true, false, true aggregate
				// to false, and the group is skipped.
				if (componentGroup
					.Select(c => c.GetSelectByIDString())
					.Select(s => SelectionManager.SelectById(s, "COMPONENT", true, 0))
					.Aggregate((acc, next) => acc && next))
				{
					var swComponents = componentGroup.Select(c => c.SwComponent).ToArray();
					
					if (!swAssemblyDoc.ReorganizeComponents(swComponents, assemblyComponent.SwComponent))
					{
						result = false;
					}
				}
				else
				{
					result = false;
				}
			}
			
			Solidworks.SupressReorganizationWarning = false;

			return result;
		}

		public void FixSelectedComponents()
		{
			swAssemblyDoc.FixComponent();
		}

		public void FixComponents(IEnumerable<Component> components)
		{
			// A null sequence is passed on as a null array, so the params overload throws
			// ArgumentNullException.
			FixComponents(components?.ToArray());
		}
		
		public void FixComponents(params Component[] components)
		{
	 		if (components == null)
				throw new ArgumentNullException(nameof(components));
			
			Solidworks.ActiveDoc.ClearSelection();

			// This && short-circuits inside the fold, so after the first failed selection the rest
			// are not attempted and nothing is fixed. An empty array folds to the seed true, and
			// FixComponent runs with an empty selection.
			if (components
				.Select(comp => comp.GetSelectByIDString())
				.Aggregate(true, (acc, next) => acc && SelectionManager.SelectById(next, "COMPONENT", true, 0)))
			{
				FixSelectedComponents();
			}
		}

		public void UnfixSelectedComponents()
		{
			swAssemblyDoc.UnfixComponent();
		}

		public void UnfixComponents(IEnumerable<Component> components)
		{
			UnfixComponents(components?.ToArray());
		}

		public void UnfixComponents(params Component[] components)
		{
			if (components == null)
				throw new ArgumentNullException(nameof(components));

			Solidworks.ActiveDoc.ClearSelection();

			// Unlike FixComponents, every SelectById call runs before the fold, so all components
			// are attempted even after one fails.
			if (components
				.Select(c => c.GetSelectByIDString())
				.Select(s => SelectionManager.SelectById(s, "COMPONENT", true, 0))
				.Aggregate(true, (acc, next) => acc && next))
			{
				UnfixSelectedComponents();
			}
		}

		public void EditActiveAssembly()
		{
			// Clearing first ensures that EditAssembly is not affected by whatever was selected.
			Solidworks.ActiveDoc.ClearSelection();

			EditAssembly();
		}

		public bool SetSelectedComponentsTransparent(bool transparent)
		{
			return swAssemblyDoc.SetComponentTransparent(transparent);
		}

		public void ResolveLightweight()
		{
			// Any status other than swResolveOk, including a partial resolve, is raised as a
			// SolidworksException carrying the status.
			var status = (swComponentResolveStatus_e) swAssemblyDoc.ResolveAllLightWeightComponents(false);
			if (status != swComponentResolveStatus_e.swResolveOk)
			{
				throw new SolidworksException(GenericErrorHandling.BuildExceptionMessage(
					"Could not resolve components.", ("status", status)));
			}
		}

		public void AddMateCoincident(swMateAlign_e align, bool positionOnly = false, bool lockRotate = false)
		{
			// Only these three alignments are accepted; any other swMateAlign_e value is rejected
			// before SolidWorks is called.
			if (align != swMateAlign_e.swMateAlignALIGNED && 
				align != swMateAlign_e.swMateAlignANTI_ALIGNED && 
				align != swMateAlign_e.swMateAlignCLOSEST)
			{
				throw new ArgumentOutOfRangeException(nameof(align));	
			}

			// Mate type 0 is the coincident type. The mate is built from the entities currently
			// selected, so callers must select them first.
			Mate2 mate = swAssemblyDoc
				.AddMate5(0, (int) align, false, 0, 0, 0, 0, 
					0, 0, 0, 0, positionOnly, lockRotate, 0, 
					out var errorStatus);
			
			if (mate == null)
			{
				var status = (swAddMateError_e) errorStatus;
				switch (status)
				{
					case swAddMateError_e.swAddMateError_IncorrectSelections:
						throw new InvalidOperationException("The selections for this mate were not valid.");
					case swAddMateError_e.swAddMateError_OverDefinedAssembly:
						throw new InvalidOperationException("The mate is over-defining the assembly.");
					default:
						throw new SolidworksException(
							GenericErrorHandling.BuildExceptionMessage("Could not add mate.",
								("Code", status)));
				}
			}
		}
	}
}
