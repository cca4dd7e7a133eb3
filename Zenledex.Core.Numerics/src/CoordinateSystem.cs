namespace Zenledex.Core.Numerics {
    /// <summary>
    /// Three axes and an origin, given in an outer system; <see cref="ToMatrix"/> maps local coordinates to that system.
    /// </summary>
    public struct CoordinateSystem {
        public Vector XAxis { get; }
        public Vector YAxis { get; }
        public Vector ZAxis { get; }
        public Point Origin { get; }

        public CoordinateSystem(Vector xAxis, Vector yAxis, Vector zAxis, Point origin) {
            XAxis = xAxis; YAxis = yAxis; ZAxis = zAxis; Origin = origin;
        }

        /// <summary>X cross Y points along Z.</summary>
        public bool IsRightHanded => XAxis.Cross(YAxis).Dot(ZAxis) > 0;

        public Matrix ToMatrix() => new Matrix(XAxis, YAxis, ZAxis, Origin);

        /// <summary>Axes transformed as vectors, the origin as a point.</summary>
        public CoordinateSystem Transform(Matrix m) =>
            new CoordinateSystem(XAxis.Transform(m), YAxis.Transform(m), ZAxis.Transform(m), Origin.Transform(m));
    }
}
