using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;

using XmlException = System.Xml.XmlException;

namespace DStVAssistant.NumericalControl {

    /// <summary>
    /// Represents the initial state of a beam for the numerical control import machine.
    /// </summary>
    public class NCAttribute {

        /// <summary>
        /// The xml attribute prefix for NcAttribute
        /// </summary>
        public const string Name = "KlNc";

        /// <summary>
        /// The wrapped attribute on the body. It is never null after construction, because both
        /// constructors either find one or fail.
        /// </summary>
        private readonly XmlAttribute attribute;

        /// <summary>
        /// Gets the Body to which this attribute is referencing.
        /// </summary>
        public Body ReferencedBody => attribute.GetBody();

        /// <summary>
        /// The user provided dimensions
        /// </summary>
        public UserProvidedDimensions UserDimensions;

        /// <summary>
        /// Beam type for numerical control export
        /// </summary>
        public NcBeamType BeamType;

        /// <summary>
        /// Start coordinates for numerical control export
        /// </summary>
        public CoordinateSystem Coordinates;

        /// <summary>
        /// Creates a new xml attribute under the given component.
        /// </summary>
        /// <param name="component">The component to create the attribute under.</param>
        /// <param name="body">The associated body of the attribute.</param>
        /// <param name="coordinateSystem">Coordinate system for dstv position information.</param>
        /// <param name="dimensions">User provided dimensions</param>
        /// <param name="beamType">Logical beam type for NcExport</param>
        public NCAttribute(Component component, Body body, CoordinateSystem coordinateSystem, UserProvidedDimensions dimensions, NcBeamType beamType) {

            // Get the nc attribute associated with the given body if it exists, else create one.
            attribute = body.GetAssociatedAttributes().FirstOrDefault(attr => attr.Name.StartsWith(Name));
            // A body keeps at most one attribute from this class, so an existing one is reused and
            // overwritten. A new one only gets a unique name, such as "KlNc-" followed by a GUID,
            // because lookups match on the "KlNc" prefix alone.
            if(attribute == null) {
                attribute = XmlAttribute.CreateAttributeOnBody(component ,body, Name + "-" + Guid.NewGuid().ToString());
            }

            // Set the feature data
            Coordinates = coordinateSystem;
            // The fields must be set before CreateTree runs, since the tree is built from them.
            BeamType = beamType;
            UserDimensions = dimensions;

            // Set the attribute data
            attribute.XmlTree = CreateTree();

        }

        /// <summary>
        /// Constructs a NcAttribute wrapper object.
        /// </summary>
        /// <param name="body">The Body associated with a xml attribute.</param>
        /// <exception cref="ArgumentException">Thrown if no NcAttribute is associated with the given body.</exception>
        public NCAttribute(Component component, Body body) {

            // Try to find an associated attribute of this type
            attribute = body.GetAssociatedAttributes().FirstOrDefault(attr => attr.Name.StartsWith(Name))
                ?? throw new ArgumentException("No NcAttribute associated with the given body", nameof(body));

            // Read all information from the attribute
            ReadXmlAttribute(attribute);

        }

        /// <summary>
        /// Reads back the tree written by CreateTree. Each missing element raises an exception
        /// rather than leaving a field unset.
        /// </summary>
        private void ReadXmlAttribute(XmlAttribute attribute) {

            var tree = attribute.XmlTree;

            // The correct format is provided by this type
            if(tree.Name != "NcData")
                throw new ArgumentException("Incompatible attribute type: " + tree.Name);

            // Get the coordinate system
            var coordinates = tree.Element("Coordinates");
            // The root name was checked above, but the child elements still have to be checked one
            // by one.
            if(coordinates == null)
                throw new XmlException("Missing element: Coordinates");

            // Get the beam type
            var beamTypeElement = tree.Element("BeamType")
                ?? throw new XmlException("Missing element: BeamType");

            var userDimensions = tree.Element("Dimensions") 
                ?? throw new XmlException("Missiung element: Dimensions");

            // The four axis and origin elements must be present, because their Value is read
            // without a null check.
            var x = Vector.Parse(coordinates.Element("XAxis").Value);
            var y = Vector.Parse(coordinates.Element("YAxis").Value);
            var z = Vector.Parse(coordinates.Element("ZAxis").Value);
            var o = Point.Parse(coordinates.Element("Origin").Value);

            // Update all information
            Coordinates = new CoordinateSystem(x, y, z, o);
            // The text must match an NcBeamType member name exactly, as written by
            // BeamType.ToString() in CreateTree.
            BeamType = (NcBeamType)Enum.Parse(typeof(NcBeamType), beamTypeElement.Value);
            // TryParse writes straight into the public field, so on failure the field is left null
            // before the exception is thrown.
            if (!UserProvidedDimensions.TryParse(userDimensions.Value, out UserDimensions))
                throw new XmlException("Could not parse dimension element");

        }

