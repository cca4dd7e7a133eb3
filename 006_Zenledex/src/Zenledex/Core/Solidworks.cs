using System;
using System.Runtime.InteropServices;


using Zenledex.Core;
using Zenledex.Core.Resources;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Numerics;

namespace Zenledex.Core
{
    public static class Solidworks
    {
        /// <summary>
        /// True: No reorganized assembly warning is displayed; 
        /// false: Reorganized assembly warning is displayed.
        /// </summary>
        public static bool SupressReorganizationWarning = false;

        /// <summary>
        /// Com object of Solidworks. It can be null in not valid situations. 
        /// </summary>
        public static SolidWorks.Interop.sldworks.SldWorks SwApp { get; private set; }

        /// <summary>
        /// ActiveDoc from Solidworks.
        /// </summary>
        public static ModelDoc ActiveDoc
        {
            // Requires Setup to have been called first; with SwApp null, reading SwActiveDoc
            // throws.
            get { return ModelDoc.Converter.Convert(SwActiveDoc); }
        }  

        /// <summary>
        /// ActiveDoc from Solidworks if it is a assembly, null otherwise
        /// </summary>
        public static AssemblyDoc ActiveAssembly
        {
            get { return ActiveDoc?.ToAssemblyDoc(); }
        }


        internal static SolidWorks.Interop.sldworks.ModelDoc2 SwActiveDoc
        {
            get { return (SolidWorks.Interop.sldworks.ModelDoc2)SwApp.ActiveDoc; }
        }

        internal static SolidWorks.Interop.sldworks.ModelDocExtension SwActiveDocExtension
        {
            get { return SwActiveDoc.Extension; }
        }

        /// <summary>
        /// The field initializer runs before the static constructor, so the set starts with the
        /// file-name characters, and the additions below extend it. Adding a character already
        /// present changes nothing.
        /// </summary>
        public static System.Collections.Generic.HashSet<Char> InvalidNameChars = System.Linq.Enumerable.ToHashSet(System.IO.Path.GetInvalidFileNameChars());

        static Solidworks()
        {
            InvalidNameChars.Add('^');      // symbol character (Annotation text leader)
            InvalidNameChars.Add('@');      // configuration (file reference)
            InvalidNameChars.Add('*');      // Component not in context (file reference)
            InvalidNameChars.Add('\\');     // Path (file reference)
            InvalidNameChars.Add('|');      // Cosmetic thread line label (Annotation text format)
            InvalidNameChars.Add('<');      // Open tag (Annotation text format)
            InvalidNameChars.Add('>');      // Close tag (Annotation text format)
            InvalidNameChars.Add('/');      // Material library separator (Material name)
            InvalidNameChars.Add(':');      // CutList marker (Annotation text format)
            InvalidNameChars.Add('"');      // Font type (Annotation text format)
            InvalidNameChars.Add('?');      // Delimiter (Annotation text format)
            InvalidNameChars.Add('[');      // External reference marker (Dimension text format)
            InvalidNameChars.Add(']');      // External reference marker (Dimension text format)
        }

        /// <summary>
        /// Only the first instance is kept and later calls are ignored, until
        /// ReleaseStaticComObjects clears SwApp.
        /// </summary>
        public static void Setup(object swApp)
        {
            SwApp = SwApp ?? (SolidWorks.Interop.sldworks.SldWorks)swApp;
        }

        public static SolidWorks.Interop.swconst.swLicenseType_e GetCurrentLicenseType()
        {
            return (SolidWorks.Interop.swconst.swLicenseType_e)SwApp.GetCurrentLicenseType();
        }

        public static void ReleaseStaticComObjects()
        {
            if (SwApp != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(SwApp);
                // Cleared so that a later Setup can store a new instance.
                SwApp = null;
            }
        }

        public static Wrapper.CommandManagerClasses.CommandManager GetCommandManager(int addinId)
        {
            return Wrapper.CommandManagerClasses.CommandManager.Wrap(SwApp.GetCommandManager(addinId));
        }

