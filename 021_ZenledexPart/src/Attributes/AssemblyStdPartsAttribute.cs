/*
 * Keeps a list of standard-part connections for an assembly in an XML attribute feature named
 * "SspStdPartRefs" on that assembly. Each connection is a name plus an assembly UID with a stable
 * integer index, and each part entry links a component's persist reference to one of those
 * indexes. The constructor loads any existing feature into two in-memory lists. AddConn, AddParts,
 * DeleteParts and DeleteConn change only those lists, and nothing reaches the document until Save
 * rewrites the whole tree.
 */
using Zenledex.Core.Wrapper;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Zenledex.Part.Attributes
{
	public class AssemblyStdPartsAttribute
	{
		private readonly AssemblyDoc assembly;
		/// <summary>
		/// Next index to hand out, restored from MaxIndex rather than recomputed from the
		/// connections present, so indexes of deleted connections are not reused: create 0, 1 and
		/// 2, delete 1, and the next AddConn still gets 3.
		/// </summary>
		private int nextConnIndex = 0;

		private readonly List<(int index, string name, string assemblyUid)> conns;
		/// <summary>
		/// Several part entries may point at the same connection index; the index, not the list
		/// position, is the link between the two lists.
		/// </summary>
		private readonly List<(PersistReference persistRef, int connIndex)> parts;

		public AssemblyStdPartsAttribute(AssemblyDoc assembly)
		{
			conns = new List<(int index, string name, string assemblyUid)>();
			parts = new List<(PersistReference persistRef, int connIndex)>();
			this.assembly = assembly ?? throw new ArgumentNullException(nameof(assembly));

			//Read existing attribute
			Core.Wrapper.Entities.Feature feature = assembly.GetFeatureByName("SspStdPartRefs");
			// Without the feature both lists start empty and the counter at 0; Save creates the
			// feature later.
			if (feature is not null)
			{
				XElement root = feature.GetAsSpecificFeature<XmlAttribute>().XmlTree;
				XElement partsNode = root.Element("Parts");
				foreach (XElement part in partsNode.Elements("Part"))
				{
					parts.Add((
						persistRef: PersistReference.FromHexString(part.Attribute("PersistRef").Value),
						connIndex: int.Parse(part.Attribute("ConnectionIndex").Value, NumberStyles.Integer, CultureInfo.InvariantCulture)
						));
				}

				XElement connsNode = root.Element("Connections");
				nextConnIndex = int.Parse(connsNode.Attribute("MaxIndex").Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
				foreach (XElement conn in connsNode.Elements("Connection"))
				{
					conns.Add((
						index: int.Parse(conn.Attribute("Index").Value, NumberStyles.Integer, CultureInfo.InvariantCulture),
						name: conn.Attribute("Name").Value,
						assemblyUid: conn.Attribute("AssemblyUid").Value
					));
				}
			}
		}

		public void DeleteParts(params Component[] parts)
		{
			// The cast picks the IEnumerable overload instead of calling this one again.
			DeleteParts(parts as IEnumerable<Component>);
		}

		public void DeleteParts(IEnumerable<Component> parts)
		{
			if (parts is null)
				throw new ArgumentNullException(nameof(parts));

			foreach (Component part in parts)
			{
				PersistReference persistRef = PersistReference.Create(part);
				// Only the first matching entry is removed per component; a component with no
				// entry is ignored.
				int index = this.parts.FindIndex((e) => e.persistRef.Equals(persistRef));
				if (index != -1) this.parts.RemoveAt(index);
			}
		}

		public (string name, string assemblyUid) GetPartConn(Component part)
		{
			if (part is null)
				throw new ArgumentNullException(nameof(part));

			PersistReference persistRef = PersistReference.Create(part, assembly);

			foreach (var existingPart in parts)
			{
				if (existingPart.persistRef.Equals(persistRef))
				{
					// First throws if the stored connection index has no connection entry; a part
					// with no entry at all falls through to the null pair below.
					var conn = conns.First((c) => c.index == existingPart.connIndex);
					string name = conn.name;
					string assemblyUid = conn.assemblyUid;
					return (name, assemblyUid);
				}
			}

			return (name: null, assemblyUid: null);
		}

		/// <summary>
		/// Linear scan, comparing name and UID ignoring case, that returns the stable connection
		/// index and its position in conns through listIndex; on a miss it returns null and sets
		/// listIndex to 0.
		/// </summary>
		private int? GetConnIndex(string name, string assemblyUid, out int listIndex)
		{
			if (string.IsNullOrWhiteSpace(name)) throw new ArgumentNullException(nameof(name));
			if (string.IsNullOrWhiteSpace(assemblyUid)) throw new ArgumentNullException(nameof(assemblyUid));
			for (int i = 0; i < conns.Count; i++)
			{
				var conn = conns[i];
				if (conn.name.Equals(name, StringComparison.OrdinalIgnoreCase) && conn.assemblyUid.Equals(assemblyUid, StringComparison.OrdinalIgnoreCase))
				{
					listIndex = i;
					return conn.index;
				}
			}
			listIndex = 0;
			return null;
		}

		public int? GetConnIndex(string name, string assemblyUid)
		{
			if (string.IsNullOrWhiteSpace(name)) throw new ArgumentNullException(nameof(name));
			if (string.IsNullOrWhiteSpace(assemblyUid)) throw new ArgumentNullException(nameof(assemblyUid));

			return GetConnIndex(name, assemblyUid, out _);
		}

		public void DeleteConn(string name, string assemblyUid)
		{
			// An unknown name and UID pair leaves both lists unchanged.
			int? index = GetConnIndex(name, assemblyUid, out int listIndex);
			if (index is not null)
			{
				conns.RemoveAt(listIndex);
				for (int i = 0; i != parts.Count; i++)
				{
					if (parts[i].connIndex == index)
					{
						// After RemoveAt the next entry shifts into slot i, so i is stepped back
						// to check that slot again; every part using the deleted connection goes
						// with it.
						parts.RemoveAt(i--);
					}
				}
			}
		}

		/// <summary>
		/// Adds a new Connection, or if it exists already, returns the existing index.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="assemblyUid"></param>
		/// <returns>The connection index.</returns>
		public int AddConn(string name, string assemblyUid)
		{
			// An existing pair keeps its index, so adding the same connection twice yields one
			// entry.
			int? index = GetConnIndex(name, assemblyUid, out _);
			if (index is null)
			{
				index = nextConnIndex++;
				conns.Add((index.Value, name, assemblyUid));
			}
			return index.Value;
		}

		public void AddParts(int connIndex, params Component[] parts)
		{
			if (parts is null)
				throw new ArgumentNullException(nameof(parts));

			// Parts can only be linked to a connection already added with AddConn.
			if (!conns.Any((c) => c.index == connIndex))
				throw new ArgumentException("Connection index doesn't exist.", nameof(connIndex));

			foreach (Component part in parts)
			{
				this.parts.Add((
					persistRef: PersistReference.Create(part),
					connIndex: connIndex
					));
			}
		}

		public void Save()
		{
			// The tree is rebuilt from the lists on every call and replaces the stored one
			// entirely, with MaxIndex carrying the counter forward.
			XElement connsNode = new XElement("Connections");
			connsNode.Add(new XAttribute("MaxIndex", nextConnIndex.ToString(CultureInfo.InvariantCulture)));
			foreach (var (index, name, assemblyUid) in conns)
			{
				connsNode.Add(new XElement("Connection",
					new XAttribute("Index", index.ToString(CultureInfo.InvariantCulture)),
					new XAttribute("Name", name),
					new XAttribute("AssemblyUid", assemblyUid)));
			}

			XElement partsNode = new XElement("Parts");
			foreach (var (persistRef, connIndex) in parts)
			{
				partsNode.Add(new XElement("Part",
					new XAttribute("PersistRef", persistRef.ToHexString()),
					new XAttribute("ConnectionIndex", connIndex.ToString(CultureInfo.InvariantCulture))));
			}

			XmlAttribute xattr = assembly.GetFeatureByName("SspStdPartRefs")?.GetAsSpecificFeature<XmlAttribute>();
			// On the first save there is no feature yet, so it is created on the assembly.
			if (xattr is null)
			{
				xattr = XmlAttribute.CreateAttributeInAssembly(assembly, "SspStdPartRefs");
			}
			xattr.XmlTree = new XElement("StdPartRefs",
				new XAttribute("Version", "1"),
				partsNode,
				connsNode);
		}
	}
}
