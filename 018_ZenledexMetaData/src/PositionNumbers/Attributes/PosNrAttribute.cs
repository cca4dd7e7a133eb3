using System;
using System.Xml.Linq;
using System.Globalization;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper;

namespace Zenledex.MetaData.PositionNumbers.Attributes
{

    /// <summary>
    /// "Abstraction" layer around the KlBOM Attribute.
    /// </summary>
    public class PosNrAttribute
    {
        /// <summary>
        /// The name of the Attribute used to save the position number.
        /// </summary>
        public const string AttributeName = "KlBOM";

        private readonly XmlAttribute attribute;

        public uint PosNumber
        {
            get
            {
                // A missing attribute, tree or PosNumber element reads as 0, the same value a
                // freshly created tree holds.
                if (attribute?.XmlTree?.Element("PosNumber") == null)
                    return 0;
                // Convert.ToUInt32 uses the current culture and throws on text that is empty,
                // non-numeric, negative or above uint.MaxValue.
                return Convert.ToUInt32(attribute.XmlTree.Element("PosNumber").Value);
            }
            set
            {
                // Without an attribute the value is dropped silently, so a later read still
                // returns 0.
                if (attribute is null)
                    return;
                // The tree is written back through the setter, so the edited copy is stored on the
                // attribute rather than only changed in memory.
                XElement temp = attribute.XmlTree;
                temp.SetElementValue("PosNumber", value.ToString(CultureInfo.InvariantCulture));
                attribute.XmlTree = temp;
            }
        }
      

        /// <summary>
        /// Used to construct a Wrapper Object from a Part. 
        /// If it doesn't already exist, the Attribute is automatically added to the Part.
        /// </summary>
        /// <param name="component">Component to get the PosNrAttribute from.</param>
        public PosNrAttribute(Component component)
        {
            if (component.GetFeatureByName(AttributeName) == null)
            {
                attribute = XmlAttribute.CreateAttributeOnComponent(component, AttributeName);
                // Creation on a component may yield null; the object then stays usable but reads 0
                // and ignores writes.
                if (attribute != null)
                    attribute.XmlTree = NewTree;
            }
            else
                attribute = XmlAttribute.ReadAttributeFromComponent(component, AttributeName);
        }


        /// <summary>
        /// Used to construct a PosNrAttribute Object from an assembly
        /// </summary>
        public PosNrAttribute(AssemblyDoc assembly)
        {
            if (assembly.GetFeatureByName(AttributeName)==null)
            {
                attribute=XmlAttribute.CreateAttributeInAssembly(assembly, AttributeName);
                // Here a null result from creation is not checked.
                attribute.XmlTree = NewTree;
            }
            else
            {
                if(!XmlAttribute.TryReadAttributeFromAssembly(assembly, AttributeName, out attribute))
                    throw new LoggedException($"Could not read BoM-Attribute from assembly {((ModelDoc)assembly).GetTitle()}");
            }
        }
   
        /// <summary>
        /// Calculates a new Xml Element for the PosNr Attribute.
        /// </summary>
        private XElement NewTree
        {
            get
            {
                // Every new tree starts at position number 0.
                return new XElement("BOM", new XElement("version", "1.0"), new XElement("data"), new XElement("PosNumber", 0));
            }
        }
    }
   
}
