using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Zenledex.Core.Common.Steel;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Part.Geometry;
using Zenledex.Part.NewBeam;

using XmlAttribute = Zenledex.Core.Wrapper.XmlAttribute;

namespace Zenledex.Part.NewBeam {
    /// <summary>
    /// Entry point into KlBeam, used to read and write KlBeam XmlAttributes.
    /// </summary>
    public class BeamAttribute {
        public const string BeamRegionKey = "Region";
        public const string BeamTypeKey = "Type";
        public const string BeamSeriesKey = "Series";
        public const string BeamSizeKey = "Size";
        public const string XCoordKey = "RightDirection";
        public const string YCoordKey = "TopDirection";
        public const string ZCoordKey = "FrontDirection";
        public const string ConstructionLineKey = "SystemAxisRef";

        /// <summary>
        /// AttributeName, the XML key names and the data keys form the stored format; changing any
        /// of them makes attributes already saved on components unreadable.
        /// </summary>
        public const string AttributeName = "KlBeam";
        public const string XmlDataKey = "data";
        public const string XmlVersionKey = "version";
        public const string XmlBeamKey = "profile";
        /// <summary>
        /// Written into every attribute; the reading constructor never checks it.
        /// </summary>
        public const string AttributeVersion = "0.3";

        private string lineData;
        private CoordinateSystem assemblyCoords;
        private BeamId beamId;

        /// <summary>
        /// The <see cref="Core.Common.Steel.BeamId"/> specifying the beams profile.
        /// </summary>
        public BeamId BeamId {
            get { return this.beamId; }
            // Null is rejected here and in the constructors, so WriteAttribute can read beamId
            // without a null check.
            set { this.beamId = value ?? throw new ArgumentNullException(nameof(value)); }
        }
        /// <summary>
        /// The final coordinate system the beam will be placed in.
        /// </summary>
        public CoordinateSystem AssemblyCoords {
            get { return this.assemblyCoords; }
            set {
                // For unit axes the triple product X×Y·Z is 1 for a right-handed system and -1 for
                // a left-handed one, so swapping two axes gives -1 and is rejected.
                if(Math.Abs(value.XAxis.Cross(value.YAxis).Dot(value.ZAxis) - 1) > 1e-6) {
                    throw new ArgumentException("The coordinate system is not right-handed.");
                }
                this.assemblyCoords = value;
            }
        }
        /// <summary>
        /// Optional <see cref="NewBeam.BeamOffset"/> that influences the beam and its graphic representation.
        /// </summary>
        public BeamOffset BeamOffset { get; set; }
        /// <summary>
        /// Optional <see cref="NewBeam.ConstructionOffset"/> that influences the beams construction line.
        /// </summary>
        public ConstructionOffset ConstructionOffset { get; set; }


        /// <summary>
        /// Creates a new instance of the <see cref="BeamAttribute"/> class.
        /// </summary>
        /// <param name="beamId">The <see cref="BeamId"/>.</param>
        /// <param name="assemblyCoords">The <see cref="AssemblyCoords"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="beamId"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="assemblyCoords"/> is not a <see cref="CoordinateSystem.IsRightHanded"/> system.</exception>
        public BeamAttribute(BeamId beamId, CoordinateSystem assemblyCoords) {
            this.beamId = beamId ?? throw new ArgumentNullException(nameof(beamId));
            // Same right-handed check as the AssemblyCoords setter, repeated because the
            // constructor writes the field directly.
            if(Math.Abs(assemblyCoords.XAxis.Cross(assemblyCoords.YAxis).Dot(assemblyCoords.ZAxis) - 1) > 1e-6) {
                throw new ArgumentException("The coordinate system is not right-handed.");
            }
            this.assemblyCoords = assemblyCoords;
        }
        /// <summary>
        /// Reads a KlBeam attribute from a <paramref name="component"/>.
        /// </summary>
        /// <param name="component">The component to read from.</param>
        /// <exception cref="ArgumentException">The <paramref name="component"/> contains no KlBeam attribute.</exception>
        public BeamAttribute(Component component) {
            if(component == null) {
                throw new ArgumentNullException(nameof(component));
            }
            var xmlAttr = component.GetFeatureByName(AttributeName)?.GetAsSpecificFeature<XmlAttribute>();
            if(xmlAttr == null) {
                throw new ArgumentException("The component has no beam attribute.");
            }

            // Every attribute of the "data" element becomes one dictionary entry, so beam, offset
            // and line values share a single flat key space.
            Dictionary<string, string> data = xmlAttr.XmlTree.Element(XmlDataKey).Attributes().ToDictionary(a => a.Name.ToString(), a => a.Value);

            // The profile keys are required; a missing one throws KeyNotFoundException instead of
            // the documented ArgumentException.
            this.beamId = new BeamId(data[BeamRegionKey], data[BeamTypeKey], data[BeamSeriesKey], data[BeamSizeKey]);
            // The stored axes are used without the right-handed check, and the origin is always
            // Point.Zero because no origin is stored.
            this.assemblyCoords = new CoordinateSystem(Vector.Parse(data[XCoordKey]), Vector.Parse(data[YCoordKey]), Vector.Parse(data[ZCoordKey]), Point.Zero);
            this.BeamOffset = NewBeam.BeamOffset.Parse(data);
            this.ConstructionOffset = NewBeam.ConstructionOffset.Parse(data);
            // The line key is optional; if it is absent, lineData stays null, which the line
            // getters report as "no line".
            data.TryGetValue(ConstructionLineKey, out this.lineData);
        }

