/*
 * Keeps position numbers in an XML tree stored as a named attribute on an assembly document. The
 * tree holds one number for the assembly itself plus keyed entries, each pairing an ID with a
 * PosNr. The constructor either creates the attribute with a fresh tree or reads the existing one,
 * so every member after it works on a loaded tree. Each write reads the tree, edits it and assigns
 * it back to XmlTree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zenledex.Core.Wrapper;

namespace Zenledex.MetaData.PositionNumbers.Attributes
{
    public class AssemblyPosNrAttribute
    {
        /// <summary>
        /// Feature name used both to check whether the attribute exists and to create or read it.
        /// </summary>
        public const string AttributeName = "KlAssemPosNr";

        private readonly XmlAttribute attribute; 
        public uint AssemblyPosNumber
        {
            get
            {
                if (attribute is null)
                {
                    return 0;
                }
                else
                {
                    // Reads data/AssemblyPosNumber and converts its text, which the fresh tree
                    // seeds as 0.
                    var tree = attribute.XmlTree;
                    var data = tree.Element("data");
                    var posNr = data.Element("AssemblyPosNumber");
                    return Convert.ToUInt32(posNr.Value);
                }
            }
            set
            {
                if (attribute is null)
                {
                    return;
                }
                else
                {
                    var tree = attribute.XmlTree;
                    var data = tree.Element("data");
                    data.SetElementValue("AssemblyPosNumber", value);
                    // The edited tree is assigned back, the same step every write in this class
                    // ends with.
                    attribute.XmlTree = tree;

                }
            }
        }

        /// <summary>
        /// A key with no entry reads as 0, and setting a key updates its entry or adds a new one.
        /// </summary>
        public uint this[string key]
        {
            get => ReadEntry(key);
            set => CreateEntry(key, value);
        }

        private void CreateEntry(string key, uint value)
        {
            var xmltree = attribute.XmlTree;
            // The AssemblyPosNumber element has no ID child, so the null-conditional yields null
            // and it never matches a key.
            var entry = xmltree.Element("data").Elements().FirstOrDefault(elem => elem.Element("ID")?.Value == key);
            if (entry != null)
            {
                entry.SetElementValue("PosNr", value);
            }
            else
            {
                xmltree.Element("data").Add(new XElement("entry", new XElement("ID", key), new XElement("PosNr", value)));
            }
            attribute.XmlTree = xmltree;
        }

        private uint ReadEntry(string key)
        {
            // A missing entry or PosNr falls back to "0", so an unknown key returns 0 rather than
            // throwing.
            return Convert.ToUInt32(attribute.XmlTree.Element("data").Elements().FirstOrDefault(elem => elem.Element("ID")?.Value == key)?.Element("PosNr")?.Value ?? "0");
        }

        public HashSet<uint> AssignedNumbers
        {
            get
            {
                // Entry numbers plus the assembly number, deduplicated: entries 3, 3, 5 with
                // assembly number 0 give {3, 5, 0}.
                return attribute.XmlTree.Element("data").Elements().
                       Where(elem => elem.Name != "AssemblyPosNumber").
                       Select(elem => uint.Parse(elem.Element("PosNr").Value)).
                       Concat(new uint[] { AssemblyPosNumber }).
                       ToHashSet();
            }
        }

        public  AssemblyPosNrAttribute(AssemblyDoc assembly)
        {
            if (assembly is null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }
            // No feature yet: create the attribute and seed it with the empty tree.
            if (assembly.GetFeatureByName(AttributeName) is null)
            {
                attribute = XmlAttribute.CreateAttributeInAssembly(assembly, AttributeName);

                attribute.XmlTree = NewTree;

                return;
            }


            // The feature exists, so it must be readable; otherwise the constructor throws.
            if (!XmlAttribute.TryReadAttributeFromAssembly(assembly, AttributeName, out attribute))
            {
                throw new ArgumentException("Could not read existing attribute", nameof(assembly));
            }
        }

        public void ClearAllNumbers()
        {
            // Replaces the whole tree, dropping every entry and resetting the assembly number to
            // 0.
            attribute.XmlTree = NewTree;
        }

        private XElement NewTree
        {
            get
            {
                return new XElement("PositionNumbers",
                            new XElement("version", "1.0"),
                            new XElement("data",
                                new XElement("AssemblyPosNumber", 0)));
            }
        }
    }
}