        /// <summary>
        /// Checks if the given body is associated with a NcAttribute.
        /// </summary>
        /// <param name="body">The body to check.</param>
        /// <returns>True if the body is associated with a NcAttribute.</returns>
        public static bool HasNCAttribute(Body body)
            => body.GetAssociatedAttributes().FirstOrDefault(attr => attr.Name.StartsWith(Name)) != null;

        /// <summary>
        /// Deletes the this NcAttribute from the element.
        /// </summary>
        public bool Delete() {
            // This removes the stored XML from the body. HasNCAttribute then returns false for
            // that body unless another "KlNc" attribute remains.
            return attribute.Delete();
        }

        /// <summary>
        /// This layout is the contract with ReadXmlAttribute: the root is "NcData", followed by
        /// Coordinates with four children, then BeamType and Dimensions. The "version" element is
        /// written but not read back.
        /// </summary>
        private XElement CreateTree() {
            return new XElement(
                "NcData",
                new XElement("version", "1.0"),
                new XElement("Coordinates",
                    new XElement("XAxis", Coordinates.XAxis.ToString()),
                    new XElement("YAxis", Coordinates.YAxis.ToString()),
                    new XElement("ZAxis", Coordinates.ZAxis.ToString()),
                    new XElement("Origin", Coordinates.Origin.ToString())
                ),
                new XElement("BeamType", BeamType.ToString()),
                new XElement("Dimensions", UserDimensions.ToString())
            );
        }

        /// <summary>
        /// Represents user provided dimensions which might not get evaluated ad hoc.
        /// </summary>
        public class UserProvidedDimensions {
            /// <summary>
            /// This is written unvalidated into a comma-separated string by ToString. A comma
            /// inside it would change the part count that TryParse depends on.
            /// </summary>
            private string profileSize;
            private double length;
            private double height;
            private double width;
            private double flangeThickness;
            private double webThickness;
            private double radius;
            private (double, double) startMiterAngles;
            private (double, double) endMiterAngles;
            private double weightPerMeter;

            /// <summary>
            /// User provided profile size eg. of a SKF type
            /// </summary>
            public string ProfileSize {
                get { return profileSize; }
                set { profileSize = value; }
            }
            /// <summary>
            /// Length, [mm]
            /// </summary>
            public double Length {
                get { return length; }
                // Negative lengths are clamped to 0 here and in the setters below. For example, -5
                // is stored as 0. This applies to both constructors and to TryParse, because they
                // all go through the setters.
                set { length = Math.Max(0, value); }
            }
            /// <summary>
            /// Height, [mm]
            /// </summary>
            public double Height {
                get { return height; }
                set { height = Math.Max(0, value); }
            }
            /// <summary>
            /// Width, [mm]
            /// </summary>
            public double Width {
                get { return width; }
                set { width = Math.Max(0, value); }
            }
            /// <summary>
            /// Flange Thickness, [mm]
            /// </summary>
            public double FlangeThickness {
                get { return flangeThickness; }
                set { flangeThickness = Math.Max(0, value); }
            }
            /// <summary>
            /// Web Thickness, [mm]
            /// </summary>
            public double WebThickness {
                get { return webThickness; }
                set { webThickness = Math.Max(0, value); }
            }
            /// <summary>
            /// Web radius, [mm]
            /// </summary>
            public double Radius {
                get { return radius; }
                set { radius = Math.Max(0, value); }
            }
            /// <summary>
            /// Start Miter angles
            /// </summary>
            public (double, double) StartMiterAngles {
                // The miter angles are not clamped, so negative values are kept as entered.
                get { return startMiterAngles; }
                set { startMiterAngles = value; }
            }
            /// <summary>
            /// End Miter angles
            /// </summary>
            public (double, double) EndMiterAngles {
                get { return endMiterAngles; }
                set { endMiterAngles = value; }
            }
            /// <summary>
            /// Weight per meter [kg/m]
            /// </summary>
            public double WeightPerMeter {
                get { return weightPerMeter; }
                // The weight is not clamped either, unlike the dimensions.
                set { weightPerMeter = value; }
            }

            /// <summary>
            /// Constructs a UserProvidedDimensions object.
            /// </summary>
            public UserProvidedDimensions() {

                // The profile size starts empty rather than null, so ToString writes an empty
                // first field.
                ProfileSize = "";
                Length = 0;
                Height = 0;
                Width = 0;
                FlangeThickness = 0;
                WebThickness = 0;
                Radius = 0;
                StartMiterAngles = (0, 0);
                EndMiterAngles = (0, 0);
                WeightPerMeter = 0;

            }

