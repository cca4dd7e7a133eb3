/*
 * Holds nine integer counts that describe a beam profile and maps known count sets to NcBeamType
 * values. The static constructor builds two lookup tables from fixed sets. The first table matches
 * all nine counts. The second matches all counts except PlanarFaceCount. GetClassification goes
 * the other way and returns one fixed set per type. RotatedClassificationNumbers and
 * RotatedComparer handle a profile whose horizontal and vertical counts are swapped.
 */
using Zenledex.NumericalControl.DSTV.BeamHandling;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zenledex.NumericalControl.ProfileDetection
{
   /// <summary>
   /// Table lookups match keys through ExactComparer, not through the struct's own equality.
   /// </summary>
   public readonly struct ClassificationNumbers
   {
      public readonly int HorizontalIntersections1;
      public readonly int HorizontalIntersections2;
      public readonly int HorizontalIntersections3;

      public readonly int VerticalIntersections1;
      public readonly int VerticalIntersections2;
      public readonly int VerticalIntersections3;

      public readonly int DiagonalIntersections;

      public readonly int PlanarFaceCount;
      public readonly int CylinderCount;

      /// <summary>
      /// The list must hold exactly nine values, in this order: three horizontal counts, three
      /// vertical counts, the diagonal count, the planar face count and the cylinder count. A null
      /// list throws NullReferenceException at the Count check.
      /// </summary>
      internal ClassificationNumbers(List<int> numbers)
      {
         if (numbers.Count != 9) {
            throw new ArgumentException("Insufficient cardinality", nameof(numbers));
         }
         HorizontalIntersections1 = numbers[0];
         HorizontalIntersections2 = numbers[1];
         HorizontalIntersections3 = numbers[2];

         VerticalIntersections1 = numbers[3];
         VerticalIntersections2 = numbers[4];
         VerticalIntersections3 = numbers[5];

         DiagonalIntersections = numbers[6];

         PlanarFaceCount = numbers[7];
         CylinderCount = numbers[8];
      }

      internal static ClassificationNumbers RotatedClassificationNumbers(ClassificationNumbers numbers)
      {
         return new ClassificationNumbers(new List<int> { numbers.VerticalIntersections1, numbers.VerticalIntersections2, numbers.VerticalIntersections3,
            numbers.HorizontalIntersections1, numbers.HorizontalIntersections2, numbers.HorizontalIntersections3,
            numbers.DiagonalIntersections, numbers.PlanarFaceCount, numbers.CylinderCount });
      }

      public override string ToString()
      {
         var builder = new StringBuilder();
         builder.Append(HorizontalIntersections1);
         builder.Append(',');
         builder.Append(HorizontalIntersections2);
         builder.Append(',');
         builder.Append(HorizontalIntersections3);
         builder.Append(',');
         builder.Append(VerticalIntersections1);
         builder.Append(',');
         builder.Append(VerticalIntersections2);
         builder.Append(',');
         builder.Append(VerticalIntersections3);
         builder.Append(',');
         builder.Append(DiagonalIntersections);
         builder.Append(',');
         builder.Append(PlanarFaceCount);
         builder.Append(',');
         builder.Append(CylinderCount);
         return builder.ToString();
      }

      /// <summary>
      /// Builds the same tuple as ExactComparer(false).GetHashCode, so both give the same hash for
      /// any value.
      /// </summary>
      public override int GetHashCode()
      {
         return (HorizontalIntersections1
            , HorizontalIntersections2
            , HorizontalIntersections3
            , VerticalIntersections1
            , VerticalIntersections2
            , VerticalIntersections3
            , DiagonalIntersections
            , (PlanarFaceCount, CylinderCount)).GetHashCode();
      }

      public static readonly Dictionary<ClassificationNumbers, NcBeamType> BeamClassification;
      /// <summary>
      /// This is a copy of BeamClassification whose comparer ignores PlanarFaceCount. The copy
      /// works only because no two source keys differ in PlanarFaceCount alone. Adding such a pair
      /// makes the Dictionary constructor throw on the duplicate key, and the type then fails to
      /// initialize.
      /// </summary>
      public static readonly Dictionary<ClassificationNumbers, NcBeamType> BeamClassificationIgnoringPlanarFaceCount;

      /// <summary>
      /// Returns one fixed set per type, and each set also appears as a key in BeamClassification.
      /// Any other type gets the all-zero default, which matches no table key because every key has
      /// nonzero horizontal counts.
      /// </summary>
      public static ClassificationNumbers GetClassification(NcBeamType beamType)
      {
         switch (beamType) {
         case NcBeamType.I:
            return new ClassificationNumbers(new List<int> { 2, 2, 2, 4, 2, 4, 6, 12, 4 });
         case NcBeamType.RO:
            return new ClassificationNumbers(new List<int> { 4, 4, 4, 4, 4, 4, 4, 0, 2 });
         case NcBeamType.RU:
            return new ClassificationNumbers(new List<int> { 2, 2, 2, 2, 2, 2, 2, 0, 1 });
         case NcBeamType.U:
            return new ClassificationNumbers(new List<int> { 2, 2, 2, 4, 4, 4, 4, 8, 4 });
         case NcBeamType.B:
            return new ClassificationNumbers(new List<int> { 2, 2, 2, 2, 2, 2, 2, 4, 0 });
         case NcBeamType.L:
            return new ClassificationNumbers(new List<int> { 2, 2, 2, 2, 2, 2, 4, 6, 3 });
         case NcBeamType.M:
            return new ClassificationNumbers(new List<int> { 4, 4, 4, 4, 4, 4, 4, 8, 8 });
         case NcBeamType.T:
            return new ClassificationNumbers(new List<int> { 2, 2, 2, 2, 2, 2, 4, 6, 4 });
         default:
            return default;
         }
      }

      /// <summary>
      /// BeamClassification must be filled first, because the second table is copied from it.
      /// </summary>
      static ClassificationNumbers()
      {
         BeamClassification = new Dictionary<ClassificationNumbers, NcBeamType>(new ExactComparer(false))
         {
            [new ClassificationNumbers(new List<int> { 2, 2, 2, 4, 2, 4, 6, 12, 4 })] = NcBeamType.I,
            [new ClassificationNumbers(new List<int> { 2, 2, 2, 4, 2, 4, 6, 12, 8 })] = NcBeamType.I,
            [new ClassificationNumbers(new List<int> { 4, 4, 4, 4, 4, 4, 4, 0, 2 })] = NcBeamType.RO,
            [new ClassificationNumbers(new List<int> { 2, 2, 2, 2, 2, 2, 2, 0, 1 })] = NcBeamType.RU,
            [new ClassificationNumbers(new List<int> { 2, 2, 2, 4, 4, 4, 4, 8, 4 })] = NcBeamType.U,
            [new ClassificationNumbers(new List<int> { 2, 2, 2, 4, 4, 4, 4, 8, 2 })] = NcBeamType.U,
            [new ClassificationNumbers(new List<int> { 2, 2, 2, 2, 2, 2, 2, 4, 0 })] = NcBeamType.B,
            [new ClassificationNumbers(new List<int> { 2, 2, 2, 2, 2, 2, 2, 6, 3 })] = NcBeamType.L,
            [new ClassificationNumbers(new List<int> { 2, 2, 2, 2, 2, 2, 4, 6, 3 })] = NcBeamType.L,
            [new ClassificationNumbers(new List<int> { 2, 2, 2, 2, 2, 2, 4, 6, 1 })] = NcBeamType.L,
            [new ClassificationNumbers(new List<int> { 4, 4, 4, 4, 4, 4, 4, 8, 8 })] = NcBeamType.M,
            [new ClassificationNumbers(new List<int> { 2, 2, 2, 2, 2, 2, 4, 6, 4 })] = NcBeamType.T,
            [new ClassificationNumbers(new List<int> { 2, 2, 2, 2, 2, 2, 4, 8, 2 })] = NcBeamType.T
         };
         BeamClassificationIgnoringPlanarFaceCount = new Dictionary<ClassificationNumbers, NcBeamType>(BeamClassification, new ExactComparer(true));
      }

      /// <summary>
      /// When ignorePlanarFaces is set, Equals skips PlanarFaceCount and GetHashCode replaces it
      /// with 0. This keeps equal values on equal hashes.
      /// </summary>
      public class ExactComparer : IEqualityComparer<ClassificationNumbers>
      {
         public bool Equals(ClassificationNumbers x, ClassificationNumbers y)
         {
            return (x.HorizontalIntersections1 == y.HorizontalIntersections1)
               && (x.HorizontalIntersections2 == y.HorizontalIntersections2)
               && (x.HorizontalIntersections3 == y.HorizontalIntersections3)
               && (x.VerticalIntersections1 == y.VerticalIntersections1)
               && (x.VerticalIntersections2 == y.VerticalIntersections2)
               && (x.VerticalIntersections3 == y.VerticalIntersections3)
               && (x.DiagonalIntersections == y.DiagonalIntersections)
               && (this.ignorePlanarFaces || x.PlanarFaceCount == y.PlanarFaceCount)
               && (x.CylinderCount == y.CylinderCount);
         }

         private readonly bool ignorePlanarFaces;

         public ExactComparer(bool ignorePlanarFaces)
         {
            this.ignorePlanarFaces = ignorePlanarFaces;
         }

         public int GetHashCode(ClassificationNumbers obj)
         {
            int planarFaceCount = ignorePlanarFaces ? 0 : obj.PlanarFaceCount;
            return (obj.HorizontalIntersections1
               , obj.HorizontalIntersections2
               , obj.HorizontalIntersections3
               , obj.VerticalIntersections1
               , obj.VerticalIntersections2
               , obj.VerticalIntersections3
               , obj.DiagonalIntersections
               , (planarFaceCount, obj.CylinderCount)).GetHashCode();
         }
      }

      public class RotatedComparer : IEqualityComparer<ClassificationNumbers>
      {
         public bool Equals(ClassificationNumbers x, ClassificationNumbers y)
         {
            return (x.HorizontalIntersections1 == y.VerticalIntersections1)
            && (x.HorizontalIntersections2 == y.VerticalIntersections2)
            && (x.HorizontalIntersections3 == y.VerticalIntersections3)
            && (x.VerticalIntersections1 == y.HorizontalIntersections1)
            && (x.VerticalIntersections2 == y.HorizontalIntersections2)
            && (x.VerticalIntersections3 == y.HorizontalIntersections3)
            && (x.DiagonalIntersections == y.DiagonalIntersections)
            && (this.ignorePlanarFaces || x.PlanarFaceCount == y.PlanarFaceCount)
            && (x.CylinderCount == y.CylinderCount);
         }

         private readonly bool ignorePlanarFaces;

         public RotatedComparer(bool ignorePlanarFaces)
         {
            this.ignorePlanarFaces = ignorePlanarFaces;
         }

         public int GetHashCode(ClassificationNumbers obj)
         {
            // The hash combines the two triples symmetrically, so it lines up with the swapped
            // comparison in Equals.
            double planarFaceCount = ignorePlanarFaces ? 0 : obj.PlanarFaceCount;
            // XOR is order-independent, so swapping the two triples leaves verticalHash ^
            // horizontalHash unchanged. When both triples are equal, such as 4,4,4 for RO, this
            // term is 0.
            int verticalHash = (obj.VerticalIntersections1, obj.VerticalIntersections2, obj.VerticalIntersections3).GetHashCode();
            int horizontalHash = (obj.HorizontalIntersections1, obj.HorizontalIntersections2, obj.HorizontalIntersections3).GetHashCode();
            return (verticalHash ^ horizontalHash
               , obj.DiagonalIntersections
               , (planarFaceCount, obj.CylinderCount)).GetHashCode();
         }
      }
   }
}
