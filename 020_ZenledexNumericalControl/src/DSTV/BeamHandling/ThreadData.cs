/*
 * Holds a thread's center, normal, diameter and handedness, and moves center and normal into
 * another frame by a matrix.
 */
using Zenledex.Core.Numerics;
using System;

namespace Zenledex.NumericalControl.DSTV.BeamHandling
{
    public class ThreadData
    {
        public Point Center { get; set; }
        public Vector Normal { get; set; }
        public double Diameter { get; set; }
        public bool IsLeftHanded { get; set; }

        public void Transform(Matrix matrix)
        {
            Center = Center.Transform(matrix);
            // The normal is normalized after transforming, so matrix scaling does not change its
            // length.
            Normal = Normal.Transform(matrix).Normalize();
        }
    }
}
