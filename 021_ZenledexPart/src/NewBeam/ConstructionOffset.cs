using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;

using Zenledex.Core.Numerics;

namespace Zenledex.Part.NewBeam {
    /// <summary>
    /// An <see cref="Offset"/> that can be applied to a <see cref="BeamAttribute"/>'s construction line.
    /// </summary>
    /// <remarks>
    /// The Flip option is specified relative to the <b>final</b> beam orientation, i.e. after applying all rotations and flips from <see cref="BeamOffset"/>.
    /// E.g. if the beam is rotated by 180°, then flipping with this construction offset will flip the construction line, but the beam will be in its original orientation again, as the rotation is done after this offset is applied.
    /// </remarks>
    public class ConstructionOffset {
        /// <summary>
        /// Flip and the four offsets are written by ToAttributeData and read back by Parse under
        /// the same key names, so renaming a property means keeping the old key readable.
        /// </summary>
        public bool Flip { get; set; }
        public double StartOffsetX { get; set; }
        public double StartOffsetY { get; set; }
        public double EndOffsetX { get; set; }
        public double EndOffsetY { get; set; }


        /// <summary>
        /// Numbers use the invariant culture, so a decimal comma never reaches the attribute; Parse
        /// reads them back with the same culture.
        /// </summary>
        public Dictionary<string, string> ToAttributeData() {
            CultureInfo ci = CultureInfo.InvariantCulture;
            return new Dictionary<string, string> {
                ["StartOffsetX"] = this.StartOffsetX.ToString(ci),
                ["StartOffsetY"] = this.StartOffsetY.ToString(ci),
                ["EndOffsetX"] = this.EndOffsetX.ToString(ci),
                ["EndOffsetY"] = this.EndOffsetY.ToString(ci),
                ["Flip"] = this.Flip.ToString()
            };
        }

        public static ConstructionOffset Parse(Dictionary<string, string> data) {
            if(data == null) {
                throw new ArgumentNullException(nameof(data));
            }
            ConstructionOffset result = new ConstructionOffset();
            CultureInfo ci = CultureInfo.InvariantCulture;
            NumberStyles ns = NumberStyles.Float;
            // A combined "StartOffset" vector takes precedence over the separate X/Y keys; only
            // its X and Y are used here, while BeamOffset.Parse takes Z from the same entry.
            if(data.TryGetValue("StartOffset", out string startOffsetData)) {
                Vector startOffset = Vector.Parse(startOffsetData);
                result.StartOffsetX = startOffset.X;
                result.StartOffsetY = startOffset.Y;
            } else {
                // Without the combined key, both separate keys must be present, or the dictionary
                // indexer throws KeyNotFoundException.
                result.StartOffsetX = double.Parse(data["StartOffsetX"], ns, ci);
                result.StartOffsetY = double.Parse(data["StartOffsetY"], ns, ci);
            }
            if(data.TryGetValue("EndOffset", out string endOffsetData)) {
                Vector endOffset = Vector.Parse(endOffsetData);
                result.EndOffsetX = endOffset.X;
                result.EndOffsetY = endOffset.Y;
            } else {
                result.EndOffsetX = double.Parse(data["EndOffsetX"], ns, ci);
                result.EndOffsetY = double.Parse(data["EndOffsetY"], ns, ci);
            }
            // "Flip" is required in both layouts; bool.ToString writes "True"/"False", which
            // bool.Parse accepts regardless of case.
            result.Flip = bool.Parse(data["Flip"]);
            return result;
        }
    }
}