        /// <summary>
        /// Store the <paramref name="line"/> for later use. Serializes it using the static <see cref="LineFunctions"/> class.
        /// </summary>
        /// <param name="line"></param>
        public void SetConstructionLine(IConstructionLine line) {
            // Passing null clears the stored line, and WriteAttribute then omits the key.
            this.lineData = line?.GetDataString();
        }
        /// <summary>
        /// Parse the stored <see cref="IConstructionLine"/>.
        /// </summary>
        /// <returns>The construction line or <see langword="null"/>, if no was set.</returns>
        /// <exception cref="ArgumentException">The string stored in the attribute is malformed.</exception>
        /// <remarks>Deserializes the line using the static <see cref="LineFunctions"/> class.</remarks>
        public IConstructionLine GetConstructionLine() {
            if(this.lineData == null) {
                return null;
            }
            return LineFunctions.LoadLine(this.lineData);
        }

        /// <summary>
        /// Try to parse the stored <see cref="IConstructionLine"/>.
        /// </summary>
        /// <param name="result">The <see cref="IConstructionLine"/> that was parsed. <c>null</c> if no line was stored or there were any parsing errors.</param>
        /// <returns>Whether the parsing completed successfully.</returns>
        public bool TryGetConstructionLine(out IConstructionLine result) {
            if(this.lineData == null) {
                result = null;
                // No stored line counts as success with a null result, so callers must check
                // result as well as the return value.
                return true;
            }
            try {
                result = LineFunctions.LoadLine(this.lineData);
                return true;
            } catch(ArgumentException) {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Writes this <see cref="BeamAttribute"/> onto the <paramref name="component"/>, overwriting an existing attribute if present.
        /// </summary>
        /// <param name="component">The <see cref="Component"/> to write to.</param>
        public void WriteAttribute(Component component) {
            if(component == null) {
                throw new ArgumentNullException(nameof(component));
            }

            // Missing offsets are written as default instances so that the reader always finds
            // every offset key it requires.
            BeamOffset beamOffset = this.BeamOffset ?? new BeamOffset();
            ConstructionOffset constructionOffset = this.ConstructionOffset ?? new ConstructionOffset();
            // ToDictionary throws on a duplicate key, so a key shared by both offset classes fails
            // here instead of being overwritten silently.
            var data = beamOffset.ToAttributeData().Concat(constructionOffset.ToAttributeData()).ToDictionary(e => e.Key, e => e.Value); //Just in case new attribute data is added
            data[BeamRegionKey] = this.beamId.Region;
            data[BeamTypeKey] = this.beamId.Type.ToString();
            data[BeamSeriesKey] = this.beamId.Series;
            data[BeamSizeKey] = this.beamId.Size;
            data[XCoordKey] = this.assemblyCoords.XAxis.ToString();
            data[YCoordKey] = this.assemblyCoords.YAxis.ToString();
            data[ZCoordKey] = this.assemblyCoords.ZAxis.ToString();
            if(this.lineData != null) {
                data[ConstructionLineKey] = this.lineData;
            }

            // All entries end up as XML attributes on one "data" element, the shape the reading
            // constructor expects.
            var data_xml = data.Select(e => new XAttribute(e.Key, e.Value)).Aggregate(new XElement(XmlDataKey), (acc, next) => {
                acc.Add(next);
                return acc;
            });
            XElement root = new XElement(XmlBeamKey,
                new XElement(XmlVersionKey, AttributeVersion),
                data_xml);
            // An existing attribute is reused, and its whole tree is replaced, so keys from an
            // earlier write are not carried over.
            var xmlAttr = component.GetFeatureByName(AttributeName)?.GetAsSpecificFeature<XmlAttribute>();
            if(xmlAttr == null) {
                xmlAttr = XmlAttribute.CreateAttributeOnComponent(component, AttributeName);
            }
            xmlAttr.XmlTree = root;
        }
    }
}
