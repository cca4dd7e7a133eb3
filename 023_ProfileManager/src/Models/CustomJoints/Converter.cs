namespace ProfileManager.Models.CustomJoints
{
    /// <summary>
    /// Converts the stored point and vector rows into the core numeric types.
    /// </summary>
    public static class Converter
    {
        public static Zenledex.Core.Numerics.Point ToCorePoint(Point point) => new Zenledex.Core.Numerics.Point(point.X, point.Y, point.Z);

        public static Zenledex.Core.Numerics.Vector ToCoreVector(Vector vector) => new Zenledex.Core.Numerics.Vector(vector.X, vector.Y, vector.Z);
    }
}
