// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): the host application. It holds what an add-in gives it
// (callback object, command manager, pages, task panes, attribute definitions, preferences) and the documents opened in
// it; CallAddinCallback runs a command callback by its name, as the host does when a command is clicked.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// Keeps in public lists and dictionaries whatever an add-in registers, opens or sends to the
    /// user, so it can be read back; ActiveDoc is the document last opened, created or activated.
    /// </summary>
    public class SldWorksClass : SldWorks
    {
        public CommandManagerClass CommandManager { get; } = new CommandManagerClass();
        public FrameClass MainFrame { get; } = new FrameClass();
        public object CallbackObject { get; private set; }
        public int Cookie { get; private set; }
        public List<ModelDoc2Class> Documents { get; } = new List<ModelDoc2Class>();
        public List<PropertyManagerPage2Class> Pages { get; } = new List<PropertyManagerPage2Class>();
        public List<TaskpaneViewClass> TaskPanes { get; } = new List<TaskpaneViewClass>();
        public Dictionary<string, AttributeDefClass> AttributeDefinitions { get; } = new Dictionary<string, AttributeDefClass>();
        public Dictionary<int, bool> Toggles { get; } = new Dictionary<int, bool>();
        public Dictionary<int, int> IntegerPreferences { get; } = new Dictionary<int, int>();
        public Dictionary<int, string> StringPreferences { get; } = new Dictionary<int, string>();
        public List<string> Messages { get; } = new List<string>();

        /// <summary>
        /// The build the host reports, e.g. "sw2023_SP0".
        /// </summary>
        public string BuildNumber { get; set; } = "sw2023_SP0";
        public string Revision { get; set; } = "31.0.0";

        /// <summary>
        /// The answer SendMsgToUser2 gives, as a user clicking that button would.
        /// </summary>
        public int MessageAnswer { get; set; } = (int)swMessageBoxResult_e.swMbHitOk;

        public ModelDoc2 ActiveDoc { get; private set; }

        public bool SetAddinCallbackInfo2(int p1, object p2, int p3)
        {
            CallbackObject = p2;
            Cookie = p3;
            return p2 != null;
        }

        /// <summary>
        /// Runs "Method" or "Method(argument)" on the add-in's callback object.
        /// </summary>
        public object CallAddinCallback(string callback)
        {
            int open = callback.IndexOf('(');
            string name = open < 0 ? callback : callback.Substring(0, open);
            // For "OnRun(2)", the method OnRun runs and is given the string "2" if it takes a
            // parameter, or nothing if it takes none.
            string argument = open < 0 ? null : callback.Substring(open + 1, callback.LastIndexOf(')') - open - 1);
            MethodInfo method = CallbackObject.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance)
                ?? throw new MissingMethodException(CallbackObject.GetType().FullName, name);
            return method.Invoke(CallbackObject, method.GetParameters().Length == 0 ? null : new object[] { argument });
        }

        public CommandManager GetCommandManager(int p1) => CommandManager;
        public Frame Frame() => MainFrame;

        public PropertyManagerPage2 CreatePropertyManagerPage(string p1, int p2, object p3, ref int p4)
        {
            if (!(p3 is IPropertyManagerPage2Handler9 handler))
            {
                p4 = (int)swPropertyManagerPageStatus_e.swPropertyManagerPage_UnsupportedHandler;
                return null;
            }
            var page = new PropertyManagerPage2Class(p1, p2, handler);
            Pages.Add(page);
            p4 = (int)swPropertyManagerPageStatus_e.swPropertyManagerPage_Okay;
            return page;
        }

        public TaskpaneView CreateTaskpaneView3(string[] p1, string p2)
        {
            var view = new TaskpaneViewClass(p1, p2);
            TaskPanes.Add(view);
            return view;
        }

        public AttributeDef DefineAttribute(string p1)
        {
            if (!AttributeDefinitions.TryGetValue(p1, out var definition))
                AttributeDefinitions[p1] = definition = new AttributeDefClass(p1);
            return definition;
        }

        public ModelDoc2 OpenDoc6(string p1, int p2, int p3, string p4, ref int p5, ref int p6)
        {
            // Warnings are always 0 here, even when the path is already open, where SolidWorks
            // reports swFileLoadWarning_AlreadyOpen.
            p6 = 0;
            var open = Documents.FirstOrDefault(d => string.Equals(d.PathName, p1, StringComparison.OrdinalIgnoreCase));
            if (open == null)
            {
                if (!File.Exists(p1))
                {
                    p5 = (int)swFileLoadError_e.swFileNotFoundError;
                    return null;
                }
                if (Documents.Any(d => string.Equals(d.GetTitle(), Path.GetFileName(p1), StringComparison.OrdinalIgnoreCase)))
                {
                    p5 = (int)swFileLoadError_e.swFileWithSameTitleAlreadyOpen;
                    return null;
                }
                bool readOnly = (p3 & (int)swOpenDocOptions_e.swOpenDocOptions_ReadOnly) != 0;
                open = p2 == (int)swDocumentTypes_e.swDocASSEMBLY ? new AssemblyDocClass(p1, readOnly)
                    : p2 == (int)swDocumentTypes_e.swDocPART ? new PartDocClass(p1, readOnly) : new ModelDoc2Class(p1, p2, readOnly);
                Documents.Add(open);
            }
            p5 = 0;
            return ActiveDoc = open;
        }

        /// <summary>
        /// A new document from a template; its type follows the template's extension.
        /// </summary>
        public dynamic NewDocument(object p1, object p2, object p3, object p4)
        {
            string extension = Path.GetExtension((string)p1).ToLowerInvariant();
            var type = extension == ".drwdot" ? swDocumentTypes_e.swDocDRAWING : extension == ".asmdot" ? swDocumentTypes_e.swDocASSEMBLY : swDocumentTypes_e.swDocPART;
            var document = new ModelDoc2Class(string.Empty, (int)type);
            Documents.Add(document);
            return ActiveDoc = document;
        }

        public ModelDoc2 ActivateDoc3(string p1, bool p2, int p3, ref int p4)
        {
            var document = FindDocument(p1);
            p4 = (int)(document == null ? swActivateDocError_e.swGenericActivateError : swActivateDocError_e.swActivateDocNoError);
            return document == null ? null : ActiveDoc = document;
        }

        public void CloseDoc(string p1)
        {
            var document = FindDocument(p1);
            Documents.Remove(document);
            if (ActiveDoc == document)
                ActiveDoc = Documents.LastOrDefault();
        }

        private ModelDoc2Class FindDocument(string name) => Documents.FirstOrDefault(d =>
            string.Equals(d.PathName, name, StringComparison.OrdinalIgnoreCase) || string.Equals(d.GetTitle(), name, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Records nothing, so documents opened later are unaffected; in SolidWorks this call hides
        /// or shows documents of that type that are opened afterwards.
        /// </summary>
        public void DocumentVisible(bool p1, int p2) { }

        public void GetBuildNumbers2(out string p1, out string p2, out string p3)
        {
            p1 = BuildNumber;
            p2 = BuildNumber;
            p3 = string.Empty;
        }

        public string RevisionNumber() => Revision;
        /// <summary>
        /// GetCurrentLanguage and GetCurrentLicenseType give fixed values here, where SolidWorks
        /// reports the installed language and license.
        /// </summary>
        public dynamic GetCurrentLanguage() => "english";
        public dynamic GetCurrentLicenseType() => 0;
        public dynamic GetProcessID() => Process.GetCurrentProcess().Id;

        /// <summary>
        /// No host command is running.
        /// </summary>
        public void GetRunningCommandInfo(out int p1, out string p2, out bool p3)
        {
            p1 = -1;
            p2 = string.Empty;
            p3 = false;
        }

        public dynamic GetMathUtility() => MathUtility;
        public Modeler GetModeler() => Modeler;
        public MathUtilityClass MathUtility { get; } = new MathUtilityClass();
        public ModelerClass Modeler { get; } = new ModelerClass();

        /// <summary>
        /// A preference that was never set reads as 0, an empty string or false here, not as the
        /// SolidWorks default.
        /// </summary>
        public dynamic GetUserPreferenceIntegerValue(object p1) => IntegerPreferences.TryGetValue(Convert.ToInt32(p1), out var value) ? value : 0;
        public string GetUserPreferenceStringValue(int p1) => StringPreferences.TryGetValue(p1, out var value) ? value : string.Empty;
        public bool GetUserPreferenceToggle(int p1) => Toggles.TryGetValue(p1, out var value) && value;
        public void SetUserPreferenceToggle(int p1, bool p2) => Toggles[p1] = p2;

        public bool SetUserPreferenceStringValue(int p1, string p2)
        {
            StringPreferences[p1] = p2;
            return true;
        }

        /// <summary>
        /// Shows no dialog: the message is recorded and MessageAnswer is returned whatever buttons
        /// are asked for.
        /// </summary>
        public dynamic SendMsgToUser2(string p1, int p2, int p3)
        {
            Messages.Add(p1);
            return MessageAnswer;
        }

        public dynamic ShowBubbleTooltipAt2(object p1, object p2, object p3, object p4, object p5, object p6, object p7, object p8, object p9, object p10, object p11, object p12)
        {
            Messages.Add($"{p5}: {p6}");
            return true;
        }
    }
}
