/*
 * Samples a face on an evenly spaced grid over its parametric bounds, storing each sample's UV
 * values with the point and normal from face.Evaluate, alongside the face's bounds and surface
 * type.
 */
using Zenledex.Core.Numerics;
using System;
using System.Collections.Generic;

namespace Zenledex.Core.Wrapper.Entities
{
    public class FaceParams
    {
        public FaceBounds FaceBounds { get; }

        public SurfaceType SurfaceType { get; }

        public IReadOnlyList<(double uParam, double vParam, Point point, Vector normalVector)> Params { get; }

        public FaceParams(Face face)
            : this(face, 2)
        {
        }

        public FaceParams(Face face, int resolution)
        {
            if (face is null)
                throw new ArgumentNullException(nameof(face));

            // Below 1 there would be no intervals to split the bounds into.
            if (resolution < 1)
                throw new ArgumentOutOfRangeException(nameof(resolution));

            this.FaceBounds = face.GetBounds();

            this.SurfaceType = face
                .GetSurface()
                .GetSurfaceType();

            // Holds the grid step: with uMin 0, uMax 1 and resolution 2 it is 0.5, giving u values
            // 0, 0.5 and 1.
            double uIntervalCount = this.FaceBounds
                .UInterval(resolution);

            double vIntervalCount = this.FaceBounds
                .VInterval(resolution);

            var result = new List<(double uParam, double vParam, Point point, Vector normalVector)>();

            // The inclusive limits sample both edges, so resolution 2 gives 3 by 3 = 9 entries,
            // ordered by u then v.
            for (int u = 0; u <= resolution; u++)
            {
                for (int v = 0; v <= resolution; v++)
                {
                    double uParam = this.FaceBounds.uMin + (u * uIntervalCount);
                    double vParam = this.FaceBounds.vMin + (v * vIntervalCount);

                    (Point point, Vector normalVector) = face.Evaluate(uParam, vParam);

                    result.Add((uParam, vParam, point, normalVector));
                }
            }

            this.Params = result;
        }
    }
}
