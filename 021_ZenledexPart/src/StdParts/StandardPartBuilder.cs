using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Zenledex.Core;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using SolidWorks.Interop.swconst;

namespace Zenledex.Part.StdParts
{
    /// <summary>
    /// Builds standard-part components in the active assembly at each matrix in Positions, using
    /// the mode in Method, and returns them in position order.
    /// </summary>
    public class StandardPartBuilder
    {
        #region Fields & Properties

        private string partFile;
        /// <summary>
        /// Gets or sets the SolidWorks part file from which the components are created.
        /// </summary>
        public string PartFile
        {
            get => partFile;
            set
            {
                if (!CheckPath(value)) throw new ArgumentException("The part file path is invalid.");
                partFile = value;
            }
        }

        private IEnumerable<Matrix> positions = Array.Empty<Matrix>();
        /// <summary>
        /// Gets or sets the transformation matrices of each component within the assembly.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The number of items in this collection determines how many components will be created.
        /// This value is set to a new empty array if <see langword="null"/> is assigned.
        /// </para>
        /// </remarks>
        public IEnumerable<Matrix> Positions
        {
            get => positions;
            set => positions = value ?? Array.Empty<Matrix>();
        }

        /// <summary>
        /// Gets or sets the name of the assembly feature folder that will hold the components.
        /// </summary>
        /// <remarks>
        /// If the folder does not exist, it will be created.
        /// </remarks>
        public string FeatureFolderName { get; set; }
        /// <summary>
        /// Gets or sets whether the standard parts are suppressed after creation.
        /// </summary>
        public bool SuppressParts { get; set; }

        /// <summary>
        /// Defaults to the application-wide setting so a builder created without setting Method
        /// follows the user's preference.
        /// </summary>
        private StandardPartMethod method = PartSettings.StandardPartMethod;
        /// <summary>
        /// Gets or sets the bolting part assembly mode.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"/>
        public StandardPartMethod Method
        {
            get => method;
            set
            {
                if (!Enum.IsDefined(typeof(StandardPartMethod), value)) throw new ArgumentOutOfRangeException(nameof(value));
                method = value;
            }
        }

        /// <summary>
        /// Gets or sets whether a new folder named after the feature folder will be created for the copied parts.
        /// </summary>
        /// <remarks>
        /// The default is <see langword="true"/>.
        /// </remarks>
        public bool CreateCopiesFolder { get; set; } = true;

        #endregion

        #region Constructors

        /// <summary>
        /// The path is validated here as well as in PartFile so an instance never holds a missing
        /// or non-part file.
        /// </summary>
        public StandardPartBuilder(string partFile)
        {
            if (!CheckPath(partFile))
            {
                throw new ArgumentException("The part file path is invalid.");
            }
            this.partFile = partFile;
        }

        #endregion

