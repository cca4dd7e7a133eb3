/*
 * Center comes first, so a default HorizontalOffset is Center, 0.
 */
namespace Zenledex.Alu
{
  public enum HorizontalOffset
  {
    Center,
    Left,
    Right
  }
}
