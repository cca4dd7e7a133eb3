using System;
using System.IO;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Zenledex.Core.ErrorHandling;

namespace Zenledex.Core.Wrapper
{
    /// <summary>
    /// Handles some document related topics in SolidWorks
    /// </summary>
    public static class DocumentHandler
    {
        /// <summary>
        /// The user preference toggle that the LockRecentDocumentsList property reads and writes.
        /// </summary>
        private const int RecentDocumentsListToggle = 455;

        /// <summary>
        /// Locks or unlocks the recent documents list from further unwanted entries
        /// </summary>
        public static bool LockRecentDocumentsList
        {
            get => Solidworks.SwApp.GetUserPreferenceToggle(RecentDocumentsListToggle);
            set => Solidworks.SwApp.SetUserPreferenceToggle(RecentDocumentsListToggle,
                value);
        }

        /// <summary>
        /// Activates a <see cref="SolidWorks.Interop.sldworks.ModelDoc2"/>. If already open, no reload occurs.
        /// </summary>
        /// <param name="name">Name of document to open</param>
        /// <returns><see cref="SolidWorks.Interop.sldworks.ModelDoc2"/> of document</returns>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
        public static ModelDoc ActivateDoc(string name)
        {
            return ActivateDoc(name, false);
        }

        /// <summary>
        /// Activates a <see cref="SolidWorks.Interop.sldworks.ModelDoc2"/>. If already open, no reload occurs.
        /// </summary>
        /// <param name="name">Name of document to open</param>
        /// <param name="preventUpdates">Turns off feature manager and graphics updates</param>
        /// <returns><see cref="SolidWorks.Interop.sldworks.ModelDoc2"/> of document</returns>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
        public static ModelDoc ActivateDoc(string name, bool preventUpdates)
        {
            if (name is null)
                throw new ArgumentNullException(nameof(name));

            var errors = 0;
            // The document is activated without a rebuild; a rebuild runs below only when
            // SolidWorks reports one is needed.
            ModelDoc2 doc = Solidworks.SwApp.ActivateDoc3(name, false, (int)swRebuildOnActivation_e.swDontRebuildActiveDoc,
                ref errors);

            switch (errors)
            {
                // The needs-rebuild warning still returns a usable document, so it is rebuilt
                // instead of treated as an error.
                case (int)swActivateDocError_e.swDocNeedsRebuildWarning:
                    doc.EditRebuild3();
                    break;
                case 0:
                    break;
                default:
                    throw new SolidworksException(GenericErrorHandling.BuildExceptionMessage("Could not activate document.",
                        ("name", name)));
            }

            // These updates stay off until CloseDoc turns them back on for the active document.
            if (preventUpdates)
            {
                var featureMngr = doc.FeatureManager;
                featureMngr.EnableFeatureTree = false;
                featureMngr.EnableFeatureTreeWindow = false;

                // ActiveView must not be null here, or this line throws.
                doc.ActiveView.EnableGraphicsUpdate = false;
            }

            return ModelDoc.Converter.Convert(doc);
        }

        /// <summary>
        /// Closes a document
        /// </summary>
        /// <param name="name">Name of document to close</param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
        public static void CloseDoc(string name)
        {
            if (name is null)
                throw new ArgumentNullException(nameof(name));

            var activeDoc = Solidworks.SwActiveDoc;

            if (activeDoc != null)
            {
                var activeTitle = activeDoc.GetTitle();

                // Only the file name is compared with the active title, case-insensitively, so a
                // full path still matches.
                if (Path.GetFileName(name).Equals(activeTitle, StringComparison.OrdinalIgnoreCase))
                {
                    // Turns back on the updates that ActivateDoc may have turned off, because they
                    // stay off after the document closes.
                    var tree = activeDoc.FeatureManager;
                    tree.EnableFeatureTree = true;
                    tree.EnableFeatureTreeWindow = true;

                    activeDoc.ActiveView.EnableGraphicsUpdate = true;
                }
            }

            Solidworks.SwApp.CloseDoc(name);
        }

