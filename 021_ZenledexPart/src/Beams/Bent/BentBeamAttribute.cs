/*
 * Stores a bent beam's profile identifier and construction curve in an XML attribute feature named
 * KlBentBeam on its component. One constructor creates that attribute and writes the tree, and the
 * other finds the existing feature and reads the tree back. The tree has a BentBeam root with a
 * Data element holding the BeamIdentifier XML and a References element whose optional Curve
 * attribute holds the curve's persist reference as hex. Reading never throws on a malformed tree:
 * it returns early or logs a warning, and the properties not yet read stay null.
 */
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Part.Beams.Allarel;
using System;
using System.Xml.Linq;

namespace Zenledex.Part.Beams.Bent
{
    public class BentBeamAttribute
    {
        public static class XmlData
        {
            public const string RootElementName = "BentBeam";
            public const string DataElementName = "Data";
            public const string ReferencesElementName = "References";
            public const string CurveAttributeName = "Curve";
        }

        public const string AttributeName = "KlBentBeam";
        public static readonly Version CurrentVersion = new Version(1, 0);

        public ConstructionCurve ConstructionCurve { get; private set; }
        public BeamIdentifier Identifier { get; private set; }

        private readonly XmlAttribute attribute;

        /// <summary>
        /// Curve and identifier are both required because CreateXMLTree reads them. The attribute
        /// feature is created on the component before the tree is written into it.
        /// </summary>
        public BentBeamAttribute(Component bentBeam, ConstructionCurve curve, BeamIdentifier identifier)
        {
            if (bentBeam == null)
                throw new ArgumentNullException(nameof(bentBeam));

            this.ConstructionCurve = curve ?? throw new ArgumentNullException(nameof(curve));
            this.Identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));

            this.attribute = XmlAttribute.CreateAttributeOnComponent(bentBeam, BentBeamAttribute.AttributeName);
            this.attribute.XmlTree = this.CreateXMLTree();
        }

        public BentBeamAttribute(Component component)
        {
            if (component == null)
                throw new ArgumentNullException(nameof(component));

            var feature = component.GetFeatureByName(BentBeamAttribute.AttributeName);
            if (feature == null)
                throw new ArgumentException("Component is not a Bent Beam: " + component.Name);

            this.attribute = feature.GetAsSpecificFeature<XmlAttribute>();

            // Failures here are not thrown. Identifier or ConstructionCurve may stay null, and
            // BentBeam reports a null curve through ConstructionCurveMissing.
            this.ReadXMLTree();
        }

        /// <summary>
        /// Rebuilds the whole tree and keeps the current Identifier. A null curve throws while the
        /// tree is rebuilt.
        /// </summary>
        public void ExchangeCurve(ConstructionCurve curve)
        {
            this.ConstructionCurve = curve;
            this.attribute.XmlTree = this.CreateXMLTree();
        }

        private XElement CreateXMLTree()
        {
            var elem = new XElement(XmlData.RootElementName);
            var data = new XElement(XmlData.DataElementName);
            data.Add(this.Identifier.ToXElement());

            var references = new XElement(XmlData.ReferencesElementName);
            // Only a curve with a Segment has a persist reference to store. Without one the
            // References element stays empty, and reading the tree back yields no curve.
            if (this.ConstructionCurve.Segment is not null)
            {
                references.Add(new XAttribute(XmlData.CurveAttributeName, this.ConstructionCurve.GetPersistReference().ToHexString()));
            }

            elem.Add(data);
            elem.Add(references);

            return elem;
        }

        private bool ReadXMLTree()
        {
            var elem = this.attribute.XmlTree;

            if (elem.Name != XmlData.RootElementName)
                return false;

            var data = elem.Element(XmlData.DataElementName);
            var references = elem.Element(XmlData.ReferencesElementName);

            // data or references are null
            if (data is null || references is null)
                return false;

            try
            {
                // A missing identifier element hands null to the XML constructor, which throws;
                // the catch below logs that and returns false.
                this.Identifier = new BeamIdentifier(data.Element(BeamIdentifier.XmlData.XElementName));
                if (references.Attribute(XmlData.CurveAttributeName) is not null)
                {
                    this.ConstructionCurve = new ConstructionCurve(
                        PersistReference.FromHexString(references.Attribute(XmlData.CurveAttributeName).Value));
                }
            }
            catch (Exception ex)
            {
                LogService.Warn(ex.Message, nameof(ReadXMLTree));
                // Something went wrong while trying to read specific elements
                return false;
            }

            // True only when both the identifier and the curve were read.
            return (this.Identifier is not null) && (this.ConstructionCurve is not null);
        }

    }
}
