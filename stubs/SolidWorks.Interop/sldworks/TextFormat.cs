// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// Lacks the interop's ComImport and Guid, so live COM text formats cannot cast to it.
    /// </summary>
    public interface ITextFormat
    {
        dynamic BackWards { get; set; }
        dynamic Bold { get; set; }
        dynamic CharHeight { get; set; }
        dynamic CharHeightInPts { get; set; }
        dynamic CharSpacingFactor { get; set; }
        dynamic Escapement { get; set; }
        dynamic IsHeightSpecifiedInPts();
        dynamic Italic { get; set; }
        dynamic LineLength { get; set; }
        dynamic LineSpacing { get; set; }
        dynamic ObliqueAngle { get; set; }
        dynamic Strikeout { get; set; }
        dynamic TypeFaceName { get; set; }
        dynamic Underline { get; set; }
        dynamic UpsideDown { get; set; }
        dynamic Vertical { get; set; }
        dynamic WidthFactor { get; set; }
    }

    public interface TextFormat : ITextFormat { }
}
