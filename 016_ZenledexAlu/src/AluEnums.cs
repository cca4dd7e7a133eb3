namespace Zenledex.Alu
{
  /// <summary>
  /// Reasons a beam could not be resolved; None means no error.
  /// </summary>
  public enum AluBeamError
  {
    None,
    ComponentSuppressed,
    AttributeDefective,
    ConstructionGeoUnavailable,
    FeatureMissing,
    DatabaseEntryNotFound
  }

  /// <summary>
  /// Reasons an end cut on a beam cannot be made.
  /// </summary>
  public enum BeamCutError
  {
    BeamParallel,
    BeamTooShort
  }

  public enum BeamEnd
  {
    Invalid,
    Front,
    Back
  }

  /// <summary>
  /// Selects how strictly beam ids must match when searching joints; None applies no beam filter.
  /// </summary>
  public enum BeamIdFilter
  {
    None,
    SlotSize,
    GridSize,
    Beam
  }
}
