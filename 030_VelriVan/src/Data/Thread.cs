using System;
using System.Globalization;
using System.Xml.Linq;

namespace VelriVan.Data
{
    /// <summary>
    ///     Contains information on measurements and geometry
    ///     of a certain standard for screw threads.
    /// </summary>
    public class Thread
    {
        /// <summary>
        ///     A unique textual descriptor.
        /// </summary>
        public string Name;

        /// <summary>
        ///     The actual diameter of the thread.
        /// </summary>
        public double Diameter;

        /// <summary>
        ///     The pitch, advance per 360 degree rotation.
        /// </summary>
        public double Pitch;

        /// <summary>
        ///     The diameter of the bore a thread fits into.
        /// </summary>
        public double SideDiameter;

        /// <summary>
        ///     The diameter to which the screw thread is reduced if applicable.
        /// </summary>
        public double ScrewDiameter;

        /// <summary>
        ///     The diameter to which the nut thread is reduced if applicable.
        /// </summary>
        public double NutDiameter;

        /// <summary>
        ///     Creates a default instance.
        /// </summary>
        public Thread()
        {
        }

        /// <summary>
        /// Reads a thread from service XML; systemUnits false means the values arrive in
        /// millimetres and are stored in metres.
        /// </summary>
        internal Thread(XElement element, bool systemUnits)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            CultureInfo c = CultureInfo.InvariantCulture;
            Name = element.Element("NAME")?.Value;
            // A missing or unparsable element leaves the field at 0, since TryParse writes 0 on
            // failure.
            double.TryParse(element.Element("DIAMETER")?.Value, NumberStyles.Float, c, out Diameter);
            double.TryParse(element.Element("PITCH")?.Value, NumberStyles.Float, c, out Pitch);
            double.TryParse(element.Element("DF")?.Value, NumberStyles.Float, c, out SideDiameter);
            double.TryParse(element.Element("DK1")?.Value, NumberStyles.Float, c, out ScrewDiameter);
            double.TryParse(element.Element("DK2")?.Value, NumberStyles.Float, c, out NutDiameter);

            // Millimetres to metres, e.g. a DIAMETER of 12 becomes 0.012.
            if (!systemUnits)
            {
                Diameter /= 1000.0;
                Pitch /= 1000.0;
                SideDiameter /= 1000.0;
                ScrewDiameter /= 1000.0;
                NutDiameter /= 1000.0;
            }
        }

        internal XElement ToXml(bool systemUnits)
        {
            // Inverse of the read scaling: 0.012 m is written as 12 when millimetres are wanted.
            double u = systemUnits ? 1.0 : 1000.0;
            XElement i = XmlUtils.NewList("THREAD", true);

            if (Name != null)
            {
                i.Add(XmlUtils.NewElement("NAME", Name));
            }

            // Zero means unset here, so a genuine zero value is never written.
            if (Diameter != 0)
            {
                i.Add(XmlUtils.NewElement("DIAMETER", Diameter * u));
            }

            if (Pitch != 0)
            {
                i.Add(XmlUtils.NewElement("PITCH", Pitch * u));
            }

            if (SideDiameter != 0)
            {
                i.Add(XmlUtils.NewElement("DF", SideDiameter * u));
            }

            if (ScrewDiameter != 0)
            {
                i.Add(XmlUtils.NewElement("DK1", ScrewDiameter * u));
            }

            if (NutDiameter != 0)
            {
                i.Add(XmlUtils.NewElement("DK2", NutDiameter * u));
            }

            // Returns null instead of an empty THREAD element when nothing was set.
            return i.HasElements ? i : null;
        }

        /// <summary>
        ///     Creates a copy of the instance without shared references.
        /// </summary>
        /// <returns>The deep copy.</returns>
        public Thread DeepCopy()
        {
            return new Thread
            {
                Diameter = this.Diameter,
                Name = this.Name,
                NutDiameter = this.NutDiameter,
                Pitch = this.Pitch,
                ScrewDiameter = this.ScrewDiameter,
                SideDiameter = this.SideDiameter
            };
        }
    }
}