            /// <summary>
            /// Constructs a UserProvidedDimensions object.
            /// </summary>
            public UserProvidedDimensions(string profileSize, double length, 
                double height, double width, double flangeThickness, double webThickness, 
                double radius, (double, double) startMiterAngles, (double, double) endMiterAngles, double weightPerMeter) {

                ProfileSize = profileSize;
                Length = length;
                Height = height;
                Width = width;
                FlangeThickness = flangeThickness;
                WebThickness = webThickness;
                Radius = radius;
                StartMiterAngles = startMiterAngles;
                EndMiterAngles = endMiterAngles;
                WeightPerMeter = weightPerMeter;

            }

            /// <inheritdoc/>
            public override string ToString() {

                // Numbers are written in the invariant culture, so "6.5" always uses a dot. A
                // comma decimal separator would split a value into two parts. The output always
                // has 12 parts: the profile size plus 11 numbers. For example:
                // "HEA200,6000,190,200,10,6.5,18,0,0,0,0,42.3".
                var asString = new StringBuilder();
                asString.Append(profileSize);
                asString.Append(',');
                asString.Append(Length.ToString(System.Globalization.CultureInfo.InvariantCulture));
                asString.Append(',');
                asString.Append(Height.ToString(System.Globalization.CultureInfo.InvariantCulture));
                asString.Append(',');
                asString.Append(Width.ToString(System.Globalization.CultureInfo.InvariantCulture));
                asString.Append(',');
                asString.Append(FlangeThickness.ToString(System.Globalization.CultureInfo.InvariantCulture));
                asString.Append(',');
                asString.Append(WebThickness.ToString(System.Globalization.CultureInfo.InvariantCulture));
                asString.Append(',');
                asString.Append(Radius.ToString(System.Globalization.CultureInfo.InvariantCulture));
                asString.Append(',');

                // Each angle pair is flattened into two fields in the order Item1, Item2. TryParse
                // rebuilds the tuples in the same order.
                var S = StartMiterAngles;
                asString.Append(S.Item1.ToString(System.Globalization.CultureInfo.InvariantCulture));
                asString.Append(',');
                asString.Append(S.Item2.ToString(System.Globalization.CultureInfo.InvariantCulture)); 
                asString.Append(',');

                var E = EndMiterAngles;
                asString.Append(E.Item1.ToString(System.Globalization.CultureInfo.InvariantCulture));
                asString.Append(',');
                asString.Append(E.Item2.ToString(System.Globalization.CultureInfo.InvariantCulture));
                asString.Append(',');

                asString.Append(WeightPerMeter.ToString(System.Globalization.CultureInfo.InvariantCulture));

                return asString.ToString();

            }

            /// <summary>
            /// Parses a UserProvidedDimensions object from a string representation.
            /// </summary>
            public static bool TryParse(string value, out UserProvidedDimensions result) {

                // The result stays null whenever false is returned.
                result = null;

                // Split the parts
                var parts = value.Split(',');

                // Format was incorrect
                if (parts.Length != 10 && parts.Length != 11 && parts.Length != 12)
                    return false;

                // Three layouts are accepted. With 10 parts there is no profile size and 10
                // numbers. With 11 parts there is a profile size and 10 numbers. With 12 parts
                // there is a profile size and 11 numbers, which is the layout ToString writes.
                bool successful = true;
                double[] parsedValues = new double[11];
                // When a profile size is present, it is part 0, so reading starts at part 1. For
                // the 12-part example above, parts 1 to 11 fill parsedValues[0] to [10].
                var offset = parts.Length == 10 ? 0 : 1;
                var length = parts.Length == 12 ? 11 : 10;

                for (int i = 0; i < length; i++) {
                    // AllowThousands together with the invariant culture means that a comma-free
                    // value such as "6000" parses as expected. Any failure is remembered, but the
                    // loop still runs to the end.
                    successful &= double.TryParse(parts[offset],
                        System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands,
                        System.Globalization.CultureInfo.InvariantCulture, out parsedValues[i]);
                    offset++;
                }

                // Values could not be parsed
                if (!successful)
                    return false;

                // Create output result
                result = new UserProvidedDimensions() {
                    ProfileSize = parts.Length == 10 ? "" : parts[0],
                    Length = parsedValues[0],
                    Height = parsedValues[1],
                    Width = parsedValues[2],
                    FlangeThickness = parsedValues[3],
                    WebThickness = parsedValues[4],
                    Radius = parsedValues[5],
                    StartMiterAngles = (parsedValues[6], parsedValues[7]),
                    EndMiterAngles = (parsedValues[8], parsedValues[9]),
                    WeightPerMeter = parsedValues.Length == 11 ? parsedValues[10] : 0
                };

                return true;
            }
        }
    }
}
