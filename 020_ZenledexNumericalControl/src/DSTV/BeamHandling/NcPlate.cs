/*
 * Turns one plane face of a plate body into DSTV contour and bore-hole descriptors and renders
 * them as text. AnalyzePlate picks the face, runs FaceAnalyzer on it, attaches thread handedness
 * to matching holes and can add counterbores and countersinks found on the opposite face. The
 * results are cached in contours and boreHoles, which stay null until then. ToString,
 * ApplyWeldWarp and ApplyOffset trigger that analysis on demand and then work on the cached lists
 * in place. CombinePlates analyzes several plates, shifts each by its offset and merges them,
 * stitching their outer contours into one outline.
 */
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.Numerics;
using Zenledex.NumericalControl.DSTV.Document;
using Zenledex.NumericalControl.DSTV.GeometryDetection;
using Zenledex.NumericalControl.DSTV.GeometryDetection.DataStructures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.NumericalControl.DSTV.BeamHandling
{
    class NcPlate
    {
        internal ViewDirection ViewDirection { get; }
        internal IBody PlateBody { get; }
        /// <summary>
        /// Null until AnalyzePlate runs. Together with contours it acts as the cache flag, so
        /// setting both elsewhere, as CombinePlates does, makes AnalyzePlate return at once.
        /// </summary>
        internal List<NcHoleDescriptor> boreHoles { get; private set; }
        internal List<NcContour> contours { get; private set; }
        internal double Thickness { get; private set; }
        internal double BeamLength { get; private set; }

        private readonly bool useOutermost;
        internal readonly bool considerInnerContours;
        private readonly List<ThreadData> threadData;
        /// <summary>
        /// Read only during analysis, so changing it after AnalyzePlate has filled the cache does
        /// not change the holes.
        /// </summary>
        internal bool IncludeBackside { get; set; }

        internal NcPlate(ViewDirection viewDirection, IBody plateBody, double thickness, double beamLength,
            bool useOutermost = false, bool considerInnerContours = false, List<ThreadData> threadData = null,
            bool includeBackside = false)
        {
            this.ViewDirection = viewDirection;
            this.PlateBody = plateBody;
            this.Thickness = thickness;
            this.BeamLength = beamLength;
            this.useOutermost = useOutermost;
            this.considerInnerContours = considerInnerContours;
            this.threadData = threadData;
            this.IncludeBackside = includeBackside;
        }

        /// <summary>
        /// Clamps only contours already analyzed. Unlike the other operations it does not trigger
        /// AnalyzePlate, so before analysis it does nothing.
        /// </summary>
        internal void ClampContours(double xBound, double qBound)
        {
            if (contours != null)
            {
                foreach (var cont in contours)
                {
                    cont.ClampCoordinates(xBound, qBound);
                }
            }
        }

        /// <summary>
        /// Requires at least one plate, and takes thickness, length and the inner-contour flag from
        /// the first. Each input plate is analyzed and shifted in place. The merged plate has no
        /// body but has filled lists, so its own AnalyzePlate returns the cache and never touches
        /// the body. Outer contours are folded pairwise in list order: with three plates the result
        /// is Stitch(Stitch(A, B), C).
        /// </summary>
        internal static NcPlate CombinePlates(ViewDirection viewDirection, List<(double Offset, NcPlate plate)> plates)
        {
            var mergedPlate = new NcPlate(viewDirection, null, plates[0].plate.Thickness, plates[0].plate.BeamLength,
                considerInnerContours: plates[0].plate.considerInnerContours);

            List<NcContour> outerContours = new List<NcContour>();

            mergedPlate.boreHoles = new List<NcHoleDescriptor>();
            mergedPlate.contours = new List<NcContour>();

            foreach ((double offset, NcPlate plate) in plates)
            {
                // Analysis must come first so that ApplyOffset has lists to move. ApplyOffset
                // itself skips offsets below 1E-6.
                plate.AnalyzePlate();
                plate.ApplyOffset(offset);

                mergedPlate.boreHoles.AddRange(plate.boreHoles);

                foreach (NcContour contour in plate.contours)
                {
                    if (contour.ContourType == ContourType.Outer)
                    {
                        outerContours.Add(contour);
                    }
                    else
                    {
                        mergedPlate.contours.Add(contour);
                    }
                }
            }

            if (outerContours.Count > 0)
            {
                mergedPlate.contours.Add(outerContours.Aggregate((acc, next) => StitchContours(viewDirection, acc, next)));
            }
            return mergedPlate;
        }

        /// <summary>
        /// Joins two outlines across the seam where the first contour's right end meets the second
        /// contour's left end. It takes the two entries of largest X from the first contour and of
        /// smallest X from the second, so each contour needs at least two entries. It orders each
        /// pair by Q, then walks each contour cyclically between its pair, leaving the pair itself
        /// out.
        /// </summary>
        private static NcContour StitchContours(ViewDirection viewDirection, NcContour firstContour, NcContour secondContour)
        {
            NcContour mergedContour = new NcContour(firstContour.ViewDirection, firstContour.ContourType);

            var firstMaxCoords = firstContour.ContourEntries.OrderByDescending(entry => entry.XCoordinate).Take(2).ToArray();
            var secondMaxCoords = secondContour.ContourEntries.OrderBy(entry => entry.XCoordinate).Take(2).ToArray();

            (int firstMaxEntryIndex, int firstMaxEntryIndex2) = firstMaxCoords[0].QCoordinate > firstMaxCoords[1].QCoordinate ?
                (firstContour.ContourEntries.IndexOf(firstMaxCoords[0]), firstContour.ContourEntries.IndexOf(firstMaxCoords[1])) :
                (firstContour.ContourEntries.IndexOf(firstMaxCoords[1]), firstContour.ContourEntries.IndexOf(firstMaxCoords[0]));
            (int secondMaxEntryIndex, int secondMaxEntryIndex2) = secondMaxCoords[0].QCoordinate > secondMaxCoords[1].QCoordinate ?
                (secondContour.ContourEntries.IndexOf(secondMaxCoords[0]), secondContour.ContourEntries.IndexOf(secondMaxCoords[1])) :
                (secondContour.ContourEntries.IndexOf(secondMaxCoords[1]), secondContour.ContourEntries.IndexOf(secondMaxCoords[0]));

            // Top and Back swap the roles of each pair, so in those views each walk starts after
            // the lower-Q seam entry instead of the higher-Q one.
            if (viewDirection == ViewDirection.Top || viewDirection == ViewDirection.Back)
            {
                (firstMaxEntryIndex, firstMaxEntryIndex2) = (firstMaxEntryIndex2, firstMaxEntryIndex);
                (secondMaxEntryIndex, secondMaxEntryIndex2) = (secondMaxEntryIndex2, secondMaxEntryIndex);
            }

            int firstCount = firstContour.ContourEntries.Count();
            int secondCount = secondContour.ContourEntries.Count();
            // Example: with four entries, the higher-Q seam entry at index 2 and the other at
            // index 1, the walk starts at 3, adds 3 and then 0, and stops at 1. The first contour
            // thus contributes everything but its two seam entries.
            int i = (firstMaxEntryIndex + 1) % firstCount;
            while (i != firstMaxEntryIndex2)
            {
                mergedContour.ContourEntries.Add(firstContour.ContourEntries[i]);
                i = (i + 1) % firstCount;
            }

            // The second contour is walked from after its second seam entry up to, but not
            // including, its first, and its entries are appended after those of the first contour.
            i = (secondMaxEntryIndex2 + 1) % secondCount;
            while (i != secondMaxEntryIndex)
            {
                mergedContour.ContourEntries.Add(secondContour.ContourEntries[i]);
                i = (i + 1) % secondCount;
            }
            return mergedContour;
        }

        /// <summary>
        /// Results are computed once, and a later call reuses them even if IncludeBackside has
        /// changed since.
        /// </summary>
        internal void AnalyzePlate()
        {
            if (boreHoles != null && contours != null)
            {
                // Using cached results.
                return;
            }
            // Picks the face either as the extreme face along the view axis or as the largest face
            // opposing the view normal; see those helpers.
            IPlaneFace face = useOutermost ?
                GetOutermostFace() :
                GetDominantFace(Utility.GetFaceNormalFromViewDirection(ViewDirection));
            // A body with no matching face yields empty lists, which also marks the plate as
            // analyzed.
            if (face == null)
            {
                contours = new List<NcContour>();
                boreHoles = new List<NcHoleDescriptor>();
                return;
            }
            var analyzer = new FaceAnalyzer(face, ViewDirection, Thickness, BeamLength, considerInnerContours);
            (contours, boreHoles) = analyzer.GetDescriptors();

            foreach (var thread in threadData ?? Enumerable.Empty<ThreadData>())
            {
                var center = new PlanarVertex(thread.Center, ViewDirection);
                // A thread attaches to the first hole whose center lies within 1E-6 of the thread
                // center projected into this view. Threads with no matching hole are dropped.
                var foundHole = boreHoles.FirstOrDefault(hole => hole.Center.DistanceTo(center) < 1E-6);
                if (foundHole != null)
                {
                    foundHole.Thread = thread.IsLeftHanded ? ThreadType.LeftHanded : ThreadType.RightHanded;
                }
            }

            // Backside holes are added after threads are assigned, so they never receive a thread
            // type.
            if (IncludeBackside)
            {
                face = useOutermost ?
                    GetOutermostFace(true) :
                    GetDominantFace(Utility.GetFaceNormalFromViewDirection(ViewDirection).Scale(-1));
                if (face != null)
                {
                    // The opposite face is read in the reverse view, Front with Back and Top with
                    // Bottom, so its holes come out in that view's coordinates.
                    ViewDirection viewDirection = ViewDirection;
                    switch (ViewDirection)
                    {
                        case ViewDirection.Front:
                            viewDirection = ViewDirection.Back;
                            break;
                        case ViewDirection.Back:
                            viewDirection = ViewDirection.Front;
                            break;
                        case ViewDirection.Top:
                            viewDirection = ViewDirection.Bottom;
                            break;
                        case ViewDirection.Bottom:
                            viewDirection = ViewDirection.Top;
                            break;
                    }
                    // Inner contours are not requested here and the backside contours are
                    // discarded. Only counterbores and countersinks from the backside are kept.
                    FaceAnalyzer backsideAnalyzer = new FaceAnalyzer(face, viewDirection, Thickness, BeamLength, false);
                    var (_, backsideHoles) = backsideAnalyzer.GetDescriptors();
                    this.boreHoles.AddRange(backsideHoles.Where(hole => hole.HoleType == BoreHoleType.CounterBore || hole.HoleType == BoreHoleType.CounterSink));
                }
            }
        }

        /// <summary>
        /// Keeps plane faces whose normal opposes the given one: with unit vectors, 1 + dot falls
        /// below 1e-6 only when the dot product is within 1e-6 of -1. Of those, the face with the
        /// largest area wins, and if none remain the result is null.
        /// </summary>
        private IPlaneFace GetDominantFace(Vector normal)
        {
            return PlateBody.GetFaces().Where(face => face is IPlaneFace).Cast<IPlaneFace>()
                   .Where(face => 1 + face.Normal.Dot(normal) < 1e-6)
                   .OrderByDescending(face => face.Area)
                   .FirstOrDefault();

        }

        /// <summary>
        /// Uses the same opposite-normal filter, then picks the face whose root point lies furthest
        /// along the view axis: highest Z for Front, lowest Z for Back, highest Y for Top and
        /// lowest Y for Bottom. A backside request flips the normal and reverses each ordering.
        /// </summary>
        private IPlaneFace GetOutermostFace(bool backSide = false)
        {
            var normal = Utility.GetFaceNormalFromViewDirection(ViewDirection);
            if (backSide)
            {
                normal = normal.Scale(-1);
            }
            var candidates = PlateBody.GetFaces().Where(face => face is IPlaneFace).Cast<IPlaneFace>()
                   .Where(face => 1 + face.Normal.Dot(normal) < 1e-6).ToList();

            switch (ViewDirection)
            {
                case ViewDirection.Front:
                    candidates = backSide ? candidates.OrderBy(face => face.RootPoint.Z).ToList() : candidates.OrderByDescending(face => face.RootPoint.Z).ToList();
                    break;
                case ViewDirection.Back:
                    candidates = backSide ? candidates.OrderByDescending(face => face.RootPoint.Z).ToList() : candidates.OrderBy(face => face.RootPoint.Z).ToList();
                    break;
                case ViewDirection.Top:
                    candidates = backSide ? candidates.OrderBy(face => face.RootPoint.Y).ToList() : candidates.OrderByDescending(face => face.RootPoint.Y).ToList();
                    break;
                case ViewDirection.Bottom:
                    candidates = backSide ? candidates.OrderByDescending(face => face.RootPoint.Y).ToList() : candidates.OrderBy(face => face.RootPoint.Y).ToList();
                    break;
            }
            return candidates.FirstOrDefault();
        }

        /// <summary>
        /// Writes the contours, then a BO block with one line per hole when holes exist and bore
        /// export is enabled in Settings.BlockExport. Column widths are the maximum per column over
        /// all holes: widths (X,5),(Y,3) and (X,7),(Y,2) give X 7 and Y 3.
        /// </summary>
        public override string ToString()
        {
            // Zips a list of lists element by element assuming that each list is of equal length.
            // Keeps the string value of the first list and chooses the larger column int value.
            // Assumes that the fields are sorted by field key index.
            List<(string, int)> ZipLists(List<List<(string, int)>> lists)
            {
                List<(string, int)> retVal = new List<(string, int)>();
                for (int i = 0; i < lists[0].Count; i++)
                {
                    var column = lists[0][i];
                    for (int j = 1; j < lists.Count; j++)
                    {
                        column = (column.Item1, Math.Max(column.Item2, lists[j][i].Item2));
                    }
                    retVal.Add(column);
                }
                return retVal;
            }

            // As with the other operations, text output triggers analysis on demand.
            if (contours == null || boreHoles == null)
            {
                AnalyzePlate();
            }

            var builder = new System.Text.StringBuilder();
            foreach (var cont in contours ?? Enumerable.Empty<NcContour>())
            {
                builder.Append(cont);
            }
            if ((boreHoles?.Any() ?? false) && Settings.BlockExport[BlockType.Bore])
            {
                var columnWidths = ZipLists(boreHoles.Select(boreHole => boreHole.GetFormattingInfo()).ToList());
                // Column keys must be distinct, since ToDictionary throws on a repeated key.
                var computedFormatting = columnWidths.ToDictionary(pair => pair.Item1, pair => pair.Item2);

                builder.AppendLine("BO");
                foreach (var boreHole in boreHoles)
                {
                    // The same dictionary is assigned to every hole, so all lines share the
                    // computed widths. It stays set on the holes after ToString returns.
                    boreHole.FormattingInformation = computedFormatting;
                    builder.AppendLine(boreHole.ToString());
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Analyzes first if needed, then hands the factor to each cached contour and hole.
        /// </summary>
        internal void ApplyWeldWarp(double weldWarpFactor)
        {
            if (contours == null || boreHoles == null)
            {
                AnalyzePlate();
            }

            foreach (var cont in contours)
            {
                cont.ApplyWeldWarpFactor(weldWarpFactor);
            }
            foreach (var hole in boreHoles)
            {
                hole.ApplyWeldWarpFactor(weldWarpFactor);
            }
        }

        /// <summary>
        /// Offsets below 1E-6 in magnitude return before any analysis happens. Otherwise the plate
        /// is analyzed if needed and every contour and hole receives the offset.
        /// </summary>
        internal void ApplyOffset(double offset)
        {
            if (Math.Abs(offset) < 1E-6)
            {
                return;
            }

            if (contours == null || boreHoles == null)
            {
                AnalyzePlate();
            }

            foreach (var cont in contours)
            {
                cont.ApplyOffset(offset);
            }
            foreach (var hole in boreHoles)
            {
                hole.ApplyOffset(offset);
            }
        }
    }
}
