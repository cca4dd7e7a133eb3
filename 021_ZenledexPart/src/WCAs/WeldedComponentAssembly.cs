/*
 * Moves welded components of the active assembly into a sub-assembly tagged with a "KlWCA" XML
 * attribute, and moves them back out again. One constructor creates, optionally saves, fixes and
 * tags a new virtual sub-assembly, and the other wraps a component that already carries the tag.
 * AddComponents and DissolveWCA move ordinary parts with ReorganizeComponents. Before the move
 * they flag each part with a temporary seeker attribute so it can be found afterwards, renamed,
 * have its connection references repaired and then be unflagged. Custom connection standard parts
 * are removed from the assembly's standard-parts record before the move. Afterwards they are
 * re-registered by matching model title and approximate transform against snapshots taken
 * beforehand.
 */
using Zenledex.Core;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Part.Attributes;
using Zenledex.Part.StdParts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Zenledex.Part.WCAs
{
	public partial class WeldedComponentAssembly
	{
		/// <summary>
		/// A snapshot of one custom connection standard part taken before a move. modelTitle and
		/// transform find the moved component afterwards. connectionIndex stays null when the part
		/// was not registered to a connection, and then the part is only re-identified.
		/// </summary>
		private class StdPartMoveData
		{
			public string modelTitle;
			public Matrix transform;
			public XmlAttribute connectionAttribute;
			public string connectionRole;
			public int? connectionIndex;
		}

		/// <summary>
		/// The feature name of the temporary flag that marks components during a move; it is
		/// deleted once each flagged component has been processed.
		/// </summary>
		private const string SeekerAttributeName = "KlSeekerFlag";

		/// <summary>
		/// The feature name of the attribute that identifies a sub-assembly as a WCA; the wrapping
		/// constructor rejects components without it.
		/// </summary>
		public const string WCAAttributeName = "KlWCA";

		private readonly AssemblyDoc wcaDocument;

		private XmlAttribute wcaAttribute;

		/// <summary>
		/// Lists components at all levels of the sub-assembly's own document, whereas Components
		/// lists only the children of WcaComponent.
		/// </summary>
		public IEnumerable<Component> ComponentsFromDocument => wcaDocument.GetComponents(topLevelOnly: false);

		public IEnumerable<Component> Components => WcaComponent.GetChildren();

		public WeldedComponentAssembly()
		{
			ModelDoc activeDoc = Solidworks.ActiveDoc;
			AssemblyDoc assemblyDoc = (AssemblyDoc)activeDoc;
			// The GUID suffix gives every new sub-assembly a distinct name.
			string filter = "WCA_" + Guid.NewGuid().ToString();
			WcaComponent = assemblyDoc.AddNewVirtualAssembly(filter);
			if (!PartSettings.MakeComponentsVirtual)
			{
				// The lock flag is set only for the save, and its previous value is restored in
				// finally even if saving throws.
				bool lockRecentDocumentsList = DocumentHandler.LockRecentDocumentsList;
				DocumentHandler.LockRecentDocumentsList = true;
				try
				{
					// The file goes in the active document's folder and is named after the
					// component's short name with an .sldasm extension.
					WcaComponent.SaveVirtualComponent(Path.Combine(Path.GetDirectoryName(activeDoc.GetPathName()), WcaComponent.ShortName + ".sldasm"));
				}
				finally
				{
					DocumentHandler.LockRecentDocumentsList = lockRecentDocumentsList;
				}
			}
			wcaDocument = (AssemblyDoc)WcaComponent.GetModelDoc();
			assemblyDoc.FixComponents(new Component[1]
			{
				WcaComponent
			});
			// This needs WcaComponent to be set already, because the attribute is created on it.
			CreateAttribute();
		}

		public WeldedComponentAssembly(Component wcaComponent)
		{
			WcaComponent = wcaComponent ?? throw new ArgumentNullException("wcaComponent");
			wcaAttribute = XmlAttribute.ReadAttributeFromComponent(wcaComponent, "KlWCA");
			if (wcaAttribute == null)
			{
				throw new ArgumentException("Component does not represent a WCA", "wcaComponent");
			}
			wcaDocument = (AssemblyDoc)wcaComponent.GetModelDoc();
		}

		/// <summary>
		/// Returns the moved components as they exist after the move: the flagged ordinary parts
		/// found among the children, plus every standard part that matched a snapshot.
		/// </summary>
		public List<Component> AddComponents(params Component[] components)
		{
			Solidworks.SupressReorganizationWarning = true;
			ModelDoc activeDoc = Solidworks.ActiveDoc;
			AssemblyDoc document = (AssemblyDoc)activeDoc;
			// The parent assembly's UID, used to read and write the connection attributes that
			// live in this document.
			string guid = document.GetUid();
			List<StdPartMoveData> list = new List<StdPartMoveData>(components.Length);
			AssemblyStdPartsAttribute asa = new AssemblyStdPartsAttribute(document);
			List<Component> list2 = new List<Component>(components.Length);
			List<Component> list3 = new List<Component>(components.Length);
			List<Component> list4 = new List<Component>(components.Length);
			foreach (Component component in components)
			{
				if (StandardPartUtility.GetStdPartType(component) == StandardPartType.CustomConnectionPart && !component.IsVirtual)
				{
					list3.Add(component);
					StdPartMoveData stdPartMoveData = new StdPartMoveData();
					stdPartMoveData.modelTitle = component.GetModelDoc().GetTitle();
					stdPartMoveData.transform = component.Transform;
					(string conn, string id) = asa.GetPartConn(component);
					if (conn != null)
					{
						stdPartMoveData.connectionIndex = asa.GetConnIndex(conn, id);
						stdPartMoveData.connectionAttribute = document.GetFeatureByName(conn)?.GetAsSpecificFeature<XmlAttribute>();
						if (stdPartMoveData.connectionAttribute != null)
						{
							// Finds the role key under which this component is stored, so the
							// moved copy can be put back under the same role.
							foreach (KeyValuePair<string, Component> standardPart in new ConnectionAttribute(stdPartMoveData.connectionAttribute, guid).StandardParts)
							{
								if (standardPart.Value.Equals(component))
								{
									stdPartMoveData.connectionRole = standardPart.Key;
									break;
								}
							}
						}
					}
					list.Add(stdPartMoveData);
				}
				else
				{
					// The flag is created only when it is absent, so a component that is already
					// flagged does not get a second flag.
					if (component.GetFeatureByName("KlSeekerFlag") == null)
					{
						XmlAttribute.CreateAttributeOnComponent(component, "KlSeekerFlag");
					}
					list4.Add(component);
				}
			}
			document.ReorganizeComponents(list4, WcaComponent);
			// The query is copied into a list first, because the loop deletes features from the
			// children it goes through.
			foreach (Component item in (from comp in WcaComponent.GetChildren()
				where comp.GetFeatureByName("KlSeekerFlag") != null
				select comp).ToList())
			{
				RefreshName(item);
				RepairConnections(item);
				// The flag is selected on its own (append false) and deleted, so later flag
				// searches do not pick this component up again.
				item.GetFeatureByName("KlSeekerFlag").SelectStrict(append: false);
				activeDoc.DeleteSelection();
				list2.Add(item);
			}
			// The parts are dropped from the record before they move, and are re-added below under
			// the components that exist after the move.
			asa.DeleteParts(list3);
			document.ReorganizeComponents(list3, WcaComponent);
			foreach (Component item2 in WcaComponent.GetChildren())
			{
				string title = item2.GetModelDoc().GetTitle();
				Matrix transform = item2.Transform;
				foreach (StdPartMoveData item3 in list)
				{
					// Matching needs both a case-insensitive title match and a roughly equal
					// transform. For example, two copies of the same bolt are told apart only by
					// their transforms, and each child takes the first snapshot that fits.
					if (item3.modelTitle.Equals(title, StringComparison.OrdinalIgnoreCase) && CoreMath.EqualsRoughly(item3.transform, transform))
					{
						if (item3.connectionIndex.HasValue)
						{
							asa.AddParts(item3.connectionIndex.Value, item2);
							if (item3.connectionAttribute != null)
							{
								new ConnectionAttribute(item3.connectionAttribute, guid)
								{
									StandardParts = {
										[item3.connectionRole] = item2
									}
								}.WriteAttribute(writeReferences: false);
							}
						}
						// A matched standard part is returned even when it had no connection to
						// restore.
						list2.Add(item2);
						break;
					}
				}
			}
			asa.Save();
			Solidworks.SupressReorganizationWarning = false;
			return list2;
		}

		/// <summary>
		/// With no name given, the "Copy of " and "Kopie von " substrings are removed from
		/// ShortName, so "Copy of Plate-1" becomes "Plate-1".
		/// </summary>
		private static void RefreshName(Component component, string name = "")
		{
			if (component == null)
			{
				throw new ArgumentNullException("component");
			}
			if (!string.IsNullOrEmpty(name))
			{
				component.Name = name;
			}
			else
			{
				component.Name = component.ShortName.Replace("Copy of ", "").Replace("Kopie von ", "");
			}
		}

		/// <summary>
		/// Groups the component's stored references by assembly UID. For each connection that is
		/// found, it re-points every listed role at this component. It returns the references that
		/// could not be updated: every reference of a group whose assembly is not found, and each
		/// reference whose connection is missing.
		/// </summary>
		public static List<ConnectionReference> RepairConnections(Component component)
		{
			if (component == null)
			{
				throw new ArgumentNullException("component");
			}
			List<ConnectionReference> list = new List<ConnectionReference>();
			ConnectionReferenceAttribute connectionReferenceAttribute = new ConnectionReferenceAttribute(component);
			foreach (IGrouping<string, ConnectionReference> item in from reference in connectionReferenceAttribute.References
				group reference by reference.AssemblyUid)
			{
				if (!AssemblyDoc.TryGetByUid(item.Key, out var document))
				{
					LogService.Warn($"Could not find Assembly with UID  {item.Key}. {item.Count()} Connections could not be updated.", "RepairConnections");
					list.AddRange(item);
					continue;
				}
				foreach (ConnectionReference item2 in item)
				{
					if (ConnectionAttribute.TryGetConnection(document, item2.ConnectionName, out var connectionAttribute))
					{
						foreach (string role in item2.Roles)
						{
							connectionAttribute.ReplaceSingleComponentReference(component, role);
						}
					}
					else
					{
						list.Add(item2);
					}
				}
			}
			return list;
		}

		private void CreateAttribute()
		{
			AssemblyDoc assemblyDoc = (AssemblyDoc)Solidworks.ActiveDoc;
			wcaAttribute = XmlAttribute.CreateAttributeOnComponent(WcaComponent, "KlWCA");
			// The tree records format version 1.0 and the active assembly's UID, which is created
			// if it has none.
			wcaAttribute.XmlTree = new XElement("wca", new XElement("version", "1.0"), new XElement("assembly", assemblyDoc.GetOrCreateUid()));
		}

		/// <summary>
		/// Returns an empty list when weldment assemblies are turned off. For each weldment group,
		/// the parent WCA of the first member already inside one is reused, and otherwise a new WCA
		/// is created. Only members that are not yet in a WCA are added: for a group A, B, C where
		/// B is in W, only A and C move into W.
		/// </summary>
		public static List<Component> HandleWCAConstruction(IWeldment weldedConnection)
		{
			List<Component> result = new List<Component>();
			if (!PartSettings.WeldmentAssemblies)
			{
				return result;
			}
			foreach (IEnumerable<Component> weldmentGroup in weldedConnection.GetWeldmentGroups())
			{
				Solidworks.SupressReorganizationWarning = true;
				Component parent = weldmentGroup.FirstOrDefault((Component comp) => comp.IsInWCA())?.GetParent();
				WeldedComponentAssembly weldedComponentAssembly = ((parent != null) ? new WeldedComponentAssembly(parent) : new WeldedComponentAssembly());
				IEnumerable<Component> source = weldmentGroup.Where((Component comp) => !comp.IsInWCA());
				result.AddRange(weldedComponentAssembly.AddComponents(source.ToArray()));
				Solidworks.SupressReorganizationWarning = false;
			}
			return result;
		}

		/// <summary>
		/// Deletes the WCA component's "AssemblyUID" feature if it has one, then runs
		/// RepairConnections on each child.
		/// </summary>
		public static void RepairWCA(WeldedComponentAssembly wca)
		{
			Solidworks.SupressReorganizationWarning = true;
			ModelDoc activeDoc = Solidworks.ActiveDoc;
			_ = (AssemblyDoc)Solidworks.ActiveDoc;
			Feature feature = wca.WcaComponent.GetFeatureByName("AssemblyUID");
			if (feature != null)
			{
				feature.SelectStrict(append: false);
				activeDoc.DeleteSelection();
			}
			IEnumerable<ConnectionReference> enumerable = Enumerable.Empty<ConnectionReference>();
			foreach (Component component in wca.Components)
			{
				Enumerable.Concat(enumerable, RepairConnections(component));
			}
			Solidworks.SupressReorganizationWarning = false;
		}

		public static void DissolveWCA(WeldedComponentAssembly wca)
		{
			Solidworks.SupressReorganizationWarning = true;
			ModelDoc activeDoc = Solidworks.ActiveDoc;
			AssemblyDoc assemblyDoc = (AssemblyDoc)Solidworks.ActiveDoc;
			string guid = assemblyDoc.GetOrCreateUid();
			AssemblyStdPartsAttribute asa = new AssemblyStdPartsAttribute(assemblyDoc);
			// Created before the selection is cleared, and used only when the WCA component has to
			// be deleted explicitly.
			SelectData selData = SelectionManager.CreateSelectData(512);
			SelectionManager.ClearSelection();
			List<Component> list = new List<Component>();
			List<Component> list2 = new List<Component>();
			List<StdPartMoveData> list3 = new List<StdPartMoveData>(list.Count);
			foreach (Component component in wca.Components)
			{
				if (StandardPartUtility.GetStdPartType(component) == StandardPartType.CustomConnectionPart && !component.IsVirtual)
				{
					list.Add(component);
					StdPartMoveData stdPartMoveData = new StdPartMoveData();
					stdPartMoveData.modelTitle = component.GetModelDoc().GetTitle();
					stdPartMoveData.transform = component.Transform;
					(string conn, string id) = asa.GetPartConn(component);
					if (conn != null)
					{
						stdPartMoveData.connectionIndex = asa.GetConnIndex(conn, id);
						stdPartMoveData.connectionAttribute = assemblyDoc.GetFeatureByName(conn)?.GetAsSpecificFeature<XmlAttribute>();
						if (stdPartMoveData.connectionAttribute != null)
						{
							foreach (KeyValuePair<string, Component> standardPart in new ConnectionAttribute(stdPartMoveData.connectionAttribute, guid).StandardParts)
							{
								if (standardPart.Value.Equals(component))
								{
									stdPartMoveData.connectionRole = standardPart.Key;
									break;
								}
							}
						}
					}
					list3.Add(stdPartMoveData);
				}
				else
				{
					list2.Add(component);
				}
			}
			asa.DeleteParts(list);
			Component assignedComponent = null;
			// Only children that carry a "KlPart" feature are moved here. They are grouped by the
			// assembly UID they record, and each group goes to the component with that UID, or to
			// the current edit target when none is found.
			foreach (IGrouping<string, Component> item in from part in list2.Where((Component comp) => comp.GetFeatureByName("KlPart") != null)
				group part by new PartAttribute(part).AssemblyUID)
			{
				foreach (Component item2 in item)
				{
					try
					{
						// A failure here, for example on a component that already has a flag, is
						// ignored so the rest of the group still moves.
						XmlAttribute.CreateAttributeOnComponent(item2, "KlSeekerFlag");
					}
					catch (Exception)
					{
					}
				}
				if (!AssemblyDoc.TryGetUidComponent(item.Key, out assignedComponent))
				{
					assignedComponent = assemblyDoc.GetEditTargetComponent();
				}
				assemblyDoc.ReorganizeComponents(item, assignedComponent);
			}
			// Searches the whole active assembly at every level, because the flagged parts may now
			// sit in different sub-assemblies.
			foreach (Component item3 in assemblyDoc.GetComponents(topLevelOnly: false).Where((Component comp) => comp.GetFeatureByName("KlSeekerFlag") != null))
			{
				RefreshName(item3);
				RepairConnections(item3);
				item3.GetFeatureByName("KlSeekerFlag").SelectStrict(append: false);
				activeDoc.DeleteSelection();
			}
			// If dissolving fails, the standard connection parts and the children left without a
			// part feature are moved out explicitly and the sub-assembly component is deleted.
			if (!assemblyDoc.DissolveSubAssembly(wca.WcaComponent))
			{
				List<Component> list4 = new List<Component>();
				foreach (Component component2 in wca.Components)
				{
					if (list.Contains(component2) || list2.Contains(component2))
					{
						list4.Add(component2);
					}
				}
				assemblyDoc.ReorganizeComponents(list4);
				wca.WcaComponent.SelectStrict(append: false, selData);
				activeDoc.DeleteSelection();
			}
			// Re-registers each moved standard part by the same title and transform matching used
			// in AddComponents, here against the active assembly's components.
			foreach (Component item4 in assemblyDoc.GetComponents())
			{
				string title = item4.GetModelDoc().GetTitle();
				Matrix transform = item4.Transform;
				foreach (StdPartMoveData item5 in list3)
				{
					if (item5.modelTitle.Equals(title, StringComparison.OrdinalIgnoreCase) && CoreMath.EqualsRoughly(item5.transform, transform))
					{
						if (item5.connectionIndex.HasValue)
						{
							if (item5.connectionAttribute != null)
							{
								new ConnectionAttribute(item5.connectionAttribute, guid)
								{
									StandardParts = {
										[item5.connectionRole] = item4
									}
								}.WriteAttribute(writeReferences: false);
							}
							asa.AddParts(item5.connectionIndex.Value, item4);
						}
						break;
					}
				}
			}
			// The standard-parts record is saved once, after all removals and re-additions.
			asa.Save();
			Solidworks.SupressReorganizationWarning = false;
		}
	}
}
