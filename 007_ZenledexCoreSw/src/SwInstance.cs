namespace Zenledex.Core.Sw;

using Errors;
using Exceptions;
using Internal;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using swconst = SolidWorks.Interop.swconst;
using swInterop = SolidWorks.Interop.sldworks;

/// <summary>
/// Defines a CAD instance wrapper for SolidWorks.
/// </summary>
public class SwInstance : ICadInstance {
    /// <summary>
    /// The year-version offset of the API.
    /// </summary>
    private const int YearVersionOffset = 1992;

    /// <summary>
    /// Defines the extension for part files.
    /// </summary>
    private const string PartFileExtension = ".sldprt";

    /// <summary>
    /// Defines the extension for assembly files.
    /// </summary>
    private const string AssemblyFileExtension = ".sldasm";

    /// <summary>
    /// The add-in ID.
    /// </summary>
    private readonly int addinId;

    /// <summary>
    /// The exception handler.
    /// </summary>
    private IHandleException exceptionHandler;

    /// <summary>
    /// The command manager.
    /// </summary>
    private CommandManager? commandManager;

    /// <inheritdoc/>
    public bool Destroyed { get; private set; }

    /// <summary>
    /// Gets the value of the API instance.
    /// </summary>
    internal swInterop.SldWorks ApiInstance { get; private set; }

    /// <summary>
    /// The attribute definition of the custom property.
    /// </summary>
    internal swInterop.AttributeDef ApiXmlAttributeDef { get; private set; }

    /// <summary>
    /// The mathematical utility.
    /// </summary>
    internal swInterop.MathUtility ApiMathUtility { get; private set; }

    /// <inheritdoc/>
    public Modeler Modeler { get; private set; }

    /// <inheritdoc/>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="value"/> is <see langword="null"/>.
    /// </exception>
    public IHandleException ExceptionHandler {
        get => this.exceptionHandler;
        set => this.exceptionHandler = value ?? throw new ArgumentNullException(nameof(value));
    }

