/*
 * Revolve-cut settings that turn a sketch in one direction through CoreMath.TAU about an axis. The
 * three constructors differ only in the axis type and the integer stored with it in Selections.
 */
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

using System;
using System.Collections.Generic;

namespace Zenledex.Core.Params {
    public class SimpleRevolveCut : IRevolveCutParams {
        public bool AutoSelect => true;

        public bool AutoSelectAssembly => true;

        public double Angle => CoreMath.TAU;

        public bool ReverseDir => false;

        public RevolveType RevolveType => RevolveType.OneDirection;

        public double Angle2 => 0.0;

        public bool OnlyAffectAssemblySelections => true;

        public bool OnlyAffectSelections => true;

        public bool PropagateAssembly => false;

        public IReadOnlyDictionary<IModelObject, int> Selections { get; }

        public SimpleRevolveCut(ISketch sketch, ISketchLine axis) {
            if(sketch == null)
                throw new ArgumentNullException(nameof(sketch));
            if(axis == null)
                throw new ArgumentNullException(nameof(axis));

            // Both arguments are null-checked first, so neither key can be null. The sketch is
            // keyed to 0 and a sketch-line axis to 16.
            Selections = new Dictionary<IModelObject, int>() { { sketch, 0 }, { axis, 16 } };
        }

        public SimpleRevolveCut(ISketch sketch, IAxis axis) {
            if(sketch == null)
                throw new ArgumentNullException(nameof(sketch));
            if(axis == null)
                throw new ArgumentNullException(nameof(axis));

            // An IAxis is stored with 4, the same value the ILineEdge overload uses, while the
            // sketch keeps 0.
            Selections = new Dictionary<IModelObject, int>() { { sketch, 0 }, { axis, 4 } };
        }

        public SimpleRevolveCut(ISketch sketch, ILineEdge axis) {
            if(sketch == null)
                throw new ArgumentNullException(nameof(sketch));
            if(axis == null)
                throw new ArgumentNullException(nameof(axis));

            Selections = new Dictionary<IModelObject, int>() { { sketch, 0 }, { axis, 4 } };
        }
    }
}
