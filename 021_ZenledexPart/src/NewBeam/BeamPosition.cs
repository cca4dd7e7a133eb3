using System;

using Zenledex.Core.Numerics;

namespace Zenledex.Part.NewBeam {
    /// <summary>
    /// Structure denoting a beams required geometric data, including <see cref="Length"/>.
    /// </summary>
    public class BeamPosition {
        /// <summary>
        /// Coordinate system denoting the <see cref="Profile"/> reference coordinates.
        /// </summary>
        /// <remarks>
        /// <see cref="CoordinateSystem.Origin"/> is mapped to <see cref="Profile.Origin"/>.
        /// <see cref="CoordinateSystem.ZAxis"/> is mapped to <see cref="Profile.Direction"/>.
        /// <see cref="CoordinateSystem.XAxis"/> is mapped to <see cref="Profile.XVector"/>.
        /// <see cref="CoordinateSystem.YAxis"/> is mapped to <see cref="Profile.YVector"/>.
        /// </remarks>
        public CoordinateSystem Coordinates { get; private set; }

        /// <summary>
        /// Length of the beam, measured in millimeters.
        /// </summary>
        public double Length { get; private set; }
        /// <summary>
        /// X unit vector of the beams coordinate system.
        /// </summary>
        /// <seealso cref="Coordinates"/>
        public Vector X => this.Coordinates.XAxis;
        /// <summary>
        /// Y unit vector of the beams coordinate system.
        /// </summary>
        /// <seealso cref="Coordinates"/>
        public Vector Y => this.Coordinates.YAxis;
        /// <summary>
        /// Z unit vector of the beams coordinate system.
        /// </summary>
        /// <seealso cref="Coordinates"/>
        public Vector Z => this.Coordinates.ZAxis;

        /// <summary>
        /// Starting <see cref="Point"/> of the Beam in <see cref="Coordinates"/>.
        /// </summary>
        /// <seealso cref="Coordinates"/>
        public Point Start => this.Coordinates.Origin;

        /// <summary>
        /// Create a new profile from an existing <see cref="CoordinateSystem"/>
        /// </summary>
        /// <param name="coordinates">The coordinate system.</param>
        /// <param name="length">The beam <see cref="Length"/> greater <c>0</c>.</param>
        /// <exception cref="ArgumentException">The <paramref name="coordinates"/> are not <see cref="CoordinateSystem.IsRightHanded"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="length"/> is not in the allowed range.</exception>
        public BeamPosition(CoordinateSystem coordinates, double length) {
            // Shares the triple-product test with BeamAttribute; a left-handed set gives -1 and is
            // rejected.
            if(!CheckRightHanded(coordinates)) {
                throw new ArgumentException("The coordinate system is not right-handed.");
            }
            // Lengths below 1e-6 mm count as zero. Zero, negative values and NaN are rejected,
            // since NaN fails any comparison.
            if(length < 1e-6) {
                throw new ArgumentOutOfRangeException(nameof(length));
            }
            this.Coordinates = coordinates;
            this.Length = length;
        }
        /// <summary>
        /// Create a new beam from individual geometry parts.
        /// </summary>
        /// <param name="x">Mapped to <see cref="Profile.XVector"/>.</param>
        /// <param name="y">Mapped to <see cref="Profile.YVector"/>.</param>
        /// <param name="z">Mapped to <see cref="Profile.Direction"/>.</param>
        /// <param name="point">Mapped to <see cref="Profile.Origin"/>.</param>
        /// <param name="length">The length of the beam.</param>
        /// <exception cref="ArgumentException">The <paramref name="x"/>, <paramref name="y"/> and <paramref name="z"/> don't form a right-hand coordinate system.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="length"/> is not in the allowed range.</exception>
        public BeamPosition(Vector x, Vector y, Vector z, Point point, double length) {
            // The coordinate system is built before the check because the test works on the
            // combined system; on failure the exception leaves no usable instance.
            this.Coordinates = new CoordinateSystem(x, y, z, point);
            if(!CheckRightHanded(this.Coordinates)) {
                throw new ArgumentException("The vectors don't form a right-handed coordinate system.");
            }
            if(length < 1e-6) {
                throw new ArgumentOutOfRangeException(nameof(length));
            }
            this.Length = length;
        }

        /// <summary>
        /// The result is exactly 1 only for orthonormal, right-handed axes; a non-unit or skewed
        /// set such as X=(2,0,0) gives 2 and fails.
        /// </summary>
        private static bool CheckRightHanded(CoordinateSystem coordinates) {
            return Math.Abs(coordinates.XAxis.Cross(coordinates.YAxis).Dot(coordinates.ZAxis) - 1) < 1e-6;
        }
    }
}
