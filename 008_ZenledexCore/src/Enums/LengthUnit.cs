/*
 * Length units a model reports through IModel.GetLengthUnit. Every member after Microinch is an
 * alias that shares a value with one of the first eleven, so Decimal_Feet equals Foot and
 * Fractional_Inch equals Inch. Turning such a value into a string may therefore not give the alias
 * name.
 */
namespace Zenledex.Core.Enums
{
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
        Microinch,

        // Other spellings of the members above (007, 029).
        Milli = Millimeter,
        Zenti = Centimeter,
        Feet = Foot,
        FeetFractInch = FootInch,
        Micro = Micron,
        Micro_Inch = Microinch,
        Feet_And_Inches = FootInch,
        Decimal_Feet = Foot,
        Decimal_Line = Inch,
        Fractional_Inch = Inch
    }
}
