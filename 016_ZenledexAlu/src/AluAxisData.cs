/*
 * Describes an axis on a beam by beam id, index and a (tv, th) location, built either directly or
 * from XML, in which case the location is looked up in the beam database template. As an
 * IParallelMovement it turns the location into an offset and a zero rotation, which Position.Move
 * applies. ToXml writes only the type, beam id and index, so reading the XML back depends on the
 * database to supply the location.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace Zenledex.Alu {
    public abstract class AluAxisData : IParallelMovement, IEquatable<AluAxisData> {
        private const string IndexKey = "Index";
        public AluBeamId BeamId { get; }
        public string Index { get; }
        public (double tv, double th) Location { get; }
        protected AluAxisData(AluBeamId beamId, string index, (double tv, double th) location) {
            BeamId = beamId ?? throw new ArgumentNullException(nameof(beamId));
            Index = index ?? throw new ArgumentNullException(nameof(index));
            Location = location;
        }
        /// <summary>
        /// Missing AluBeamId or Index elements surface as ArgumentNullException or
        /// NullReferenceException and are rethrown as ArgumentException. XmlType is read here in
        /// the base constructor, so subclasses must return it without relying on their own
        /// constructor having run.
        /// </summary>
        protected AluAxisData(XElement xml, IBeamDb database) {
            if (xml == null) throw new ArgumentNullException(nameof(xml));
            if (database == null) throw new ArgumentNullException(nameof(database));
            try {
                BeamId = new AluBeamId(xml.Element("AluBeamId"));
                Index = xml.Element(IndexKey).Value;
            }
            catch (ArgumentNullException e) {
                throw new ArgumentException(InternalStrings.XmlNoAxis, e);
            }
            catch (NullReferenceException e) {
                throw new ArgumentException(InternalStrings.XmlNoAxis, e);
            }
            try {
                // Only template axes of the same XmlType are searched, and the index is matched
                // ignoring case. No match makes First throw InvalidOperationException, which is
                // reported as AluBeamNotFoundException, as is a null anywhere along the chain.
                AluAxisData result = database.GetTemplateData(BeamId).AxisParams.Where(a => a.XmlType == XmlType)
                .First(a => a.Index.Equals(Index, StringComparison.OrdinalIgnoreCase));
                Location = result.Location;
            }
            catch (NullReferenceException) {
                throw new AluBeamNotFoundException(BeamId);
            }
            catch (InvalidOperationException) {
                throw new AluBeamNotFoundException(BeamId);
            }
        }
        protected abstract string XmlType { get; }
        public abstract bool Equals(AluAxisData other);
        /// <summary>
        /// Negates the location: a location of (5, 2) yields the offset (-5, -2), which
        /// Position.Move applies along its x and y axes.
        /// </summary>
        public (double, double) GetOffset() {
            return (x: -Location.tv, y: -Location.th);
        }
        public double GetRotation() {
            return 0;
        }
        public XElement ToXml() {
            return new XElement("ParallelMovement",
                new XAttribute("Type", XmlType), BeamId.ToXml(), new XElement(IndexKey, Index));
        }
    }
}