        public static Wrapper.TaskPane.TaskPaneView CreateTaskPaneView(string tooltip, params string[] images)
        {
            if (tooltip == null)
            {
                throw new ArgumentNullException(nameof(tooltip));
            }
            if (images == null)
            {
                throw new ArgumentNullException(nameof(images));
            }
            if (images.Length == 0)
            {
                throw new ArgumentException("At least one image file must be provided", nameof(images));
            }
            // Each image path is checked before the COM call, so a missing file fails here with
            // its name in the message.
            foreach (var im in images)
            {
                if (System.IO.File.Exists(im) == false)
                {
                    throw new ArgumentException($"File does not exists: {im}");
                }
            }

            return Wrapper.TaskPane.TaskPaneView.BuildTaskPaneView(SwApp.CreateTaskpaneView3(images, tooltip));
        }

        /// <summary>
        /// Needs an active document. The tree, graphics, sound and sketch-normal settings are saved
        /// and then restored to their earlier values, not simply set back to true.
        /// </summary>
        public static void InvokeWithoutUserControl (Messenger messenger, Action action)
        {
            var activeModel = ActiveDoc;
            var featureMgr = activeModel.GetFeatureManager();
            var modelView = activeModel.GetModelView();
            var enableTreeUpdate = featureMgr.EnableTreeUpdate(false);
            var enableGraphicsUpdate = modelView.EnableGraphicsUpdate(false);
            var enableSounds = UserPreferences.EnableSounds(false);
            var autoNormalSketch = UserPreferences.SetAutoNormalToSketch(false);

            // Hides assembly and part documents for the duration of the action. They are made
            // visible again in reverse order afterwards.
            SwApp.DocumentVisible(false, (int)SolidWorks.Interop.swconst.swDocumentTypes_e.swDocASSEMBLY);
            SwApp.DocumentVisible(false, (int)SolidWorks.Interop.swconst.swDocumentTypes_e.swDocPART);

            ErrorHandling.GenericErrorHandling.InvokeAction(messenger, action);

            SwApp.DocumentVisible(true, (int)SolidWorks.Interop.swconst.swDocumentTypes_e.swDocPART);
            SwApp.DocumentVisible(true, (int)SolidWorks.Interop.swconst.swDocumentTypes_e.swDocASSEMBLY);

            // Restores the values returned when the settings were switched off, so any state the
            // caller had set beforehand is preserved.
            featureMgr.EnableTreeUpdate(enableTreeUpdate);
            modelView.EnableGraphicsUpdate(enableGraphicsUpdate);
            UserPreferences.EnableSounds(enableSounds);
            UserPreferences.SetAutoNormalToSketch(autoNormalSketch);
        }

        public static bool SetAddinCallbackInfo(object callbackInstance, int addinId)
        {
            if (callbackInstance == null)
            {
                throw new ArgumentNullException(nameof(callbackInstance));
            }

            return SwApp.SetAddinCallbackInfo2(0, callbackInstance, addinId);
        }

        /// <returns>e.g. "2021"</returns>
        public static string GetSolidworksYearVersion()
        {
            SwApp.GetBuildNumbers2(out var revString, out var number, out var label);
            // Used to find the first digit. The four characters from that digit are taken as the
            // year, e.g. "ab2021x" gives "2021".
            var digits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
            string yearS = "";
            var idx = revString.IndexOfAny(digits);
            // The four digits must fit within the string; otherwise, or with no digit at
            // all, the result is an empty string.
            if (idx >= 0 && idx + 4 <= revString.Length)
                yearS = revString.Substring(idx, 4);

            return yearS;
        }

        public static IntPtr GetWindowHandle()
        {
            var frame = SwApp.Frame();

            // A 64-bit process reads the handle via GetHWndx64; a 32-bit process uses GetHWnd.
            if (Environment.Is64BitProcess == true)
            {
                return (IntPtr)((SolidWorks.Interop.sldworks.Frame)frame).GetHWndx64();
            }
            else
            {
                return (IntPtr)((SolidWorks.Interop.sldworks.Frame)frame).GetHWnd();
            }
        }

        public static (int, string, bool) GetRunningCommandInfo()
        {
            SwApp.GetRunningCommandInfo(out var userCommandId, out var userCommandName, out var scheduledToCancel);

            return (userCommandId, userCommandName, scheduledToCancel);
        }

        /// <summary>
        /// Returns the process id of the running Solidworks instance.
        /// </summary>
        public static int GetProcessId()
        {
            return SwApp.GetProcessID();
        }

    }
}
