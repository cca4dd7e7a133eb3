/*
 * Contour kinds and block types. Each alias shares its value, so BlockType.BO and BlockType.Bore
 * are one key, such as the Bore key NcPlate checks in Settings.BlockExport.
 */
namespace Zenledex.NumericalControl.DSTV.Document
{
    enum ContourType
    {
        Inner,
        Outer,
        Mark,
        Powder,
        Marking = Mark,
        HoleCircumference = Powder
    }

    public enum BlockType
    {
        Bore,
        Signature,
        OuterContours,
        InnerContours,
        Pulver,
        Marking,
        Cuts,
        BO = Bore,
        SI = Signature,
        AK = OuterContours,
        IK = InnerContours,
        PU = Pulver,
        MK = Marking,
        SC = Cuts
    }
}
