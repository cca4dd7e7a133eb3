/*
 * Turns a parsed DStV document into processing steps for costing, grouped by view direction. Each
 * public Convert method builds a new dictionary with four preset view-direction keys and fills it
 * from one part of the document: bore holes, contours, or the miter angles in the header. Contours
 * first pass through InterpretContour, which flattens the DStV point list into straight and arc
 * segments and also returns cope bores and weld-bevel millings. Small helpers pick depth,
 * thickness and height from the header according to the view direction. The Convert methods only
 * read the document, so they can be called repeatedly and in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Numerics;
using Zenledex.NcCosting.Machines.ProcessingSteps;
using Zenledex.NcParser.DStV;

namespace Zenledex.NcCosting.Machines
{
    /// <summary>
    /// Converts partial NC-Document to phase specific machining steps.
    /// Processing steps are assigned to view directions.
    /// </summary>
    public class NcConverter
    {
        /// <summary>
        /// Tolerance used to treat radii and miter angles as zero, and used by the axis-alignment
        /// and sheet-edge tests in IsRightAngle.
        /// </summary>
        private const double epsilon = 1e-06;

        public readonly NcDocument NcDocument;
        /// <summary>
        /// Cross-section area and gross volume, derived from the header when the converter is
        /// constructed.
        /// </summary>
        public readonly ProfileData ProfileData;

        public NcConverter(NcDocument ncDocument)
        {
            NcDocument = ncDocument;
            // ProfileData calculates its section and volume straight away, so the header must
            // already be filled when the converter is created.
            ProfileData = new ProfileData(ncDocument.Header);
        }

        /// <summary>
        /// Converts bore hole data of the parsed document to processing steps.
        /// </summary>
        public Dictionary<ViewDirection, List<ProcessingStep>> ConvertBoreHoles()
        {
            // All four keys are created up front so callers can index any direction even if
            // nothing lands there. A bore whose ViewDirection is not one of these keys would make
            // the Add below throw KeyNotFoundException.
            Dictionary<ViewDirection, List<ProcessingStep>> result = new Dictionary<ViewDirection, List<ProcessingStep>>();
            result[ViewDirection.FlangeTop] = new List<ProcessingStep>();
            result[ViewDirection.WebInside] = new List<ProcessingStep>();
            result[ViewDirection.FlangeBottom] = new List<ProcessingStep>();
            result[ViewDirection.WebOutside] = new List<ProcessingStep>();

            foreach (BoreHole boreHole in NcDocument.BoreHoles)
            {
                // BoreHole subtypes that match no case are skipped without adding a step.
                switch (boreHole)
                {
                    case ThroughBore bore:
                        // X and Q are passed twice, as minimum and maximum, so the step's bounding
                        // box shrinks to the bore centre. The depth is the wall chosen by
                        // GetBoreDepth.
                        result[boreHole.ViewDirection].Add(new Bore(
                            bore.Diameter,
                            GetBoreDepth(boreHole),
                            bore.XCoordinate,
                            bore.XCoordinate,
                            bore.QCoordinate,
                            bore.QCoordinate));
                        break;

                    case ThreadedBore threadBore:
                        result[boreHole.ViewDirection].Add(new ThreadBore(
                            threadBore.Diameter,
                            GetBoreDepth(threadBore),
                            threadBore.XCoordinate,
                            threadBore.XCoordinate,
                            threadBore.QCoordinate,
                            threadBore.QCoordinate));
                        break;

                    case BoreMarking boreMarking:
                        // A marking is costed by its circumference, so diameter 20 gives a length
                        // of about 62.83. The diameter goes into the second argument.
                        result[boreHole.ViewDirection].Add(new Marking(
                            boreMarking.Diameter * Math.PI,
                            boreMarking.Diameter,
                            boreMarking.XCoordinate,
                            boreMarking.XCoordinate,
                            boreMarking.QCoordinate,
                            boreMarking.QCoordinate));
                        break;

                    case SinkHole sinkHole:
                        // Sink holes use their own Depth instead of the wall thickness from
                        // GetBoreDepth.
                        result[boreHole.ViewDirection].Add(new Bore(
                            sinkHole.Diameter,
                            sinkHole.Depth,
                            sinkHole.XCoordinate,
                            sinkHole.XCoordinate,
                            sinkHole.QCoordinate,
                            sinkHole.QCoordinate));
                        break;

                    case LongHole longHole:
                        // The milled area is summed from four parts: a disc of Diameter, the Width
                        // x Height rectangle, and two strips of Diameter width along Height and
                        // along Width. With Diameter 10, Width 30 and Height 5 this is 78.54 + 150
                        // + 50 + 300 = 578.54, which is then multiplied by the bore depth.
                        double millingArcSection = longHole.Diameter * longHole.Diameter * Math.PI / 4;
                        double millingRectangleSection = longHole.Width * longHole.Height;
                        double millingArcRectangleSection = longHole.Diameter * longHole.Height;
                        double millingRectangleArcSection = longHole.Diameter * longHole.Width;
                        double millingTotalSection = millingArcSection + millingRectangleSection + millingArcRectangleSection + millingRectangleArcSection;
                        // The bounding box runs from the hole's X/Q coordinate to X + Width and Q
                        // + Height.
                        result[boreHole.ViewDirection].Add(new Milling(
                            millingTotalSection * GetBoreDepth(longHole),
                            longHole.XCoordinate,
                            longHole.XCoordinate + longHole.Width,
                            longHole.QCoordinate,
                            longHole.QCoordinate + longHole.Height));
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Converts contour data of the parsed document to processing steps.
        /// </summary>
        public Dictionary<ViewDirection, List<ProcessingStep>> ConvertContours()
        {

            // Same four preset keys as in ConvertBoreHoles. A contour with another ViewDirection
            // would throw on the result lookup.
            Dictionary<ViewDirection, List<ProcessingStep>> result = new Dictionary<ViewDirection, List<ProcessingStep>>();
            result[ViewDirection.FlangeTop] = new List<ProcessingStep>();
            result[ViewDirection.WebInside] = new List<ProcessingStep>();
            result[ViewDirection.FlangeBottom] = new List<ProcessingStep>();
            result[ViewDirection.WebOutside] = new List<ProcessingStep>();

            foreach (Contour contour in NcDocument.Contours)
            {
                // The thickness depends on the view direction. It is used as the cut depth for
                // burns and cope bores and inside the weld-bevel geometry in InterpretContour.
                double sheetThickness = GetSheetThickness(contour);
                List<SimpleContourEntry> flatContour = InterpretContour(contour, sheetThickness, out List<(Point, double radius)> copeBorePositions, out List<Milling> weldmentPreparation);

                // ContourType values other than the four handled here add no steps.
                switch (contour.ContourType)
                {
                    // Ausklinkung
                    case ContourType.Notched:
                        // Kontur ohne rechtwinklige Wegstücke ist der Ausbrenner
                        List<SimpleContourEntry> flameCuttingObjects = flatContour.Where(entry => !IsRightAngle(entry, GetSheetHeight(contour))).ToList();
                        // Axis-parallel lines lying on the sheet's outer edges were filtered out
                        // just above, so only the inner notch path is costed as burning. On a
                        // sheet 200 high, a horizontal line at Y = 200 is dropped, while slanted
                        // lines and arcs are kept.
                        foreach (SimpleContourEntry entry in flameCuttingObjects)
                        {
                            // Start and End are sorted per axis, so the box is lower-left to
                            // upper-right whatever the direction of travel. For an arc the box
                            // spans only its endpoints, not its bulge.
                            double contourEntryParameters_XLowerLeftCorner = entry.Start.X < entry.End.X ? entry.Start.X : entry.End.X;
                            double contourEntryParameters_XUpperRightCorner = entry.Start.X < entry.End.X ? entry.End.X : entry.Start.X;
                            double contourEntryParameters_YLowerLeftCorner = entry.Start.Y < entry.End.Y ? entry.Start.Y : entry.End.Y;
                            double contourEntryParameters_YUpperRightCorner = entry.Start.Y < entry.End.Y ? entry.End.Y : entry.Start.Y;
                            result[contour.ViewDirection].Add(
                                new Burn(entry.GetLength(), sheetThickness,
                                contourEntryParameters_XLowerLeftCorner, contourEntryParameters_XUpperRightCorner,
                                contourEntryParameters_YLowerLeftCorner, contourEntryParameters_YUpperRightCorner));
                        }
                        // Kontur mit Bissbohrungen
                        foreach ((Point center, double copeHoleDiameter) in copeBorePositions)
                        {
                            // Cope bores go through the full sheet thickness, at the corner points
                            // collected by InterpretContour.
                            result[contour.ViewDirection].Add(new Bore(copeHoleDiameter, sheetThickness, center.X, center.X, center.Y, center.Y));
                        }
                        // Kontur mit Schweißnahtvorbereitung
                        result[contour.ViewDirection].AddRange(weldmentPreparation);
                        break;
                    // T-Profil
                    case ContourType.TProfil:
                        // Unlike the notch case, every flattened entry is burned here, including
                        // lines on the sheet edges.
                        foreach (SimpleContourEntry entry in flatContour)
                        {
                            double contourEntryParameters_XLowerLeftCorner = entry.Start.X < entry.End.X ? entry.Start.X : entry.End.X;
                            double contourEntryParameters_XUpperRightCorner = entry.Start.X < entry.End.X ? entry.End.X : entry.Start.X;
                            double contourEntryParameters_YLowerLeftCorner = entry.Start.Y < entry.End.Y ? entry.Start.Y : entry.End.Y;
                            double contourEntryParameters_YUpperRightCorner = entry.Start.Y < entry.End.Y ? entry.End.Y : entry.Start.Y;
                            result[contour.ViewDirection].Add(
                                new Burn(entry.GetLength(), sheetThickness,
                                contourEntryParameters_XLowerLeftCorner, contourEntryParameters_XUpperRightCorner,
                                contourEntryParameters_YLowerLeftCorner, contourEntryParameters_YUpperRightCorner));
                        }
                        // Kontur mit Bissbohrungen
                        foreach ((Point center, double copeHoleDiameter) in copeBorePositions)
                        {
                            result[contour.ViewDirection].Add(new Bore(copeHoleDiameter, sheetThickness, center.X, center.X, center.Y, center.Y));
                        }
                        // Kontur mit Schweißnahtvorbereitung
                        result[contour.ViewDirection].AddRange(weldmentPreparation);
                        break;
                    // Anriss innen/außen
                    case ContourType.InnerMarking:
                    // Markings are costed by segment length only. The value -1 fills the second
                    // argument, which holds a diameter for bore markings. Cope bores and weld
                    // bevels are ignored for these types.
                    case ContourType.OuterMarking:
                        // Kontur mit geringer Schneidtiefe
                        foreach (SimpleContourEntry entry in flatContour)
                        {
                            double contourEntryParameters_XLowerLeftCorner = entry.Start.X < entry.End.X ? entry.Start.X : entry.End.X;
                            double contourEntryParameters_XUpperRightCorner = entry.Start.X < entry.End.X ? entry.End.X : entry.Start.X;
                            double contourEntryParameters_YLowerLeftCorner = entry.Start.Y < entry.End.Y ? entry.Start.Y : entry.End.Y;
                            double contourEntryParameters_YUpperRightCorner = entry.Start.Y < entry.End.Y ? entry.End.Y : entry.Start.Y;
                            result[contour.ViewDirection].Add(
                                new Marking(entry.GetLength(), -1d,
                                contourEntryParameters_XLowerLeftCorner, contourEntryParameters_XUpperRightCorner,
                                contourEntryParameters_YLowerLeftCorner, contourEntryParameters_YUpperRightCorner));
                        }
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Converts flange cut and web cut data of the parsed document to processing steps.
        /// </summary>
        public Dictionary<ViewDirection, List<ProcessingStep>> ConvertCuts()
        {
            double flangeHeight = NcDocument.Header.Height;
            // "B" is matched ignoring case. For that type the web height is WebThickness; for all
            // other types it is the header Width. flangeHeight is always the header Height.
            double webHeight = NcDocument.Header.ProfileType.Equals("B", StringComparison.OrdinalIgnoreCase) ? NcDocument.Header.WebThickness : NcDocument.Header.Width;

            Dictionary<ViewDirection, List<ProcessingStep>> result = new Dictionary<ViewDirection, List<ProcessingStep>>();
            result[ViewDirection.FlangeTop] = new List<ProcessingStep>();
            result[ViewDirection.WebInside] = new List<ProcessingStep>();
            result[ViewDirection.FlangeBottom] = new List<ProcessingStep>();
            result[ViewDirection.WebOutside] = new List<ProcessingStep>();

            // Each miter angle adds one saw step only if its magnitude exceeds epsilon, so a miter
            // of 0 adds nothing. Flange miters go to FlangeTop and web miters go to WebInside,
            // with the two height arguments swapped. FlangeBottom and WebOutside stay empty.
            if (Math.Abs(NcDocument.Header.FlangeMiterBack) > epsilon)
                result[ViewDirection.FlangeTop].Add(new Saw(webHeight, flangeHeight, NcDocument.Header.FlangeMiterBack));
            if (Math.Abs(NcDocument.Header.FlangeMiterFront) > epsilon)
                result[ViewDirection.FlangeTop].Add(new Saw(webHeight, flangeHeight, NcDocument.Header.FlangeMiterFront));
            if (Math.Abs(NcDocument.Header.WebMiterBack) > epsilon)
                result[ViewDirection.WebInside].Add(new Saw(flangeHeight, webHeight, NcDocument.Header.WebMiterBack));
            if (Math.Abs(NcDocument.Header.WebMiterFront) > epsilon)
                result[ViewDirection.WebInside].Add(new Saw(flangeHeight, webHeight, NcDocument.Header.WebMiterFront));

            return result;
        }

        /// <summary>
        /// Walks the entries as (X, Q) points with an optional Radius. A near-zero radius makes a
        /// straight line to the next point plus any weld-bevel millings. A non-zero radius looks at
        /// the next entry's CopeType. Arc gives an arc to the entry after it, centred on the next
        /// point. LineJointArc gives two lines through a corner point and records a cope bore
        /// there. Any other CopeType is a corner radius. Fewer than two entries give empty lists,
        /// and the last entry only ever ends a segment.
        /// </summary>
        private static List<SimpleContourEntry> InterpretContour(Contour contour, double sheetThickness, out List<(Point, double)> copeBorePositions, out List<Milling> weldmentPreparation)
        {
            List<SimpleContourEntry> flatContour = new List<SimpleContourEntry>();
            copeBorePositions = new List<(Point, double)>();
            weldmentPreparation = new List<Milling>();
            List<ContourEntry> curvedEntries = contour.ContourEntries;
            // The bound Count - 1 keeps index i + 1 valid. Where a branch uses three entries, the
            // ++i inside it together with the loop's own increment makes the next segment start at
            // entry i + 2.
            for (int i = 0; i < curvedEntries.Count - 1; ++i)
            {
                // Any radius below epsilon, including a negative one, is treated as a straight
                // segment.
                if (curvedEntries[i].Radius < epsilon)
                {
                    Point actualPoint = new Point(curvedEntries[i].XCoordinate, curvedEntries[i].QCoordinate, 0);
                    Point nextPoint = new Point(curvedEntries[i + 1].XCoordinate, curvedEntries[i + 1].QCoordinate, 0);
                    flatContour.Add(new ContourLine(actualPoint, nextPoint));

                    // Schweißvorbereitung?
                    foreach (WeldmentPreparation weldmentBevel in curvedEntries[i].WeldmentPreparations)
                    {
                        // Berechne den Abstand zwischen der Mittellinie des Bleches / Profils und der Schweißnaht
                        double centerlineToWeldSeamDistance = weldmentBevel.Angle > 0 ? sheetThickness - weldmentBevel.Distance : weldmentBevel.Distance;
                        // Berechne die Breite des Fugenfundments
                        double seamFundamentWidth = Math.Tan(weldmentBevel.Angle > 0 ? weldmentBevel.Angle : -weldmentBevel.Angle) * centerlineToWeldSeamDistance;
                        // Berechne die Querschnittsfläche der Fuge
                        double seamFundamentLength = centerlineToWeldSeamDistance * seamFundamentWidth / 2d;
                        // The bevel cross-section times the segment length gives the milled
                        // volume. The angle goes straight into Math.Tan, so it is in radians. For
                        // thickness 10, angle 0.5 and Distance 2: the distance is 8, the width is
                        // tan(0.5) x 8 = 4.37, the area is 8 x 4.37 / 2 = 17.48, and a 100-long
                        // line gives 1748. A negative angle uses Distance directly and the angle's
                        // magnitude.
                        double workingLength = seamFundamentLength * nextPoint.Subtract(actualPoint).Length();
                        double contourEntryParameters_XLowerLeftCorner = actualPoint.X < nextPoint.X ? actualPoint.X : nextPoint.X;
                        double contourEntryParameters_XUpperRightCorner = actualPoint.X < nextPoint.X ? nextPoint.X : actualPoint.X;
                        double contourEntryParameters_YLowerLeftCorner = actualPoint.Y < nextPoint.Y ? actualPoint.Y : nextPoint.Y;
                        double contourEntryParameters_YUpperRightCorner = actualPoint.Y < nextPoint.Y ? nextPoint.Y : actualPoint.Y;
                        weldmentPreparation.Add(
                            new Milling(workingLength, contourEntryParameters_XLowerLeftCorner, contourEntryParameters_XUpperRightCorner,
                            contourEntryParameters_YLowerLeftCorner, contourEntryParameters_YUpperRightCorner));
                    }
                }
                else
                {
                    // Wenn der Radius größer als Null ist, handelt es sich um einen Bogen
                    Point actualPoint = new Point(curvedEntries[i].XCoordinate, curvedEntries[i].QCoordinate, 0);
                    // The Count > i + 2 check protects the read of entry i + 2. On the second-last
                    // entry both three-point branches are skipped and the corner-radius branch
                    // runs instead.
                    if (curvedEntries[i + 1].CopeType == CopeType.Arc && curvedEntries.Count > i + 2)
                    {
                        // Wenn ein Bogen folgt, handelt es sich um eine Schnittbewegung
                        Point center = new Point(curvedEntries[i + 1].XCoordinate, curvedEntries[i + 1].QCoordinate, 0);
                        Point nextPoint = new Point(curvedEntries[i + 2].XCoordinate, curvedEntries[i + 2].QCoordinate, 0);
                        // ContourArc throws ArgumentException if either endpoint is not within
                        // 1e-6 of Radius from the centre, and that aborts the whole
                        // ConvertContours call.
                        flatContour.Add(new ContourArc(actualPoint, nextPoint, center, curvedEntries[i].Radius));
                        ++i;
                    }
                    else if (curvedEntries[i + 1].CopeType == CopeType.LineJointArc && curvedEntries.Count > i + 2)
                    {
                        // Bissbohrung
                        Point helpPoint = new Point(curvedEntries[i + 1].XCoordinate, curvedEntries[i + 1].QCoordinate, 0);
                        Point nextPoint = new Point(curvedEntries[i + 2].XCoordinate, curvedEntries[i + 2].QCoordinate, 0);
                        flatContour.Add(new ContourLine(actualPoint, helpPoint));
                        flatContour.Add(new ContourLine(helpPoint, nextPoint));

                        // The corner point and this entry's Radius are stored as the cope bore
                        // that ConvertContours turns into a Bore step.
                        copeBorePositions.Add((helpPoint, curvedEntries[i].Radius));
                        ++i;
                    }
                    else
                    {
                        // Wenn kein Bogen folgt, handelt es sich um einen Eckenradius
                        if (flatContour.Any() && flatContour.Last() is ContourLine last)
                        {
                            // The centre is offset from the arc start by Radius, along the
                            // previous line's direction crossed with UnitZ. With the right-handed
                            // cross product, a line heading +X gives (0, -1, 0), so the centre
                            // lies Radius below the start. If the next point is not on that
                            // circle, ContourArc throws.
                            Vector directionOfPreviousLine = last.Direction.Normalize();
                            directionOfPreviousLine = directionOfPreviousLine.Cross(Vector.UnitZ);
                            Point center = actualPoint.Add(directionOfPreviousLine.Scale(curvedEntries[i].Radius));
                            Point nextPoint = new Point(curvedEntries[i + 1].XCoordinate, curvedEntries[i + 1].QCoordinate, 0);
                            flatContour.Add(new ContourArc(actualPoint, nextPoint, center, curvedEntries[i].Radius));
                        }
                        else
                        {
                            // With no preceding line (first entry, or the previous segment is an
                            // arc) there is no direction to place a centre from, so the rounded
                            // corner becomes a straight line.
                            Point nextPoint = new Point(curvedEntries[i + 1].XCoordinate, curvedEntries[i + 1].QCoordinate, 0);
                            flatContour.Add(new ContourLine(actualPoint, nextPoint));
                        }
                    }
                }
            }
            return flatContour;
        }

        /// <summary>
        /// Depth for through bores, threaded bores and long holes. Web views return
        /// FlangeThickness; all other views return WebThickness.
        /// </summary>
        private double GetBoreDepth(BoreHole boreHole)
        {
            if (boreHole.ViewDirection == ViewDirection.WebInside || boreHole.ViewDirection == ViewDirection.WebOutside)
                return NcDocument.Header.FlangeThickness;
            else
                return NcDocument.Header.WebThickness;
        }

        // Entscheidet ob es sich beim Teilstück um einen 90° Eck handelt
        private bool IsRightAngle(SimpleContourEntry simpleEntry, double sheetHeight)
        {
            // True only for axis-parallel lines on the sheet boundary. A horizontal line must have
            // Y within epsilon of 0 or of sheetHeight. A vertical line must have X within epsilon
            // of 0 or of the header Length. Arcs and slanted lines always return false.
            if (simpleEntry is ContourLine l)
            {
                if (1 - Math.Abs(l.Direction.Normalize().Dot(Vector.UnitX)) < epsilon)
                    return l.Start.Y < epsilon || l.Start.Y > sheetHeight - epsilon;
                if (1 - Math.Abs(l.Direction.Normalize().Dot(Vector.UnitY)) < epsilon)
                    return l.Start.X < epsilon || l.Start.X > NcDocument.Header.Length - epsilon;
            }
            return false;
        }

        /// <summary>
        /// Web views use the header Height and the other views use Width. This is the sheet height
        /// that IsRightAngle tests Y against.
        /// </summary>
        private double GetSheetHeight(Contour contour)
        {
            if (contour.ViewDirection == ViewDirection.WebInside || contour.ViewDirection == ViewDirection.WebOutside)
                return NcDocument.Header.Height;
            else
                return NcDocument.Header.Width;
        }

        /// <summary>
        /// Web views return FlangeThickness and the other views return WebThickness. The result is
        /// the cut depth for every contour step of that contour.
        /// </summary>
        private double GetSheetThickness(Contour contour)
        {
            if (contour.ViewDirection == ViewDirection.WebInside || contour.ViewDirection == ViewDirection.WebOutside)
                return NcDocument.Header.FlangeThickness;
            else
                return NcDocument.Header.WebThickness;
        }
    }

    /// <summary>
    /// A flattened contour segment in the X/Q plane (Z = 0), which ConvertContours reads for its
    /// length and endpoint bounding box.
    /// </summary>
    abstract class SimpleContourEntry
    {
        internal Point Start;
        internal Point End;

        internal SimpleContourEntry(Point start, Point end) { Start = start; End = end; }
        internal abstract double GetLength();
    }

    class ContourLine : SimpleContourEntry
    {
        internal Vector Direction;

        internal ContourLine(Point start, Point end) : base(start, end)
        {
            // The direction is stored already normalized. IsRightAngle and the corner-radius
            // centre placement both read it.
            Direction = end.Subtract(start).Normalize();
        }

        internal override double GetLength() => End.Subtract(Start).Length();
    }

    class ContourArc : SimpleContourEntry
    {
        private const double epsilon = 1e-06;

        internal Point Center;
        internal double Radius;

        internal ContourArc(Point start, Point end, Point center, double radius) : base(start, end)
        {
            // Both endpoints must lie on the circle within 1e-6, so a point that does not fit the
            // radius aborts construction.
            if (Math.Abs(start.DistanceTo(center) - radius) > epsilon)
                throw new ArgumentException("Error: Radius incompatible to distance from start point to center point");
            if (Math.Abs(end.DistanceTo(center) - radius) > epsilon)
                throw new ArgumentException("Error: Radius incompatible to distance from end point to center point");

            Center = center;
            Radius = radius;
        }

        /// <summary>
        /// The length is the angle between the start and end radius vectors times the radius. Acos
        /// only returns 0 to π, so the shorter arc is always measured, and equal start and end
        /// points give 0. Clamping the cosine to [-1, 1] stops rounding from producing NaN. A
        /// quarter circle of radius 10 gives π/2 x 10 = 15.71.
        /// </summary>
        internal override double GetLength()
        {
            double angle;
            Vector v1 = Start.Subtract(Center);
            v1 = v1.Normalize();
            double cosine = v1.Dot(End.Subtract(Center).Normalize());
            angle = Math.Acos(Math.Max(-1d, Math.Min(1d, cosine)));

            return angle * Radius;
        }
    }
}
