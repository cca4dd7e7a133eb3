using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

using VelriVan.Enums;

namespace VelriVan.Data
{
    public class Screw : BoltComponent
    {
        #region Private Backing Fields

        private HeadType headType;
        private ScrewEnd screwEnd;

        #endregion Private Backing Fields

        #region Public Attributes

        /// <summary>
        /// Length [m]
        /// </summary>
        public double Length;

        /// <summary>
        /// List contains possible thread and shank length variations.
        /// </summary>
        public List<ScrewLength> Lengths;

        /// <summary>
        /// The angle of the head to the shank of the bolt [rad]
        /// </summary>
        public double HeadAngle;

        /// <summary>
        /// Height of the bolt head to the shoulder [m]
        /// </summary>
        public double HeadHeight;

        /// <summary>
        /// The bolt head's diameter [m]
        /// </summary>
        public double HeadDiameter;

        /// <summary>
        /// The thickness of the flange [m]
        /// </summary>
        public double HeadFlangeThickness;

        /// <summary>
        /// The head's outer diameter [m]
        /// </summary>
        public double OuterHeadDiameter;

        #endregion Public Attributes

        #region Public Properties

        public HeadType HeadType
        {
            get
            {
                return headType;
            }
            set
            {
                if (Enum.IsDefined(typeof(HeadType), value))
                {
                    headType = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }
            }
        }

        public ScrewEnd ScrewEnd
        {
            get
            {
                return screwEnd;
            }
            set
            {
                if (Enum.IsDefined(typeof(ScrewEnd), value))
                {
                    screwEnd = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }
            }
        }

        #endregion Public Properties

        #region Public Constructors

        public Screw() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Screw"/> class.
        /// </summary>
        /// <param name="element">The bolt document element from xml step 1 file (document or connection).
        /// The root nodes of these xml data must be a &lt;CONNMGR&gt; element.</param>
        /// <param name="systemUnits">Whether SW (mm) or DW (m) unit system is used</param>
        /// <exception cref="ArgumentNullException"></exception>
        internal Screw(XElement element, bool systemUnits, out int id) : base(element, systemUnits, out id)
        {
            var ic = CultureInfo.InvariantCulture;
            double.TryParse(element.Element("LENGTH")?.Value, NumberStyles.Float, ic, out Length);

            var endForm = element.Element("ENDFORM");
            if (endForm != null)
                screwEnd = endForm.Value.ParseScrewEnd();

            Lengths = new List<ScrewLength>();

            var data = element.Element("DATA");
            if (data != null)
            {
                // Each VAL under DATA/LENGTH becomes one entry, in document order. Lengths is
                // always non-null after this constructor.
                var lengths = data.Element("LENGTH");
                if (lengths != null)
                {
                    foreach (var item in lengths.Elements("VAL"))
                    {
                        Lengths.Add(new ScrewLength(item, systemUnits));
                    }
                }

                var head = data.Element("HEAD");
                if (head != null)
                {
                    double.TryParse(head.Element("OW")?.Value, NumberStyles.Float, ic, out HeadAngle);
                    double.TryParse(head.Element("OK")?.Value, NumberStyles.Float, ic, out HeadHeight);
                    double.TryParse(head.Element("OC")?.Value, NumberStyles.Float, ic, out HeadFlangeThickness);
                    double.TryParse(head.Element("OD2")?.Value, NumberStyles.Float, ic, out OuterHeadDiameter);

                    var formElement2 = head.Element("OFORM");
                    if (formElement2 != null)
                        headType = formElement2.Value.ParseHeadType();

                    // The head diameter tag depends on head type: OS for hexagon heads and ODK for
                    // countersunk. Other head types leave it at 0. Because of this, OFORM must be
                    // parsed before the diameter.
                    if (headType == HeadType.Hexagon || headType == HeadType.HexFlange)
                    {
                        // hexagonal element to be precise
                        double.TryParse(head.Element("OS")?.Value, NumberStyles.Float, ic, out HeadDiameter);
                    }
                    else if (headType == HeadType.Countersunk)
                    {
                        double.TryParse(head.Element("ODK")?.Value, NumberStyles.Float, ic, out HeadDiameter);
                    }
                }
            }

            // TYPE is used only when the HEAD element gave no known head type.
            var typeElement = element.Element("TYPE");
            if (headType == HeadType.Unknown && typeElement != null)
                headType = typeElement.Value.ParseHeadType();

            // converting values to meters/radiants, if necessary
            if (!systemUnits)
            {
                Length /= 1000;
                // The head angle is converted from degrees to radians, not divided by 1000. For
                // example, 90 becomes about 1.5708.
                HeadAngle *= Math.PI / 180;
                HeadHeight /= 1000;
                HeadDiameter /= 1000;
                HeadFlangeThickness /= 1000;
                OuterHeadDiameter /= 1000;
            }
        }

