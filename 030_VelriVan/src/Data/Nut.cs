/*
 * Reads a nut from its XML element: the base class takes the id and shared fields, then this class
 * adds the nut form plus outer diameter and length. With systemUnits false, lengths are stored in
 * metres. ToXml writes the form, the base fields and, only with systemUnits true, a DATA/GEO
 * block. DeepCopy fills a new Nut's own fields, then lets the base class copy the shared part.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

using VelriVan.Enums;

namespace VelriVan.Data
{
    /// <summary>
    /// Represents a bolt document of type <see cref="DocumentType.Nut"/>.
    /// </summary>
    public class Nut : BoltComponent
    {
        /// <summary>
        /// Set directly by the constructor and DeepCopy, bypassing the NutType setter's
        /// Enum.IsDefined check.
        /// </summary>
        private NutType nutType;

        #region Public Attributes

        /// <summary>
        /// Length [m]
        /// </summary>
        public double Length;

        /// <summary>
        /// Outer diameter [m]
        /// </summary>
        public double OuterDiameter;

        #endregion Public Attributes

        public NutType NutType
        {
            get
            {
                return nutType;
            }
            set
            {
                if (Enum.IsDefined(typeof(NutType), value))
                {
                    nutType = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }
            }
        }

        #region Public Constructors

        public Nut() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Nut"/> class.
        /// </summary>
        /// <param name="element">The bolt document element from xml step 1 file (document or connection).
        /// The root nodes of these xml data must be a &lt;CONNMGR&gt; element.</param>
        /// <param name="systemUnits">Whether SW (mm) or DW (m) unit system is used</param>
        /// <exception cref="ArgumentNullException"></exception>
        internal Nut(XElement element, bool systemUnits, out int id) : base(element, systemUnits, out id)
        {
            var ic = CultureInfo.InvariantCulture;

            // Geometry lives under DATA/GEO; a missing level leaves the form Unknown and both
            // sizes at 0.
            var data = element.Element("DATA");
            if (data != null)
            {
                var geometry = data.Element("GEO");
                if (geometry != null)
                {
                    var formElement = geometry.Element("OFORM");
                    if (formElement != null)
                        nutType = formElement.Value.ParseNutType();

                    double.TryParse(geometry.Element("OS")?.Value, NumberStyles.Float, ic, out OuterDiameter);
                    // Unparsable or missing OS or OM values leave the field at 0.
                    double.TryParse(geometry.Element("OM")?.Value, NumberStyles.Float, ic, out Length);
                }
            }

            var formElement2 = element.Element("TYPE");
            // TYPE is only a fallback: if OFORM gave a form, TYPE is ignored; if OFORM was missing
            // or parsed to Unknown, TYPE decides.
            if (nutType == NutType.Unknown && formElement2 != null)
                nutType = formElement2.Value.ParseNutType();

            // converting values to meters, if necessary
            if (!systemUnits)
            {
                // Converts after parsing, so OM 8 becomes a Length of 0.008.
                Length /= 1000;
                OuterDiameter /= 1000;
            }
        }

        #endregion Public Constructors

        #region Internal Methods

        /// <summary>
        /// TYPE and the base fields are always written, even when the nut form is Unknown.
        /// </summary>
        internal override XElement ToXml(int id, bool systemUnits)
        {
            var retVal = XmlUtils.NewList("NUT", true, new object[]
            {
                XmlUtils.NewElement("TYPE", nutType.ToXmlString(), true),
                ToXmlList(id, systemUnits)
            });

            // The GEO block is written only with systemUnits true, and its values are not
            // rescaled; with false, OFORM, OS and OM are left out.
            if (systemUnits)
            {
                var data = XmlUtils.NewList("GEO", true);

                if (nutType != NutType.Unknown)
                    data.Add(XmlUtils.NewElement("OFORM", nutType.ToXmlString(), true));

                // Zero counts as unset and is skipped, like OM below.
                if (OuterDiameter != 0)
                    data.Add(XmlUtils.NewElement("OS", OuterDiameter));

                if (Length != 0)
                    data.Add(XmlUtils.NewElement("OM", Length));

                // DATA is added only if GEO has at least one child.
                if (data.HasElements)
                    retVal.Add(XmlUtils.NewList("DATA", true, new object[] { data }));
            }

            return !retVal.HasElements ? null : retVal;
        }

        #endregion Internal Methods

        #region Public Methods

        /// <summary>
        /// Nut fields are set here; base.DeepCopy then fills the fields of the base class on the
        /// same instance.
        /// </summary>
        public override BoltComponent DeepCopy()
        {
            var baseType = new Nut()
            {
                nutType = nutType,
                Length = Length,
                OuterDiameter = OuterDiameter
            };
            base.DeepCopy(baseType);
            return baseType;
        }

        #endregion Public Methods
    }
}
