using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Wrapper;
using Zenledex.FacadeLibrary.Geometry;
using Zenledex.Types.Equivalence;

namespace Zenledex.Part.Equivalence
{
    /// <summary>
    /// Equivalence relation for <see cref="Component"/>s that is based on the length.
    /// </summary>
    public class ComponentSizeEqRelation : IEqRelation<Component>
    {
        /// <summary>
        /// Resolves if two components are equal in length and size.
        /// </summary>
        /// <param name="element1">First component.</param>
        /// <param name="element2">Second component.</param>
        /// <returns>True if elements are equal.</returns>
        public bool AreElementsEqual(Component element1, Component element2)
        {
            if (element1 == null)
            {
                throw new ArgumentNullException(nameof(element1));
            }

            if (element2 == null)
            {
                throw new ArgumentNullException(nameof(element2));
            }

            return AreLengthEqual(element1, element2) && AreSizesEqual(element1, element2);
        }

        /// <summary>
        /// Calculates the length of a <see cref="Component"/> along its Z axis from the bounds of its bodies.
        /// </summary>
        /// <param name="component">Given component.</param>
        /// <returns>The length of the component along its Z axis.</returns>
        private double GetLength(Component component)
        {
            var coord = component.Coords;
            // The two bounding corners of each body are moved into assembly space and sorted by
            // position along the component's Z axis.
            var bounds = component.GetBodies().SelectMany(
                (Body B) =>
                {
                    var list = new List<Zenledex.Core.Numerics.Point>();
                    (Zenledex.Core.Numerics.Point start, Zenledex.Core.Numerics.Point end) = B.GetBounds();
                    list.Add(start.Transform(component.Transform));
                    (start, end) = B.GetBounds();
                    list.Add(end.Transform(component.Transform));
                    return list;
                }
            )
                .OrderBy(P => P.WeightedPositionInDirection(coord.ZAxis));

            // The extreme points along Z give the overall length of the component.
            var point1 = bounds.First();
            var point2 = bounds.Last();
            return DistanceInDirection(point1, point2, coord.ZAxis);
        }

        /// <summary>
        /// Determine the <see cref="Constants.SizeProperty"/> out of <see cref="Component"/>.
        /// </summary>
        /// <param name="component">Component to get the size from.</param>
        /// <returns>The Size value as a string.</returns>
        private string GetSize(Component component)
        {
            // An empty result means there is no size, and AreSizesEqual then rejects the pair.
            var size = "";
            var feature = component.GetFeatureByName("KLFacade");
            if (feature == null)
            {
                // The "KLRoofExtension" feature is read only when "KLFacade" is absent.
                feature = component.GetFeatureByName("KLRoofExtension");
                if (feature == null)
                {
                    return size;
                }
            }

            var xmlParser = new XmlTree(feature.GetAsSpecificFeature<XmlAttribute>().XmlTree);
            var dataAsDictionary = xmlParser.GetDataAsDictionary();

            if (!dataAsDictionary.ContainsKey("Size"))
            {
                return size;
            }

            return dataAsDictionary["Size"];
        }

        /// <summary>
        /// Compare the Size properties of two given <see cref="Component"/>s.
        /// </summary>
        /// <param name="component1">First component.</param>
        /// <param name="component2">Second component.</param>
        /// <returns>True if sizes are equal.</returns>
        private bool AreSizesEqual(Component component1, Component component2)
        {
            var size1 = GetSize(component1);
            // A component without a size never counts as equal, not even to itself.
            if (string.IsNullOrEmpty(size1))
            {
                return false;
            }

            var size2 = GetSize(component2);
            if (string.IsNullOrEmpty(size2))
            {
                return false;
            }

            return size1 == size2;
        }

        /// <summary>
        /// Compare the lengths of two given <see cref="Component"/>s.
        /// </summary>
        /// <param name="component1">First component.</param>
        /// <param name="component2">Second component.</param>
        /// <returns>True if lengths are equal.</returns>
        private bool AreLengthEqual(Component component1, Component component2)
        {
            // Lengths must agree within 1E-06. Both lengths are computed in assembly space, so the
            // result depends on each component's transform.
            return Math.Abs(GetLength(component1) - GetLength(component2)) < 1E-06;
        }

        /// <summary>
        /// Measure the distance between two given <see cref="Point"/> in reference to a identical passed <see cref="Vector"/>.
        /// </summary>
        /// <param name="pointA">Start point.</param>
        /// <param name="pointB">End point.</param>
        /// <param name="Direction">Reference vector.</param>
        /// <returns>Length.</returns>
        private double DistanceInDirection(Core.Numerics.Point pointA, Core.Numerics.Point pointB, Core.Numerics.Vector Direction)
        {
            // The points are projected onto Direction, and the absolute difference is the distance
            // along it. This equals the true distance only when Direction is a unit vector.
            return Math.Abs(pointA.ToVector().Dot(Direction) - pointB.ToVector().Dot(Direction));
        }
    }
}
