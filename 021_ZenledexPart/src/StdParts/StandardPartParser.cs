/*
 * Three entry points prepare SOLIDWORKS part files as standard parts. PrepareParts makes sure each
 * listed part has the attribute feature named StandardPartUtility.AttributeName and saves the part
 * when it adds one. SetDirectoryPartAttributes asks the user for a part type and writes it as the
 * "Type" value of that feature's XML tree in every part under a directory. CreateSubParts tags a
 * source part the same way, then reads a same-named Excel table and saves one renamed copy of the
 * part per table row, with that row's dimension values applied. Each routine opens a document,
 * activates it, edits it and closes it before going on, and can report progress.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Zenledex.Core;
using Zenledex.Core.GUI.Progress;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Database.Excel;
using SolidWorks.Interop.swconst;

namespace Zenledex.Part.StdParts
{
    public static class StandardPartParser
    {
        /// <summary>
        /// Prepares the specified parts to be used by the method that sets the directory part attributes.
        /// </summary>
        /// <param name="files">The collection of absolute part file paths that are to be prepared.</param>
        /// <returns>A list of messsages occured during the file preparation.</returns>
        public static List<string> PrepareParts(IEnumerable<string> files)
        {
            // Problems are collected as messages instead of thrown, so a missing, unopenable or
            // unsavable file is reported and the loop moves on to the next one.
            var messages = new List<string>();
            // The save error and warning are only filled through SaveDocument's out parameters,
            // and only the error goes into a message.
            var saveError = default(swFileSaveError_e);
            var saveWarning = default(swFileSaveWarning_e);

            foreach (string file in files)
            {
                if (!File.Exists(file))
                {
                    messages.Add("File does not exist: " + file);
                    continue;
                }

                var modelDoc = DocumentHandler.OpenDoc(file, swDocumentTypes_e.swDocPART, false);

                if (modelDoc is null)
                {
                    messages.Add("File could not be opened: " + file);
                    continue;
                }

                // The title taken here is used both to activate and to close the document, and
                // modelDoc is replaced by the document that activation returns.
                var activeDoc = modelDoc.GetTitle();
                modelDoc = DocumentHandler.ActivateDoc(activeDoc);

                // The attribute is created only when no feature of that name exists, so a second
                // run adds nothing, and parts that are already prepared are closed without being
                // saved.
                if (((PartDoc)modelDoc).GetFeatureByName(StandardPartUtility.AttributeName) is null)
                {
                    XmlAttribute.CreateAttributeInModelDoc(modelDoc, StandardPartUtility.AttributeName);

                    if (!modelDoc.SaveDocument(out saveError, out saveWarning, false))
                    {
                        messages.Add("File could not be saved: " + saveError.ToString());
                    }
                }

                // This is reached both when the document was changed and when it was not, so every
                // opened part is closed.
                DocumentHandler.CloseDoc(activeDoc);
            }

            return messages;
        }

        /// <summary>
        /// Sets the standard part attributes recursively for the specified directory.
        /// </summary>
        /// <param name="directory">The directory whose part files are to be updated.</param>
        /// <param name="progressBar">Indicates whether a progress bar should be shown.</param>
        /// <exception cref="System.ArgumentNullException">If <paramref name="directory"/> is <see langword="null"/>.</exception>
        public static void SetDirectoryPartAttributes(string directory, bool progressBar)
        {
            if (directory is null)
            {
                throw new ArgumentNullException(nameof(directory));
            }

            if (!Directory.Exists(directory))
            {
                throw new ArgumentNullException("The directory does not exist.");
            }

            // If the dialog is cancelled, the method returns before any file is enumerated or
            // opened.
            var runDialog = new StandardAttributeGui();

            if (!runDialog.ShowDialog().Value)
            {
                return;
            }

            var guiPartType = runDialog.PartType;
            // The type text from the dialog is parsed case-insensitively, so "bolt" gives
            // StandardPartType.Bolt; text that does not parse, or parses to Invalid, shows a
            // message and stops the run.
            if (!Enum.TryParse(guiPartType, ignoreCase: true, out StandardPartType selectedStdType) || selectedStdType == StandardPartType.Invalid)
            {
                System.Windows.MessageBox.Show("Invalid Part Type", "Error", System.Windows.MessageBoxButton.OK);
                return;
            }

            var files = Directory.EnumerateFiles(directory, "*.SLDPRT", SearchOption.AllDirectories);
            ProgressHandler progress = null;

            if (progressBar)
            {
                // The progress total equals the file count, and every iteration, including a
                // skipped one, calls StepFinished once.
                progress = new ProgressHandler(Solidworks.GetWindowHandle(), "AllaRel parametric", files.Count());
                progress.StartThread();
            }

            var saveError = default(swFileSaveError_e);
            var saveWarning = default(swFileSaveWarning_e);

            foreach (var file in files)
            {
                DocumentHandler.OpenDoc(file, swDocumentTypes_e.swDocPART, false);
                // Here the document is activated by its full path rather than by its title, and a
                // null result skips the file.
                var modelDoc = DocumentHandler.ActivateDoc(file);

                if (modelDoc is null)
                {
                    progress?.StepFinished();
                    continue;
                }

                // Get or create the StdPart feature
                Feature feature = modelDoc.FirstFeature();

                // The feature tree is walked from the first feature, so feature ends up null when
                // no feature has the attribute name.
                while (feature is object && feature.Name != StandardPartUtility.AttributeName)
                    feature = feature.GetNextFeature();

                // A new attribute gets a root element with the attribute's name and Type set to
                // the enum name, for example Type="BoltDrill".
                if (feature is null)
                {
                    var attribute = XmlAttribute.CreateAttributeInModelDoc(modelDoc, StandardPartUtility.AttributeName, false);
                    var xmlElement = new XElement(StandardPartUtility.AttributeName);
                    xmlElement.SetAttributeValue("Type", selectedStdType.ToString());
                    attribute.XmlTree = xmlElement;
                }
                else
                {
                    var xmlAttribute = feature.GetAsSpecificFeature<XmlAttribute>();
                    var xmlElement = xmlAttribute.XmlTree;

                    // An existing feature with no XML tree gets a fresh root. Otherwise only Type
                    // is overwritten and any other values on the element stay as they are.
                    if (xmlElement is null)
                    {
                        xmlElement = new XElement(StandardPartUtility.AttributeName);
                        xmlElement.SetAttributeValue("Type", selectedStdType.ToString());
                        xmlAttribute.XmlTree = xmlElement;
                    }
                    else
                    {
                        xmlElement.SetAttributeValue("Type", selectedStdType.ToString());
                    }
                }

                // Each part is rebuilt, saved and closed before the next one is opened; the save
                // result is not checked.
                modelDoc.EditRebuild();
                modelDoc.SaveDocument(out saveError, out saveWarning, false);
                DocumentHandler.CloseDoc(file);

                progress?.StepFinished();
            }

            progress?.Close();
        }

        /// <summary>
        /// The source must be non-null, must exist and must have the .SLDPRT extension (in any
        /// case); each failure throws before the dialog is shown.
        /// </summary>
        public static void CreateSubParts(string sourceFile, bool progressBar)
        {
            if (sourceFile is null)
            {
                throw new ArgumentNullException(nameof(sourceFile));
            }

            if (!File.Exists(sourceFile))
            {
                throw new ArgumentException("The file does not exist.");
            }

            if (!Path.GetExtension(sourceFile).Equals(".SLDPRT", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The file is not a SOLIDWORKS part.");
            }

            var runDialog = new StandardAttributeGui();

            if (!runDialog.ShowDialog().Value)
            {
                return;
            }

            var guiPartType = runDialog.PartType;
            if (!Enum.TryParse(guiPartType, ignoreCase: true, out StandardPartType selectedStdType) || selectedStdType == StandardPartType.Invalid)
            {
                System.Windows.MessageBox.Show("Invalid Part Type", "Error", System.Windows.MessageBoxButton.OK);
                return;
            }

            // The table must sit next to the part and share its base name, for example
            // C:\Tools\Washer.SLDPRT needs C:\Tools\Washer.xlsx.
            var toolDir = Path.GetDirectoryName(sourceFile);
            var fileName = Path.GetFileNameWithoutExtension(sourceFile);
            var excelFile = Path.Combine(toolDir, fileName + ".xlsx");

            if (!File.Exists(excelFile))
            {
                throw new ArgumentException("No corresponding Excel file was found.");
            }

            // Copies go to a folder named after the part, here C:\Tools\Washer; CreateDirectory
            // leaves an existing folder as it is.
            var fileFolder = Path.Combine(toolDir, fileName);
            Directory.CreateDirectory(fileFolder);

            // The parsed rows are keyed by uint. Row 0 maps each column key to a dimension
            // selection string, and removing it leaves only part rows, whose count is the progress
            // total.
            var partVars = XlHandling.ParseXlFile(excelFile, out _, out _);
            var paramIds = partVars[0u];
            partVars.Remove(0u);

            // Only this one source document is edited. A dimension that a row does not set, or
            // that cannot be selected, keeps the value from the previous row.
            DocumentHandler.OpenDoc(sourceFile, swDocumentTypes_e.swDocPART, false);
            var modelDoc = DocumentHandler.ActivateDoc(sourceFile);

            // Get or create the StdPart feature
            Feature feature = modelDoc.FirstFeature();

            while (feature is object && feature.Name != StandardPartUtility.AttributeName)
                feature = feature.GetNextFeature();

            // The type is written before any row is processed, so every saved copy carries the
            // same Type value.
            if (feature is null)
            {
                var attribute = XmlAttribute.CreateAttributeInModelDoc(modelDoc, StandardPartUtility.AttributeName, false);
                var xmlElement = new XElement(StandardPartUtility.AttributeName);
                xmlElement.SetAttributeValue("Type", selectedStdType.ToString());
                attribute.XmlTree = xmlElement;
            }
            else
            {
                var xmlAttribute = feature.GetAsSpecificFeature<XmlAttribute>();

                if (xmlAttribute.XmlTree is null)
                {
                    var xmlElement = new XElement(StandardPartUtility.AttributeName);
                    xmlElement.SetAttributeValue("Type", selectedStdType.ToString());
                    xmlAttribute.XmlTree = xmlElement;
                }
                else
                {
                    xmlAttribute.XmlTree.SetAttributeValue("Type", selectedStdType.ToString());
                }
            }

            ProgressHandler progress = null;

            if (progressBar)
            {
                progress = new ProgressHandler(Solidworks.GetWindowHandle(), "AllaRel parametric", partVars.Count);
                progress.StartThread();
            }

            foreach (var partVar in partVars)
            {
                // Column 0 holds the part name. A row without it gives an empty name, so the file
                // becomes "Washer .SLDPRT".
                var partName = string.Empty;

                foreach (var paramValue in partVar.Value)
                {
                    // The part name is stored under the ID 0
                    if (paramValue.Key == 0u)
                    {
                        partName = paramValue.Value;
                        continue;
                    }

                    // Find the dimension by the reference stored in the Excel file and its ID
                    if (!SelectionManager.SelectById(paramIds[paramValue.Key], "DIMENSION", false, mark: 1))
                        continue;

                    // SelectById was called without appending and with mark 1, so the first
                    // selected object with mark 1 is the dimension that was just found.
                    var displayDim = SwConverter.Convert<DisplayDimension>(SelectionManager.GetSelectedObject(1, 1));
                    var dim = displayDim.GetDimension();
                    // Values are parsed with the invariant culture: "12.5" reads as 12.5, while
                    // "12,5" throws a FormatException.
                    var value = double.Parse(paramValue.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                    var dimType = dim.GetDimensionType();

                    // SetSystemValue takes system units, so linear values are divided by 1000 and
                    // angular values are turned from degrees into radians, for example 25 becomes
                    // 0.025 and 90 becomes about 1.5708; all other types pass through unchanged.
                    var newValue = dimType switch
                    {
                        swDimensionParamType_e.swDimensionParamTypeDoubleLinear => value / 1000d,
                        swDimensionParamType_e.swDimensionParamTypeDoubleAngular => value * (Math.PI / 180d),
                        _ => value,
                    };

                    dim.SetSystemValue(newValue);
                }

                // For partName "M8" this gives C:\Tools\Washer\Washer M8.SLDPRT.
                var partFile = Path.Combine(fileFolder, fileName + " " + partName + ".SLDPRT");

                // The rebuild comes before SaveCopy, so each copy holds the geometry for its row's
                // values.
                modelDoc.EditRebuild();
                modelDoc.SaveCopy(partFile);

                progress?.StepFinished();
            }

            progress?.Close();
            // The source document stays open through all the rows and is closed only once, after
            // the progress window.
            DocumentHandler.CloseDoc(sourceFile);
        }
    }
}
