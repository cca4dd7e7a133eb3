/*
 * Builds a straight line from a sketch segment that must be a line, storing its end points in
 * global coordinates along with length and unit direction. Initialize enforces two rules:
 * construction geometry is rejected unless excludeConstructionGeometry is false, and any segment
 * type other than Line is rejected, each with a resource message. The data string is only the hex
 * persistent reference with no prefix, which is why LoadLine tries this type last. Equality and
 * hashing use that reference.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.Part.Resources;
using Zenledex.Types.Geometry;
using System;

namespace Zenledex.Part.Geometry
{
    public class SketchSegmentLine : IConstructionLine, ILineSegment, IEquatable<SketchSegmentLine>
    {
        public Point Start { get; private set; }
        public Point End { get; private set; }
        public double Length { get; private set; }
        public Vector Direction { get; private set; }
        /// <summary>
        /// The sketch segment of type SketchLine
        /// </summary>
        public SketchLine SketchLine { get; private set; }
        /// <summary>
        /// The sketch segment from which the line is build
        /// </summary>
        public SketchSegment SketchSegment { get; }

        /// <summary>
        /// The Component owning the SketchSegment
        /// </summary>
        public Component OwningComponent => SketchSegment?.GetSketch()?.ToFeature()?.GetComponentOfEntity();

        public SketchSegmentLine (SketchSegment sketchSegment, bool excludeConstructionGeometry = true)
        {
            SketchSegment = sketchSegment ?? throw new ArgumentNullException(nameof(sketchSegment));
            Initialize(null, excludeConstructionGeometry);
        }

        public SketchSegmentLine(string dataString, string assemblyUID, bool excludeConstructionGeometry = true)
        {
            if (dataString == null) throw new ArgumentNullException(nameof(dataString));
            // The whole string is a single hex reference, with no prefix or delimiter.
            var persistRef = PersistReference.FromHexString(dataString);
            SketchSegment = persistRef.GetObject<SketchSegment>(assemblyUID);

            // No subassembly search is made; callers must check SketchSegment for null, as
            // LoadLine does.
            if (SketchSegment == null)
                return;

            Initialize(assemblyUID, excludeConstructionGeometry);
        }

        private void Initialize(string assemblyUid, bool excludeConstructionGeometry)
        {
            // The construction flag is checked before the segment type, so a construction arc
            // reports the construction message.
            if (excludeConstructionGeometry)
                if (SketchSegment.IsConstructionGeometry)
                    throw new ArgumentException(BeamRes.constructionGeometryMsg);

            if (SketchSegment.GetSegmentType() != SegmentType.Line)
                throw new ArgumentException(BeamRes.noSketchLineMsg);

            SketchLine = SketchSegment.ToSketchLine();
            var (sp1, sp2) = SketchLine.GetSketchPoints();

            // The first point's sketch supplies the transform for both points.
            var sketchToGlobal = sp1.GetSketch().SketchToGlobalTransform;

            Start = sp1.Position.Transform(sketchToGlobal);
            End = sp2.Position.Transform(sketchToGlobal);

            var diff = End.Subtract(Start);
            Length = diff.Length();
            // For example, ends (1,0,0) and (4,4,0) give Length 5 and Direction (0.6,0.8,0).
            Direction = diff.Normalize();
        }

        public bool TryGetComponent(out Component comp)
        {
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

        public PersistReference GetPersistRef() => PersistReference.Create(SketchSegment);

        public string GetDataString() => GetPersistRef().ToHexString();

        public bool Equals(SketchSegmentLine other)
        {
            if (other == null)
                return false;

            // Two lines are equal when their segments' persistent references are equal, regardless
            // of their computed coordinates.
            var pr = GetPersistRef();
            var opr = other.GetPersistRef();
            return pr.Equals(opr);
        }
        public override bool Equals(object obj) => Equals(obj as SketchSegmentLine);
        /// <summary>
        /// The hash uses the same reference as Equals, so equal lines hash alike.
        /// </summary>
        public override int GetHashCode() => GetPersistRef().GetHashCode();

        public Sketch GetSketch() => SketchSegment.GetSketch();
    }
}
