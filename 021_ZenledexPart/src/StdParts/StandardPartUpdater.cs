/*
 * Brings the standard-part components already in the active assembly into line with a new list of
 * positions. Update works on a copy of Components. It resolves every component and takes the first
 * one as the template for file path and feature folder. It then adds components the way Method
 * says or deletes the surplus from the front of the list, so that there is exactly one component
 * per position. Finally all components are unfixed, given the matrices in list order, fixed again
 * and, if SuppressParts is set, suppressed.
 */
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
    public partial class StandardPartUpdater
    {
        #region Fields & Properties

        /// <summary>
        /// When true, Update suppresses every component it returns, after they have been fixed.
        /// </summary>
        public bool SuppressParts { get; set; }

        private IList<Matrix> positions;
        /// <summary>
        /// Gets or sets a list of matrix positions where the final components should be located.
        /// </summary>
        /// <remarks>
        /// The list of existing components is diffed against the list of given positions. The appropriate
        /// components are then added or deleted, and the transformation matrices updated.
        /// </remarks>
        public IList<Matrix> Positions
        {
            get => positions;
            // A null list throws instead of becoming empty.
            set => positions = value ?? throw new ArgumentNullException(nameof(value));
        }

        private StandardPartMethod method;
        /// <summary>
        /// Gets or sets the bolting part assembly mode.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"/>
        public StandardPartMethod Method
        {
            get => method;
            set
            {
                // A value that is not a named StandardPartMethod member, for example
                // (StandardPartMethod)99, is rejected.
                if (!Enum.IsDefined(typeof(StandardPartMethod), value)) throw new ArgumentOutOfRangeException(nameof(value));
                method = value;
            }
        }

        /// <summary>
        /// Gets or sets a list of standard parts that already exist in the assembly.
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="ArgumentException"/>
        public IList<Component> Components
        {
            get => components;
            set
            {
                if (value is null) throw new ArgumentNullException(nameof(value));
                // An empty list is rejected because Update takes its first component as the
                // template.
                if (value.Count == 0) throw new ArgumentException("The list of existing components is empty.");
                components = value;
            }
        }

        #endregion

        #region Constructors

        public StandardPartUpdater(IList<Component> components)
        {
            // Positions starts empty, so calling Update without setting it deletes every
            // component; Method starts from PartSettings.StandardPartMethod.
            positions = Array.Empty<Matrix>();
            method = PartSettings.StandardPartMethod;
            this.components = components ?? throw new ArgumentNullException(nameof(components));

            if (components.Count == 0)
            {
                throw new ArgumentException("The list of existing components is empty.");
            }
        }

        #endregion

        public List<Component> Update()
        {
            var modelDoc = Solidworks.ActiveDoc;
            var assemblyDoc = (AssemblyDoc)modelDoc;
            // Additions and deletions change this local copy only, not the list held in
            // Components.
            var components = new List<Component>(this.components);

            // The selection is cleared first, then each component is appended with mark 0, so
            // earlier selections never mix in.
            void SelectComponents(IEnumerable<Component> components)
            {
                modelDoc.ClearSelection();
                foreach (var comp in components)
                {
                    SelectionManager.SelectById(comp.GetSelectByIDString(), "COMPONENT", true, mark: 0);
                }
            }

            foreach (var comp in components)
            {
                // Every component is set to resolved before its path and folder are read or it is
                // selected.
                comp.SetSuppression(swComponentSuppressionState_e.swComponentResolved);
            }

            // The first component supplies the file path for every added component and the feature
            // folder it is placed in; a null folder name is looked up as an empty string.
            var exemplarComp = components.First();
            var path = exemplarComp.GetPathName();
            var folderName = exemplarComp.GetContainingFolderName();
            var compCount = components.Count;
            var listCount = positions.Count;
            // For example, 3 components and 5 positions give 2, so two are added; 5 and 3 give -2,
            // so two are deleted; equal counts give 0 and no component is added.
            var countDifference = listCount - compCount;

            if (countDifference >= 0)
            {
                // Create additional components in the assembly
                if (Method == StandardPartMethod.Original)
                {
                    // Original adds further instances of the template's own file.
                    var existingFolder = assemblyDoc.GetFeatureByName(folderName ?? string.Empty);

                    for (var i = 0; i != countDifference; ++i)
                    {
                        var comp = assemblyDoc.AddComponent(path, false);

                        if (existingFolder is not null)
                        {
                            var feature = assemblyDoc.GetFeatureByName(comp.Name);
                            modelDoc.ReorderFeature(feature, existingFolder, swMoveLocation_e.swMoveToFolder);
                        }

                        components.Add(comp);
                    }
                }
                else if (Method == StandardPartMethod.Copy)
                {
                    // Copies are named after the template in its folder, so C:\A\Bolt.SLDPRT gives
                    // C:\A\Bolt_0.SLDPRT, Bolt_1.SLDPRT and so on; suffix keeps counting across
                    // iterations.
                    var folderPath = Path.GetDirectoryName(path);
                    var fileBase = Path.GetFileNameWithoutExtension(path) + "_";
                    var baseWithFolder = Path.Combine(folderPath, fileBase);
                    var fileExtension = Path.GetExtension(path);
                    var existingFolder = assemblyDoc.GetFeatureByName(folderName ?? string.Empty);
                    var suffix = 0;

                    for (var i = 0; i != countDifference; ++i)
                    {
                        // The instance starts on the template file and is then made independent
                        // under the new file name.
                        var comp = assemblyDoc.AddComponent(path, false);
                        // Numbering skips names held by existing files or components, so earlier
                        // copies keep their files.
                        string specificFile;
                        do
                        {
                            specificFile = baseWithFolder + (suffix++).ToString() + fileExtension;
                        }
                        while (File.Exists(specificFile) || components.Any(c => string.Equals(c.GetPathName(), specificFile, StringComparison.OrdinalIgnoreCase)));
                        SelectionManager.SelectById(comp.GetSelectByIDString(), "COMPONENT", false, 0);
                        assemblyDoc.MakeSelectedComponentIndependent(specificFile);

                        if (existingFolder is not null)
                        {
                            var feature = assemblyDoc.GetFeatureByName(comp.Name);
                            modelDoc.ReorderFeature(feature, existingFolder, swMoveLocation_e.swMoveToFolder);
                        }

                        components.Add(comp);
                    }
                }
                else if (Method == StandardPartMethod.SingleCopy)
                {
                    // SingleCopy adds more instances of the template's file, so no new file is
                    // written.
                    var existingFolder = assemblyDoc.GetFeatureByName(folderName ?? string.Empty);

                    for (var i = 0; i != countDifference; ++i)
                    {
                        var comp = assemblyDoc.AddComponent(path, false);

                        if (existingFolder is not null)
                        {
                            var feature = assemblyDoc.GetFeatureByName(comp.Name);
                            modelDoc.ReorderFeature(feature, existingFolder, swMoveLocation_e.swMoveToFolder);
                        }

                        components.Add(comp);
                    }
                }
                else
                {
                    // The path of a virtual component has the extension ^DocName, where DocName is the name
                    // of the assembly document under which the temporary file is stored.
                    var docTitle = modelDoc.GetTitle();
                    var existingFolder = assemblyDoc.GetFeatureByName(folderName ?? string.Empty);
                    // For a template path such as C:\Tmp\Bolt 123_0^Asm.SLDPRT, part 0 is
                    // C:\Tmp\Bolt 123_0 and part 1 is Asm.SLDPRT, which sets the document type and
                    // gives new names such as C:\Tmp\Bolt 123_0_0^Asm.SLDPRT.
                    var splittedName = path.Split('^');
                    var fileBase = string.Format(CultureInfo.InvariantCulture, "{0}", splittedName[0]);
                    var docType = splittedName[1].EndsWith(".SLDPRT", StringComparison.OrdinalIgnoreCase) ? swDocumentTypes_e.swDocPART : swDocumentTypes_e.swDocASSEMBLY;

                    var suffix = 0;
                    for (var i= 0;i != countDifference; ++i)
                    {
                        string specificFile;
                        do
                        {
                            specificFile = string.Format(CultureInfo.InvariantCulture, "{0}_{1}^{2}", fileBase, suffix++, splittedName[1]);
                        }
                        while (File.Exists(specificFile));
                        // The template file is copied, opened, and the assembly is reactivated by
                        // its title before the copy is added; the copy is then closed as its own
                        // document.
                        File.Copy(path, specificFile);
                        DocumentHandler.OpenDoc(specificFile, docType, false);
                        DocumentHandler.ActivateDoc(docTitle);
                        var comp = assemblyDoc.AddComponent(specificFile, false);
                        DocumentHandler.CloseDoc(specificFile);

                        if (existingFolder is not null)
                        {
                            var feature = assemblyDoc.GetFeatureByName(comp.Name);
                            modelDoc.ReorderFeature(feature, existingFolder, swMoveLocation_e.swMoveToFolder);
                        }

                        components.Add(comp);

                    }
                }
            }
            else
            {
                // Remove unneeded components from the assembly
                modelDoc.ClearSelection();
                // The surplus is taken from the front. With 5 components and 3 positions, entries
                // 0 and 1 are selected by appending and removed in one DeleteSelection, and
                // entries 2 to 4 become indexes 0 to 2.
                for (var i = listCount; i != compCount; ++i)
                {
                    var curPart = components.First();
                    components.RemoveAt(0);
                    SelectionManager.SelectById(curPart.GetSelectByIDString(), "COMPONENT", true, 0);
                }
                modelDoc.DeleteSelection(true, true);
            }

            // Update transformation of all components
            SelectComponents(components);
            // All components are unfixed before their transforms are written and fixed again
            // afterwards.
            assemblyDoc.UnfixSelectedComponents();

            // This also includes components that have been newly added
            for (var i = 0; i != listCount; ++i)
            {
                // Both branches leave exactly listCount components, so component i receives
                // position i.
                components[i].Transform = positions[i];
            }

            SelectComponents(components);
            assemblyDoc.FixSelectedComponents();

            if (SuppressParts)
            {
                // Suppress standard parts
                SelectComponents(components);
                modelDoc.EditSuppress();
            }

            // The returned list matches Positions index by index and may differ from Components.
            return components;
        }
    }
}
