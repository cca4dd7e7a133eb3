/*
 * One-ended blind extrude-cut settings from a sketch with a caller-chosen depth. The depth is
 * fixed at construction and is the only value that is not a constant.
 */
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;

using System;
using System.Collections.Generic;

namespace Zenledex.Core.Params {
    public class SimpleDepthCut : ICutParams {
        public bool SingleEnded => true;

        public bool FlipCut => false;

        public bool FlipDirection => false;

        public ExtrudeEnd EndCondition1 => ExtrudeEnd.Blind;

        public ExtrudeEnd EndCondition2 => ExtrudeEnd.Blind;

        /// <summary>
        /// Set once by the constructor, with no setter afterwards. The second depth stays at 0.
        /// </summary>
        public double ExtrusionDepth1 { get; }

        public double ExtrusionDepth2 => 0;

        public double? DraftAngle1 => null;

        public double? DraftAngle2 => null;

        public bool DraftAngle1Outward => false;

        public bool DraftAngle2Outward => false;

        public bool FlipOffset1 => false;

        public bool FlipOffset2 => false;

        public bool TranslateSurface1 => false;

        public bool TranslateSurface2 => false;

        public bool SheetMetalNormal => false;

        public bool OnlyAffectSelections => true;

        public bool AutoSelect => true;

        public bool OnlyAffectAssemblySelections => true;

        public bool AutoSelectAssembly => true;

        public bool PropagateAssembly => false;

        public ExtrudeStart Start => ExtrudeStart.SketchPlane;

        public double StartOffset => 0;

        public bool FlipStartOffset => false;

        public bool SheetMetalOptimize => false;

        public IReadOnlyDictionary<IModelObject, int> Selections { get; }

        public SimpleDepthCut(ISketch sketch, double depth) {
            if(sketch == null)
                throw new ArgumentNullException(nameof(sketch));

            Selections = new Dictionary<IModelObject, int>() { { sketch, 0 } };
            // The depth is stored before it is checked. An out-of-range value still throws from
            // the constructor, so no instance with such a depth is returned.
            ExtrusionDepth1 = depth;

            // Anything below 1e-06 is rejected. For example, 0.5 passes, while 0, -2 or 1e-07
            // throw ArgumentOutOfRangeException.
            if(depth < 1e-06)
                throw new ArgumentOutOfRangeException(nameof(depth));
        }

        /// <summary>
        /// Formats the depth with the invariant culture, so 2.5 always prints as "2.5" and never
        /// with a comma decimal separator.
        /// </summary>
        public override string ToString() {
            return $"{nameof(SimpleDepthCut)}:\n\t{nameof(ExtrusionDepth1)} = {ExtrusionDepth1.ToString(System.Globalization.CultureInfo.InvariantCulture)}";
        }
    }
}
