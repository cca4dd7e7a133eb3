// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IModelDocExtension
    {
        /// <summary>
        /// Both take any argument list here through params, unlike the fixed real signatures.
        /// </summary>
        dynamic BreakAllExternalFileReferences2(params object[] args);
        dynamic ChangeSketchPlane(params object[] args);
        dynamic CustomPropertyManager { get; }
        bool DeleteSelection2(int p1);
        dynamic ForceRebuildAll();
        dynamic GetCorresponding2(object p1);
        dynamic GetCorrespondingEntity2(object p1);
        double[] GetMassProperties2(int p1, out int p2, bool p3);
        dynamic GetObjectByPersistReference3(byte[] p1, out int p2);
        byte[] GetPersistReference3(object p1);
        dynamic GetUserPreferenceDouble(object p1, object p2);
        dynamic GetUserPreferenceInteger(object p1, object p2);
        dynamic GetUserPreferenceString(object p1, object p2);
        dynamic GetUserPreferenceToggle(object p1, object p2);
        dynamic MoveOrCopy(object p1, object p2, object p3, object p4, object p5, object p6, object p7, object p8, object p9);
        bool ReorderFeature(string p1, string p2, int p3);
        bool SaveAs(string p1, int p2, int p3, object p4, ref int p5, ref int p6);
        bool SelectByID2(string p1, string p2, double p3, double p4, double p5, bool p6, int p7, object p8, int p9);
        dynamic SetUserPreferenceDouble(object p1, object p2, object p3);
        dynamic SetUserPreferenceInteger(object p1, object p2, object p3);
        dynamic SetUserPreferenceString(object p1, object p2, object p3);
        dynamic SetUserPreferenceToggle(object p1, object p2, object p3);
        /// <summary>
        /// The real interface has no such indexer; there, CustomPropertyManager itself takes the
        /// configuration name.
        /// </summary>
        CustomPropertyManager this[string index] { get; }
    }

    public interface ModelDocExtension : IModelDocExtension { }
}