        /// <summary>
        /// Opens a document
        /// </summary>
        /// <param name="filename">Filename of the document</param>
        /// <param name="type">Type of the document</param>
        /// <param name="readOnly">Open the document in read only mode</param>
        /// <param name="config">Configuration name to open (optional)</param>
        /// <returns><see cref="SolidWorks.Interop.sldworks.ModelDoc2"/> of the document</returns>
        /// <exception cref="Exception">Could not open the document</exception>
        public static ModelDoc OpenDoc(string filename, swDocumentTypes_e type, bool readOnly, string config = null)
        {
            if (filename is null)
                throw new ArgumentNullException(nameof(filename));

            if (!Enum.IsDefined(typeof(swDocumentTypes_e), type))
                throw new ArgumentOutOfRangeException(nameof(type));

            // The current setting is saved first so it can be put back on both the error path and
            // the success path.
            var doNotChange = LockRecentDocumentsList;
            LockRecentDocumentsList = true;

            // Silent mode stops SolidWorks from showing dialogs that would block automation.
            var options = (int) swOpenDocOptions_e.swOpenDocOptions_Silent;
            if (readOnly)
                options |= (int) swOpenDocOptions_e.swOpenDocOptions_ReadOnly;

            var errors = 0;
            var warning = 0;
            // config may be null, which opens the document's default configuration.
            var doc = Solidworks.SwApp.OpenDoc6(filename, (int)type, options, config, ref errors, ref warning);
            if (errors != 0)
            {
                // The preference is put back before throwing so that a failed open leaves the
                // setting as it was.
                LockRecentDocumentsList = doNotChange;
                throw new Exception(GenericErrorHandling.BuildExceptionMessage("Could not open document.",
                    ("Code", errors),("filename", filename), ("type", type), ("readOnly", readOnly),
                    ("config", config)))
                {
                    // The raw error code is stored in Data so callers can branch on it without
                    // parsing the message.
                    Data = {["swFileLoadError"] = errors}
                };
            }

            // Only the NeedsRegen warning starts a rebuild; any other warning is ignored.
            if (warning == (int)swFileLoadWarning_e.swFileLoadWarning_NeedsRegen)
                doc.EditRebuild3();

            LockRecentDocumentsList = doNotChange;
            return ModelDoc.Converter.Convert(doc);
        }

        /// <summary>
        /// Creates a new <see cref="DrawingDoc"/> from a template
        /// </summary>
        /// <param name="templatePath">Full path of drawing template file (*.DRWDOT)</param>
        /// <param name="paperSize">The paper size to assign to the new drawing</param>
        /// <returns><see cref="DrawingDoc"/> of new document</returns>
        /// <exception cref="ArgumentException"><paramref name="templatePath"/> does not end with .DRWDOT</exception>
        /// <exception cref="ArgumentException">Template file does not exist.</exception>
        public static DrawingDoc CreateNewDrawing(string templatePath, swDwgPaperSizes_e paperSize)
        {
            // Checks the extension before File.Exists so a wrong file type gets its own error. A
            // null templatePath throws NullReferenceException here.
            if(!templatePath.EndsWith(".drwdot", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("File is not a SolidWorks drawing template", nameof(templatePath));

            if(!File.Exists(templatePath))
                throw new ArgumentException("File does not exist: " + templatePath, nameof(templatePath));

            // Same save-and-restore as OpenDoc. If NewDocument throws, the preference is not
            // restored.
            var doNotChange = LockRecentDocumentsList;
            LockRecentDocumentsList = true;
            DrawingDoc doc = DrawingDoc.Converter.Convert(Solidworks.SwApp.NewDocument(templatePath, (int) paperSize,
                0.0, 0.0));
            LockRecentDocumentsList = doNotChange;
            return doc;
        }
    }
}
