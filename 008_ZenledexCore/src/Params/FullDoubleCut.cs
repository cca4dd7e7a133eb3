/*
 * Fixed extrude-cut settings that cut through everything from a single sketch. Every property is a
 * constant except Selections, which the constructor fills with that sketch alone.
 */
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;

using System;
using System.Collections.Generic;

namespace Zenledex.Core.Params {
    public class FullDoubleCut : ICutParams {
        /// <summary>
        /// SingleEnded is false, so this cut declares a second end. The first end is ThroughAllBoth
        /// and the second is ThroughAll, with both depths at 0 and no draft angles.
        /// </summary>
        public bool SingleEnded => false;

        public bool FlipCut => false;

        public bool FlipDirection => false;

        public ExtrudeEnd EndCondition1 => ExtrudeEnd.ThroughAllBoth;

        public ExtrudeEnd EndCondition2 => ExtrudeEnd.ThroughAll;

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

        public FullDoubleCut(ISketch sketch) {
            // A null sketch is rejected before Selections is built. Every instance therefore holds
            // exactly one entry: the sketch, keyed to 0.
            if(sketch == null)
                throw new ArgumentNullException(nameof(sketch));

            Selections = new Dictionary<IModelObject, int>() { { sketch, 0 } };
        }
    }
}
