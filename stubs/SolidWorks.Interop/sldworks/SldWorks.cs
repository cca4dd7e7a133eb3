// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ISldWorks
    {
        ModelDoc2 ActivateDoc3(string p1, bool p2, int p3, ref int p4);
        ModelDoc2 ActiveDoc { get; }
        void CloseDoc(string p1);
        PropertyManagerPage2 CreatePropertyManagerPage(string p1, int p2, object p3, ref int p4);
        TaskpaneView CreateTaskpaneView3(string[] p1, string p2);
        AttributeDef DefineAttribute(string p1);
        void DocumentVisible(bool p1, int p2);
        Frame Frame();
        void GetBuildNumbers2(out string p1, out string p2, out string p3);
        CommandManager GetCommandManager(int p1);
        dynamic GetCurrentLanguage();
        dynamic GetCurrentLicenseType();
        dynamic GetMathUtility();
        Modeler GetModeler();
        dynamic GetProcessID();
        void GetRunningCommandInfo(out int p1, out string p2, out bool p3);
        dynamic GetUserPreferenceIntegerValue(object p1);
        string GetUserPreferenceStringValue(int p1);
        bool GetUserPreferenceToggle(int p1);
        dynamic NewDocument(object p1, object p2, object p3, object p4);
        ModelDoc2 OpenDoc6(string p1, int p2, int p3, string p4, ref int p5, ref int p6);
        string RevisionNumber();
        dynamic SendMsgToUser2(string p1, int p2, int p3);
        bool SetAddinCallbackInfo2(int p1, object p2, int p3);
        bool SetUserPreferenceStringValue(int p1, string p2);
        void SetUserPreferenceToggle(int p1, bool p2);
        dynamic ShowBubbleTooltipAt2(object p1, object p2, object p3, object p4, object p5, object p6, object p7, object p8, object p9, object p10, object p11, object p12);
    }

    /// <summary>
    /// Unlike the interop's SldWorks, which carries a CoClass attribute so new SldWorks() starts
    /// the application, this stub has none, so new SldWorks() does not compile.
    /// </summary>
    public interface SldWorks : ISldWorks { }
}
