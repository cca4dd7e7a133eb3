/*
 * Wraps a sketch segment, construction geometry included, as a line between two points in global
 * coordinates. It round-trips through a prefix, semicolon and hex reference string, like EdgeLine.
 * When the reference is not found in the given assembly, it searches subassemblies of the active
 * assembly for which IsWca is false, and throws if that search also fails. Start and End are fixed
 * at construction, while Length asks the segment and Direction is recomputed from Start and End on
 * each access.
 */
using Zenledex.Core;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Sketches;
using System;
using System.Linq;
using Zenledex.Types.Geometry;

namespace Zenledex.Part.Geometry
{
    public class SketchSegmentForContruction : IConstructionLine, ILineSegment
    {
        public const string Prefix = "SketchSegmentForConstruction";
        private const char delimiter = ';';

        /// <summary>
        /// A public field; the data-string constructor assigns it once per candidate during its
        /// search.
        /// </summary>
        public SketchSegment SketchSegment;

        /// <summary>
        /// The Component owning the SketchSegment
        /// </summary>
        public Component OwningComponent => SketchSegment?.GetSketch()?.ToFeature()?.GetComponentOfEntity();

        /// <summary>
        /// The segment must not be null, because Inittialize dereferences it at once.
        /// </summary>
        public SketchSegmentForContruction(SketchSegment sketchSegment)
        {
            SketchSegment = sketchSegment;
            Inittialize();
        }

        private void Inittialize()
        {
            // Uses the sketch's own SketchToGlobalTransform, so no assembly-uid component search
            // takes place.
            var sToG = SketchSegment.GetSketch().SketchToGlobalTransform;
            // No segment type check is made: the line runs between the two points GetPoints
            // returns, whatever the segment's shape.
            var (pt1, pt2) = SketchSegment.GetPoints();
            Start = pt1.Transform(sToG);
            End = pt2.Transform(sToG);
        }

        public SketchSegmentForContruction(string dataString, string assemblyUID)
        {
            var values = dataString.Split(delimiter);
            if (values[1] == null) throw new ArgumentNullException(nameof(dataString));
            var persistRef = PersistReference.FromHexString(values[1]);
            SketchSegment = persistRef.GetObject<SketchSegment>(assemblyUID);

            if (SketchSegment == null)
            {
                var componentUids = from c in ((AssemblyDoc)Solidworks.ActiveDoc).GetComponents(false).Where(c => c.IsAssembly)
                                    let assembly = (AssemblyDoc)c.GetModelDoc()
                                    where !assembly.IsWca()
                                    select assembly.GetOrCreateUid();


                var sketchFound = false;
                foreach (var uid in componentUids)
                {
                    // Each candidate overwrites SketchSegment, so it is null when the search fails
                    // and the exception is thrown.
                    SketchSegment = persistRef.GetObject<SketchSegment>(uid);
                    if (SketchSegment != null)
                    {
                        sketchFound = true;
                        break;
                    }
                }

                if (!sketchFound)
                    throw new ArgumentException("The referenced sketch segment could not be restored.");
            }

            Inittialize();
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

        public Point Start { get; private set; }
        public Point End { get; private set; }
        /// <summary>
        /// Length comes from the segment itself, while Direction comes from the transformed points.
        /// </summary>
        public double Length => SketchSegment.GetLength();
        public Vector Direction => (End - Start).Normalize();

        public PersistReference GetPersistRef() => PersistReference.Create(SketchSegment);

        public string GetDataString() => $"{Prefix}{delimiter}{GetPersistRef().ToHexString()}";
    }
}