        #endregion Public Constructors

        #region Internal Methods

        internal override XElement ToXml(int id, bool systemUnits)
        {
            var retVal = XmlUtils.NewList("SCREW", true, new object[]
            {
                XmlUtils.NewElement("TYPE", headType.ToXmlString(), true),
                ToXmlList(id, systemUnits)
            });

            // ENDFORM is left out when the end is Unknown, so reading this XML back leaves it at
            // its default again.
            if (screwEnd != ScrewEnd.Unknown)
                retVal.Add(XmlUtils.NewElement("ENDFORM", screwEnd.ToXmlString(), true));

            // LENGTH is written outside DATA, so it is exported in both unit modes. The head
            // values are not.
            if (Length != 0)
            {
                // meters to millimeters
                var adjustedLength = systemUnits ? Length : Length * 1000;
                retVal.Add(XmlUtils.NewElement("LENGTH", adjustedLength));
            }

            // HEAD values are only written in system units. They are stored in radians and metres
            // otherwise and would need converting first.
            if (systemUnits)
            {
                var data = XmlUtils.NewList("HEAD", true);

                if (headType != HeadType.Unknown)
                    data.Add(XmlUtils.NewElement("OFORM", headType.ToXmlString(), true));

                if (HeadAngle != 0)
                    data.Add(XmlUtils.NewElement("OW", HeadAngle));

                if (HeadHeight != 0)
                    data.Add(XmlUtils.NewElement("OK", HeadHeight));

                // The tag mirrors the one the constructor reads for the head type, so a diameter
                // read as OS goes back as OS. Non-hexagon types write ODK.
                if (HeadDiameter != 0)
                {
                    // this value has two different names depending on xml format!
                    string name = headType == HeadType.Hexagon || headType == HeadType.HexFlange ? "OS" : "ODK";
                    data.Add(XmlUtils.NewElement(name, HeadDiameter));
                }

                if (HeadFlangeThickness != 0)
                    data.Add(XmlUtils.NewElement("OC", HeadFlangeThickness));

                if (OuterHeadDiameter != 0)
                    data.Add(XmlUtils.NewElement("OD2", OuterHeadDiameter));

                if (data.HasElements)
                    retVal.Add(XmlUtils.NewList("DATA", true, new object[] { data }));
            }

            return !retVal.HasElements ? null : retVal;
        }

        #endregion Internal Methods

        public override BoltComponent DeepCopy()
        {
            var baseType = new Screw
            {
                headType = headType,
                screwEnd = screwEnd,
                Length = Length,
                Lengths = this.Lengths?.Select(e => e.DeepCopy()).ToList(),
                HeadAngle = HeadAngle,
                HeadHeight = HeadHeight,
                HeadDiameter = HeadDiameter,
                HeadFlangeThickness = HeadFlangeThickness,
                OuterHeadDiameter = OuterHeadDiameter
            };
            // The base class fields are copied after the screw fields are set.
            base.DeepCopy(baseType);
            return baseType;
        }
    }

    /// <summary>
    /// Represents a length or thread length of a bolt document.
    /// </summary>
    public class ScrewLength
    {
        #region Public Attributes

        /// <summary>
        /// Length [m]
        /// </summary>
        public double Length;

        /// <summary>
        /// Thread length [m]
        /// </summary>
        public double ThreadLength;

        /// <summary>
        /// Shank length [m]
        /// </summary>
        public double ShankLength;

        #endregion Public Attributes

        #region Constructors

        /// <summary>
        /// Private, so outside code gets instances only from XML or from DeepCopy.
        /// </summary>
        private ScrewLength() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScrewLength"/> class.
        /// </summary>
        /// <param name="element">the &lt;VAL&gt; element.</param>
        /// <param name="systemUnits">Whether SW (mm) or DW (m) unit system is used</param>
        internal ScrewLength(XElement element, bool systemUnits)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            // default to 0 [m] in case of errors
            var ic = CultureInfo.InvariantCulture;
            double.TryParse(element.Element("L")?.Value, NumberStyles.Float, ic, out Length);
            double.TryParse(element.Element("LT")?.Value, NumberStyles.Float, ic, out ThreadLength);
            double.TryParse(element.Element("LG")?.Value, NumberStyles.Float, ic, out ShankLength);

            // Each value missing from the XML stays 0 regardless of the unit system. Otherwise 120
            // mm becomes 0.12 when systemUnits is false.
            if (!systemUnits)
            {
                // millimeters to meters
                Length /= 1000;
                ThreadLength /= 1000;
                ShankLength /= 1000;
            }
        }

        #endregion Constructors

        public ScrewLength DeepCopy()
        {
            return new ScrewLength
            {
                Length = Length,
                ThreadLength = ThreadLength,
                ShankLength = ShankLength
            };
        }
    }
}
