// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IFeatureManager
    {
        bool EnableFeatureTree { get; set; }
        Feature GetSheetMetalFolder();
        Feature GetFlatPatternFolder();
        /// <summary>
        /// EnableFeatureTreeWindow has only a setter here; the real property can also be read.
        /// </summary>
        dynamic EnableFeatureTreeWindow { set; }
        dynamic FeatureCut4(bool p1, bool p2, bool p3, int p4, int p5, double p6, double p7, bool p8, bool p9, bool p10, bool p11, double p12, double p13, bool p14, bool p15, bool p16, bool p17, bool p18, bool p19, bool p20, bool p21, bool p22, bool p23, int p24, double p25, bool p26, bool p27);
        dynamic FeatureRevolveCut2(double p1, bool p2, double p3, int p4, int p5, bool p6, bool p7, bool p8, bool p9, bool p10);
        Feature InsertFeatureTreeFolder2(int p1);
        RefPlane InsertRefPlane(int p1, double p2, int p3, double p4, int p5, double p6);
        bool InsertConvertToSheetMetal2(double thickness, bool overrideDefaultParameter, bool reverseThickness, double bendRadius, double gapWidth, int reliefType, double reliefRatio, int convertOptions);
        dynamic UpdateFeatureTree();
    }

    public interface FeatureManager : IFeatureManager { }
}
