/*
 * Lays out an L-shaped outline in the XY plane, with width along X, length along Y and the normal
 * along Z, and adds one joint line crossing it at y 2000. A facade element with a Width dimension
 * of 1000 goes to FacadeManager2, whose Execute builds through the FacadeBuilder; the builder's
 * Tiles are listed afterwards.
 */
using System;
using System.Globalization;
using FacadeHost;
using ProfileManager.Models.Facade;
using Zenledex.Core.Numerics;
using Zenledex.FacadeLibrary.Facade;
using Zenledex.FacadeLibrary.Geometry;

namespace FacadeExample
{
    /// <summary>
    /// Lays an L-shaped wall (3000 wide, 3000 high on the left, 1000 on the right) with a joint line at 2000 out
    /// in sheets 1000 wide, builds it through the host's builder and prints the tiles.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var orientation = new FacadeOrientation
            {
                LengthDirection = Vector.UnitY,
                WidthDirection = Vector.UnitX,
                NormalDirection = Vector.UnitZ,
                Origin = Point.Zero
            };
            var selection = new FacadeContourSelection();
            // The six points run counter-clockwise, and Closed closes the loop. The area is
            // 3000·1000 for the bottom strip plus 1000·2000 for the left arm, 5,000,000 in all.
            selection.ContourSelection.AddRange(FacadeContourSelection.Closed(new Point(0, 0, 0), new Point(3000, 0, 0), new Point(3000, 1000, 0), new Point(1000, 1000, 0), new Point(1000, 3000, 0), new Point(0, 3000, 0)));
            var jointLines = new JointLineManager();
            jointLines.JointLines.Add(new JointLine(new LineSegment(new Point(0, 2000, 0), new Point(3000, 2000, 0)), 100, 100, false));
            var builder = new FacadeBuilder();

            var element = new FacadeElement { Size = "1000" };
            element.FacadeDimensions.Add(new FacadeDimension { Name = "Width", Value = "1000", Type = DimensionType_Facade.Basic });
            var manager = new FacadeManager2(orientation, builder, jointLines, selection, new SketchSettings()) { FacadeElement = element };

            var parts = manager.Execute();
            Console.WriteLine($"{parts.Count} parts built from {builder.Tiles.Count} tiles:");
            foreach (FacadeTile tile in builder.Tiles)
            {
                // Invariant culture keeps the decimal point whatever the locale. Each size is
                // padded to 7 characters with at most one decimal, so 12.34 prints as 12.3.
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  tile {0,7:0.#} x {1,7:0.#} from {2} to {3}", tile.Width, tile.Height, tile.BottomLeft, tile.TopRight));
            }
        }
    }
}
