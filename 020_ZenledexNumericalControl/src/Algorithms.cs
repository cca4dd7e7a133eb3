/*
 * Checks the input to the contour-merging method: a null list throws ArgumentNullException, and a
 * list holding zero or one contour is returned as the same list instance.
 */
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Numerics;
using Zenledex.NumericalControl.DSTV;
using Zenledex.NumericalControl.DSTV.Document;

using System;
using System.Collections.Generic;

namespace Zenledex.NumericalControl {
   public class Algorithms {
      public List<IContour> MergeContours(List<IContour> contours) {
         if (contours == null) {
            throw new ArgumentNullException(nameof(contours));
         }
         if (contours.Count <= 1) {
            return contours;
         }
         List<IEdge> edges = new List<IEdge>();
         
         return null;
      }
   }
}
