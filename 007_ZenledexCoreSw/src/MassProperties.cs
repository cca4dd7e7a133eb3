/*
 * Exposes a SolidWorks mass-property value array as named read-only properties: indices 0–2 hold
 * the center of mass, 3 the volume, 4 the surface area, 5 the mass, 6–8 the moments XX, YY, ZZ,
 * and 9–11 the products XY, ZX, YZ. Each property reads the array on every access, with no
 * caching.
 */
using System;

using Zenledex.Core.Numerics;
using Zenledex.Core.Params;

namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Represents a SolidWorks <see cref="SolidWorks.Interop.sldworks.MassProperty">MassProperty</see> object.
    /// </summary>
    /// <seealso cref="IMassProperties" />
    public class MassProperties : IMassProperties
    {
        /// <summary>
        /// The array is stored by reference, not copied, so later changes by the caller show
        /// through every property.
        /// </summary>
        private readonly double[] apiMassProperties;

        /// <inheritdoc/>
        public Point CenterOfMass => new(apiMassProperties[0], apiMassProperties[1], apiMassProperties[2]);
        /// <inheritdoc/>
        public double Volume => apiMassProperties[3];
        /// <inheritdoc/>
        public double SurfaceArea => apiMassProperties[4];
        /// <inheritdoc/>
        public double Mass => apiMassProperties[5];

        /// <inheritdoc/>
        public double MomentXX => apiMassProperties[6];
        /// <inheritdoc/>
        public double MomentYY => apiMassProperties[7];
        /// <inheritdoc/>
        public double MomentZZ => apiMassProperties[8];

        /// <inheritdoc/>
        public double MomentXY => apiMassProperties[9];
        /// <inheritdoc/>
        public double MomentZX => apiMassProperties[10];
        /// <inheritdoc/>
        public double MomentYZ => apiMassProperties[11];

        internal MassProperties(double[] apiMassProperties)
        {
            this.apiMassProperties = apiMassProperties ?? throw new ArgumentNullException(nameof(apiMassProperties));
            // At least 12 elements are needed because the highest index read is 11; longer arrays
            // are accepted and their extra values ignored.
            if (apiMassProperties.Length < 12) { throw new ArgumentException("The array length is invalid.", nameof(apiMassProperties)); }
        }
    }
}
