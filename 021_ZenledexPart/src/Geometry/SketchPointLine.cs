/*
 * Models a straight line between two sketch points, stored by their persistent references and
 * evaluated in global coordinates. Both constructors end in Initialize, which converts each point
 * with LineFunctions.GetGlobalPoint and rejects points closer than 1e-6. A constructed instance
 * therefore has a non-zero length and a unit Direction. The data string joins the two hex
 * references with a comma. Equality and hashing use those same references, not the computed
 * coordinates.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.Types.Geometry;
using System;

namespace Zenledex.Part.Geometry
{
    public class SketchPointLine : IConstructionLine, ILineSegment, IEquatable<SketchPointLine>
    {
        public Point Start { get; private set; }
        public Point End { get; private set; }
        public double Length { get; private set; }
        public Vector Direction { get; private set; }
        /// <summary>
        /// Der Startpunkt
        /// </summary>
        public SketchPoint SketchPointStart { get; }
        /// <summary>
        /// Der Endpunkt
        /// </summary>
        public SketchPoint SketchPointEnd { get; }

        /// <summary>
        /// Derived from the start point's sketch only; the end point's sketch is not consulted.
        /// </summary>
        public Component OwningComponent => SketchPointStart?.GetSketch()?.ToFeature()?.GetComponentOfEntity();

        public SketchPointLine(SketchPoint start, SketchPoint end)
        {
            SketchPointStart = start ?? throw new ArgumentNullException(nameof(start));
            SketchPointEnd = end ?? throw new ArgumentNullException(nameof(end));
            // Without an assembly uid, GetGlobalPoint uses only the component found directly from
            // the sketch feature.
            Initialize(null);
        }

        public SketchPointLine(string dataString,  string assemblyUID)
        {
            if (dataString == null) throw new ArgumentNullException(nameof(dataString));

            var values = dataString.Split(',');

            // The first part is the start reference and the second is the end reference.
            if (values.Length != 2)
                throw new ArgumentException("The data string is malformed.");

            var persistRef1 = PersistReference.FromHexString(values[0]);
            var persistRef2 = PersistReference.FromHexString(values[1]);

            SketchPointStart = persistRef1.GetObject<SketchPoint>(assemblyUID);
            SketchPointEnd = persistRef2.GetObject<SketchPoint>(assemblyUID);

            // A failed restore throws here instead of leaving a partly built instance.
            if (SketchPointStart == null || SketchPointEnd == null)
                throw new ArgumentException("The referenced sketch points could not be restored.");

            Initialize(assemblyUID);
        }

        private void Initialize(string assemblyUid)
        {
            Start = LineFunctions.GetGlobalPoint(SketchPointStart, assemblyUid);
            End = LineFunctions.GetGlobalPoint(SketchPointEnd, assemblyUid);
            var diff = End.Subtract(Start);
            Length = diff.Length();

            // The threshold is absolute: points 0.0000005 apart are rejected, points 0.001 apart
            // are accepted.
            if (Length < 1e-6)
                throw new ArgumentException("The given points overlap.");
            else
                Direction = diff.Normalize();
        }

        public bool TryGetComponent(out Component comp)
        {
            // OwningComponent walks from sketch to feature to component on every access.
            if (OwningComponent != null)
            {
                comp = OwningComponent;
                return true;
            }
            else
            {
                comp = null;
                return false;
            }
        }

        public (PersistReference, PersistReference) GetPersistRefs() =>
            (PersistReference.Create(SketchPointStart), PersistReference.Create(SketchPointEnd));

        public string GetDataString()
        {
            var (persistRef1, persistRef2) = GetPersistRefs();
            // Order matters: swapping start and end gives a different string and an unequal line.
            return persistRef1.ToHexString() + "," + persistRef2.ToHexString();
        }

        public override bool Equals(object obj) => Equals(obj as SketchPointLine);

        public bool Equals(SketchPointLine other)
        {
            if (other == null)
                return false;

            var (pr1, pr2) = GetPersistRefs();
            var (opr1, opr2) = other.GetPersistRefs();

            // The references are compared pairwise in order, so a reversed line is not equal to
            // the original.
            return pr1.Equals(opr1) && pr2.Equals(opr2);
        }

        public override int GetHashCode()
        {
            // Folds the two reference hashes with multiplier 524287, starting from 16777619; int
            // overflow wraps in the default unchecked context.
            const int foldPrime = 16777619;
            var hashCode = foldPrime;

            var (pr1, pr2) = GetPersistRefs();

            hashCode = (hashCode * 524287) + pr1.GetHashCode();
            hashCode = (hashCode * 524287) + pr2.GetHashCode();

            return hashCode;
        }

        /// <summary>
        /// The two sketches can differ when the points come from different sketches.
        /// </summary>
        public (Sketch, Sketch) GetSketches() => (SketchPointStart.GetSketch(), SketchPointEnd.GetSketch());
    }
}
