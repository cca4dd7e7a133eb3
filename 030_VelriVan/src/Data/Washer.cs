using System;
using System.Globalization;
using System.Xml.Linq;
using VelriVan.Enums;

namespace VelriVan.Data
{
    /// <summary>
    ///     Represents a washer component used for connections.
    ///     This component type is indeed derived from <see cref="BoltComponent" />, but it does not
    ///     carry all of the affiliated information. In certain aspects it can be seen as a more
    ///     specialized version of it, but it still does not have e.g. a certain shaft length.
    /// </summary>
    public class Washer : BoltComponent
    {
        /// <summary>
        /// Backing field; the constructor and DeepCopy assign it directly and skip the enum check
        /// in the setter.
        /// </summary>
        private WasherType washerType;

        /// <summary>
        ///     The thickness of the washer.
        /// </summary>
        public double Thickness;

        /// <summary>
        ///     The diameter of the bore the washer is fitted around.
        /// </summary>
        public double InnerDiameter;

        /// <summary>
        ///     The outer diameter of the washer.
        /// </summary>
        public double OuterDiameter;

        /// <summary>
        ///     The geometric class / form associated with this washer.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">The given value was not defined by the enum.</exception>
        public WasherType WasherType
        {
            get => washerType;
            set =>
                // ReSharper disable once ArrangeAccessorOwnerBody
                washerType = Enum.IsDefined(typeof(WasherType), value)
                    ? value
                    : throw new ArgumentOutOfRangeException(nameof(value));
        }

        /// <summary>
        ///     Creates a default instance.
        /// </summary>
        public Washer()
        {
        }

        /// <summary>
        /// Base fields and the id are read first; the washer data then comes from THICKNESS and
        /// DATA/GEO.
        /// </summary>
        internal Washer(XElement element, bool systemUnits, out int id)
            : base(element, systemUnits, out id)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            double.TryParse(element.Element("THICKNESS")?.Value, NumberStyles.Float, c, out Thickness);
            XElement data = element.Element("DATA");
            if (data != null)
            {
                XElement geo = data.Element("GEO");
                if (geo != null)
                {
                    XElement type = geo.Element("OFORM");
                    if (type != null)
                    {
                        this.washerType = EnumUtils.ParseWasherType(type.Value);
                    }

                    // Missing or unparsable diameters stay 0.
                    double.TryParse(geo.Element("OD1")?.Value, NumberStyles.Float, c, out InnerDiameter);
                    double.TryParse(geo.Element("OD2")?.Value, NumberStyles.Float, c, out OuterDiameter);
                }
            }

            // TYPE serves only as a fallback when GEO/OFORM gave no form.
            XElement a = element.Element("TYPE");
            if (this.washerType == WasherType.Undefined && a != null)
            {
                this.washerType = EnumUtils.ParseWasherType(a.Value);
            }

            // Millimetres to metres, e.g. a thickness of 2 becomes 0.002; the base constructor
            // receives the same flag.
            if (!systemUnits)
            {
                Thickness /= 1000.0;
                InnerDiameter /= 1000.0;
                OuterDiameter /= 1000.0;
            }
        }

        internal override XElement ToXml(int id, bool systemUnits)
        {
            // TYPE and the base list are always added, so the HasElements check below sees at
            // least TYPE.
            XElement i = XmlUtils.NewList("WASHER", true, XmlUtils.NewElement("TYPE", EnumUtils.ToXmlString(washerType), true), ToXmlList(id, systemUnits));

            if (Thickness != 0)
            {
                double th = systemUnits ? Thickness : Thickness * 1000;
                i.Add(XmlUtils.NewElement("THICKNESS", th));
            }

            // The GEO block is written only in system units, and its diameters are not scaled,
            // unlike THICKNESS.
            if (systemUnits)
            {
                XElement a = XmlUtils.NewList("GEO", true);
                if (washerType != WasherType.Undefined)
                {
                    a.Add(XmlUtils.NewElement("OFORM", EnumUtils.ToXmlString(washerType), true));
                }

                if (InnerDiameter != 0)
                {
                    a.Add(XmlUtils.NewElement("OD1", InnerDiameter));
                }

                if (OuterDiameter != 0)
                {
                    a.Add(XmlUtils.NewElement("OD2", OuterDiameter));
                }

                // DATA is added only when it has content.
                if (a.HasElements)
                {
                    i.Add(XmlUtils.NewList("DATA", true, a));
                }
            }

            return i.HasElements ? i : null;
        }

        /// <summary>
        ///     Creates a copy of the instance without shared references.
        /// </summary>
        /// <returns>The deep copy.</returns>
        public override BoltComponent DeepCopy()
        {
            // ReSharper disable once UseObjectOrCollectionInitializer
            Washer w = new Washer();
            w.washerType = this.washerType;
            w.Thickness = Thickness;
            w.InnerDiameter = InnerDiameter;
            w.OuterDiameter = OuterDiameter;
            // Copies the base-class part into the new washer.
            this.DeepCopy(w);
            return w;
        }
    }
}
