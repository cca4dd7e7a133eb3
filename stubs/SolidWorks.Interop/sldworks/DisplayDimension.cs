// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IDisplayDimension
    {
        dynamic ArrowSide { get; set; }
        dynamic CenterText { get; set; }
        dynamic GetAnnotation();
        bool GetArrowHeadStyle2(ref int p1, ref int p2);
        dynamic GetDimension2(int p1);
        dynamic GetNameForSelection();
        dynamic HorizontalJustification { get; set; }
        dynamic OffsetText { get; set; }
        dynamic SetArrowHeadStyle2(object p1, object p2, object p3);
        /// <summary>
        /// SetPrecision3 takes objects here, so any argument compiles; the real method takes ints.
        /// </summary>
        dynamic SetPrecision3(object p1, object p2, object p3, object p4);
        dynamic Type2 { get; }
        dynamic VerticalJustification { get; set; }
    }

    public interface DisplayDimension : IDisplayDimension { }
}
