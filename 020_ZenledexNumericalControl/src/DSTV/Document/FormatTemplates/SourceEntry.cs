/*
 * Defines an internal enum with three cases: Auto, CustomProperty and Fixed.
 */
namespace Zenledex.NumericalControl.DSTV.Document.FormatTemplates
{
    internal enum SourceEntry
    {
        Auto, 
        CustomProperty, 
        Fixed
    }
}
