namespace Zenledex.Core.Enums
{
    /// <summary>
    /// Millimeter is the default value; FootInch is a combined unit, not one scale factor.
    /// </summary>
    public enum LengthUnit
    {
        Millimeter,
        Centimeter,
        Meter,
        Inch,
        Foot,
        FootInch,
        Angstrom,
        Nanometer,
        Micron,
        Mil,
        Microinch
    }
}
