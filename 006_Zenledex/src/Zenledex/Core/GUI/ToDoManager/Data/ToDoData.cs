using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zenledex.Core.GUI.ToDoManager.Resources;
using Zenledex.Core.Wrapper;

namespace Zenledex.Core.GUI.ToDoManager.Data {
    public class ToDoData {
        public List<Dictionary<string, string>> AllToDoDataAsStringDict { get; }
        private const string generalMetaDataPrefix = "KlTd";
        /// <summary>
        /// Joins the hex strings of one item's component references into a single field, for
        /// example A1 and B2 become "A1,B2".
        /// </summary>
        public const string COMPREFSEP = ",";

        /// <summary>
        /// Creates the specific tree to write the given info to an SMF file attribute.
        /// </summary>
        /// <returns>The tree to save the xml with.</returns>
        internal XElement CreateXMLTree() {
            // Writes a Version element and one item element per dictionary, with each child
            // element named after its key, so every key must be a valid XML name.
            return new("ToDoData",
                       new XElement("Version", "1.1"),
                       new XElement("AllToDoDataAsStringDict", this.AllToDoDataAsStringDict.Select(item => new XElement("item", item.Select(pair => new XElement(pair.Key, pair.Value))))));
        }

        public ToDoData(List<ToDoItem> TDItems) {
            AllToDoDataAsStringDict = new ();
            foreach (ToDoItem toDoElement in TDItems) {
                // Items without component references store an empty string, so every dictionary
                // built here has the same four keys.
                String compRefs = "";
                if (toDoElement.HasComponentReference()) {
                    var compRefsSplitted = toDoElement.ComponentReferences.Select(x => x.ToHexString()).ToArray();
                    compRefs = String.Join(COMPREFSEP, compRefsSplitted);
                }

                AllToDoDataAsStringDict.Add(new() {{"Severity", toDoElement.Severity.ToString()},
                                                   {"ToDoText", toDoElement.ToDoText},
                                                   {"Category", toDoElement.Category},
                                                   {"ComponentReferences", compRefs}});
            }
        }

        public ToDoData() {
            AllToDoDataAsStringDict = new ();
        }

        /// <summary>
        /// Creates a new Info data class using the xml data.
        /// </summary>
        /// <param name="xmlTree">The xml tree with the saved data.</param>
        internal ToDoData(XElement xmlTree) {
            if (xmlTree == null)
                throw new ArgumentNullException("xmlTree");
            if (xmlTree.Name != "ToDoData")
                throw new ArgumentException("Invalid markup", "xmlTree");

            AllToDoDataAsStringDict = new ();
            // Every child of AllToDoDataAsStringDict is read as an item whatever its name, and the
            // Version element is not checked.
            foreach (XElement toDoElement in xmlTree.Element("AllToDoDataAsStringDict").Elements().ToList()) {
                // The child element names become the keys, so a name repeated within one item
                // makes ToDictionary throw.
                AllToDoDataAsStringDict.Add(toDoElement.Elements().ToDictionary(elem => elem.Name.ToString(), elem => elem.Value));
            }
        }
    }
}
