using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Types.Equivalence;
using SolidWorks.Interop.swconst;

namespace Zenledex.Part.Equivalence
{
    /// <summary>
    /// Equivalence relation for <see cref="Component"/>s that resolves geometric equality.
    /// </summary>
    public class ComponentGeoEqRelation : IEqRelation<Component>
    {
        /// <summary>
        /// Reports if two components share the same *.SLDPRT file.
        /// </summary>
        /// <param name="component1">First component.</param>
        /// <param name="component2">Second component.</param>
        /// <returns>True if model files are equal.</returns>
        private static bool AreModelFilesEqual(Component component1, Component component2)
        {
            // Paths are compared without regard to case, so paths that differ only in letter case
            // count as the same model file.
            return string.Equals(component1.GetPathName(), component2.GetPathName(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Boolean combinate two bodies subtracting the tested body from the first one and vice versa. If both subtractions of the body result 0 it's sure that the bodies are coincident.
        /// </summary>
        /// <param name="body1">First body.</param>
        /// <param name="body2">Second body.</param>
        /// <returns>True if bodies are coincident.</returns>
        internal static bool AreCoincidentBodiesEqual(Body body1, Body body2)
        {
            if (body1 == null || body2 == null)
            {
                return false;
            }

            // Each cut leaves the part of one body outside the other. Leftover pieces whose volume
            // is at or below the tolerance are treated as numerical noise.
            var firstSubstraction = body1.PerformOperation(body2, swBodyOperationType_e.SWBODYCUT).Where(body => body.Volume > tolerance).Count();
            var SecondSubstraction = body2.PerformOperation(body1, swBodyOperationType_e.SWBODYCUT).Where(body => body.Volume > tolerance).Count();

            // Empty leftovers in both directions mean each body lies inside the other, so the two
            // occupy the same space.
            return (firstSubstraction == 0) && (SecondSubstraction == 0);
        }

        /// <summary>
        /// Apply a transformation to a body and check if the transformation bodies are equal to the first body.
        /// </summary>
        /// <param name="body1">First body.</param>
        /// <param name="body2">Second body.</param>
        /// <returns>True if the transformed second body is coincident with the first body.</returns>
        private static bool AreTransformedBodiesEqual(Body body1, Body body2)
        {
            Matrix? coincidenceTransform = null;
            if (body1.TryGetCoincidenceTransform(body2, out coincidenceTransform))
            {
                // Body2 is copied so the transform is applied to the copy and never moves the
                // original body.
                Body copyBody2 = body2.Copy();
                copyBody2.ApplyTransform(coincidenceTransform.Value);
                return AreCoincidentBodiesEqual(body1, copyBody2);
            }
            
            return false;
        }

        /// <summary>
        /// Defines <see cref="Matrix"/> only <see cref="Point.Zero"/> translated and transformed by 180° around the Z Axis and and the Y-Z plane as well as a combination of both in comparison to the first body and proves if there is a transformation.
        /// </summary>
        /// <param name="body1">First body.</param>
        /// <param name="body2">Second body containing all features.</param>
        /// <param name="correctionTransform">Correction transformation of the last tested candidate.</param>
        /// <returns>True if one of the candidate transformations makes the bodies coincident.</returns>
        private static bool AreCoordinateCorrectedBodiesEqual(Body body1, Body body2, out Matrix correctionTransform)
        {
            correctionTransform = Matrix.Identity;
            Matrix zRotTransform = Matrix.CreateRotationZ(Math.PI);
            // The columns (-X, Y, -Z) have determinant +1, so this matrix is a 180° rotation about
            // Y and not a true mirror.
            Matrix yzReflectTransform = new(Vector.UnitX.Scale(-1), Vector.UnitY, Vector.UnitZ.Scale(-1), Point.Zero);

            if (body1 == null || body2 == null)
            {
                return false;
            }           

            var firstBodyCopy = body1.Copy();
            // Both bodies are shifted so that the minimum corner of their bounding box sits at the
            // origin. This removes any offset in position before the bodies are compared.
            Matrix firstBodyNormalization = CreateNormalizationTransform(firstBodyCopy);
            firstBodyCopy.ApplyTransform(firstBodyNormalization);
            
            // The candidates are tried in order: identity, rotation about Z, rotation about Y,
            // then both combined. The first one that matches wins, and correctionTransform holds
            // the last candidate tried.
            if (ApplyTransform(Matrix.Identity, out correctionTransform))
            {
                return true;
            }
            else if (ApplyTransform(zRotTransform, out correctionTransform))
            {
                return true;
            }
            else if (ApplyTransform(yzReflectTransform, out correctionTransform))
            {
                return true;
            }
            else if (ApplyTransform(yzReflectTransform.Multiply(zRotTransform), out correctionTransform))
            {
                return true;
            }

            bool ApplyTransform(Matrix transform, out Matrix currentCorrectionTransform)
            {
                var copyOfBody2 = body2.Copy();
                copyOfBody2.ApplyTransform(transform);
                var newBodyNormalization = CreateNormalizationTransform(copyOfBody2);
                copyOfBody2.ApplyTransform(newBodyNormalization);
                // The correction transform first applies the candidate, then normalises body2,
                // then undoes body1's normalisation. It maps body2 onto body1's original
                // placement.
                currentCorrectionTransform = transform.Multiply(newBodyNormalization).Multiply(firstBodyNormalization.Invert());
                
                return AreCoincidentBodiesEqual(firstBodyCopy, copyOfBody2);
            }

            return false;
        }

        /// <summary>
        /// Tests all candidate transformations that are able to make two <see cref="Component"/>s equal and returns the matching ones.
        /// </summary>
        /// <param name="component1">First component</param>
        /// <param name="component2">Second component</param>
        /// <returns>List of equality transforms</returns>
        public static List<Matrix> GetAllEqualityTransforms(Component component1, Component component2)
        {
            List<Matrix> equalTransforms = [];
            Matrix zRotTransform = Matrix.CreateRotationZ(Math.PI);
            Matrix yzReflectTransform = new(Vector.UnitX.Scale(-1), Vector.UnitY, Vector.UnitZ.Scale(-1), Point.Zero);
            // The bodies are copied so that transforming them never alters the geometry of the
            // components.
            var body1 = component1.GetBody().Copy();

            var body2 = component2.GetBody().Copy();
            Matrix secondBodyNormalization = CreateNormalizationTransform(body2);
            Body normalizedBody2 = body2.Copy();
            normalizedBody2.ApplyTransform(secondBodyNormalization);

            // All four candidates are tested rather than stopping at the first match. Symmetric
            // parts can therefore return several transforms.
            if (AreTransformEqual(Matrix.Identity, out Matrix candidate1))
            {
                equalTransforms.Add(candidate1);
            }
            if (AreTransformEqual(zRotTransform, out Matrix candidate2))
            {
                equalTransforms.Add(candidate2);
            }
            if (AreTransformEqual(yzReflectTransform, out Matrix candidate3))
            {
                equalTransforms.Add(candidate3);
            }
            if (AreTransformEqual(yzReflectTransform.Multiply(zRotTransform), out Matrix candidate4))
            {
                equalTransforms.Add(candidate4);
            }

            bool AreTransformEqual(Matrix transform, out Matrix correctionTransform)
            {
                correctionTransform = Matrix.Identity;
                var copyOfBody1 = body1.Copy();
                copyOfBody1.ApplyTransform(transform);
                Matrix firstBodyNormalization = CreateNormalizationTransform(copyOfBody1);
                copyOfBody1.ApplyTransform(firstBodyNormalization);

                correctionTransform = transform.Multiply(firstBodyNormalization).Multiply(secondBodyNormalization.Invert());

                return AreCoincidentBodiesEqual(copyOfBody1, normalizedBody2);
            }

            return [.. equalTransforms.Select(matrix =>
            {
                  // Each body-space match is lifted into assembly space as inverse(T1) · M · T2,
                  // using both component transforms.
                  var firstTrafo = component1.Transform;

                  firstTrafo = firstTrafo.Invert();
                  firstTrafo = firstTrafo.Multiply(matrix);

                  return firstTrafo.Multiply(component2.Transform);
              })];
        }

        /// <summary>
        /// Creates a translation such way, there is a corner of <see cref="Body"/> is <see cref="Point.Zero"/>.
        /// </summary>
        /// <param name="body">targeted <see cref="Body"/>.</param>
        /// <returns>Translation <see cref="Matrix"/>.</returns>
        private static Matrix CreateNormalizationTransform(Body body)
        {
            (Point start, Point end) = body.GetBounds();

            double[] bound1 = start.ToArray();
            double[] bound2 = end.ToArray();

            double[] boundSum = new double[3];
            for (int i = 0; i < 3; i++)
            {
                // The minimum of each axis is taken even when GetBounds returns the corners
                // unordered. Its negation moves that minimum to zero. For example, bounds (2,5,-1)
                // and (4,3,1) give a translation of (-2,-3,1).
                boundSum[i] = (bound1[i] < bound2[i]) ? -bound1[i] : -bound2[i];
            }

            return Matrix.CreateTranslation(new Point(boundSum[0], boundSum[1], boundSum[2]));
        }

        /// <summary>
        /// Proofs if two components are equal by different ways.
        /// </summary>
        /// <param name="component1">First component.</param>
        /// <param name="component2">Second component.</param>
        /// <returns>True if components are equal.</returns>
        private static bool AreComponentBodiesEqual(Component component1, Component component2, out Matrix correctionTransform)
        {
            correctionTransform = Matrix.Identity;

            try
            {
                // The accuracy setting chooses the comparison method. Only AdvancedGeometric
                // produces a transform other than identity.
                switch (PartSettings.EqDetectionAccuracy)
                {
                    case EqDetectionAccuracy.SameModelDoc:
                        return AreModelFilesEqual(component1, component2);
                    
                    case EqDetectionAccuracy.SimpleGeometric:
                        return AreCoincidentBodiesEqual(component1.GetBody(), component2.GetBody());
                    
                    case EqDetectionAccuracy.AdvancedGeometric:
                        return AreCoordinateCorrectedBodiesEqual(component1.GetBody(), component2.GetBody(), out correctionTransform);
                    
                    default:
                        return false;
                }
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Check if two <see cref="Component"/>s have the same material.
        /// </summary>
        /// <param name="component1">First component.</param>
        /// <param name="component2">Second component.</param>
        /// <returns>True if materials are equal.</returns>
        private static bool AreMaterialsEqual(Component component1, Component component2)
        {
            // Only the material of the "default" configuration is compared, and the comparison is
            // case-sensitive.
            return ((PartDoc)component1.GetModelDoc()).GetMaterialName("default").Equals(((PartDoc)component2.GetModelDoc()).GetMaterialName("default"));
        }

        /// <summary>
        /// Check if two <see cref="Component"/>s have the same <see cref="Component.Volume"/>.
        /// </summary>
        /// <param name="component1">First component.</param>
        /// <param name="component2">Second component.</param>
        /// <returns>True if volume is equal.</returns>
        private static bool IsVolumetricDataEqual(Component component1, Component component2)
        {
            // Volumes must agree within 1E-06 in the model's volume units.
            return Math.Abs(component1.Volume - component2.Volume) < 1E-06;
        }

        /// <summary>
        /// Resolves if two components are equal.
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

            // The cheap checks run first, and the Boolean body comparison runs only when material
            // and volume already match. A shared model file counts as equal without any further
            // checks.
            return AreModelFilesEqual(element1, element2) || (AreMaterialsEqual(element1, element2) && IsVolumetricDataEqual(element1, element2) && AreComponentBodiesEqual(element1, element2, out _));
        }

        /// <summary>
        /// Method for determination of equality between components in Annotated Equivalence analysis.
        /// </summary>
        /// <param name="element1">First component.</param>
        /// <param name="element2">Second component.</param>
        /// <param name="correctionTransform">If equal, returns calculated geometric transformation between components, otherwise, identity matrix.</param>
        /// <returns>Equal to true if two components are equal.</returns>
        public static bool AnnotatedAreElementsEqual(Component element1, Component element2, out Matrix correctionTransform)
        {
            if (element1 == null)
            {
                throw new ArgumentNullException(nameof(element1));
            }

            if (element2 == null)
            {
                throw new ArgumentNullException(nameof(element2));
            }

            correctionTransform = Matrix.Identity;

            // Files that match return the identity transform. Material and volume are not checked
            // on this path, unlike AreElementsEqual.
            return AreModelFilesEqual(element1, element2) || AreComponentBodiesEqual(element1, element2, out correctionTransform);
        }

        /// <summary>
        /// Tolerance value for Boolean body combination.
        /// </summary>
        public static double tolerance = 1E-09;
    }
}
