using System;
using Zenledex.Core;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Part.Attributes;
using Zenledex.Part.Geometry;

namespace Zenledex.Part.Beams
{
    public partial class BaseBeam : IBaseBeam
    {
        #region Fields and Properties

        /// <summary>
        /// Name of the XML attribute feature that marks a component as a beam; BeamUtility tests
        /// for it by this name.
        /// </summary>
        public const string AttributeName = "KlBeam";
        /// <summary>
        /// Key in the beam attribute XML whose value identifies the system axis line.
        /// </summary>
        public const string ConstructionLineRef = "SystemAxisRef";

        private IConstructionLine? constructionLine;
        /// <summary>
        /// Loaded once on first access and cached for the life of this object.
        /// </summary>
        public IConstructionLine ConstructionLine => constructionLine ??= LoadConstructionLine();

        #endregion

        #region Construction

        /// <summary>
        /// Throws if the component is null or carries no beam attribute, so every instance wraps a
        /// real beam.
        /// </summary>
        protected internal BaseBeam(Component component)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
            BeamUtility.EnsureIsBaseBeam(component);
        }

        #endregion

        /// <returns>
        /// The start and end points of the beams profile as a tuple
        /// </returns>
        public (Point start, Point end) GetBasePoints()
        {
            // Always read in local coordinates and then transformed, so the result is always
            // global.
            Point start = GetPoint("ProfilStartPunkt");
            Point end = GetPoint("ProfilEndPunkt");

            Matrix transform = Component.Transform;
            start = start.Transform(transform);
            end = end.Transform(transform);

            return (start, end);
        }

        /// <param name="global">
        /// Determines whether the point is beam-local
        /// or in the coordinate system of the document
        /// </param>
        /// <returns>
        /// The point in the middle of the start of the beam
        /// </returns>
        public Point GetStartPoint(bool global = true)
        {
            return GetPoint("StartPunkt", global);
        }

        /// <param name="global">
        /// Determines whether the point is beam-local
        /// or in the coordinate system of the document
        /// </param>
        /// <returns>
        /// The point in the middle of the end of the beam
        /// </returns>
        public Point GetEndPoint(bool global = true)
        {
            return GetPoint("EndPunkt", global);
        }

        /// <param name="global">
        /// Determines whether the plane is beam-local
        /// or in the coordinate system of the document
        /// </param>
        /// <returns>
        /// The plane through the middle of the start of the beam
        /// </returns>
        public Plane GetStartAsPlane(bool global = true)
        {
            (Point mid, Point x, Point y) = GetAllStartPoints(global);
            return new Plane(mid, x, y);
        }

        /// <param name="global">
        /// Determines whether the plane is beam-local
        /// or in the coordinate system of the document
        /// </param>
        /// <returns>
        /// The plane through the middle of the end of the beam
        /// </returns>
        public Plane GetEndAsPlane(bool global = true)
        {
            (Point mid, Point x, Point y) = GetAllEndPoints(global);
            return new Plane(mid, x, y);
        }

        /// <param name="global">
        /// Determines whether the points are beam-local
        /// or in the coordinate system of the document
        /// </param>
        /// <returns>
        /// A tuple containing the start point of the beam, end point parallel to x-axis and end point parallel to y-axis
        /// </returns>
        public (Point mid, Point x, Point y) GetAllStartPoints(bool global = true)
        {
            // Reads "StartPunkt", "StartPunktX" and "StartPunktY".
            return GetPointTriple("Start", global);
        }

        /// <param name="global">
        /// Determines whether the points are beam-local
        /// or in the coordinate system of the document
        /// </param>
        /// <returns>
        /// A tuple containing the mid point of the beam, end point parallel to x-axis and end point parallel to y-axis
        /// </returns>
        public (Point mid, Point x, Point y) GetAllMidPoints(bool global = true)
        {
            return GetPointTriple("Mittel", global);
        }

        /// <param name="global">
        /// Determines whether the points are beam-local
        /// or in the coordinate system of the document
        /// </param>
        /// <returns>
        /// A tuple containing the end point of the beam, end point parallel to x-axis and end point parallel to y-axis
        /// </returns>
        public (Point mid, Point x, Point y) GetAllEndPoints(bool global = true)
        {
            return GetPointTriple("End", global);
        }

        /// <summary>
        /// Loads a triple of ref points based of a prefix
        /// </summary>
        /// <param name="prefix">
        /// The shared prefix of the three points that are loaded
        /// </param>
        private (Point mid, Point x, Point y) GetPointTriple(string prefix, bool global)
        {
            // The X and Y points share the base name with a one-letter suffix, e.g. "EndPunkt"
            // gives "EndPunktX" and "EndPunktY".
            string baseName = $"{prefix}Punkt";
            Point mid = GetPoint(baseName);
            Point x = GetPoint(baseName + 'X');
            Point y = GetPoint(baseName + 'Y');

            // All three points get the same component transform, so the plane they span keeps its
            // shape.
            if (global)
            {
                Matrix transform = Component.Transform;
                mid = mid.Transform(transform);
                x = x.Transform(transform);
                y = y.Transform(transform);
            }

            return (mid, x, y);
        }

        /// <returns>
        /// The ref point of the given name
        /// </returns>
        private Point GetPoint(string refPointName)
        {
            // Points are stored as named features on the component, in component-local
            // coordinates.
            return RefPoint.ExtractPosition(Component.GetFeatureByName(refPointName));
        }

        private Point GetPoint(string refPointName, bool global)
        {
            Point point = GetPoint(refPointName);
            if (!global)
                return point;
            return point.Transform(Component.Transform);
        }

        /// <summary>
        /// Loads the construction line (system axis) that this beam is based on
        /// and returns it as a generic line.
        /// </summary>
        private IConstructionLine LoadConstructionLine()
        {
            // The constructor guarantees this feature exists, hence the null-forgiving operator.
            var beamFeature = Component.GetFeatureByName(AttributeName)!;
            XmlAttribute? attrib = beamFeature.GetAsSpecificFeature<XmlAttribute>();

            var xml = new XmlTree(attrib!.XmlTree);
            string axisString = xml.GetStringData(ConstructionLineRef);

            var partAttribute = new PartAttribute(Component);
            // The assembly id may be null; it is passed on as is to the line loader.
            string? assemblyUid = partAttribute?.AssemblyUID;

            return LineFunctions.LoadLine(axisString, assemblyUid, true);
        }

        /// <returns>
        /// The length of the beam along its length axis as it was originally built
        /// </returns>
        public double GetRawLength()
        {
            // Beam length runs along local Z, so only the Z extent matters.
            Body body = Component.GetBody();
            var (min, max) = body.GetBounds();

            // Extreme points along -Z and +Z are preferred; the bounding box is only the fallback
            // when either is missing.
            Point? min2 = body.GetExtremePoint(Vector.UnitZ.Scale(-1));
            Point? max2 = body.GetExtremePoint(Vector.UnitZ);
            if (min2.HasValue && max2.HasValue)
            {
                return max2.Value.Z - min2.Value.Z;
            }

            // Abs keeps the fallback length non-negative whatever order the bounds come in.
            return Math.Abs(max.Z - min.Z);
        }
    }
}
