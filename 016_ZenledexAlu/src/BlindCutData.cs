/*
 * Holds the parameters of one blind cut: a depth, a section, and the root point and normal of the
 * sketch face. The constructor checks every argument, so any instance that exists has a depth of
 * at least 1e-06, a unit normal and a non-null section.
 */
using System;
using Zenledex.Sections;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu
{
    public class BlindCutData
    {
        public double Depth { get; }
        public Section Section { get; }
        public Point SketchFaceRoot { get; }
        public Vector SketchFaceNormal { get; }

        public BlindCutData(double depth, Point sketchFaceRoot, Vector sketchFaceNormal, Section section)
        {
            if (depth < 1e-06) throw new ArgumentOutOfRangeException(nameof(depth));

            Depth = depth;

            // The normal must have length 1 within 1e-06. A vector such as (0, 0, 2) is rejected
            // here, not scaled to unit length.
            if (Math.Abs(sketchFaceNormal.Length() - 1.0) > 1e-06)
            {
                throw new ArgumentException("The vector doesn't have a length of 1.0.", nameof(sketchFaceNormal));
            }

            SketchFaceNormal = sketchFaceNormal;

            Section = section ?? throw new ArgumentNullException(nameof(section));

            SketchFaceRoot = sketchFaceRoot;
        }
    }
}
