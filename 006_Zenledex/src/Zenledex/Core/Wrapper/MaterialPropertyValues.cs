/*
 * Holds a body's nine material values in named fields and converts to and from the raw array,
 * where indices 0 to 8 follow the field order; GeometryViewer writes index 7, the Transparency
 * slot.
 */
using System;

namespace Zenledex.Core.Wrapper
{
    public struct MaterialPropertyValues
    {
        public double Red;
        public double Green;
        public double Blue;
        public double Ambient;
        public double Diffuse;
        public double Specular;
        public double Shininess;
        public double Transparency;
        public double Emission;

        /// <summary>
        /// Each value is clamped into [0, 1], except Diffuse, Specular and Shininess, whose lower
        /// bound is 1e-6. So Diffuse 0 becomes 0.000001 and Red 1.5 becomes 1.
        /// </summary>
        public double[] ToRawValues()
        {
            return new double[]
            {
                Math.Max(0, Math.Min(1, this.Red)),
                Math.Max(0, Math.Min(1, this.Green)),
                Math.Max(0, Math.Min(1, this.Blue)),
                Math.Max(0, Math.Min(1, this.Ambient)), 
                Math.Max(1e-6, Math.Min(1, this.Diffuse)),
                Math.Max(1e-6, Math.Min(1, this.Specular)),
                Math.Max(1e-6, Math.Min(1, this.Shininess)),
                Math.Max(0, Math.Min(1, this.Transparency)),
                Math.Max(0, Math.Min(1, this.Emission))
            };
        }

        /// <summary>
        /// Nothing is clamped on the way in. An array with fewer than nine elements throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static MaterialPropertyValues FromRawValues(double[] rawValues)
        {
            return new MaterialPropertyValues()
            {
                Red = rawValues[0],
                Green = rawValues[1],
                Blue = rawValues[2],
                Ambient = rawValues[3],
                Diffuse = rawValues[4],
                Specular = rawValues[5],
                Shininess = rawValues[6],
                Transparency = rawValues[7],
                Emission = rawValues[8]
            };
        }
    }
}
