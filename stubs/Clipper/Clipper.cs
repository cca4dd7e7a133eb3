// Stands in for the Clipper 6 library (clipper.cs, Angus Johnson) that the facade library (012) embedded in its
// Geometry namespace and that is not in the repository: the members 012 calls, handed on to the served Clipper2 package.
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace Zenledex.FacadeLibrary.Geometry
{
    /// <summary>An integer point of Clipper 6.</summary>
    public struct IntPoint
    {
        public long X;
        public long Y;

        public IntPoint(long X, long Y)
        {
            this.X = X;
            this.Y = Y;
        }
    }

    /// <summary>Clipper 6's boolean clipper: subject and clip paths, one operation per Execute.</summary>
    public class Clipper
    {
        private readonly Clipper64 clipper = new Clipper64();

        public Clipper(int InitOptions = 0) { }

        /// <summary>Clipper2 gives simple polygons in every case; kept for the callers that set it.</summary>
        public bool StrictlySimple { get; set; }

        public bool AddPath(List<IntPoint> pg, PolyType polyType, bool Closed)
        {
            if (pg.Count < (Closed ? 3 : 2)) return false;
            if (polyType == PolyType.ptClip) clipper.AddClip(ToPath64(pg));
            else if (Closed) clipper.AddSubject(ToPath64(pg));
            else clipper.AddOpenSubject(ToPath64(pg));
            return true;
        }

        public bool AddPaths(List<List<IntPoint>> ppg, PolyType polyType, bool closed)
        {
            bool result = false;
            foreach (List<IntPoint> pg in ppg)
            {
                if (AddPath(pg, polyType, closed)) result = true;
            }
            return result;
        }

        /// <summary>Clipper2 takes one fill rule for subject and clip; the subject's is used.</summary>
        public bool Execute(ClipType clipType, List<List<IntPoint>> solution, PolyFillType subjFillType, PolyFillType clipFillType)
        {
            solution.Clear();
            var result = new Paths64();
            bool ok = clipper.Execute(ToClipType(clipType), ToFillRule(subjFillType), result);
            solution.AddRange(result.Select(FromPath64));
            return ok;
        }

        /// <summary>Removes vertices closer than distance to their neighbours or to the line through them.</summary>
        public static List<List<IntPoint>> CleanPolygons(List<List<IntPoint>> polys, double distance = 1.415)
        {
            var paths = new Paths64(polys.Select(ToPath64));
            return Clipper2Lib.Clipper.SimplifyPaths(paths, distance, true)
                .Where(p => p.Count > 2)
                .Select(FromPath64).ToList();
        }

        private static Path64 ToPath64(List<IntPoint> pg) => new Path64(pg.Select(p => new Point64(p.X, p.Y)));

        private static List<IntPoint> FromPath64(Path64 path) => path.Select(p => new IntPoint(p.X, p.Y)).ToList();

        private static Clipper2Lib.ClipType ToClipType(ClipType clipType)
        {
            switch (clipType)
            {
                case ClipType.ctIntersection: return Clipper2Lib.ClipType.Intersection;
                case ClipType.ctUnion: return Clipper2Lib.ClipType.Union;
                case ClipType.ctDifference: return Clipper2Lib.ClipType.Difference;
                default: return Clipper2Lib.ClipType.Xor;
            }
        }

        private static FillRule ToFillRule(PolyFillType fillType)
        {
            switch (fillType)
            {
                case PolyFillType.pftNonZero: return FillRule.NonZero;
                case PolyFillType.pftPositive: return FillRule.Positive;
                case PolyFillType.pftNegative: return FillRule.Negative;
                default: return FillRule.EvenOdd;
            }
        }
    }
}
