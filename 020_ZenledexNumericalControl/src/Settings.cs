using Zenledex.Core.Common.Geometry;

using Zenledex.NumericalControl.DSTV;
using Zenledex.NumericalControl.DSTV.Document;

using System;
using System.Collections.Generic;

namespace Zenledex.NumericalControl {
   /// <summary>
   /// Provides settings that affect the splitting into .nc block files, and the
   /// export process in general.
   /// </summary>
   public static class Settings {
      /// <summary>
      /// Defines the geometry provider used to evaluate edges to vertices.
      /// </summary>
      public static IGeometryProvider GeometryProvider { get; set; }
      /// <summary>
      /// The <see cref="DimensionReference"/> used during export of bores, cuts and openings, and markings.
      /// </summary>
      public static Dictionary<ViewDirection, DimensionReference> DimensionReferences { get; set; }
      /// <summary>
      /// The number of decimal points used when formatting vertex coordinates.
      /// </summary>
      private static int decimalPoints;
      /// <summary>
      /// The number of decimal points used when formatting vertex coordinates.
      /// </summary>
      public static int DecimalPoints {
         // Negative values are clamped on set, so -2 is stored as 0.
         get => decimalPoints;
         set => decimalPoints = Math.Max(0, value);
      }
      /// <summary>
      /// The number of segments per spline.
      /// </summary>
      private static int splineResolution;
      /// <summary>
      /// The number of segments per spline.
      /// </summary>
      public static int SplineResolution {
         // Negative values are clamped to 0 on set. Zero is allowed here.
         get => splineResolution;
         set => splineResolution = Math.Max(0, value);
      }
      /// <summary>
      /// Determines whether to invert the orientation of all contours in a perticular view of an outer shell.
      /// </summary>
      public static Dictionary<ViewDirection, bool> InvertContour { get; set; } = new Dictionary<ViewDirection, bool> {
         [ViewDirection.Front] = false,
         [ViewDirection.Back] = false,
         [ViewDirection.Top] = false,
         [ViewDirection.Bottom] = false
      };
      public static string CustomTemplatePath { get; set; }
      /// <summary>
      /// Every block type starts enabled. Callers switch individual blocks off by setting their
      /// entry to false.
      /// </summary>
      public static Dictionary<BlockType, bool> BlockExport { get; set; } = new Dictionary<BlockType, bool> {
         [BlockType.Bore] = true,
         [BlockType.Cuts] = true,
         [BlockType.Signature] = true,
         [BlockType.OuterContours] = true,
         [BlockType.InnerContours] = true,
         [BlockType.Pulver] = true,
         [BlockType.Marking] = true
      };
   }
}
