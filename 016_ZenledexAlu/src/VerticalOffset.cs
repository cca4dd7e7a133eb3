namespace Zenledex.Alu
{
  /// <summary>
  /// Center comes first, so a default VerticalOffset is Center, 0.
  /// </summary>
  public enum VerticalOffset
  {
    Center,
    Top,
    Bottom
  }
}
