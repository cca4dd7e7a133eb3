using System;
using Zenledex.Core.Wrapper;

namespace Zenledex.Core.GUI.ToDoManager.Data {
    public class ToDoAttribute {
        public const string AttributeName = "KlToDoData";

        private readonly XmlAttribute attribute;

        public ToDoData storedData;
        
        /// <summary>
        /// Creates a new attribute for tool specific data on the given assembly and initialize it.
        /// </summary>
        /// <param name="assembly">The assembly to create the attribute at.</param>
        /// <param name="data">The object that has to fill the attribute.</param>
        /// <param name="overwrite">Overwrite an existing attribute.</param>
        public ToDoAttribute(AssemblyDoc assembly, ToDoData data, Boolean overwrite = false) {
            if (assembly == null) throw new ArgumentNullException("assembly");
            if (data == null) throw new ArgumentNullException("data");
            // A new attribute is always filled at once, so an attribute never exists without a
            // tree from this class.
            if (assembly.GetFeatureByName(AttributeName) == null) {
                attribute = XmlAttribute.CreateAttributeInAssembly(assembly, AttributeName, false);
                attribute.XmlTree = data.CreateXMLTree();
                this.storedData = data;
            }
            else {
                // The lookup runs a second time because the first result was only used for the
                // null check.
                attribute = assembly.GetFeatureByName(AttributeName).GetAsSpecificFeature<XmlAttribute>();
                if (overwrite) {
                    attribute.XmlTree = data.CreateXMLTree();
                    this.storedData = data;
                }
                else {
                    // Without overwrite, the data passed in is ignored and the stored XML is read
                    // back instead.
                    this.storedData = new(attribute.XmlTree);
                }      
            }
        }
        
        /// <summary>
        /// Loads the attribute for tool specific data.
        /// </summary>
        /// <param name="xmlAttribute">The attribute that contains application data.</param>
        public ToDoAttribute(XmlAttribute xmlAttribute) {
            // The XML is parsed right away, so a tree with the wrong root throws here rather than
            // later.
            attribute = xmlAttribute;
            this.storedData = new(attribute.XmlTree);
        }

        /// <summary>
        /// store the current value of the info data that are kept in this instance in
        /// the sap file
        /// </summary>
        public void StoreCurrentValue() {
            // Changes to storedData reach the file only through this call.
            attribute.XmlTree = this.storedData.CreateXMLTree();
        }
    }
}
