/*
 * Converts between the four DSTV view directions and geometry. Each direction maps to a face
 * normal, a projection axis, a one-letter DSTV code and, through Settings.DimensionReferences, a
 * reference character. A normal vector can be mapped back to a direction. An extension method
 * checks whether arcs share a center.
 */
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Numerics;

using Zenledex.NumericalControl.DSTV;
using Zenledex.NumericalControl.DSTV.Document;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.NumericalControl {
   /// <summary>
   /// Contains several helper methods.
   /// </summary>
   internal static class Utility {
      #region To Vector
      /// <summary>
      /// Front and Top face the negative Z and Y axes, and Back and Bottom face the positive ones.
      /// Any other value gives the zero vector.
      /// </summary>
      internal static Vector GetFaceNormalFromViewDirection(ViewDirection viewDirection)
      {
         switch (viewDirection) {
         case ViewDirection.Front:
            return Vector.UnitZ.Scale(-1);
         case ViewDirection.Back:
            return Vector.UnitZ;
         case ViewDirection.Top:
            return Vector.UnitY.Scale(-1);
         case ViewDirection.Bottom:
            return Vector.UnitY;
         default:
            return Vector.Zero;
         }
      }

      /// <summary>
      /// Only the axis counts here, so each pair of opposite views shares one positive unit vector.
      /// Other values give zero.
      /// </summary>
      internal static Vector GetProjectionVectorFromViewDirection(ViewDirection viewDirection)
      {
         switch (viewDirection) {
         case ViewDirection.Front:
         case ViewDirection.Back:
            return Vector.UnitZ;
         case ViewDirection.Top:
         case ViewDirection.Bottom:
            return Vector.UnitY;
         default:
            return Vector.Zero;
         }
      }
      #endregion To Vector
      #region To String
      /// <summary>
      /// Returns the string corresponding to the given view direction, according to DSTV.
      /// </summary>
      /// <param name="viewDirection"> The view direction. </param>
      /// <returns> The view direction descriptor. </returns>
      internal static string GetViewDirectionAbbreviation(ViewDirection viewDirection) {
         switch (viewDirection) {
         case ViewDirection.Front:
            return "v";
         case ViewDirection.Back:
            return "h";
         case ViewDirection.Top:
            return "o";
         case ViewDirection.Bottom:
            return "u";
         default:
            return " ";
         }
      }

      /// <summary>
      /// Returns the descriptor corresponding to the given dimension reference, according to DSTV. </summary>
      /// <param name="dimensionReference"> The dimension reference. </param>
      /// <returns> The dimension reference descriptor. </returns>
      internal static char GetDimensionReferenceDescriptor(DimensionReference dimensionReference) {
         switch (dimensionReference) {
         case DimensionReference.TopEdge:
            return 'o';
         case DimensionReference.BottomEdge:
            return 'u';
         case DimensionReference.SymmetricAxis:
            return 's';
         default:
            return ' ';
         }
      }

      /// <summary>
      /// Throws KeyNotFoundException when the view has no entry. Settings.DimensionReferences has
      /// no default value and must be assigned before this is called.
      /// </summary>
      internal static char GetDimensionReferenceDescriptor(ViewDirection viewDirection)
      {
         return GetDimensionReferenceDescriptor(Settings.DimensionReferences[viewDirection]);
      }
      #endregion To String

      internal static bool TryGetViewDirectionFromNormalVector(Vector normalVector, out ViewDirection viewDirection)
      {
         // Z is tested before Y. For a unit normal, the 1e-6 tolerance accepts a tilt of about
         // 0.08 degrees, since arccos(1 - 1e-6) ≈ 0.0014 rad.
         if ((1 - Math.Abs(normalVector.Dot(Vector.UnitZ))) < 1e-6) {
            viewDirection = normalVector.Z > 0 ? ViewDirection.Front : ViewDirection.Back;
            return true;
         }
         if ((1 - Math.Abs(normalVector.Dot(Vector.UnitY))) < 1e-6) {
            viewDirection = normalVector.Y > 0 ? ViewDirection.Top : ViewDirection.Bottom;
            return true;
         }
         // Front is only a placeholder here, so callers must check the false result.
         viewDirection = ViewDirection.Front;
         return false;
      }

      /// <summary>
      /// A null or empty sequence is not concentric, and a single arc always is. The sequence may
      /// be enumerated up to three times.
      /// </summary>
      internal static bool AreConcentric(this IEnumerable<IArc> arcs)
      {
         if (arcs == null) {
            return false;
         }
         if (!arcs.Any()) {
            return false;
         }
         Point center = arcs.First().Center;
         // Once one center is 1e-6 or more from the first center, the accumulator stays false.
         return arcs.Aggregate(true, (acc, next) => acc && (next.Center.DistanceTo(center) < 1e-6));
      }
   }
}