        /// <summary>
        /// Checks the given part file path for validity.
        /// </summary>
        /// <param name="file">The file path.</param>
        /// <returns>
        /// True if the given file exists and is a SOLIDWORKS part file (*.SLDPRT); false otherwise.
        /// </returns>
        private static bool CheckPath(string file)
        {
            return file != null
                && File.Exists(file)
                && Path.GetExtension(file).Equals(".SLDPRT", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns a name suffix that corresponds to the seconds past unix epoch.
        /// </summary>
        /// <returns>A name suffix consisting of a space followed by the seconds past unix epoch.</returns>
        public static string GetNameSuffix()
        {
            // Whole seconds; a value already handed out in this process is advanced by one so
            // two builds within one second still get distinct copy file names.
            var unixTimestamp = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            lock (suffixLock)
            {
                if (unixTimestamp <= lastSuffix) unixTimestamp = lastSuffix + 1;
                lastSuffix = unixTimestamp;
            }
            return $" {unixTimestamp}";
        }

        private static readonly object suffixLock = new object();
        private static long lastSuffix;

        /// <summary>
        /// Returns an empty list and touches no document when Positions is empty. Expects the
        /// active document to be an assembly, since it is cast to AssemblyDoc.
        /// </summary>
        public List<Component> Build()
        {
            var createdComponents = new List<Component>();
            if (!positions.Any()) return createdComponents;

            var modelDoc = Solidworks.ActiveDoc;
            var assemblyDoc = (AssemblyDoc)modelDoc;
            var docTitle = modelDoc.GetTitle();
            var extension = Path.GetExtension(partFile);
            // CheckPath only admits .SLDPRT, so this always yields swDocPART for the part file set
            // through this class.
            var docType = extension.Equals(".SLDASM", StringComparison.OrdinalIgnoreCase)
                ? swDocumentTypes_e.swDocASSEMBLY : swDocumentTypes_e.swDocPART;
            Feature folderFeature = null;

            void OpenFile()
            {
                try
                {
                    DocumentHandler.OpenDoc(partFile, docType, true);
                    DocumentHandler.ActivateDoc(docTitle);
                }
                catch (Exception e)
                {
                    // When a document with the same title is already open, the name alone is used
                    // so AddComponent resolves to that open document instead of failing.
                    if (e.Data.Contains("swFileLoadError"))
                    {
                        var fileLoadError = (swFileLoadError_e)e.Data["swFileLoadError"];

                        if (fileLoadError.HasFlag(swFileLoadError_e.swFileWithSameTitleAlreadyOpen))
                        {
                            // This replaces the stored path with the bare file name for the rest
                            // of this builder's life, including later calls to CloseFile and
                            // Build.
                            partFile = Path.GetFileName(partFile);
                            return;
                        }
                    }

                    throw;
                }
            }

            void CloseFile()
            {
                DocumentHandler.CloseDoc(partFile);
                // Closing the part leaves another window active, so the assembly is reactivated
                // before any further assembly calls.
                DocumentHandler.ActivateDoc(docTitle);
            }

            void MoveToFolder(Component component)
            {
                // Only an existing folder is filled per component; a new folder is created once at
                // the end from the selection.
                if (folderFeature != null)
                {
                    var compName = component.Name;
                    var feat = assemblyDoc.GetFeatureByName(compName);
                    modelDoc.ReorderFeature(feat, folderFeature, swMoveLocation_e.swMoveToFolder);
                }
            }

            if (FeatureFolderName != null)
            {
                // Take an existing folder that has the same name as the given name
                folderFeature = assemblyDoc.GetFeatureByName(FeatureFolderName);
                if (folderFeature != null)
                {
                    // A suppressed folder is unsuppressed first so that components moved into it
                    // are not hidden.
                    folderFeature.SetSuppression(swFeatureSuppressionAction_e.swUnSuppressFeature);
                }
            }

            if (Method == StandardPartMethod.Original)
            {
                // The part is opened beforehand so each AddComponent loads from memory and the
                // assembly stays active afterwards.
                OpenFile();

                foreach (var mat in positions)
                {
                    var comp = assemblyDoc.AddComponent(partFile, true);
                    comp.Transform = mat;
                    createdComponents.Add(comp);

                    MoveToFolder(comp);
                }

                CloseFile();
            }
            else if (Method == StandardPartMethod.Virtual)
            {
                // Copy the file to the temporary files in the appropriate subfolder
                var docName = Path.GetFileNameWithoutExtension(docTitle);
                var tmpFolder = Path.Combine(Path.GetTempPath(),
                    String.Format(CultureInfo.InvariantCulture, "swx{0}", Solidworks.GetProcessId()), "VC~~", docName);
                Directory.CreateDirectory(tmpFolder);
                var fileName = String.Format(CultureInfo.InvariantCulture, "{0}{1}",
                                             Path.GetFileNameWithoutExtension(partFile), GetNameSuffix());
                var fileBase = Path.Combine(tmpFolder, fileName);
                var iter = 0;

                foreach (var mat in positions)
                {
                    // Each copy gets an index and a "^" followed by the assembly name, e.g. "Bolt
                    // 1700000000_2^Frame.SLDPRT"; StandardPartUpdater splits on "^" to rebuild
                    // such names.
                    var newTmpFile = String.Format(CultureInfo.InvariantCulture, "{0}_{1}^{2}{3}", fileBase, iter, docName, extension);
                    // File.Copy throws if the target exists, so the timestamp suffix must differ
                    // from any earlier build in this folder.
                    File.Copy(partFile, newTmpFile);
                    DocumentHandler.OpenDoc(newTmpFile, docType, false);
                    DocumentHandler.ActivateDoc(docTitle);
                    var comp = assemblyDoc.AddComponent(newTmpFile, false);
                    DocumentHandler.CloseDoc(newTmpFile);
                    comp.Transform = mat;
                    createdComponents.Add(comp);

                    MoveToFolder(comp);
                    iter++;
                }
            }
            else
            {
                var folderCopyBase = Path.GetFileNameWithoutExtension(partFile) + GetNameSuffix();
                var assemblyPath = modelDoc.GetPathName();
                var folderPath = Path.GetDirectoryName(assemblyPath); // File folder

                if (Method == StandardPartMethod.SingleCopy)
                {
                    OpenFile();

                    // Only the first component is made independent; every later position reuses
                    // that one copy file.
                    var originalComp = assemblyDoc.AddComponent(partFile, true);

                    CloseFile();

                    var singlePartFile = Path.Combine(folderPath, folderCopyBase + extension);

                    SelectionManager.SelectById(originalComp.GetSelectByIDString(), "COMPONENT", false, 0);
                    assemblyDoc.MakeSelectedComponentIndependent(singlePartFile);
                    // positions is enumerated more than once here, so a lazily generated sequence
                    // must yield the same items each time.
                    originalComp.Transform = positions.First();
                    createdComponents.Add(originalComp);

                    MoveToFolder(originalComp);

                    foreach (var mat in positions.Skip(1))
                    {
                        var comp = assemblyDoc.AddComponent(singlePartFile, false);
                        comp.Transform = mat;
                        createdComponents.Add(comp);

                        MoveToFolder(comp);
                    }
                }
                else
                {
                    // Create a sub folder named after the feature folder if requested; otherwise, save all new parts to the assembly's folder.
                    string copyFolder;

                    // A copies subfolder is only possible when a feature folder name is given;
                    // otherwise copies sit beside the assembly.
                    if (CreateCopiesFolder && FeatureFolderName != null)
                    {
                        copyFolder = Path.Combine(folderPath, FeatureFolderName);
                        Directory.CreateDirectory(copyFolder);
                    }
                    else
                    {
                        copyFolder = folderPath;
                    }

                    OpenFile();
                    int iter = 0;

                    foreach (var mat in positions)
                    {
                        var comp = assemblyDoc.AddComponent(partFile, true);
                        // Index suffix keeps each independent copy unique, e.g. "Bolt
                        // 1700000000_0", "Bolt 1700000000_1".
                        var component2FileName = String.Format("{0}_{1}", folderCopyBase, iter);
                        var copyFile = Path.Combine(copyFolder, component2FileName + extension);
                        SelectionManager.SelectById(comp.GetSelectByIDString(), "COMPONENT", false, 0);
                        assemblyDoc.MakeSelectedComponentIndependent(copyFile);
                        comp.Transform = mat;
                        createdComponents.Add(comp);

                        MoveToFolder(comp);
                        iter++;
                    }

                    CloseFile();
                }
            }

            // Fix all created components
            SelectComponents(createdComponents);
            // Fixing happens after all transforms are set so every component keeps its placed
            // position.
            assemblyDoc.FixSelectedComponents();

            if (SuppressParts)
            {
                // Suppress standard parts
                SelectComponents(createdComponents);
                modelDoc.EditSuppress();
            }

            // A new folder is built from the current selection, so the components are reselected
            // right before creating it.
            if (FeatureFolderName != null && folderFeature == null)
            {
                // Create a new assembly feature folder containing all standard parts
                SelectComponents(createdComponents);
                modelDoc.GetFeatureManager().CreateFolder(FeatureFolderName);
            }

            return createdComponents;
        }

        /// <summary>
        /// Selects the given components in the current document.
        /// </summary>
        /// <param name="parts">The collection of components to select.</param>
        /// <remarks>
        /// This method does not open or activate any documents.
        /// </remarks>
        private void SelectComponents(IEnumerable<Component> parts)
        {
            Solidworks.ActiveDoc.ClearSelection();
            foreach (var comp in parts)
            {
                SelectionManager.SelectById(comp.GetSelectByIDString(), "COMPONENT", true, mark: 0);
            }
        }
    }
}
