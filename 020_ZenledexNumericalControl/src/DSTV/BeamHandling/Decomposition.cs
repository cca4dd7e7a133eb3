/*
 * Splits a beam solid into flat plates grouped by view direction, together with the beam's
 * signatures and markings. The body is first moved out of its NC coordinate system and then
 * shifted so its bounding box starts at the origin. The combined transform is applied to thread
 * data, signatures and markings so they line up with the plates. Plates come from intersecting the
 * corrected body with a large box placed on each cut plane; the planes are either the beam's
 * alternate planes or are computed from the profile dimensions. Segmented beams are first cut into
 * per-segment bodies, each corrected on its own and tagged with an offset along the beam.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Numerics;
using Zenledex.NumericalControl.DSTV.Document;

namespace Zenledex.NumericalControl.DSTV.BeamHandling
{
    internal static class Decomposition
    {
        /// <summary>
        /// The order matters: the bounding box used for the shift is measured only after the
        /// inverse NC transform has been applied. correctionTransform combines both steps so
        /// callers can move other beam data into the same frame as the returned body.
        /// </summary>
        internal static IBody CoordinateCorrection(INcBeam beam, out Matrix correctionTransform)
        {
            var correctedBody = beam.BeamBody.Copy();
            var inverseCoordinateSystemTransform = beam.NcCoordinates.ToMatrix().Invert();
            correctedBody.ApplyTransform(inverseCoordinateSystemTransform);
            var boxCorrection = GetBoxCorrection(correctedBody);
            correctedBody.ApplyTransform(boxCorrection);
            correctionTransform =  inverseCoordinateSystemTransform.Multiply(boxCorrection);
            return correctedBody;
        }

        /// <summary>
        /// Builds a translation that moves the body's bounding-box minimum corner to the origin,
        /// taken axis by axis.
        /// </summary>
        internal static Matrix GetBoxCorrection(IBody body)
        {
            var (lowerValues, upperValues) = body.GetBoundingBox();
            var lower = lowerValues.ToArray();
            var upper = upperValues.ToArray();

            var offsets = new double[3];
            for (var i = 0; i < 3; i++)
            {
                // Negates the smaller of the two bounds, e.g. lower x = -5 and upper x = 20 give
                // an offset of 5. When the bounds are equal, the upper value is used, which is the
                // same number.
                offsets[i] = lower[i] < upper[i] ? -lower[i] : -upper[i];
            }

            return Matrix.CreateTranslation(offsets[0], offsets[1], offsets[2]);
        }
        /// <summary>
        /// Returns an empty dictionary and empty signature and marking lists for types outside
        /// DecomposableTypes.
        /// </summary>
        internal static Dictionary<ViewDirection, List<NcPlate>> DecomposeBeam(
            INcBeam beam, out List<NcSignature> signatures, out List<NcContour> markings)
        {
            var plates = new Dictionary<ViewDirection, List<NcPlate>>();

            // The out variable holds the full combined transform (inverse NC plus box shift), not
            // just the box shift.
            var correctedBody = CoordinateCorrection(beam, out var boxCorrection);
            signatures = new List<NcSignature>();
            markings = new List<NcContour>();

            var threadDataByView = new Dictionary<ViewDirection, List<ThreadData>>();
            // Every direction gets a list so the indexer lookups further down never miss, even for
            // directions without threads.
            foreach (ViewDirection direction in Enum.GetValues(typeof(ViewDirection)))
            {
                threadDataByView[direction] = new List<ThreadData>();
            }

            // Thread data is moved into the corrected frame before its normal is classified;
            // entries whose normal maps to no view direction are dropped.
            if (beam is IThreadDataProvider threadProvider)
            {
                foreach (var data in threadProvider.GetThreadData())
                {
                    data.Transform(boxCorrection);
                    if (Utility.TryGetViewDirectionFromNormalVector(data.Normal, out var viewDirection))
                    {
                        threadDataByView[viewDirection].Add(data);
                    }
                }
            }

            if (IsDecomposable(beam))
            {
                // A B beam becomes one Front plate holding the whole corrected body with web
                // thickness; only this branch passes true as the last constructor argument.
                if (beam.TypeAbbreviation == NcBeamType.B)
                {
                    plates[ViewDirection.Front] = new List<NcPlate>
                    {
                        new NcPlate(ViewDirection.Front, correctedBody, beam.WebThickness, beam.Length,
                            false, beam.TypeAbbreviation == NcBeamType.M, threadDataByView[ViewDirection.Front], true)
                    };
                    signatures = GetSignatures(beam, boxCorrection);
                    markings = GetMarkings(beam, boxCorrection);
                }
                else if (beam.TypeAbbreviation == NcBeamType.M)
                {
                    // An M beam gets one plate per view direction, each built from the whole
                    // corrected body. Front and Back use the web thickness and the rest use the
                    // flange thickness.
                    foreach (ViewDirection direction in Enum.GetValues(typeof(ViewDirection)))
                    {
                        var thickness = direction == ViewDirection.Front || direction == ViewDirection.Back
                            ? beam.WebThickness
                            : beam.FlangeThickness;
                        plates[direction] = new List<NcPlate>
                        {
                            new NcPlate(direction, correctedBody, thickness,
                                beam.Length, true, beam.TypeAbbreviation == NcBeamType.M, threadDataByView[direction], false)
                        };
                    }
                    signatures = GetSignatures(beam, boxCorrection);
                    markings = GetMarkings(beam, boxCorrection);
                }
                else
                {
                    var cutPlanes = GetCutPlanes(beam);

                    // Planes from GetCutPlanes are computed from Length, Width and Height measured
                    // from the origin, so they already fit the corrected body. Only alternate
                    // planes need the correction transform.
                    var planeCorrection = beam is IHasAlternateCutPlanes
                        ? boxCorrection
                        : Matrix.Identity;

                    foreach (var viewDirection in cutPlanes.Keys)
                    {
                        var thickness = viewDirection == ViewDirection.Front || viewDirection == ViewDirection.Back
                            ? beam.WebThickness
                            : beam.FlangeThickness;
                        // ExtractSheets can return several disconnected pieces, and each becomes
                        // its own plate.
                        var bodies = ExtractSheets(beam, correctedBody, cutPlanes[viewDirection].Select(plane => plane.Transform(ref planeCorrection)).ToList());
                        plates[viewDirection] = bodies.Select(sheet => new NcPlate(viewDirection, sheet,
                            thickness, beam.Length, false, beam.TypeAbbreviation == NcBeamType.M, threadDataByView[viewDirection], false)).ToList();

                        // This runs on every loop pass, so plates added in later passes are still
                        // marked; setting the flag again on earlier plates changes nothing.
                        if (beam.TypeAbbreviation == NcBeamType.I || beam.TypeAbbreviation == NcBeamType.U ||
                            beam.TypeAbbreviation == NcBeamType.L || beam.TypeAbbreviation == NcBeamType.T)
                        {
                            if (plates.ContainsKey(ViewDirection.Front))
                            {
                                foreach (var frontPlate in plates[ViewDirection.Front])
                                {
                                    frontPlate.IncludeBackside = true;
                                }
                            }
                            if (plates.ContainsKey(ViewDirection.Back))
                            {
                                foreach (var backPlate in plates[ViewDirection.Back])
                                {
                                    backPlate.IncludeBackside = true;
                                }
                            }
                        }

                        // For L and T profiles, the Top and Bottom plates are marked as well.
                        if (beam.TypeAbbreviation == NcBeamType.L || beam.TypeAbbreviation == NcBeamType.T)
                        {
                            if (plates.ContainsKey(ViewDirection.Top))
                            {
                                foreach (var topPlate in plates[ViewDirection.Top])
                                {
                                    topPlate.IncludeBackside = true;
                                }
                            }
                            if (plates.ContainsKey(ViewDirection.Bottom))
                            {
                                foreach (var bottomPlate in plates[ViewDirection.Bottom])
                                {
                                    bottomPlate.IncludeBackside = true;
                                }
                            }
                        }
                    }

                    signatures = GetSignatures(beam, boxCorrection);
                    markings = GetMarkings(beam, boxCorrection);
                }

                
            }

            return plates;
        }

        /// <summary>
        /// Each plate is paired with its segment offset plus the running offset accumulated from
        /// earlier first segments.
        /// </summary>
        internal static Dictionary<ViewDirection, List<(double offset, NcPlate plate)>> DecomposeSegmentedBeam(
            ISegmentedNcBeam ncBeam, out List<NcSignature> signatures, out List<NcContour> markings)
        {
            // All directions are pre-filled here, unlike in DecomposeBeam, so directions without
            // plates come back as empty lists.
            var plates = new Dictionary<ViewDirection, List<(double offset, NcPlate plate)>>();
            foreach (ViewDirection direction in Enum.GetValues(typeof(ViewDirection)))
            {
                plates[direction] = new List<(double, NcPlate)>();
            }


            // Signatures and markings stay empty in this method.
            signatures = new List<NcSignature>();
            markings = new List<NcContour>();

            var segmentedBody = GetBeamSegments(ncBeam);

            double currentOffset = 0;
            // Segments whose body could not be cut out, which comes back as null, are skipped and
            // add no offset.
            foreach (var (definition, body) in segmentedBody.Where(seg => seg.Item2 != null))
            {
                // Each segment gets its own box shift, measured on that segment's body alone.
                var boxCorrection = GetBoxCorrection(body);
                body.ApplyTransform(boxCorrection);

                if (IsDecomposable(ncBeam))
                {
                    if (ncBeam.TypeAbbreviation == NcBeamType.B)
                    {
                        // Unlike in DecomposeBeam, the B plate receives no thread data, and its
                        // last flag is false.
                        plates[ViewDirection.Front].Add((definition.Offset + currentOffset, new NcPlate(
                            ViewDirection.Front, body, ncBeam.WebThickness, ncBeam.Length,
                            false, ncBeam.TypeAbbreviation == NcBeamType.M, null, false)));
                    }
                    else
                    {
                        // M beams reach this branch and take the C-profile planes, whereas
                        // DecomposeBeam treats M separately.
                        var cutPlanes = GetCutPlanes(ncBeam);

                        // For alternate planes, the inverse NC transform and this segment's box
                        // shift are combined here, because the segment body carries only the box
                        // shift applied above.
                        var planeCorrection = ncBeam is IHasAlternateCutPlanes
                            ? ncBeam.NcCoordinates.ToMatrix().Invert().Multiply(boxCorrection)
                            : Matrix.Identity;

                        foreach (var viewDirection in cutPlanes.Keys)
                        {
                            var thickness = viewDirection == ViewDirection.Front || viewDirection == ViewDirection.Back
                                ? ncBeam.WebThickness
                                : ncBeam.FlangeThickness;
                            // The singular ExtractSheet keeps only the first piece from each cut.
                            plates[viewDirection].Add((definition.Offset + currentOffset, new NcPlate(viewDirection,
                                ExtractSheet(ncBeam, body,
                                    cutPlanes[viewDirection].Select(plane => plane.Transform(ref planeCorrection)).ToList()),
                                thickness, ncBeam.Length, false, ncBeam.TypeAbbreviation == NcBeamType.M, null, false)));
                        }
                    }
                }


                if (definition.IsFirst)
                {
                    // Example: if a first segment's box shift has X = 3, later segments' offsets
                    // grow by 3.
                    currentOffset = currentOffset += boxCorrection.Translation.X;
                }
            }
            return plates;
        }

        /// <summary>
        /// Each signature is moved into the corrected frame and kept only if its normal maps to a
        /// view direction.
        /// </summary>
        internal static List<NcSignature> GetSignatures(INcBeam beam, Matrix correctionTransform)
        {
            List<NcSignature> signatures = new List<NcSignature>();

            foreach (var signature in beam.GetSignatures())
            {
                signature.Transform(correctionTransform);
                if (Utility.TryGetViewDirectionFromNormalVector(signature.Normal, out var viewDirection))
                {
                    signatures.Add(new NcSignature(viewDirection, signature));
                }
            }
            return signatures;
        }

        internal static List<NcContour> GetMarkings(INcBeam beam, Matrix correctionTransform)
        {
            List<NcContour> markings = new List<NcContour>();

            foreach (var marking in beam.GetMarkings())
            {
                // Only the normal is transformed here for classification; MarkingAnalyzer receives
                // the transform to place the contour itself.
                if (Utility.TryGetViewDirectionFromNormalVector(marking.Normal.Transform(correctionTransform), out var viewDirection))
                {
                    var analyzer = new MarkingAnalyzer(marking, viewDirection, correctionTransform);
                    markings.AddRange(analyzer.GetNcContours());
                }
            }
            return markings;
        }

        internal static IBody ExtractSheet(INcBeam beam, IBody correctedBody, List<Plane> cutPlanes)
        {
            // A list with two or more planes uses only the first two; an empty list fails when
            // indexed.
            return cutPlanes.Count != 1 ? ExtractSheet(beam, correctedBody, cutPlanes[0], cutPlanes[1]) : ExtractSheet(beam, correctedBody, cutPlanes[0]);
        }

        internal static IBody ExtractSheet(INcBeam beam, IBody correctedBody, Plane cutPlane)
        {
            // A fresh cutting box sized from the beam is built on every call.
            return ExtractSheet(correctedBody, CreateBox(beam), cutPlane);
        }

        internal static IBody ExtractSheet(INcBeam beam, IBody correctedBody, Plane firstCutPlane, Plane secondCutPlane)
        {
            return ExtractSheet(correctedBody, CreateBox(beam), firstCutPlane, secondCutPlane);
        }

        internal static List<IBody> ExtractSheets(INcBeam beam, IBody correctedBody, List<Plane> cutPlanes)
        {
            // Same dispatch rule as ExtractSheet, but every resulting piece is kept.
            return cutPlanes.Count != 1 ? ExtractSheets(beam, correctedBody, cutPlanes[0], cutPlanes[1]) : ExtractSheets(beam, correctedBody, cutPlanes[0]);
        }

        internal static List<IBody> ExtractSheets(INcBeam beam, IBody correctedBody, Plane cutPlane)
        {
            return ExtractSheets(correctedBody, CreateBox(beam), cutPlane);
        }

        internal static List<IBody> ExtractSheets(INcBeam beam, IBody correctedBody, Plane firstCutPlane, Plane secondCutPlane)
        {
            return ExtractSheets(correctedBody, CreateBox(beam), firstCutPlane, secondCutPlane);
        }

        private static IBody CreateBox(INcBeam beam)
        {
            // The box is large next to the beam, e.g. Length 6000, Height 300 and Width 150 give
            // 12600 × 12600 × 450.
            return Settings.GeometryProvider.CreateBox(beam.Length * 2.1, beam.Length * 2.1,
                beam.Height + beam.Width);
        }

        /// <summary>
        /// Places the cutting box on the plane and intersects it with a copy of the body, so the
        /// input body is not modified.
        /// </summary>
        private static IBody ExtractSheet(IBody beamBody, IBody boxBody, Plane cutPlane)
        {
            var copy = beamBody.Copy();
            double similarity = 1;
            // Chooses an axis perpendicular to the normal, falling back to Y when the normal is
            // within 1e-6 of parallel to X. For example, normal (1,0,0) gives a dot product of 1,
            // so the Y branch yields (0,0,1).
            var xAxis = similarity - Math.Abs(cutPlane.Normal.Dot(Vector.UnitX)) > 1e-6
                ? cutPlane.Normal.Cross(Vector.UnitX).Normalize()
                : cutPlane.Normal.Cross(Vector.UnitY).Normalize();
            // Frame axes are normal×xAxis, xAxis and the normal, with the origin at the plane
            // point, so the box's third axis follows the plane normal.
            var wpt = new Matrix(cutPlane.Normal.Cross(xAxis),
                xAxis,
                cutPlane.Normal, cutPlane.Point);

            var box = boxBody.Copy();
            box.ApplyTransform(wpt);
            // Throws "Invalid cut" when the intersection yields no body.
            return copy.PerformOperation(box, BodyOperationType.Intersection).FirstOrDefault() ?? throw new Exception("Invalid cut");
        }

        private static List<IBody> ExtractSheets(IBody beamBody, IBody boxBody, Plane cutPlane)
        {
            var copy = beamBody.Copy();
            double similarity = 1;
            var xAxis = similarity - Math.Abs(cutPlane.Normal.Dot(Vector.UnitX)) > 1e-6
                ? cutPlane.Normal.Cross(Vector.UnitX).Normalize()
                : cutPlane.Normal.Cross(Vector.UnitY).Normalize();
            var wpt = new Matrix(cutPlane.Normal.Cross(xAxis),
                xAxis,
                cutPlane.Normal, cutPlane.Point);

            var box = boxBody.Copy();
            box.ApplyTransform(wpt);
            // An empty result passes through as an empty list; only a null result throws.
            return copy.PerformOperation(box, BodyOperationType.Intersection)?.ToList() ?? throw new Exception("Invalid cut");
        }
        
        private static IBody ExtractSheet(IBody beamBody, IBody boxBody, Plane firstCutPlane, Plane secondCutPlane)
        {
            // The two planes are applied in sequence: the second cut works on the result of the
            // first.
            var first = ExtractSheet(beamBody, boxBody, firstCutPlane);
            return ExtractSheet(first, boxBody, secondCutPlane);
        }

        private static List<IBody> ExtractSheets(IBody beamBody, IBody boxBody, Plane firstCutPlane, Plane secondCutPlane)
        {
            var first = ExtractSheets(beamBody, boxBody, firstCutPlane);
            // Every piece from the first cut is cut again by the second plane, and the results are
            // flattened into one list.
            return first.SelectMany(body => ExtractSheets(body, boxBody, secondCutPlane)).ToList();
        }
        /// <summary>
        /// Gives the cut planes that isolate each plate, keyed by view direction.
        /// </summary>
        private static Dictionary<ViewDirection, List<Plane>> GetCutPlanes(INcBeam beam)
        {

            if (beam is IHasAlternateCutPlanes iHasAlternates)
            {
                // Alternate planes are each moved slightly against their normal by OffsetPlane.
                return iHasAlternates.AlternateCutPlanes.Select(pair =>
                    (pair.Key, pair.Value.Select(OffsetPlane))).ToDictionary(pair => pair.Key,
                    pair => pair.Item2.ToList());
            }

            // Each built-in plane sits 1e-6 inside the plate it isolates, on its inner face, with
            // the normal pointing away from that plate. For example, the Top plane at y = Width -
            // FlangeThickness + 1e-6 faces -Y.
            var type = beam.TypeAbbreviation;
            var cutPlanes = new Dictionary<ViewDirection, List<Plane>>();
            switch (type)
            {
                case NcBeamType.I:
                    // The web spans z from (Height - WebThickness)/2 to (Height + WebThickness)/2.
                    // With Height 300 and WebThickness 10, the planes lie at about 155 and 145.
                    cutPlanes[ViewDirection.Front] = new List<Plane>
                    {
                        new Plane(new Point(beam.Length / 2, beam.Width / 2, (beam.Height + beam.WebThickness) / 2 - 1e-6),
                            Vector.UnitZ),
                        new Plane(new Point(beam.Length / 2, beam.Width / 2, (beam.Height - beam.WebThickness) / 2 + 1e-6),
                            Vector.UnitZ.Scale(-1))
                    };
                    cutPlanes[ViewDirection.Top] = new List<Plane>
                    {
                        new Plane(new Point(beam.Length / 2, beam.Width - beam.FlangeThickness + 1e-6, beam.Height / 2),
                            Vector.UnitY.Scale(-1))
                    };
                    cutPlanes[ViewDirection.Bottom] = new List<Plane>
                    {
                        new Plane(new Point(beam.Length / 2, beam.FlangeThickness - 1e-6, beam.Height / 2),
                            Vector.UnitY)
                    };

                    return cutPlanes;

                case NcBeamType.U:
                    // The U web lies at z from 0 to WebThickness, so a single plane facing +Z
                    // bounds it.
                    cutPlanes[ViewDirection.Back] = new List<Plane>
                    {
                        new Plane(new Point(beam.Length / 2, beam.Width / 2, beam.WebThickness - 1e-6),
                            Vector.UnitZ),
                    };
                    cutPlanes[ViewDirection.Top] = new List<Plane>
                    {
                        new Plane(new Point(beam.Length / 2, beam.Width - beam.FlangeThickness + 1e-6, beam.Height / 2),
                            Vector.UnitY.Scale(-1))
                    };
                    cutPlanes[ViewDirection.Bottom] = new List<Plane>
                    {
                        new Plane(new Point(beam.Length / 2, beam.FlangeThickness - 1e-6, beam.Height / 2),
                            Vector.UnitY)
                    };

                    return cutPlanes;

                case NcBeamType.L:
                    // An L profile has two legs: one along the bottom flange in Y and one along
                    // the web in Z.
                    cutPlanes[ViewDirection.Bottom] = new List<Plane>
                    {
                        new Plane(new Point(beam.Length / 2, beam.FlangeThickness - 1e-6, beam.Height / 2),
                            Vector.UnitY),
                    };
                    cutPlanes[ViewDirection.Back] = new List<Plane>
                    {
                        new Plane(new Point(beam.Length / 2, beam.Width / 2, beam.WebThickness - 1e-6),
                            Vector.UnitZ)
                    };

                    return cutPlanes;

                case NcBeamType.C:
                case NcBeamType.M:
                    // C and M share four planes, with web plates at both the Front and Back ends
                    // in Z.
                    cutPlanes[ViewDirection.Front] = new List<Plane>
                    {
                        new Plane(new Point(beam.Length / 2, beam.Width / 2, beam.Height - beam.WebThickness + 1e-6),
                            Vector.UnitZ.Scale(-1))
                    };
                    cutPlanes[ViewDirection.Back] = new List<Plane>
                    {
                        new Plane(new Point(beam.Length / 2, beam.Width / 2, beam.WebThickness - 1e-6),
                            Vector.UnitZ)
                    };
                    cutPlanes[ViewDirection.Top] = new List<Plane>
                    {
                        new Plane(new Point(beam.Length / 2, beam.Width - beam.FlangeThickness + 1e-6, beam.Height / 2),
                            Vector.UnitY.Scale(-1))
                    };
                    cutPlanes[ViewDirection.Bottom] = new List<Plane>
                    {
                        new Plane(new Point(beam.Length / 2, beam.FlangeThickness - 1e-6,  beam.Height / 2),
                            Vector.UnitY)
                    };

                    return cutPlanes;

                case NcBeamType.T:

                    // A T profile's flange is centred in Y and is bounded by two planes, e.g.
                    // Width 200 and FlangeThickness 12 give planes near y = 106 and y = 94.
                    cutPlanes[ViewDirection.Top] = new List<Plane>
                    {
                        new Plane(
                            new Point(beam.Length / 2, (beam.Width + beam.FlangeThickness) / 2 - 1e-6,
                                beam.Height / 2),
                            Vector.UnitY),
                        new Plane(
                            new Point(beam.Length / 2, (beam.Width - beam.FlangeThickness) / 2 + 1e-6, beam.Height / 2),
                            Vector.UnitY.Scale(-1))
                    };

                    cutPlanes[ViewDirection.Back] = new List<Plane>
                    {
                        new Plane(new Point(beam.Length / 2, beam.Width / 2, beam.WebThickness - 1e-6),
                            Vector.UnitZ)
                    };

                    return cutPlanes;
                
            }

            // Types without a case, such as B, get an empty dictionary.
            return cutPlanes;
        }

        /// <summary>
        /// Cuts the beam body into one body per segment definition, each in that segment's local
        /// frame.
        /// </summary>
        internal static List<(SegmentDefinition, IBody)> GetBeamSegments(ISegmentedNcBeam segmentedBeam)
        {
            var coordinateSystem = segmentedBeam.NcCoordinates;
            var mainBody = segmentedBeam.BeamBody.Copy();
            var mainTransform = coordinateSystem.ToMatrix().Invert();
            var segments = segmentedBeam.BeamSegments;

            // The cutting tool spans twice the larger section dimension and has a zero third
            // dimension.
            var maxDimension = Math.Max(segmentedBeam.Width, segmentedBeam.Height) * 2;
            var cutTool = Settings.GeometryProvider.CreateBox(maxDimension, maxDimension, 0);
            // The axes are swapped so the tool's third axis lies along X, matching how
            // ExtractSheet passes the plane normal third.
            var cutTransform = new Matrix(Vector.UnitZ, Vector.UnitY, Vector.UnitX, Point.Zero);
            
            cutTool.ApplyTransform(cutTransform);

            IBody GetSegment(SegmentDefinition definition)
            {
                var copy = mainBody.Copy();
                // Applies the segment's inverse orientation together with the beam's inverse NC
                // transform, so the segment starts at X = 0.
                copy.ApplyTransform(definition.Orientation.ToMatrix().Invert().Multiply(mainTransform));
                if (!definition.IsFirst)
                {
                    // Non-first segments keep the first piece whose bounding-box centre has
                    // positive X; if none exists, the segment becomes null.
                    copy = copy.PerformOperation(cutTool, BodyOperationType.Intersection)
                        .FirstOrDefault(body => GetBoundingBoxCenter(body).X > 0);
                }

                if (copy == null)
                {
                    return null;
                }

                // The end tool is shifted to the segment length but is used only for segments that
                // are not last.
                var endCutTool = cutTool.Copy();
                endCutTool.ApplyTransform(Matrix.CreateTranslation(
                    new Point(definition.Length, 0, 0)));
                if (!definition.IsLast)
                {
                    // First throws if no piece has its centre before the segment length.
                    copy = copy.PerformOperation(endCutTool, BodyOperationType.Intersection).First(body => GetBoundingBoxCenter(body).X < definition.Length);
                }

                return copy;

            }

            // Results keep the order of BeamSegments, and null bodies stay in the list.
            return segments.Select(definition => (definition, GetSegment(definition))).ToList();

        }

        internal static bool IsDecomposable(INcBeam ncBeam)
        {
            return DecomposableTypes.Contains(ncBeam.TypeAbbreviation);
        }

        /// <summary>
        /// Types outside this set produce no plates in either decomposition method.
        /// </summary>
        internal static HashSet<NcBeamType> DecomposableTypes = new HashSet<NcBeamType>
            { NcBeamType.B, NcBeamType.C, NcBeamType.I, NcBeamType.L, NcBeamType.M, NcBeamType.T, NcBeamType.U };

        internal static Plane OffsetPlane(Plane input)
        {
            // Moves the point 0.0001 against the normal, e.g. point (0,0,10) with normal (0,0,1)
            // becomes (0,0,9.9999).
            return new Plane(input.Point.Add(input.Normal.Scale(-0.0001)), input.Normal);
        }

        internal static Point GetBoundingBoxCenter(IBody body)
        {
            var (lower, upper) = body.GetBoundingBox();
            // Midpoint of the bounding box, e.g. lower (0,0,0) and upper (10,4,2) give (5,2,1).
            return lower.Add(upper.Subtract(lower).Scale(0.5));
        }
    }
}
