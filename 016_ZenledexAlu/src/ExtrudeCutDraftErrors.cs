/*
 * Draft errors are powers of two, so they combine: NoSketch | SketchIs3D = 6.
 */
using System;

namespace Zenledex.Alu
{
  [Flags]
  public enum ExtrudeCutDraftErrors
  {
    None = 0,
    ExtrudeEndNotBlind = 1,
    NoSketch = 2,
    SketchIs3D = 4,
    NoSketchFace = 8,
    InvalidSketchGeometry = 0x10,
    NoAffectedComponent = 0x20,
    AffectedComponentUninvolved = 0x40,
  }
}
