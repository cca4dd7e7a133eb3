/*
 * Lists the header fields of an NC part document in declared order, from order and drawing numbers
 * through profile dimensions, miter angles and four part-info lines.
 */
namespace Zenledex.NumericalControl.DSTV.Document.FormatTemplates
{
    internal enum HeaderEntry
    {
        OrderNumber,
        DrawingNumber,
        PartNumber,
        PositionNumber,
        Material,
        Quantity,
        Profile,
        ProfileAbbreviation,
        Length,
        Height,
        FlangeHeight,
        FlangeThickness,
        WebThickness,
        Radius,
        WeightPerMeter,
        CoatingArea,
        WebMiterFront,
        WebMiterBack,
        FlangeMiterFront,
        FlangeMiterBack,
        PartInfo1,
        PartInfo2,
        PartInfo3,
        PartInfo4,
    }
}
