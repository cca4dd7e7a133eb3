namespace Zenledex.FacadeLibrary.Geometry {
  internal enum Direction { dRightToLeft, dLeftToRight };

  /// <summary>
  /// Boolean operation applied between subject and clip polygons.
  /// </summary>
  public enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor };
  public enum PolyType { ptSubject, ptClip };
  //By far the most widely used winding rules for polygon filling are
  //EvenOdd & NonZero (GDI, GDI+, XLib, OpenGL, Cairo, AGG, Quartz, SVG, Gr32)
  //Others rules include Positive, Negative and ABS_GTR_EQ_TWO (only in OpenGL)
  public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative };
}
