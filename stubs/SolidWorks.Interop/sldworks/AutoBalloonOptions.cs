// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IAutoBalloonOptions
    {
        dynamic CustomSize { get; set; }
        dynamic EditBalloonOption { get; set; }
        dynamic EditBalloons { get; set; }
        dynamic FirstItem { get; set; }
        dynamic IgnoreMultiple { get; set; }
        dynamic InsertMagneticLine { get; set; }
        dynamic ItemNumberIncrement { get; set; }
        dynamic ItemNumberStart { get; set; }
        dynamic ItemOrder { get; set; }
        dynamic Layername { get; set; }
        dynamic Layout { get; set; }
        dynamic LeaderAttachmentToFaces { get; set; }
        dynamic LowerText { get; set; }
        dynamic LowerTextContent { get; set; }
        dynamic ReverseDirection { get; set; }
        dynamic Size { get; set; }
        dynamic Style { get; set; }
        dynamic UpperText { get; set; }
        dynamic UpperTextContent { get; set; }
    }

    public interface AutoBalloonOptions : IAutoBalloonOptions { }
}
