/*
 * One-ended extrude-cut settings driven by a sketch. Only the first end condition can change,
 * through the ThroughAll switch, and every other property is a constant.
 */
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;

using System;
using System.Collections.Generic;

namespace Zenledex.Core.Params {
    public class SimpleCut : ICutParams {
        public bool SingleEnded => true;

        public bool FlipCut => false;

        public bool FlipDirection => false;

        /// <summary>
        /// This is evaluated on each read, so setting ThroughAll after construction changes the
        /// result. False, the default for a new instance, gives UpToNext, and true gives
        /// ThroughAll.
        /// </summary>
        public ExtrudeEnd EndCondition1 => ThroughAll ? ExtrudeEnd.ThroughAll : ExtrudeEnd.UpToNext;

        public ExtrudeEnd EndCondition2 => ExtrudeEnd.Blind;

        public double ExtrusionDepth1 => 0;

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

        public bool ThroughAll { get; set; }

        /// <summary>
        /// Throws ArgumentNullException for a null sketch. Otherwise Selections holds only the
        /// sketch, keyed to 0.
        /// </summary>
        public SimpleCut(ISketch sketch) {
            if(sketch == null)
                throw new ArgumentNullException(nameof(sketch));

            Selections = new Dictionary<IModelObject, int>() { { sketch, 0 } };
        }

        /// <summary>
        /// Lists only EndCondition1. For example, a new instance gives "SimpleCut:", then a newline
        /// and a tab, then "EndCondition1 = UpToNext".
        /// </summary>
        public override string ToString() {
            return $"{nameof(SimpleCut)}:\n\t{nameof(EndCondition1)} = {EndCondition1.ToString()}";
        }
    }
}