    /// <inheritdoc/>
    public IReadOnlyCollection<char> InvalidNameChars { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="SwInstance"/> class.
    /// </summary>
    /// <param name="apiInstance">The instance of the API. Must be of type <see cref="swInterop.SldWorks"/>.</param>
    /// <param name="exceptionHandler">The exception handler.</param>
    /// <param name="addinId">The add-in ID.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="apiInstance"/> is <see langword="null"/> -or-
    /// <paramref name="exceptionHandler"/> is <see langword="null"/>.
    /// </exception>
    /// <exception cref="InvalidCastException">
    /// <paramref name="apiInstance"/> is not of type <see cref="swInterop.SldWorks"/>.
    /// </exception>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    /// <exception cref="CadCallException">API member access failed.</exception>
    public SwInstance(object apiInstance, IHandleException exceptionHandler, int addinId) {
        if (apiInstance == null) {
            throw new ArgumentNullException(nameof(apiInstance));
        }

        // The cast throws InvalidCastException for a non-null object of any other type. That
        // happens before the exception handler is checked, so a bad API object is reported first.
        this.ApiInstance = (swInterop.SldWorks)apiInstance;
        this.exceptionHandler = exceptionHandler ?? throw new ArgumentNullException(nameof(exceptionHandler));
        this.addinId = addinId;

        // This starts from the file system's invalid characters and adds the ones the CAD program
        // rejects when renaming or using Save As. Adding a character that is already in the
        // HashSet changes nothing.
        var invalidNameChars = Path.GetInvalidFileNameChars().ToHashSet();
        invalidNameChars.Add('^'); // Rename
        invalidNameChars.Add('@'); // Rename
        invalidNameChars.Add('*'); // Rename
        invalidNameChars.Add('\\'); // Save As
        invalidNameChars.Add('|'); // Save As
        invalidNameChars.Add('<'); // Save As
        invalidNameChars.Add('>'); // Save As
        invalidNameChars.Add('/'); // Save As
        invalidNameChars.Add(':'); // Save As
        invalidNameChars.Add('"'); // Save As
        this.InvalidNameChars = invalidNameChars;

        try {
            // The attribute definition has to be registered before it can be attached to a model.
            // It has one string parameter that holds an XML tree.
            this.ApiXmlAttributeDef = this.ApiInstance.DefineAttribute("SSPXmlAttribute")
                ?? throw new CadCallException(Functions.GetFullMemberName(this.ApiInstance, nameof(this.ApiInstance.DefineAttribute)));
            this.ApiXmlAttributeDef.AddParameter("XmlTree", (int)swconst.swParamType_e.swParamTypeString, 0.0, 0);
            this.ApiXmlAttributeDef.Register();

            this.ApiMathUtility = this.ApiInstance.GetMathUtility()
                ?? throw new CadCallException(Functions.GetFullMemberName(this.ApiInstance, nameof(this.ApiInstance.GetMathUtility)));

            swInterop.Modeler modeler = this.ApiInstance.GetModeler()
                    ?? throw new CadCallException(Functions.GetFullMemberName(this.ApiInstance, nameof(this.ApiInstance.GetModeler)));
            this.Modeler = new Modeler(modeler, this);
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <summary>
    /// Loads an API model object as interface object.
    /// </summary>
    /// <param name="apiModel">The API object.</param>
    /// <returns>Interface wrapper of <paramref name="apiModel"/>.</returns>
    private IModel? LoadModel(swInterop.ModelDoc2 apiModel) => apiModel.GetType() switch {
        (int)swconst.swDocumentTypes_e.swDocASSEMBLY => new AssemblyDoc((swInterop.AssemblyDoc)apiModel, this),
        (int)swconst.swDocumentTypes_e.swDocPART => new PartDoc((swInterop.PartDoc)apiModel, this),
        (int)swconst.swDocumentTypes_e.swDocDRAWING or (int)swconst.swDocumentTypes_e.swDocSDM
            or (int)swconst.swDocumentTypes_e.swDocLAYOUT or (int)swconst.swDocumentTypes_e.swDocIMPORTED_PART
            or (int)swconst.swDocumentTypes_e.swDocIMPORTED_ASSEMBLY => null,
        _ => throw new CadCallException(Functions.GetFullMemberName(apiModel, nameof(apiModel.GetType))),
    };

    /// <inheritdoc/>
    /// <exception cref="ArgumentNullException"><paramref name="callbackTarget"/> is <see langword="null"/>.</exception>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    /// <exception cref="CadCallException">The API method call failed.</exception>
    public void SetAddinCallbackTarget(object callbackTarget) {
        if (callbackTarget == null) {
            throw new ArgumentNullException(nameof(callbackTarget));
        }

        try {
            // The first argument is a module handle, passed here as zero. A false return from the
            // API is turned into an exception.
            if (!this.ApiInstance.SetAddinCallbackInfo2(0, callbackTarget, this.addinId)) {
                throw new CadCallException(Functions.GetFullMemberName(this.ApiInstance, nameof(this.ApiInstance.SetAddinCallbackInfo2)));
            }
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <inheritdoc/>
    /// <exception cref="ArgumentNullException"><paramref name="pmp"/> is <see langword="null"/>.</exception>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    /// <exception cref="CadCallException">The API method call failed.</exception>
    /// <remarks>
    /// After this operation <paramref name="pmp"/> is assigned to the page.
    /// </remarks>
    public void AddPmp(Pmps.Pmp pmp) {
        if (pmp == null) {
            throw new ArgumentNullException(nameof(pmp));
        }

        // Every page gets OK, Cancel, locking and Escape-cancels. A pushpin and keystroke handling
        // are added only when the page asks for them.
        var options = swconst.swPropertyManagerPageOptions_e.swPropertyManagerOptions_OkayButton
            | swconst.swPropertyManagerPageOptions_e.swPropertyManagerOptions_CancelButton
            | swconst.swPropertyManagerPageOptions_e.swPropertyManagerOptions_LockedPage
            | swconst.swPropertyManagerPageOptions_e.swPropertyManagerOptions_CanEscapeCancel;
        if (pmp.HasPin) {
            options |= swconst.swPropertyManagerPageOptions_e.swPropertyManagerOptions_PushpinButton;
        }
        if (pmp.HandleKeyboardInput) {
            options |= swconst.swPropertyManagerPageOptions_e.swPropertyManagerOptions_HandleKeystrokes;
        }

        // The handler has to know this instance before it is wrapped, because the wrapper is
        // passed to the API as the callback target.
        var apiPmpHandler = pmp.GetHandler();
        apiPmpHandler.SwInstance = this;
        var innerHandlerImplementation = new Pmps.HandlerImplementation(apiPmpHandler, this);
        try {
            var errCode = 0;
            swInterop.PropertyManagerPage2 apiPmp = this.ApiInstance.CreatePropertyManagerPage(pmp.Title, (int)options, innerHandlerImplementation, ref errCode);
            var status = (swconst.swPropertyManagerPageStatus_e)errCode;
            // Both the status and the returned object are checked, because either of them alone
            // can report a failure.
            if (status != swconst.swPropertyManagerPageStatus_e.swPropertyManagerPage_Success || apiPmp == null) {
                var extraInfo = Functions.GetPmpErrorMessage(status);
                throw new CadCallException(Functions.GetFullMemberName(this.ApiInstance, nameof(this.ApiInstance.CreatePropertyManagerPage)), extraInfo);
            }

            // The order matters here. Build needs ApiPmp to be set first, and the wrapper receives
            // the page only after the controls exist.
            pmp.ApiPmp = apiPmp;
            pmp.Build();
            innerHandlerImplementation.ApiPmp = apiPmp;
            pmp.Handler = innerHandlerImplementation;
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <inheritdoc/>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    /// <exception cref="CadCallException">The API method call failed.</exception>
    public string GetYearVersion() {
        try {
            // RevisionNumber returns a dotted string with exactly three parts. Only the first part
            // is used. For example, "30.1.0" gives 30 + 1992 = "2022".
            var revision = this.ApiInstance.RevisionNumber() ?? throw new CadCallException(Functions.GetFullMemberName(this.ApiInstance, nameof(this.ApiInstance.RevisionNumber)));
            var splitted = revision.Split('.');
            if (splitted.Length != 3) {
                var memberName = Functions.GetFullMemberName(this.ApiInstance, nameof(this.ApiInstance.RevisionNumber));
                var argumentInfo = $"\"{revision}\"";
                throw new CadCallException(memberName, argumentInfo);
            }

            var culture = CultureInfo.InvariantCulture;
            if (!int.TryParse(splitted[0], NumberStyles.Integer, culture, out int major)) {
                var memberName = Functions.GetFullMemberName(this.ApiInstance, nameof(this.ApiInstance.RevisionNumber));
                var argumentInfo = $"\"{revision}\"";
                throw new CadCallException(memberName, argumentInfo);
            }

            var year = major + YearVersionOffset;
            return year.ToString(CultureInfo.InvariantCulture);
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <summary>
    /// Enforces destroying this instance.
    /// </summary>
    /// <remarks>
    /// If an instance of the CAD API is no longer required the
    /// call is forwarded from <see cref="ICadDriver.ForceDestroyInstance(ICadInstance)"/>
    /// and will ignore references to <see cref="ExceptionHandler"/> and set
    /// informational properties to be <see langword="null"/>. After the call
    /// to this method this instance is no longer usable.
    /// </remarks>
    public void ForceDestroy() {
        // The flag is set before anything is released, so an observer sees the instance as
        // destroyed even if clearing the command manager throws part way through.
        this.Destroyed = true;
        if (this.commandManager != null) {
            this.commandManager.ForceClear();
            this.commandManager = null;
        }

        // The handler field is nulled here even though the setter rejects null, so after this call
        // ExceptionHandler can return null despite its non-null contract.
        this.exceptionHandler = null;
        this.ApiInstance = null;
        this.ApiXmlAttributeDef = null;
        this.ApiMathUtility = null;
        this.Modeler = null;
        // Collecting twice with a finalizer wait in between also reclaims objects that only became
        // unreachable once the first round of finalizers had run, such as wrappers whose
        // finalizers release further COM references.
        GC.Collect(); // Used to ensure destructuring of API objects.
        GC.WaitForPendingFinalizers(); // See above.
        GC.Collect(); // See above.
        GC.WaitForPendingFinalizers(); // See above.
    }

    /// <inheritdoc/>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="toolbar"/> is <see langword="null"/>.
    /// </exception>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    /// <exception cref="CadCallException">The API method call failed.</exception>
    public void AddToolbar(Toolbar toolbar) {
        if (toolbar == null) {
            throw new ArgumentNullException(nameof(toolbar));
        }

        // The command manager is created lazily on the first toolbar and reused afterwards. A
        // failed creation leaves the field null, so the next call tries again.
        if (this.commandManager == null) {
            try {
                var apiCommandManager = this.ApiInstance.GetCommandManager(this.addinId)
                    ?? throw new CadCallException(Functions.GetFullMemberName(this.ApiInstance, nameof(this.ApiInstance.GetCommandManager)));
                this.commandManager = new CommandManager(apiCommandManager);
            }
            catch (ExternalException ex) {
                throw new CadInteropException(ex);
            }
        }

        this.commandManager.AddToolbar(toolbar);
    }

        /// <inheritdoc/>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="toolbar"/> is <see langword="null"/>.
    /// </exception>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    /// <exception cref="CadCallException">The API method call failed.</exception>
    public void AddToolbar1(Toolbar1 toolbar) {
        if (toolbar == null) {
            throw new ArgumentNullException(nameof(toolbar));
        }

        if (this.commandManager == null) {
            try {
                var apiCommandManager = this.ApiInstance.GetCommandManager(this.addinId)
                    ?? throw new CadCallException(Functions.GetFullMemberName(this.ApiInstance, nameof(this.ApiInstance.GetCommandManager)));
                this.commandManager = new CommandManager(apiCommandManager);
            }
            catch (ExternalException ex) {
                throw new CadInteropException(ex);
            }
        }

        this.commandManager.AddToolbar1(toolbar);
    }

    /// <inheritdoc/>
    public void OpenFlyout(string key) {
        // This throws NullReferenceException unless AddToolbar or AddToolbar1 has run before it,
        // because the command manager is created lazily.
        this.commandManager.OpenFlyout(key);
    }

    /// <inheritdoc/>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="title"/> is <see langword="null"/> -or-
    /// <paramref name="iconList"/> is <see langword="null"/>.
    /// </exception>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    /// <exception cref="CadCallException">The API method call failed.</exception>
    public TaskPaneView CreateTaskPaneView(string title, IconList iconList) {
        if (title == null) {
            throw new ArgumentNullException(nameof(title));
        }

        if (iconList == null) {
            throw new ArgumentNullException(nameof(iconList));
        }

        try {
            var view = this.ApiInstance.CreateTaskpaneView3(iconList.ToArray(), title) as swInterop.TaskpaneView
                ?? throw new CadCallException(Functions.GetFullMemberName(this.ApiInstance, nameof(this.ApiInstance.CreateTaskpaneView3)));
            return new TaskPaneView(view);
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <inheritdoc/>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    /// <exception cref="CadCallException"><paramref name="value"/> could not be set.</exception>
    public bool LockRecentDocumentsList(bool value) {
        try {
            int preferenceId = (int)swconst.swUserPreferenceToggle_e.swRecentDocsLocked;
            // The previous value is read first and returned, so a caller can restore it later by
            // passing it back in. The result of the set call is not checked.
            var currentValue = this.ApiInstance.GetUserPreferenceToggle(preferenceId);
            this.ApiInstance.SetUserPreferenceToggle(preferenceId, value);
            return currentValue ;
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <inheritdoc/>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    /// <exception cref="CadCallException">Setting the new value produced an error.</exception>
    public bool AutoNormalToSketch(bool value) {
        try {
            int preferenceId = (int)swconst.swUserPreferenceToggle_e.swAutoRotateToNormalViewForNewSketch;
            // This method returns the old value in the same way as LockRecentDocumentsList, so the
            // caller can restore it.
            var currentValue = this.ApiInstance.GetUserPreferenceToggle(preferenceId);
            this.ApiInstance.SetUserPreferenceToggle(preferenceId, value);
            return currentValue;
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <inheritdoc/>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    public IList<DirectoryInfo> GetDesignLibraryFolders() {
        try {
            int preferenceId = (int)swconst.swUserPreferenceStringValue_e.swFileLocationsDesignLibraryFolders;
            var value = this.ApiInstance.GetUserPreferenceStringValue(preferenceId);
            if (value == null) {
                return Array.Empty<DirectoryInfo>();
            }

            // The preference holds paths separated by semicolons. Empty segments, such as from a
            // trailing ';', are dropped, and the paths are neither checked for existence nor
            // deduplicated.
            return value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(p => new DirectoryInfo(p)).ToList();
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <inheritdoc/>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    /// <exception cref="CadCallException">Setting the new value produced an error.</exception>
    public void SetDesignLibraryFolders(IList<DirectoryInfo> folders) {
        if (folders == null) {
            throw new ArgumentNullException(nameof(folders));
        }

        // Aggregate without a seed throws InvalidOperationException on an empty list, so this
        // method cannot clear the folder list. A null entry raises ArgumentException as soon as
        // the sequence is enumerated, before the API is called.
        var value = folders.Select(f => f ?? throw new ArgumentException("One of the list entries is NULL.", nameof(folders))).Select(f => f.FullName).Aggregate((acc, next) => $"{acc};{next}");
        int preferenceId = (int)swconst.swUserPreferenceStringValue_e.swFileLocationsDesignLibraryFolders;
        try {
            if (!this.ApiInstance.SetUserPreferenceStringValue(preferenceId, value)) {
                throw new CadCallException(Functions.GetFullMemberName(this.ApiInstance, nameof(this.ApiInstance.SetUserPreferenceStringValue)), value);
            }
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <inheritdoc/>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    /// <exception cref="CadCallException">Getting the value failed.</exception>
    public nint GetWindowHandle() {
        try {
            var frame = this.ApiInstance.Frame() as swInterop.Frame ?? throw new CadCallException(Functions.GetFullMemberName(this.ApiInstance, nameof(this.ApiInstance.Frame)));
            // The frame offers separate handle getters for 32- and 64-bit processes, and the
            // choice follows the bitness of this process.
            return (nint)(Environment.Is64BitProcess ? frame.GetHWndx64() : frame.GetHWnd());
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <inheritdoc/>
    /// <exception cref="ArgumentNullException"><paramref name="message"/> is <see langword="null"/>.</exception>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    public bool ShowWarningQuestion(string message) {
        if (message == null) {
            throw new ArgumentNullException(nameof(message));
        }

        try {
            return this.ApiInstance.SendMsgToUser2(message, (int)swconst.swMessageBoxIcon_e.swMbWarning, (int)swconst.swMessageBoxBtn_e.swMbYesNo) == (int)swconst.swMessageBoxResult_e.swMbHitYes;
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <inheritdoc/>
    /// <exception cref="ArgumentNullException"><paramref name="message"/> is <see langword="null"/>.</exception>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    public void ShowWarningMessage(string message) {
        if (message == null) {
            throw new ArgumentNullException(nameof(message));
        }

        try {
            _ = this.ApiInstance.SendMsgToUser2(message, (int)swconst.swMessageBoxIcon_e.swMbWarning, (int)swconst.swMessageBoxBtn_e.swMbOk);
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <inheritdoc/>
    /// <exception cref="ArgumentNullException"><paramref name="message"/> is <see langword="null"/>.</exception>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    public void ShowErrorMessage(string message) {
        if (message == null) {
            throw new ArgumentNullException(nameof(message));
        }

        try {
            _ = this.ApiInstance.SendMsgToUser2(message, (int)swconst.swMessageBoxIcon_e.swMbStop, (int)swconst.swMessageBoxBtn_e.swMbOk);
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <inheritdoc/>
    /// <exception cref="ArgumentNullException"><paramref name="model"/> is <see langword="null"/>.</exception>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    /// <exception cref="CadCallException">
    /// The API method call failed, e. g. if the model could not be activated -or-
    /// a warning state about an outdated model is detected and the additional rebuild step failed.
    /// </exception>
    public void ActivateModel(IModel model) {
        void ThrowFailedActivation() => throw new CadCallException(Functions.GetFullMemberName(this.ApiInstance, nameof(this.ApiInstance.ActivateDoc3)));

        if (model == null) {
            throw new ArgumentNullException(nameof(model));
        }

        var title = model.GetTitle();
        // This previous title is read but never used afterwards. Reading it still calls the API
        // and builds a wrapper for the active document.
        var oldTitle = this.GetActiveModel()?.GetTitle();
        swInterop.ModelDoc2? apiActivatedModel = null;
        try {
            var errorCode = 0;
            // The title is used as the lookup key, so two open documents with the same title
            // cannot be told apart here. Any rebuild is left to the warning branch below.
            apiActivatedModel = this.ApiInstance.ActivateDoc3(title, false, (int)swconst.swRebuildOnActivation_e.swDontRebuildActiveDoc, ref errorCode);
            if (apiActivatedModel == null) {
                ThrowFailedActivation();
            }

            var code = (swconst.swActivateDocError_e)errorCode;
            // A rebuild warning is the only nonzero code that counts as success. Any other flag,
            // even when combined with no warning, fails the activation.
            if (code.HasFlag(swconst.swActivateDocError_e.swDocNeedsRebuildWarning)) {
                apiActivatedModel.EditRebuild3();
            }
            else if (code != swconst.swActivateDocError_e.swActivateDocNoError) {
                ThrowFailedActivation();
            }
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <inheritdoc/>
    /// <exception cref="ArgumentNullException"><paramref name="model"/> is <see langword="null"/>.</exception>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    public void CloseModel(IModel model) {
        if (model == null) {
            throw new ArgumentNullException(nameof(model));
        }

        var title = model.GetTitle();
        ((ModelDoc)model).Closed = true;
        try {
            this.ApiInstance.CloseDoc(title);
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <inheritdoc/>
    /// <exception cref="ArgumentException"><paramref name="modelTitle"/> is <see langword="null"/> or whitespace.</exception>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    public void CloseModelByTitle(string modelTitle) {
        // Titles are not trimmed here, and closing a title that is not open is left to the API.
        if (string.IsNullOrWhiteSpace(modelTitle)) {
            throw new ArgumentException("No model title given.", nameof(modelTitle));
        }

        try {
            this.ApiInstance.CloseDoc(modelTitle);
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <inheritdoc/>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    public IModel? GetActiveModel() {
        try {
            var apiModel = this.ApiInstance.ActiveDoc as swInterop.ModelDoc2;
            return apiModel != null ? this.LoadModel(apiModel) : null;
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <inheritdoc/>
    /// <exception cref="CadInteropException">API member access produced an error -or-
    /// one of the model properties could not be loaded.</exception>
    /// <exception cref="FileNotFoundException">The given file does not exist.</exception>
    /// <exception cref="ArgumentException"><paramref name="file"/> is not a valid part or assembly file.</exception>
    /// <exception cref="CadCallException">
    /// The API method call failed, e. g. if the model could not be opened -or-
    /// the given configuration does not exist in the model file.
    /// </exception>
    public IModel OpenModelFile(FileInfo file, bool readOnly, bool visible) => this.OpenModelFile(file, readOnly, visible, null);

    /// <inheritdoc/>
    /// <exception cref="CadInteropException">API member access produced an error -or-
    /// one of the model properties could not be loaded.</exception>
    /// <exception cref="FileNotFoundException">The given file does not exist.</exception>
    /// <exception cref="ArgumentException"><paramref name="file"/> is not a valid part or assembly file.</exception>
    /// <exception cref="CadCallException">
    /// The API method call failed, e. g. if the model could not be opened -or-
    /// the given configuration does not exist in the model file.
    /// </exception>
    /// <exception cref="ArgumentNullException"><paramref name="file"/> is <see langword="null"/>.</exception>
    /// <exception cref="ModelFileException">
    /// Generic/unspecified error preventing the opening of the given model file -or-
    /// the file has been detected as corrupted. -or-
    /// the file has been detected as encrypted.
    /// </exception>
    /// <exception cref="ModelFileNameException">
    /// Another model file with the same path in device- and directory-independent aspects is already open.
    /// </exception>
    /// <exception cref="ModelFileVersionException">
    /// The given file was created with a more recent version of the CAD software.
    /// </exception>
    public IModel OpenModelFile(FileInfo file, bool readOnly, bool visible, string? config) {
        if (file == null) {
            throw new ArgumentNullException(nameof(file));
        }

        if (!file.Exists) {
            throw new FileNotFoundException(Resources.InternalStrings.ModelFileNotFound, file.FullName);
        }

        // The extension match ignores case, so ".SLDPRT" is accepted. The check runs after the
        // existence check, so a missing file with a wrong extension raises FileNotFoundException.
        var type = file.Extension.ToLowerInvariant() switch {
            PartFileExtension => swconst.swDocumentTypes_e.swDocPART,
            AssemblyFileExtension => swconst.swDocumentTypes_e.swDocASSEMBLY,
            _ => throw new ArgumentException(Resources.InternalStrings.ModelFileNotModel)
        };
        var options = swconst.swOpenDocOptions_e.swOpenDocOptions_Silent;
        if (readOnly) {
            options |= swconst.swOpenDocOptions_e.swOpenDocOptions_ReadOnly;
        }

        try {
            // Hiding documents is a session-wide setting for the given document type. If OpenDoc6
            // throws, the restore call below is skipped and documents of that type stay hidden for
            // later opens.
            if (!visible) {
                this.ApiInstance.DocumentVisible(false, (int)type);
            }

            var errorCode = 0;
            var warningCode = 0;
            var apiModel = this.ApiInstance.OpenDoc6(file.FullName, (int)type, (int)options, config, ref errorCode, ref warningCode);
            // Visibility is switched back on right after the open and before any error is checked,
            // so a load error still leaves the setting restored.
            if (!visible) {
                this.ApiInstance.DocumentVisible(true, (int)type);
            }

            // The error code is a bit set that can hold several flags at once. The checks run in a
            // fixed order, so the first matching flag picks the exception type. For example, a
            // code with both the future-version flag and the generic flag raises
            // ModelFileVersionException.
            var loadError = (swconst.swFileLoadError_e)errorCode;
            if (loadError.HasFlag(swconst.swFileLoadError_e.swFileCriticalDataRepairError)
                || loadError.HasFlag(swconst.swFileLoadError_e.swFileRequiresRepairError))
            {
                throw new ModelFileException(file.FullName, Resources.InternalStrings.ModelFileCorrupted);
            }
            if (loadError.HasFlag(swconst.swFileLoadError_e.swFileWithSameTitleAlreadyOpen))
            {
                throw new ModelFileNameException(file.FullName);
            }
            if (loadError.HasFlag(swconst.swFileLoadError_e.swFutureVersion))
            {
                throw new ModelFileVersionException(file.FullName);
            }
            if (loadError.HasFlag(swconst.swFileLoadError_e.swLiquidMachineDoc))
            {
                throw new ModelFileException(file.FullName, Resources.InternalStrings.ModelFileEncrypted);
            }
            if (loadError.HasFlag(swconst.swFileLoadError_e.swLowResourcesError))
            {
                throw new ModelFileException(file.FullName, Resources.InternalStrings.SystemResourcesLow);
            }
            if (loadError.HasFlag(swconst.swFileLoadError_e.swNoDisplayData))
            {
                throw new ModelFileException(file.FullName, Resources.InternalStrings.ModelFileNoData);
            }
            // A null model is reported as a generic ModelFileException even when no error flag is
            // set, so a caller never gets a null IModel back.
            if (loadError.HasFlag(swconst.swFileLoadError_e.swGenericError) || apiModel == null)
            {
                throw new ModelFileException(file.FullName);
            }

            // The type comes from the file extension rather than from the opened document, so the
            // cast assumes the API returns a document that matches the requested type.
            IModel model = type == swconst.swDocumentTypes_e.swDocPART ? new PartDoc((swInterop.PartDoc)apiModel, this) : new AssemblyDoc((swInterop.AssemblyDoc)apiModel, this);
            return model;
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }

    /// <inheritdoc/>
    /// <exception cref="ArgumentOutOfRangeException">Unsupported enumeration value.</exception>
    public string GetModelTypeExtension(Enums.ModelType modelType) => modelType switch {
        Enums.ModelType.Part => PartFileExtension,
        Enums.ModelType.Assembly => AssemblyFileExtension,
        _ => throw new ArgumentOutOfRangeException(nameof(modelType)),
    };

    /// <inheritdoc/>
    /// <exception cref="CadInteropException">API member access produced an error.</exception>
    /// <exception cref="CadCallException">
    /// The API method call failed or the reported language is not mapped
    /// at the moment.
    /// </exception>
    public CultureInfo GetCulture() {
        try {
            var language = this.ApiInstance.GetCurrentLanguage()
                    ?? throw new CadCallException(Functions.GetFullMemberName(this.ApiInstance, nameof(this.ApiInstance.GetCurrentLanguage)));
            // The language names are matched exactly and are case-sensitive. Any unmapped name is
            // reported through CadCallException along with the language string.
            var culture = language switch {
                "chinese" => new CultureInfo("zh-Hant"),
                "chinese-simplified" => new CultureInfo("zh-Hans"),
                "czech" => new CultureInfo("cs-CZ"),
                "english" => new CultureInfo("en-US"),
                "french" => new CultureInfo("fr-FR"),
                "german" => new CultureInfo("de-DE"),
                "italian" => new CultureInfo("it-IT"),
                "japanese" => new CultureInfo("ja-JP"),
                "korean" => new CultureInfo("ko-KR"),
                "polish" => new CultureInfo("pl-PL"),
                "portugese-brazilian" => new CultureInfo("pt-BR"), // NOTE: Not "naitive" Portuguese (pt-PT).
                "russian" => new CultureInfo("ru-RU"),
                "spanish" => new CultureInfo("es-ES"),
                "turkish" => new CultureInfo("tr-TR"),
                _ => null,
            };
            if (culture == null) {
                throw new CadCallException(Functions.GetFullMemberName(this.ApiInstance, nameof(this.ApiInstance.GetCurrentLanguage)), language);
            }

            return culture;
        }
        catch (ExternalException ex) {
            throw new CadInteropException(ex);
        }
    }
}
