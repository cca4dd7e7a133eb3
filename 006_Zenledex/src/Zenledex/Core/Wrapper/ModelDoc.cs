/*
 * Wraps a SolidWorks ModelDoc2 COM document and exposes its editing, saving, selection,
 * configuration, preference and feature-tree calls as plain methods. The single shared state is
 * the modelDoc field, set directly or through IWrapper.Data, and nearly every member dereferences
 * it, so it must hold a document before those members are called. Most methods forward to modelDoc
 * or its Extension and wrap the returned COM object with the matching wrapper's Converter,
 * SwConverter or a constructor. GetTitle builds a display file name even for unsaved documents,
 * SaveAs turns SolidWorks save error flags into .NET exceptions, and GetFeatures walks the feature
 * list starting from FirstFeature.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using Feature = Zenledex.Core.Wrapper.Entities.Feature;
using SketchManager = Zenledex.Core.Wrapper.Sketches.SketchManager;

namespace Zenledex.Core.Wrapper
{
    public sealed class ModelDoc : IWrapper, IHasConverter<ModelDoc>
    {
        /// <summary>
        /// The wrapped COM document. The IsXxxDoc checks and the explicit operators tolerate null;
        /// the other members dereference it.
        /// </summary>
        public ModelDoc2 modelDoc;

        #region Converter

        /// <summary>
        /// One shared converter instance, returned by the explicit IHasConverter implementation so
        /// that generic code such as GetCorresponding can rebuild a ModelDoc from a raw ModelDoc2.
        /// </summary>
        internal static IConverter<ModelDoc> Converter { get; } =
            new WrapperConverter<ModelDoc2, ModelDoc>();

        #endregion

        #region IWrapper

        [EditorBrowsable(EditorBrowsableState.Never)]
        object IWrapper.Data
        {
            get => modelDoc;
            // The setter casts, so assigning an object that is not a ModelDoc2 throws
            // InvalidCastException. A null value passes through and leaves the wrapper empty.
            set => modelDoc = (ModelDoc2)value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        IConverter<ModelDoc> IHasConverter<ModelDoc>.GetConverter()
        {
            return Converter;
        }

        #endregion

        #region Document Types

        /// <summary>
        /// The type tests check the runtime COM interface of the wrapped object, so they return
        /// false when modelDoc is null.
        /// </summary>
        public bool IsPartDoc => modelDoc is SolidWorks.Interop.sldworks.PartDoc;

        public bool IsAssemblyDoc => modelDoc is SolidWorks.Interop.sldworks.AssemblyDoc;

        public bool IsDrawingDoc => modelDoc is SolidWorks.Interop.sldworks.DrawingDoc;

        public PartDoc ToPartDoc()
        {
            // Passes the same underlying COM document, so the returned wrapper and this one refer
            // to one document.
            return PartDoc.Converter.Convert(modelDoc);
        }

        public AssemblyDoc ToAssemblyDoc()
        {
            return AssemblyDoc.Converter.Convert(modelDoc);
        }

        public DrawingDoc ToDrawingDoc()
        {
            return DrawingDoc.Converter.Convert(modelDoc);
        }

        #endregion

        #region ModelDocExtension

        public static explicit operator PartDoc(ModelDoc document)
        {
            // The null-conditional call makes casting a null ModelDoc yield null instead of
            // throwing.
            return document?.ToPartDoc();
        }

        public static explicit operator AssemblyDoc(ModelDoc document)
        {
            return document?.ToAssemblyDoc();
        }

        public static explicit operator DrawingDoc(ModelDoc document)
        {
            return document?.ToDrawingDoc();
        }

        /// <summary>
        /// Returns the raw COM extension, not a wrapper. The preference, property, corresponding
        /// and selection-deletion methods below go through it.
        /// </summary>
        public ModelDocExtension Extension => modelDoc.Extension;

        #endregion

        #region Accessors

        #region ModelView

        public ModelView GetModelView()
        {
            // Wraps the document's currently active view, not any other open view of the same
            // document.
            ModelView retval = ModelView.Converter.Convert(modelDoc.ActiveView);

            return retval;
        }

        #endregion

        #region ModelViewManager

        public ModelViewManager GetModelViewManager()
        {
            return ModelViewManager.Converter.Convert(modelDoc.ModelViewManager);
        }

        #endregion

        #region Units

        public string GetUnitString()
        {
            // Reads the length unit setting only, casts the returned object to UserUnit, and
            // passes true to GetUnitsString.
            return ((UserUnit)modelDoc.GetUserUnit((int)swUserUnitsType_e.swLengthUnit))
                           .GetUnitsString(true);
        }

        #endregion

        #endregion

        #region ModelDoc2 metods

        #region Editing

        public void EditUndo(int steps)
        {
            // The step count is forwarded unchanged.
            modelDoc.EditUndo2(steps);
        }

        public void EditRebuild()
        {
            modelDoc.EditRebuild3();
        }

        public bool ForceRebuild(bool topOnly)
        {
            // Forwards topOnly and returns the API's success flag. EditRebuild, by contrast,
            // returns nothing.
            return modelDoc.ForceRebuild3(topOnly);
        }

        public bool ForceRebuildAll()
        {
            // Goes through the extension, unlike the other rebuild calls, which go straight to
            // modelDoc.
            return modelDoc.Extension.ForceRebuildAll();
        }

        public bool EditSuppress()
        {
            return modelDoc.EditSuppress2();
        }

        public void EditCopy()
        {
            modelDoc.EditCopy();
        }

        public void Paste()
        {
            modelDoc.Paste();
        }

        public bool ChangeSketchPlane()
        {
            // Always applies the change to all configurations, and passes null as the second
            // argument of the API call.
            swInConfigurationOpts_e opts = swInConfigurationOpts_e.swAllConfiguration;

            return modelDoc.Extension.ChangeSketchPlane((int)opts, null);
        }

        public bool EditUnsuppress()
        {
            return modelDoc.EditUnsuppress2();
        }

        public void EditSketch()
        {
            modelDoc.EditSketch();
        }

        #endregion

        #region Document

        public swDocumentTypes_e GetDocumentType()
        {
            // The cast to IModelDoc2 binds the call to the COM method that returns an integer type
            // code, not to object.GetType, which returns a System.Type and could not be cast to
            // the enum.
            return (swDocumentTypes_e)((IModelDoc2)modelDoc).GetType();
        }

        public string GetTitle()
        {
            // A saved document has a path, and the title is taken from it. For example,
            // C:\parts\bracket.sldprt gives bracket.sldprt.
            string path = modelDoc.GetPathName();

            // An empty or whitespace path is treated as an unsaved document, so the name comes
            // from the window title instead.
            if (string.IsNullOrWhiteSpace(path))
            {
                string title = modelDoc.GetTitle();

                // Path.GetExtension returns an empty string when the title has no dot-suffix. Only
                // then is an extension added; a title that already has one is returned unchanged.
                if (Path.GetExtension(title).Equals("", StringComparison.OrdinalIgnoreCase))
                {
                    swDocumentTypes_e type = GetDocumentType();

                    // Unsaved documents have no extension, defaulting to what SW writes in the window.
                    string extension;

                    // The extension is chosen from the document type, so an unsaved part titled
                    // Part1 becomes Part1.SLDPRT.
                    switch (type)
                    {
                        case swDocumentTypes_e.swDocPART:

                            extension = "SLDPRT";

                            break;

                        case swDocumentTypes_e.swDocASSEMBLY:

                            extension = "SLDASM";

                            break;

                        case swDocumentTypes_e.swDocDRAWING:

                            extension = "SLDDRW";

                            break;

                        default:

                            // Any other document type code, such as swDocNONE, throws, and the
                            // message names the enum value.
                            throw new Exception(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    "Unsupported document type {0}.",
                                    type));
                    }

                    // The invariant culture keeps the joined name independent of the current
                    // locale.
                    return string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}.{1}",
                        title,
                        extension);
                }

                return title;
            }

            // Only the file name with its extension is returned; the directory part is dropped.
            return Path.GetFileName(path);
        }

        public string GetPathName()
        {
            // Returns the raw path. GetTitle treats an empty or whitespace result as an unsaved
            // document.
            return modelDoc.GetPathName();
        }

        #endregion

        #region Feature

        public FeatureManager GetFeatureManager()
        {
            // Uses a static Convert method on FeatureManager rather than a Converter property like
            // the other wrappers.
            return FeatureManager.Convert(modelDoc.FeatureManager);
        }

        #endregion

        #region SketchManager

        public SketchManager GetSketchManager()
        {
            return SketchManager.Converter.Convert(modelDoc.SketchManager);
        }

        #endregion

        #region Properties

        public CustomPropertyManager GetCustomPropertyManager(string configurationName = "")
        {
            // The empty-string default asks for the document-level custom properties. A
            // configuration name selects that configuration's own properties.
            return SwConverter.Convert<CustomPropertyManager>(Extension.CustomPropertyManager[configurationName]);
        }

        #endregion

        #region Corresponding

        public T GetCorresponding<T>(T input)
            where T : class, IWrapper, IHasConverter<T>
        {
            // The input is unwrapped to its COM object through IWrapper.Data, so a null input
            // throws before the API is reached.
            object corresponding = Extension.GetCorresponding2(((IWrapper)input).Data);

            // The result is wrapped with the input's own converter, so the returned wrapper has
            // the same type T as the argument.
            return ((IHasConverter<T>)input).GetConverter().Convert(corresponding);
        }

        #endregion

        #region Equations

        public EquationManager GetEquationManager()
        {
            // Fetches the raw equation manager and wraps it through EquationManager's converter.
            EquationMgr manager = modelDoc.GetEquationMgr();

            return EquationManager.Converter.Convert(manager);
        }

        #endregion

        #region UserPreferences

        /// <summary>
        /// Each preference getter and setter casts both enums to int for the extension call. The
        /// option argument selects the scope the value is read from or written to. The setters
        /// return the API's success flag and do not throw on failure.
        /// </summary>
        public double GetUserPreferenceDouble(
            swUserPreferenceDoubleValue_e userPreference,
            swUserPreferenceOption_e option)
        {
            return Extension.GetUserPreferenceDouble((int)userPreference, (int)option);
        }

        public bool SetUserPreferenceDouble(
            swUserPreferenceDoubleValue_e userPreference,
            swUserPreferenceOption_e option,
            double value)
        {
            return Extension.SetUserPreferenceDouble((int)userPreference, (int)option, value);
        }

        public int GetUserPreferenceInteger(
            swUserPreferenceIntegerValue_e userPreference,
            swUserPreferenceOption_e option)
        {
            return Extension.GetUserPreferenceInteger((int)userPreference, (int)option);
        }

        public bool SetUserPreferenceInteger(
            swUserPreferenceIntegerValue_e userPreference,
            swUserPreferenceOption_e option,
            int value)
        {
            return Extension.SetUserPreferenceInteger((int)userPreference, (int)option, value);
        }

        public string GetUserPreferenceString(
            swUserPreferenceStringValue_e userPreference,
            swUserPreferenceOption_e option)
        {
            return Extension.GetUserPreferenceString((int)userPreference, (int)option);
        }

        public bool SetUserPreferenceString(
            swUserPreferenceStringValue_e userPreference,
            swUserPreferenceOption_e option,
            string value)
        {
            return Extension.SetUserPreferenceString((int)userPreference, (int)option, value);
        }

        public bool GetUserPreferenceToggle(
            swUserPreferenceToggle_e userPreference,
            swUserPreferenceOption_e option)
        {
            return Extension.GetUserPreferenceToggle((int)userPreference, (int)option);
        }

        public bool SetUserPreferenceToggle(
            swUserPreferenceToggle_e userPreference,
            swUserPreferenceOption_e option,
            bool value)
        {
            return Extension.SetUserPreferenceToggle((int)userPreference, (int)option, value);
        }

        #endregion

        #region Document Settings

        public Feature FirstFeature()
        {
            // The head of the document's feature list. GetFeatures follows it with GetNextFeature.
            return SwConverter.Convert<Feature>(modelDoc.FirstFeature());
        }

        #endregion

        #region Component Specifics

        public void HideComponent()
        {
            // HideComponent2 and ShowComponent2 act on the components currently selected in the
            // document.
            modelDoc.HideComponent2();
        }

        public void ShowComponent()
        {
            modelDoc.ShowComponent2();
        }

        #endregion

        #region Configuration Manager

        public ConfigurationManager GetConfigurationManager()
        {
            // Wraps the COM configuration manager through the generic SwConverter.
            return SwConverter.Convert<ConfigurationManager>(modelDoc.ConfigurationManager);
        }

        #endregion

        #region File I/O

        /// <summary>
        /// Discards the error and warning codes and does not save referenced documents. The caller
        /// only sees whether the save succeeded.
        /// </summary>
        public bool SaveDocument() => SaveDocument(out _, out _);

        public bool SaveDocument(
            out swFileSaveError_e errors,
            out swFileSaveWarning_e warnings,
            bool includeRefs = false)
        {
            // Every save is silent. When includeRefs is true, the SaveReferenced bit is OR'd into
            // the same option mask.
            int options = (int)swSaveAsOptions_e.swSaveAsOptions_Silent;

            if (includeRefs)
            {
                options |= (int)swSaveAsOptions_e.swSaveAsOptions_SaveReferenced;
            }

            int errs = 0, wars = 0;

            // Unlike SaveAs, a failed save is not turned into an exception. The caller must read
            // the return value and the out codes.
            bool retval = modelDoc.Save3(options, ref errs, ref wars);

            // The raw integers are cast to the flag enums unchanged, so a value of 0 means no
            // error or warning bits were set.
            errors = (swFileSaveError_e)errs;

            warnings = (swFileSaveWarning_e)wars;

            return retval;
        }

        /// <summary>
        /// Saves a copy of the current document without changing the name of the document in the application.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public void SaveCopy(string fileName)
        {
            // With copy set to true, the file is written under the new name while the open
            // document keeps its current name.
            SaveAs(fileName, true);
        }

        /// <summary>
        /// Renames a document.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public void SaveAs(string fileName)
        {
            // With copy set to false, the open document takes the new file name.
            SaveAs(fileName, false);
        }

        private void SaveAs(string fileName, bool copy)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            // Clears the selection before saving, so both SaveAs and SaveCopy leave the document
            // with nothing selected.
            ClearSelection();

            swSaveAsOptions_e options =
                swSaveAsOptions_e.swSaveAsOptions_Silent;

            if (copy)
            {
                options |= swSaveAsOptions_e.swSaveAsOptions_Copy;
            }

            int err = 0, warn = 0;

            // Always saves in the current file version, silently, with null export data. The error
            // and warning codes come back through the ref integers.
            bool success = modelDoc.Extension.SaveAs(
                fileName,
                (int)swSaveAsVersion_e.swSaveAsCurrentVersion,
                (int)options,
                null,
                ref err,
                ref warn);

            // The flags are tested in a fixed order and the first match decides the exception
            // type. For example, an error with both the lock and read-only bits set throws
            // IOException for the lock.
            if (!success)
            {
                swFileSaveError_e error = (swFileSaveError_e)err;

                if (error.HasFlag(swFileSaveError_e.swFileLockError))
                {
                    throw new IOException(
                        $"The file \"{fileName}\" is already in use.");
                }

                else if (error.HasFlag(swFileSaveError_e.swFileNameContainsAtSign))
                {
                    throw new ArgumentException(
                        "The file name contains an '@' sign.");
                }

                else if (error.HasFlag(swFileSaveError_e.swFileNameEmpty))
                {
                    throw new ArgumentException(
                        "The file name is empty.");
                }

                else if (error.HasFlag(swFileSaveError_e.swFileSaveAsBadEDrawingsVersion))
                {
                    throw new InvalidOperationException(
                        "The eDrawings version is incorrect.");
                }

                else if (error.HasFlag(
                         swFileSaveError_e.swFileSaveAsDoNotOverwrite))
                {
                    throw new UnauthorizedAccessException(
                        $"The file \"{fileName}\" already exists.");
                }

                else if (error.HasFlag(
                         swFileSaveError_e.swFileSaveAsInvalidFileExtension))
                {
                    throw new ArgumentException(
                        $"The extension of file name \"{fileName}\" is invalid.");
                }

                else if (error.HasFlag(
                         swFileSaveError_e.swFileSaveAsNameExceedsMaxPathLength))
                {
                    throw new PathTooLongException(
                        $"The path \"{fileName}\" is too long.");
                }

                else if (error.HasFlag(swFileSaveError_e.swFileSaveAsNotSupported))
                {
                    throw new NotSupportedException(
                        "The current save operation is not supported.");
                }

                else if (error.HasFlag(swFileSaveError_e.swFileSaveFormatNotAvailable))
                {
                    throw new ArgumentException(
                        $"The target format for file \"{fileName}\" is not available.");
                }

                else if (error.HasFlag(swFileSaveError_e.swReadOnlySaveError))
                {
                    throw new UnauthorizedAccessException(
                        $"The file \"{fileName}\" is read-only.");
                }

                else if (error.HasFlag(swFileSaveError_e.swFileSaveRequiresSavingReferences))
                {
                    throw new InvalidOperationException(
                        "The document contains renamed components and must be saved with updated references.");
                }

                else
                {
                    // Reached when no listed bit is set, including a failure whose error code is
                    // 0.
                    throw new SolidworksException(
                        $"An unknown error occurred while saving file \"{fileName}\".");
                }
            }
        }

        public bool IsOpenedReadOnly()
        {
            return modelDoc.IsOpenedReadOnly();
        }

        public bool IsOpenedViewOnly()
        {
            return modelDoc.IsOpenedViewOnly();
        }

        #endregion

        #region Selection in Document

        /// <summary>
        /// Each flag is added at most once, so the additions combine the option bits. With both
        /// arguments false, the mask is 0.
        /// </summary>
        public bool DeleteSelection(bool deleteChildren = true, bool deleteAbsorbed = true)
        {
            int options = 0;

            options += deleteChildren ? (int)swDeleteSelectionOptions_e.swDelete_Children : 0;

            options += deleteAbsorbed ? (int)swDeleteSelectionOptions_e.swDelete_Absorbed : 0;

            return Extension.DeleteSelection2(options);
        }

        /// <summary>
        /// Fails, if deletion returns <c>false</c>.
        /// </summary>
        /// <exception cref="LoggedException"></exception>
        public void DeleteSelectionStrict(bool deleteChildren = true, bool deleteAbsorbed = true)
        {
            // Turns a false return from DeleteSelection into a LoggedException, for callers that
            // cannot continue after a failed delete.
            if (!DeleteSelection(deleteChildren, deleteAbsorbed))
            {
                throw new LoggedException("Delete selection failed");
            }
        }

        public void ActivateSelectedFeature()
        {
            modelDoc.ActivateSelectedFeature();
        }

        public bool ReorderFeature(
            Feature feature,
            Feature target,
            swMoveLocation_e location)
        {
            // Features are identified by name, so both arguments must be non-null. The location
            // value says where the feature is placed relative to the target.
            return modelDoc.Extension.ReorderFeature(
                feature.Name,
                target.Name,
                (int)location);
        }

        public void ClearSelection()
        {
            // Passes true to ClearSelection2. SaveAs relies on this method before writing the
            // file.
            modelDoc.ClearSelection2(true);
        }

        #endregion

        #region State

        public swBlockingStates_e GetBlockingState()
        {
            return (swBlockingStates_e)modelDoc.GetBlockingState();
        }

        #endregion

        #region Dimensions

        public DisplayDimension AddDimension(Point location)
        {
            // The point's coordinates are passed straight through as the text position. The
            // dimension applies to the entities currently selected.
            return DisplayDimension.Converter.Convert(modelDoc.AddDimension2(
                location.X,
                location.Y,
                location.Z));
        }

        public DisplayDimension AddVerticalDimension(Point location)
        {
            return DisplayDimension.Converter.Convert(modelDoc.AddVerticalDimension2(
                location.X,
                location.Y,
                location.Z));
        }

        public DisplayDimension AddHorizontalDimension(Point location)
        {
            return DisplayDimension.Converter.Convert(modelDoc.AddHorizontalDimension2(
                location.X,
                location.Y,
                location.Z));
        }

        #endregion

        #region RefGeom and sketch

        public void BlankRefGeom()
        {
            modelDoc.BlankRefGeom();
        }

        public void BlankSketch()
        {
            modelDoc.BlankSketch();
        }

        #endregion

        #region Features

        public List<Feature> GetFeatures()
        {
            List<Feature> retval = new List<Feature>();

            // Stops when GetNextFeature returns null. An empty document, where FirstFeature
            // returns null, yields an empty list.
            for (Feature feature = FirstFeature(); feature != null; feature = feature.GetNextFeature())
            {
                retval.Add(feature);
            }

            return retval;
        }

        #endregion

        #region Break external references

        public void BreakExternalRefs(bool insertOriginalFeatures = false)
        {
            // The flag is forwarded unchanged and defaults to false.
            modelDoc.Extension.BreakAllExternalFileReferences2(insertOriginalFeatures);
        }

        #endregion

        #region Zoom

        /// <summary>
        /// Zooms to selected items in active window.
        /// </summary>
        public void ZoomToSelection()
        {
            modelDoc.ViewZoomToSelection();
        }

        #endregion

        #region Alternate BOM Name

        public void SetAlternateBOMName(string alternateName)
        {
            // Both properties are set on the configuration that is active when the call runs. The
            // alternate name is assigned first, then its use in the bill of materials is turned
            // on.
            ConfigurationManager config = GetConfigurationManager();

            config.ActiveConfiguration.AlternateName = alternateName;

            config.ActiveConfiguration.UseAlternateNameInBoM = true;
        }

        #endregion

        #region Configuration

        public bool ShowConfiguration(string ConfigName)
        {
            // Returns the API's success flag for activating the named configuration.
            return modelDoc.ShowConfiguration2(ConfigName);
        }

        public string GetActiveConfiguration()
        {
            // Reads the name from the raw COM configuration manager, not from the wrapper returned
            // by GetConfigurationManager.
            return modelDoc.ConfigurationManager.ActiveConfiguration.Name;
        }

        public int GetConfigurationCount()
        {
            return modelDoc.GetConfigurationCount();
        }

        #endregion

        #region Material Properties

        public MaterialPropertyValues GetMaterialPropertyValues()
        {
            // The raw material value array from the document is handed to FromRawValues for
            // parsing.
            return MaterialPropertyValues.FromRawValues(modelDoc.MaterialPropertyValues);
        }

        #endregion

        #region Selection Manager

        public SelectionManager GetSelectionManager()
        {
            SelectionMgr manager = modelDoc.SelectionManager;

            // A null selection manager is reported as a general Exception rather than returned as
            // null.
            if (manager == null)
            {
                throw new Exception("Could not get selection manager.");
            }

            // Wraps the manager through the SelectionManager constructor, not through a converter
            // as the other accessors do.
            return new SelectionManager(manager);
        }

        #endregion

        #endregion
    }
}
