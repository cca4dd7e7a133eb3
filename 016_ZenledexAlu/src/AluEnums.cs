/*
 * Beam errors, cut errors, beam ends and id filters. Aliases share their target's value, so
 * Parallel and BeamParallel are both 0.
 */
namespace Zenledex.Alu
{
  public enum AluBeamError
  {
    None,
    ComponentSuppressed,
    AttributeDefective,
    ConstructionGeoUnavailable,
    FeatureMissing,
    DatabaseEntryNotFound
  }

  public enum BeamCutError
  {
    BeamParallel,
    BeamTooShort,
    Parallel = BeamParallel,
    TooShort = BeamTooShort
  }

  public enum BeamEnd
  {
    Invalid,
    Front,
    // Stored by ToString: this order makes ToString give Back, not its alias End.
    End = 2,
    Back = 2,
    Both,
    None = Invalid
  }

  /// <summary>
  /// Lower-case and descriptive aliases equal the three filters, so a switch can name only one
  /// label per value.
  /// </summary>
  public enum BeamIdFilter
  {
    None,
    SlotSize,
    GridSize,
    Beam,
    none = None,
    Slot = SlotSize,
    slot = SlotSize,
    SlotAndManufacturer = SlotSize,
    Grid = GridSize,
    grid = GridSize,
    NameAndGrid = GridSize,
    Exact = Beam,
    exact = Beam,
    Name = Beam
  }
}
