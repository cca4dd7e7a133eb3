/*
 * Moves or restores the start and end faces of a beam by rewriting offset dimensions on its
 * ProfilAchse sketch. A cut plane becomes three signed distances measured along the beam axis, at
 * the centre and at the X and Y reference points. Each distance is split into a pair of sketch
 * dimensions, and the six values are set in one call. Reset values come from the beam attribute's
 * XML tree, and the same value is used for all three points.
 */
using System;
using System.Collections.Generic;
using Zenledex.Core;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.Part.Resources;

namespace Zenledex.Part.Beams
{
    public class ModifiableBeam : BaseBeam, IModifiableBeam
    {
        public const string ResetStartName = "ResetStartOffset";
        public const string ResetEndName = "ResetEndOffset";

        protected internal ModifiableBeam(Component component) : base(component)
        {
        }

        public void ResetOffset(bool beamStart)
        {
            if (beamStart)
            {
                ResetStart();
                return;
            }

            ResetEnd();
        }

        public void SetOffset(bool beamStart, Plane plane)
        {
            if (beamStart)
            {
                SetStartOffset(plane);
                return;
            }

            SetEndOffset(plane);
        }

        /// <summary>
        /// The reset value is read by name from the XML tree and passed as centre, x and y alike,
        /// so all three points shift by the same distance.
        /// </summary>
        public void ResetStart()
        {
            double resetOffset = LoadResetOffset(ResetStartName);
            SetStartOffset(resetOffset, resetOffset, resetOffset);
        }

        public void ResetEnd()
        {
            double resetOffset = LoadResetOffset(ResetEndName);
            SetEndOffset(resetOffset, resetOffset, resetOffset);
        }

        /// <summary>
        /// GetPlaneOffsetValues names its tuple (x, y, c), but deconstruction is by position. The
        /// first element is therefore the centre offset and lands in c here.
        /// </summary>
        public void SetStartOffset(Plane plane)
        {
            (double c, double x, double y) = GetPlaneOffsetValues(true, plane);
            SetStartOffset(c, x, y);
        }

        public void SetEndOffset(Plane plane)
        {
            (double c, double x, double y) = GetPlaneOffsetValues(false, plane);
            SetEndOffset(c, x, y);
        }

        /// <summary>
        /// Each signed offset is split into two non-negative dimensions, with 0.01 on the unused
        /// side. Example: center 5 gives OS0 0.01 and OS1 5.01, while center -3 gives OS0 3.01 and
        /// OS1 0.01; in both cases OS1 minus OS0 equals the offset.
        /// </summary>
        private void SetStartOffset(double center, double x, double y)
        {
            var newOffsetValues = new Dictionary<string, double>
            {
                ["OS0"] = center >= 0 ? 0.01 : Math.Abs(center) + 0.01,
                ["OS1"] = center >= 0 ? center + 0.01 : 0.01,
                ["OSX0"] = x >= 0 ? 0.01 : Math.Abs(x) + 0.01,
                ["OSX1"] = x >= 0 ? x + 0.01 : 0.01,
                ["OSY0"] = y >= 0 ? 0.01 : Math.Abs(y) + 0.01,
                ["OSY1"] = y >= 0 ? y + 0.01 : 0.01,
            };

            SetOffsetValues(newOffsetValues);
        }

        /// <summary>
        /// Same split as on the start side, written to the OE dimension names.
        /// </summary>
        private void SetEndOffset(double center, double x, double y)
        {
            var newOffsetValues = new Dictionary<string, double>
            {
                ["OE0"] = center >= 0 ? 0.01 : Math.Abs(center) + 0.01,
                ["OE1"] = center >= 0 ? center + 0.01 : 0.01,
                ["OEX0"] = x >= 0 ? 0.01 : Math.Abs(x) + 0.01,
                ["OEX1"] = x >= 0 ? x + 0.01 : 0.01,
                ["OEY0"] = y >= 0 ? 0.01 : Math.Abs(y) + 0.01,
                ["OEY1"] = y >= 0 ? y + 0.01 : 0.01,
            };

            SetOffsetValues(newOffsetValues);
        }

        /// <summary>
        /// Throws ArgumentException when ProfilAchse is missing or does not convert to a sketch,
        /// and LoggedException when SetDimensions returns false. All values are handed to the
        /// sketch in one call.
        /// </summary>
        private void SetOffsetValues(IReadOnlyDictionary<string, double> values)
        {
            if (values == null)
                throw new ArgumentNullException(nameof(values));
            var profileAchse = Component.GetFeatureByName("ProfilAchse");
            Sketch? sketch = SwConverter.ToSketch(profileAchse?.GetSpecificFeature());
            if (sketch is null)
                throw new ArgumentException("Component " + Component.Name + " has no Sketch named ProfilAchse");
            if (!sketch.SetDimensions(values))
                throw new LoggedException("Could not set offset values on beam sketch");
        }

        /// <summary>
        /// Works in global coordinates, because GetAllMidPoints defaults to global and
        /// GetBasePoints transforms its points. Lines parallel to the profile axis through the
        /// mid-section centre and its X and Y points are intersected with the plane. If any line
        /// misses the plane, such as when the plane is parallel to the axis, a UserInfoException is
        /// thrown.
        /// </summary>
        private (double x, double y, double c) GetPlaneOffsetValues(bool beamStart, Plane plane)
        {
            // get beam points
            var mid = GetAllMidPoints();
            (Point profileStart, Point profileEnd) = GetBasePoints();

            // calculate vector directed along the beam
            Vector vec = profileEnd - profileStart;
            Vector dir = vec.Normalize();

            var intersections = (
                plane.Intersect(new Line(mid.mid, dir)),
                plane.Intersect(new Line(mid.x, dir)),
                plane.Intersect(new Line(mid.y, dir)));

            if (!intersections.Item1.HasValue ||
                !intersections.Item2.HasValue ||
                !intersections.Item3.HasValue)
            {
                throw new UserInfoException(
                    BeamRes.invalidPlaneOffsetMsg,
                    BeamRes.invalidPlaneOffsetTitle);
            }

            // Each base point lies half the profile length from the mid section, on the side
            // opposite the end being cut. Subtracting the full length from the unsigned distance
            // gives a signed offset. Example: length 1000 with the plane 20 beyond the start face
            // gives a distance of 1020 and an offset of 20; a plane 20 inside that face gives 980
            // and -20.
            double length = vec.Length();
            Vector b1 = dir.Scale(length / 2);
            if (!beamStart)
                b1 = b1.Scale(-1);
            (Point base1, Point base2, Point base3) = (
                mid.mid.Add(b1),
                mid.x.Add(b1),
                mid.y.Add(b1));

            // offset = distance(profileplanepoint, intersection)
            (Vector offset1, Vector offset2, Vector offset3) = (
                intersections.Item1.Value.Subtract(base1),
                intersections.Item2.Value.Subtract(base2),
                intersections.Item3.Value.Subtract(base3));

            return (
                offset1.Length() - length,
                offset2.Length() - length,
                offset3.Length() - length);
        }

        /// <summary>
        /// Reads the named value as a double from the XML tree stored in the beam attribute
        /// feature.
        /// </summary>
        private double LoadResetOffset(string offsetName)
        {
            var beamFeature = Component.GetFeatureByName(AttributeName)!;
            XmlAttribute attrib = beamFeature.GetAsSpecificFeature<XmlAttribute>();

            var xml = new XmlTree(attrib.XmlTree);
            return xml.GetDoubleData(offsetName);
        }
    }
}
