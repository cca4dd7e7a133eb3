/*
 * Wraps a model edge as a straight construction line and caches its two end points, their distance
 * and the unit direction from start to end. It can be built from a live edge or rebuilt from a
 * data string made of the prefix, a semicolon and the hex form of the edge's persistent reference.
 * GetDataString writes that same form, so the two round-trip. If the reference does not resolve in
 * the given assembly, subassemblies of the active assembly for which IsWca is false are tried in
 * turn. If none resolves it, Edge stays null and LoadLine returns null.
 */
using Zenledex.Core;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Types.Geometry;
using System;
using System.Linq;


namespace Zenledex.Part.Geometry
{
    public class EdgeLine : IConstructionLine, ILineSegment
    {
        public Point Start { get; private set; }
        public Point End { get; private set; }
        public double Length { get; private set; }
        public Vector Direction { get; private set; }
        public Edge Edge { get; }

        public PersistReference GetPersistRef() => PersistReference.Create(Edge);

        private const char delimiter = ';';
        public const string Prefix = "edgeLine";

        /// <summary>
        /// Produces "edgeLine;" followed by the hex reference; the string constructor reads back
        /// the part after the first semicolon.
        /// </summary>
        public string GetDataString() => $"{Prefix}{delimiter}{GetPersistRef().ToHexString()}";

        public EdgeLine(Edge edge)
        {
            Edge = edge;
            Initialize();
        }

        public EdgeLine(string dataString, string assemblyUID)
        {
            var values = dataString.Split(delimiter);
            if (values.Count() > 1)
                if (values[1] == null)
                    throw new ArgumentNullException(nameof(dataString));

            // values[1] holds the hex reference, and values[0] is not checked here because
            // LoadLine has already matched the prefix.
            var persistRef = PersistReference.FromHexString(values[1]);

            Edge = persistRef.GetObject<Edge>(assemblyUID);

            if (Edge == null)
            {
                // The active document must be an assembly for this cast. The uids are produced
                // lazily as the loop enumerates them, so GetOrCreateUid runs only for assemblies
                // visited before a match.
                var componentUids = from c in ((AssemblyDoc)Solidworks.ActiveDoc).GetComponents(false).Where(c => c.IsAssembly)
                                    let assembly = (AssemblyDoc)c.GetModelDoc()
                                    where !assembly.IsWca()
                                    select assembly.GetOrCreateUid();

                var edgeFound = false;
                foreach (var uid in componentUids)
                {
                    Edge = persistRef.GetObject<Edge>(uid);
                    if (Edge != null)
                    {
                        edgeFound = true;
                        break;
                    }
                }

                // Returning here leaves Start, End, Length and Direction at their defaults, so
                // callers must check Edge for null.
                if (!edgeFound)
                    return;
            }

            Initialize();
        }

        private void Initialize()
        {
            // Direction is End minus Start, normalized; for example, points (0,0,0) and (0,0,2)
            // give Length 2 and Direction (0,0,1).
            var pts = Edge.GetPoints();
            Start = pts.Item1;
            End = pts.Item2;
            Length = Start.DistanceTo(End);
            Direction = End.Subtract(Start).Normalize();
        }

        public bool TryGetComponent(out Component comp)
        {
            // Returns false when the edge reports no owning component.
            comp = Edge.GetComponentOfEntity();

            if (comp == null)
                return false;
            else
                return true;
        }
    }
}
