/*
 * Channel kind of beam axis, tagged in XML by its type key and compared by beam id and index
 * regardless of case.
 */
using System;
using System.Xml.Linq;

namespace Zenledex.Alu {
    public class AluChannelData : AluAxisData {
        internal const string TypeAttributeKey = "AluChannelOffset";
        private const int SEED = 16777619;
        private const int PRIME = 524287;
        protected override string XmlType {
            get { return TypeAttributeKey; }
        }
        public AluChannelData(AluBeamId beamId, string index,
            (double v, double h) location) : base(beamId, index, location) { }
        internal AluChannelData(XElement xml, IBeamDb database) : base(xml, database) {}
        /// <summary>
        /// Mixes the beam id, the lowercased index and the type key with fixed multipliers.
        /// Lowercasing keeps indices such as "A1" and "a1", which Equals treats as equal, on the
        /// same hash.
        /// </summary>
        public override int GetHashCode() {
            return (((unchecked(SEED * PRIME) + BeamId.GetHashCode()) * PRIME + Index.ToLowerInvariant().GetHashCode()) *
                PRIME + TypeAttributeKey.GetHashCode());
        }
        /// <summary>
        /// Only another AluChannelData can be equal, and Location is not compared.
        /// </summary>
        public override bool Equals(AluAxisData other) {
            return other is AluChannelData aluChannelData && BeamId.Equals(aluChannelData.BeamId)
                && Index.Equals(aluChannelData.Index, StringComparison.OrdinalIgnoreCase);
        }
        public override bool Equals(object obj) {
            return Equals(obj as AluAxisData);
        }
    }
}
