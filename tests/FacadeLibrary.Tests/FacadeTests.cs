/*
 * Tests facade tiling, bolting areas, part splitting and polygon clipping on rectangles in the XY
 * plane. Shapes builds points at Z 0, an orientation with length along Y and width along X, and
 * rectangles from closed contours. It also gives the corner string used to compare tiles.
 * FacadeManager2Tests runs FacadeManager2 on a contour with an element whose Width is 1000 and
 * checks the tiles the builder collected. The other classes call BoltCalculator,
 * FacadePartSplitter and Polygon directly and compare rounded areas or tile positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FacadeHost;
using ProfileManager.Models.Facade;
using Xunit;
using Zenledex.Core.Numerics;
using Zenledex.FacadeLibrary.Facade;
using Zenledex.FacadeLibrary.Geometry;

namespace FacadeLibrary.Tests
{
    /// <summary>
    /// Helpers shared by the test classes below; every point they make has Z 0.
    /// </summary>
    internal static class Shapes
    {
        public static Point P(double x, double y) => new Point(x, y, 0);

        /// <summary>Length up (Y), width across (X), normal Z, at the origin.</summary>
        public static FacadeOrientation Orientation() => new FacadeOrientation { LengthDirection = Vector.UnitY, WidthDirection = Vector.UnitX, NormalDirection = Vector.UnitZ, Origin = Point.Zero };

        public static Polygon Rect(double x0, double y0, double x1, double y1)
        {
            // Closed links the corners into segments, ending back at the first. The list goes by
            // ref to the Polygon constructor with length direction Y and width direction X.
            List<LineSegment> lines = FacadeContourSelection.Closed(P(x0, y0), P(x1, y0), P(x1, y1), P(x0, y1));
            return new Polygon(ref lines, Vector.UnitY, Vector.UnitX);
        }

        /// <summary>"x0,y0-x1,y1" of a tile's corners.</summary>
        public static string Corners(FacadeTile tile) => $"{tile.BottomLeft.X:0},{tile.BottomLeft.Y:0}-{tile.TopRight.X:0},{tile.TopRight.Y:0}";
    }

    /// <summary>Tiling through FacadeManager2; one class, as TileSettings is shared.</summary>
    public class FacadeManager2Tests
    {
        /// <summary>
        /// contour is a flat x, y list, so { 0, 0, 3000, 0, ... } gives the points (0,0), (3000,0)
        /// and so on. add may add openings or joint lines before the manager runs.
        /// </summary>
        private static (FacadeBuilder, List<Zenledex.FacadeLibrary.Facade.Interface.IFacadePart>) Build(double[] contour, Action<FacadeContourSelection, JointLineManager> add = null)
        {
            var selection = new FacadeContourSelection();
            selection.ContourSelection.AddRange(FacadeContourSelection.Closed(Enumerable.Range(0, contour.Length / 2).Select(i => Shapes.P(contour[2 * i], contour[2 * i + 1])).ToArray()));
            var jointLines = new JointLineManager();
            add?.Invoke(selection, jointLines);
            // Size and the Width dimension are both "1000", and the expected strips are that wide.
            var element = new FacadeElement { Size = "1000" };
            element.FacadeDimensions.Add(new FacadeDimension { Name = "Width", Value = "1000" });
            var builder = new FacadeBuilder();
            // Execute fills the builder's tiles and returns one part per tile.
            var manager = new FacadeManager2(Shapes.Orientation(), builder, jointLines, selection, new SketchSettings()) { FacadeElement = element };
            return (builder, manager.Execute());
        }

        /// <summary>
        /// First case: a 3000 × 2000 rectangle gives three full-height strips 1000 wide. Second
        /// case: an L shape, 3000 wide up to Y 1000 and 1000 wide up to 3000, gives a full-height
        /// left strip and two strips 1000 high.
        /// </summary>
        [Theory]
        [InlineData(new double[] { 0, 0, 3000, 0, 3000, 2000, 0, 2000 }, "0,0-1000,2000|1000,0-2000,2000|2000,0-3000,2000")]
        [InlineData(new double[] { 0, 0, 3000, 0, 3000, 1000, 1000, 1000, 1000, 3000, 0, 3000 }, "0,0-1000,3000|1000,0-2000,1000|2000,0-3000,1000")]
        public void ContourIsCoveredByStripsOfTheElementsWidth(double[] contour, string expected)
        {
            (FacadeBuilder builder, var parts) = Build(contour);

            Assert.Equal(expected, string.Join("|", builder.Tiles.Select(Shapes.Corners)));
            Assert.Equal("1000", builder.FacadeElement.Size);
            // Each returned part holds the builder's tile at the same position.
            Assert.Equal(builder.Tiles, parts.Select(P => P.GetTile()));
        }

        [Fact]
        public void AnOpeningAcrossAStripAndAJointLineSplitTheStrip()
        {
            (FacadeBuilder builder, _) = Build(new double[] { 0, 0, 3000, 0, 3000, 3000, 0, 3000 }, (selection, jointLines) =>
            {
                // Opening from X 900 to 2100 and Y 1000 to 1500. It spans the middle strip and
                // reaches 100 into each side strip.
                selection.InnergeometrySelection.AddRange(FacadeContourSelection.Closed(Shapes.P(900, 1000), Shapes.P(2100, 1000), Shapes.P(2100, 1500), Shapes.P(900, 1500)));
                // Horizontal joint line at Y 2000. The expected middle tiles reach 100 above it
                // from below and start 50 under it above.
                jointLines.JointLines.Add(new JointLine(new LineSegment(Shapes.P(0, 2000), Shapes.P(3000, 2000)), 50, 100, true));
            });

            // The middle strip starts at X 1000.
            List<FacadeTile> middle = builder.Tiles.Where(T => T.BottomLeft.X == 1000).ToList();
            // Below the opening, above it up to the joint plus OverlapOver, from the joint less OverlapUnder to the top.
            Assert.Equal("1000,0-2000,1000|1000,1500-2000,2100|1000,1950-2000,3000", string.Join("|", middle.Select(Shapes.Corners)));
            // The lower tile's joint cut lies at Y 2100 and the upper tile's at 1950.
            Assert.Equal(new[] { 2100.0, 1950.0 }, middle.Skip(1).Select(T => T.JointLineCuts.Single().Item1.StartPoint.Y));
            // Each cut's direction points away from its tile: +Y for the lower tile, -Y for the
            // upper.
            Assert.Equal(new[] { 1.0, -1.0 }, middle.Skip(1).Select(T => T.JointLineCuts.Single().Item2.Y));
            // The opening lies partly in the first strip: that strip is not split, its tile is cut by the opening.
            Assert.Equal(2, builder.Tiles.Count(T => T.BottomLeft.X == 0));
            // The first tile carries one cut polygon, from the opening.
            Assert.Single(builder.Tiles.First().CutPolygons);
        }
    }

    public class BoltCalculatorTests
    {
        /// <summary>
        /// A (0–2000) and B (1000–3000), both 1000 high, unite into 3000 × 1000 = 3000000. Without
        /// offsets that whole area is the centre. With offsets there are four edge areas and no
        /// centre: length offsets times 3000 (20 → 60000, 10 → 30000) and width offsets times 1000
        /// (100 → 100000, 50 → 50000).
        /// </summary>
        [Theory]
        [InlineData(0, 0, 0, 0, "", "3000000")]
        [InlineData(100, 50, 20, 10, "60000|30000|100000|50000", "")]
        public void BoltingAreasOfTheUnitedPolygons(double positivWidth, double negativWidth, double positivLength, double negativLength, string edgeAreas, string centerAreas)
        {
            var settings = new SketchSettings { PositivWidthOffset = positivWidth, NegativWidthOffset = negativWidth, PositivLengthOffset = positivLength, NegativLengthOffset = negativLength };
            var preview = new BoltingAreaPreview();

            // The constructor alone fills the preview; the calculator object is not kept.
            new BoltCalculator(new Dictionary<string, Polygon> { ["A"] = Shapes.Rect(0, 0, 2000, 1000), ["B"] = Shapes.Rect(1000, 0, 3000, 1000) }, Shapes.Orientation(), settings, preview);

            Assert.Equal(edgeAreas, string.Join("|", preview.EdgePolygons.Select(P => System.Math.Round(P.Area))));
            Assert.Equal(centerAreas, string.Join("|", preview.CenterPolygons.Select(P => System.Math.Round(P.Area))));
            Assert.True(preview.IsShown);
        }
    }

    public class FacadePartSplitterTests
    {
        /// <summary>
        /// A tile 1000 wide and 2000 high with its bottom-left at (x, 0); x tells the tiles apart.
        /// </summary>
        private static FacadeTile Tile(double x) => new FacadeTile(Shapes.P(x, 0), Shapes.P(x + 1000, 2000), Vector.UnitY, Vector.UnitX);

        [Fact]
        public void SplitGivesTheFirstTileToThePartAndACopyToEachOther()
        {
            var part = new FacadePart("facade", new FacadeElement(), Tile(0), new FacadeBuilder());
            // One cut before splitting: the part keeps it and the copies start without cuts.
            part.Cut();

            // With three tiles, the part takes tile 100 and copies are made for tiles 200 and 300.
            List<Zenledex.FacadeLibrary.Facade.Interface.IFacadePart> copies = FacadePartSplitter.Split(part, new[] { Tile(100), Tile(200), Tile(300) }).ToList();

            Assert.Equal(100, part.GetTile().BottomLeft.X);
            Assert.Single(part.GetCutIDs());
            Assert.Equal(new[] { 200.0, 300.0 }, copies.Select(C => C.GetTile().BottomLeft.X));
            Assert.All(copies, C => Assert.Empty(C.GetCutIDs()));
            // The part and its two copies have three distinct identifiers.
            Assert.Equal(3, copies.Select(C => C.PartIdentifier).Append(part.PartIdentifier).Distinct().Count());
        }

        [Fact]
        public void SplitNeedsAPartAndMoreThanOneTile()
        {
            var part = new FacadePart("facade", new FacadeElement(), Tile(0), new FacadeBuilder());

            // A single tile gives no copies and leaves the part's tile at 0.
            Assert.Empty(FacadePartSplitter.Split(part, new[] { Tile(100) }));
            Assert.Equal(0, part.GetTile().BottomLeft.X);
            Assert.Throws<ArgumentNullException>(() => FacadePartSplitter.Split(null, new[] { Tile(100), Tile(200) }));
        }
    }

    public class PolygonTests
    {
        [Theory]
        [InlineData(ClipType.ctIntersection, "1000000")]
        [InlineData(ClipType.ctUnion, "7000000")]
        [InlineData(ClipType.ctDifference, "3000000")]
        [InlineData(ClipType.ctXor, "3000000|3000000")]
        public void CutWithOtherPolygonGivesTheClippedAreas(ClipType clipType, string areas)
        {
            // Two 2000 squares overlap in a 1000 square: intersection 1000000, union 4000000 +
            // 4000000 − 1000000 = 7000000, difference 3000000, and xor two pieces of 3000000.
            List<Polygon> result = Shapes.Rect(0, 0, 2000, 2000).CutWithOtherPolygon(new List<Polygon> { Shapes.Rect(1000, 1000, 3000, 3000) }, Vector.UnitX, Vector.UnitY, Vector.UnitZ, clipType);

            Assert.Equal(areas, string.Join("|", result.Select(P => System.Math.Round(P.Area))));
            Assert.All(result, P => Assert.True(P.IsClosed));
        }

        [Fact]
        public void UnorderedSegmentsAreChainedEndToStartAndGiveTheArea()
        {
            // The edge touching the first one's start comes before the one touching its end.
            var lines = new List<LineSegment> { new LineSegment(Shapes.P(0, 0), Shapes.P(2000, 0)), new LineSegment(Shapes.P(0, 1000), Shapes.P(0, 0)),
                new LineSegment(Shapes.P(2000, 0), Shapes.P(2000, 1000)), new LineSegment(Shapes.P(2000, 1000), Shapes.P(0, 1000)) };

            // The constructor links each segment's end to the next start, giving four edges, a
            // closed contour and the 2000 × 1000 area.
            var polygon = new Polygon(lines);

            Assert.Equal((4, true, 2000000d), (polygon.Contour.Count, polygon.IsClosed, System.Math.Round(polygon.Area)));
        }
    }
}
