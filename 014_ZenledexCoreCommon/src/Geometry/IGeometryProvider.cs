using System.Collections.Generic;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Numerics;

namespace Zenledex.Core.Common.Geometry
{
    /// <summary>
    ///     Interface used to create three dimensional geometries inside a CAD system.
    /// </summary>
    public interface IGeometryProvider
    {
        /// <summary>
        ///     Creates a box at origin.
        /// </summary>
        /// <param name="width">Size of the first dimension.</param>
        /// <param name="length">Size of the second dimension.</param>
        /// <param name="height">Size of the third dimension.</param>
        /// <returns>The created body.</returns>
        IBody CreateBox(double width, double length, double height);

        /// <summary>
        ///     Creates a cylinder at origin with its main axis in z-direction.
        /// </summary>
        /// <param name="radius">The cylinder radius.</param>
        /// <param name="height">The cylinder height.</param>
        /// <returns>The created body.</returns>
        IBody CreateCylinder(double radius, double height);

        /// <summary>
        ///     Creates a sheet on a given plane trimmed by n-trimming loops.
        /// </summary>
        /// <param name="plane">The plane that defines the sheet generation.</param>
        /// <param name="trimmingLoops">n-trimming consisting of edge loops.</param>
        /// <returns>The created sheet.</returns>
        IBody CreateTrimmedSheet(Plane plane, List<List<IEdge>> trimmingLoops);

        /// <summary>
        ///     Creates an extruded sheet from an existing sheet.
        /// </summary>
        /// <param name="sheet">The sheet to extrude</param>
        /// <param name="thickness">The extrusion thickness</param>
        IBody CreateExtrudedSheet(IBody sheet, Vector direction, double thickness);
    }
}
