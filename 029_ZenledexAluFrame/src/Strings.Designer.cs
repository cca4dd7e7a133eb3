namespace Zenledex.AluFrame {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zenledex.AluFrame.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add joint.
        /// </summary>
        internal static string AddJoint {
            get {
                return ResourceManager.GetString("AddJoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add joint hint.
        /// </summary>
        internal static string AddJointHint {
            get {
                return ResourceManager.GetString("AddJointHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        internal static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AluFrame Assistant.
        /// </summary>
        internal static string AluFrameAssistant {
            get {
                return ResourceManager.GetString("AluFrameAssistant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alu frame assistant description.
        /// </summary>
        internal static string AluFrameAssistantDescription {
            get {
                return ResourceManager.GetString("AluFrameAssistantDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alu frame settings.
        /// </summary>
        internal static string AluFrameSettings {
            get {
                return ResourceManager.GetString("AluFrameSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Always.
        /// </summary>
        internal static string Always {
            get {
                return ResourceManager.GetString("Always", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Always share joints.
        /// </summary>
        internal static string AlwaysShareJoints {
            get {
                return ResourceManager.GetString("AlwaysShareJoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ambiguous beam cut.
        /// </summary>
        internal static string AmbiguousBeamCut {
            get {
                return ResourceManager.GetString("AmbiguousBeamCut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto download shared joints.
        /// </summary>
        internal static string AutoDownloadSharedJoints {
            get {
                return ResourceManager.GetString("AutoDownloadSharedJoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available joints.
        /// </summary>
        internal static string AvailableJoints {
            get {
                return ResourceManager.GetString("AvailableJoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axis color.
        /// </summary>
        internal static string AxisColor {
            get {
                return ResourceManager.GetString("AxisColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axis transparency.
        /// </summary>
        internal static string AxisTransparency {
            get {
                return ResourceManager.GetString("AxisTransparency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back end.
        /// </summary>
        internal static string BackEnd {
            get {
                return ResourceManager.GetString("BackEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back length hint.
        /// </summary>
        internal static string BackLengthHint {
            get {
                return ResourceManager.GetString("BackLengthHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Beam end.
        /// </summary>
        internal static string BeamEnd {
            get {
                return ResourceManager.GetString("BeamEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Beam metadata.
        /// </summary>
        internal static string BeamMetadata {
            get {
                return ResourceManager.GetString("BeamMetadata", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bill of materials.
        /// </summary>
        internal static string BillOfMaterials {
            get {
                return ResourceManager.GetString("BillOfMaterials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bom hint.
        /// </summary>
        internal static string BomHint {
            get {
                return ResourceManager.GetString("BomHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bom target hint.
        /// </summary>
        internal static string BomTargetHint {
            get {
                return ResourceManager.GetString("BomTargetHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom.
        /// </summary>
        internal static string Bottom {
            get {
                return ResourceManager.GetString("Bottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browse command.
        /// </summary>
        internal static string BrowseCommand {
            get {
                return ResourceManager.GetString("BrowseCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Center.
        /// </summary>
        internal static string Center {
            get {
                return ResourceManager.GetString("Center", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change.
        /// </summary>
        internal static string Change {
            get {
                return ResourceManager.GetString("Change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel offset hint.
        /// </summary>
        internal static string ChannelOffsetHint {
            get {
                return ResourceManager.GetString("ChannelOffsetHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channels.
        /// </summary>
        internal static string Channels {
            get {
                return ResourceManager.GetString("Channels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose bom target hint.
        /// </summary>
        internal static string ChooseBomTargetHint {
            get {
                return ResourceManager.GetString("ChooseBomTargetHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose connections.
        /// </summary>
        internal static string ChooseConnections {
            get {
                return ResourceManager.GetString("ChooseConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose profile.
        /// </summary>
        internal static string ChooseProfile {
            get {
                return ResourceManager.GetString("ChooseProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose templates.
        /// </summary>
        internal static string ChooseTemplates {
            get {
                return ResourceManager.GetString("ChooseTemplates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chosen joints.
        /// </summary>
        internal static string ChosenJoints {
            get {
                return ResourceManager.GetString("ChosenJoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Component not profile message.
        /// </summary>
        internal static string ComponentNotProfileMessage {
            get {
                return ResourceManager.GetString("ComponentNotProfileMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Component not profile or root.
        /// </summary>
        internal static string ComponentNotProfileOrRoot {
            get {
                return ResourceManager.GetString("ComponentNotProfileOrRoot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection name.
        /// </summary>
        internal static string ConnectionName {
            get {
                return ResourceManager.GetString("ConnectionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection part sub assemblies.
        /// </summary>
        internal static string ConnectionPartSubAssemblies {
            get {
                return ResourceManager.GetString("ConnectionPartSubAssemblies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connections.
        /// </summary>
        internal static string Connections {
            get {
                return ResourceManager.GetString("Connections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connections colon.
        /// </summary>
        internal static string ConnectionsColon {
            get {
                return ResourceManager.GetString("ConnectionsColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connections outside context message.
        /// </summary>
        internal static string ConnectionsOutsideContextMessage {
            get {
                return ResourceManager.GetString("ConnectionsOutsideContextMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create end cap.
        /// </summary>
        internal static string CreateEndCap {
            get {
                return ResourceManager.GetString("CreateEndCap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create end cap pmp hint.
        /// </summary>
        internal static string CreateEndCapPmpHint {
            get {
                return ResourceManager.GetString("CreateEndCapPmpHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create joint.
        /// </summary>
        internal static string CreateJoint {
            get {
                return ResourceManager.GetString("CreateJoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create joint pmp hint.
        /// </summary>
        internal static string CreateJointPmpHint {
            get {
                return ResourceManager.GetString("CreateJointPmpHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom template folder.
        /// </summary>
        internal static string CustomTemplateFolder {
            get {
                return ResourceManager.GetString("CustomTemplateFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cut preview transparency.
        /// </summary>
        internal static string CutPreviewTransparency {
            get {
                return ResourceManager.GetString("CutPreviewTransparency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cut profiles.
        /// </summary>
        internal static string CutProfiles {
            get {
                return ResourceManager.GetString("CutProfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cut profiles pmp hint.
        /// </summary>
        internal static string CutProfilesPmpHint {
            get {
                return ResourceManager.GetString("CutProfilesPmpHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cycle axes.
        /// </summary>
        internal static string CycleAxes {
            get {
                return ResourceManager.GetString("CycleAxes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cycle axes hint.
        /// </summary>
        internal static string CycleAxesHint {
            get {
                return ResourceManager.GetString("CycleAxesHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cycle channels.
        /// </summary>
        internal static string CycleChannels {
            get {
                return ResourceManager.GetString("CycleChannels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cycle channels hint.
        /// </summary>
        internal static string CycleChannelsHint {
            get {
                return ResourceManager.GetString("CycleChannelsHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Db browser.
        /// </summary>
        internal static string DbBrowser {
            get {
                return ResourceManager.GetString("DbBrowser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Db browser hint.
        /// </summary>
        internal static string DbBrowserHint {
            get {
                return ResourceManager.GetString("DbBrowserHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Db browser title.
        /// </summary>
        internal static string DbBrowserTitle {
            get {
                return ResourceManager.GetString("DbBrowserTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        internal static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete all connections message.
        /// </summary>
        internal static string DeleteAllConnectionsMessage {
            get {
                return ResourceManager.GetString("DeleteAllConnectionsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete connections.
        /// </summary>
        internal static string DeleteConnections {
            get {
                return ResourceManager.GetString("DeleteConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete connections pmp hint.
        /// </summary>
        internal static string DeleteConnectionsPmpHint {
            get {
                return ResourceManager.GetString("DeleteConnectionsPmpHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Different profiles change message.
        /// </summary>
        internal static string DifferentProfilesChangeMessage {
            get {
                return ResourceManager.GetString("DifferentProfilesChangeMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable joint sharing.
        /// </summary>
        internal static string EnableJointSharing {
            get {
                return ResourceManager.GetString("EnableJointSharing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End cap back end hint.
        /// </summary>
        internal static string EndCapBackEndHint {
            get {
                return ResourceManager.GetString("EndCapBackEndHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End cap front end hint.
        /// </summary>
        internal static string EndCapFrontEndHint {
            get {
                return ResourceManager.GetString("EndCapFrontEndHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End cap name hint.
        /// </summary>
        internal static string EndCapNameHint {
            get {
                return ResourceManager.GetString("EndCapNameHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End caps.
        /// </summary>
        internal static string EndCaps {
            get {
                return ResourceManager.GetString("EndCaps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export bom.
        /// </summary>
        internal static string ExportBom {
            get {
                return ResourceManager.GetString("ExportBom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export bom pmp hint.
        /// </summary>
        internal static string ExportBomPmpHint {
            get {
                return ResourceManager.GetString("ExportBomPmpHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export target.
        /// </summary>
        internal static string ExportTarget {
            get {
                return ResourceManager.GetString("ExportTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Face cut.
        /// </summary>
        internal static string FaceCut {
            get {
                return ResourceManager.GetString("FaceCut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Face cut beam parallel.
        /// </summary>
        internal static string FaceCutBeamParallel {
            get {
                return ResourceManager.GetString("FaceCutBeamParallel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Face cut beam too short.
        /// </summary>
        internal static string FaceCutBeamTooShort {
            get {
                return ResourceManager.GetString("FaceCutBeamTooShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Face cut pmp hint.
        /// </summary>
        internal static string FaceCutPmpHint {
            get {
                return ResourceManager.GetString("FaceCutPmpHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature no extruded cut message.
        /// </summary>
        internal static string FeatureNoExtrudedCutMessage {
            get {
                return ResourceManager.GetString("FeatureNoExtrudedCutMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For multiple parts.
        /// </summary>
        internal static string ForMultipleParts {
            get {
                return ResourceManager.GetString("ForMultipleParts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Force language.
        /// </summary>
        internal static string ForceLanguage {
            get {
                return ResourceManager.GetString("ForceLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Front end.
        /// </summary>
        internal static string FrontEnd {
            get {
                return ResourceManager.GetString("FrontEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Front length hint.
        /// </summary>
        internal static string FrontLengthHint {
            get {
                return ResourceManager.GetString("FrontLengthHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        internal static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometric.
        /// </summary>
        internal static string Geometric {
            get {
                return ResourceManager.GetString("Geometric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometric hint.
        /// </summary>
        internal static string GeometricHint {
            get {
                return ResourceManager.GetString("GeometricHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grid size hint.
        /// </summary>
        internal static string GridSizeHint {
            get {
                return ResourceManager.GetString("GridSizeHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Horizontal offset hint.
        /// </summary>
        internal static string HorizontalOffsetHint {
            get {
                return ResourceManager.GetString("HorizontalOffsetHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Info.
        /// </summary>
        internal static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert.
        /// </summary>
        internal static string Insert {
            get {
                return ResourceManager.GetString("Insert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert end cap.
        /// </summary>
        internal static string InsertEndCap {
            get {
                return ResourceManager.GetString("InsertEndCap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert end cap pmp hint.
        /// </summary>
        internal static string InsertEndCapPmpHint {
            get {
                return ResourceManager.GetString("InsertEndCapPmpHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert joint.
        /// </summary>
        internal static string InsertJoint {
            get {
                return ResourceManager.GetString("InsertJoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert joint pmp hint.
        /// </summary>
        internal static string InsertJointPmpHint {
            get {
                return ResourceManager.GetString("InsertJointPmpHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert part file name error.
        /// </summary>
        internal static string InsertPartFileNameError {
            get {
                return ResourceManager.GetString("InsertPartFileNameError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert part file version error.
        /// </summary>
        internal static string InsertPartFileVersionError {
            get {
                return ResourceManager.GetString("InsertPartFileVersionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert virtual profile components.
        /// </summary>
        internal static string InsertVirtualProfileComponents {
            get {
                return ResourceManager.GetString("InsertVirtualProfileComponents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid selection.
        /// </summary>
        internal static string InvalidSelection {
            get {
                return ResourceManager.GetString("InvalidSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint angle override.
        /// </summary>
        internal static string JointAngleOverride {
            get {
                return ResourceManager.GetString("JointAngleOverride", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint angle override hint.
        /// </summary>
        internal static string JointAngleOverrideHint {
            get {
                return ResourceManager.GetString("JointAngleOverrideHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint cut face missing.
        /// </summary>
        internal static string JointCutFaceMissing {
            get {
                return ResourceManager.GetString("JointCutFaceMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint filter.
        /// </summary>
        internal static string JointFilter {
            get {
                return ResourceManager.GetString("JointFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint filter exact.
        /// </summary>
        internal static string JointFilterExact {
            get {
                return ResourceManager.GetString("JointFilterExact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint filter exact hint.
        /// </summary>
        internal static string JointFilterExactHint {
            get {
                return ResourceManager.GetString("JointFilterExactHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint filter grid.
        /// </summary>
        internal static string JointFilterGrid {
            get {
                return ResourceManager.GetString("JointFilterGrid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint filter grid hint.
        /// </summary>
        internal static string JointFilterGridHint {
            get {
                return ResourceManager.GetString("JointFilterGridHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint filter none.
        /// </summary>
        internal static string JointFilterNone {
            get {
                return ResourceManager.GetString("JointFilterNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint filter none hint.
        /// </summary>
        internal static string JointFilterNoneHint {
            get {
                return ResourceManager.GetString("JointFilterNoneHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint filter slot.
        /// </summary>
        internal static string JointFilterSlot {
            get {
                return ResourceManager.GetString("JointFilterSlot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint filter slot hint.
        /// </summary>
        internal static string JointFilterSlotHint {
            get {
                return ResourceManager.GetString("JointFilterSlotHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint name hint.
        /// </summary>
        internal static string JointNameHint {
            get {
                return ResourceManager.GetString("JointNameHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint share path.
        /// </summary>
        internal static string JointSharePath {
            get {
                return ResourceManager.GetString("JointSharePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joints.
        /// </summary>
        internal static string Joints {
            get {
                return ResourceManager.GetString("Joints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left.
        /// </summary>
        internal static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License connection failed message.
        /// </summary>
        internal static string LicenseConnectionFailedMessage {
            get {
                return ResourceManager.GetString("LicenseConnectionFailedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local.
        /// </summary>
        internal static string Local {
            get {
                return ResourceManager.GetString("Local", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manufacturer hint.
        /// </summary>
        internal static string ManufacturerHint {
            get {
                return ResourceManager.GetString("ManufacturerHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network.
        /// </summary>
        internal static string Network {
            get {
                return ResourceManager.GetString("Network", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Never.
        /// </summary>
        internal static string Never {
            get {
                return ResourceManager.GetString("Never", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No license message.
        /// </summary>
        internal static string NoLicenseMessage {
            get {
                return ResourceManager.GetString("NoLicenseMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ok.
        /// </summary>
        internal static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        internal static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parallel offset.
        /// </summary>
        internal static string ParallelOffset {
            get {
                return ResourceManager.GetString("ParallelOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameters.
        /// </summary>
        internal static string Parameters {
            get {
                return ResourceManager.GetString("Parameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Part pos no offset.
        /// </summary>
        internal static string PartPosNoOffset {
            get {
                return ResourceManager.GetString("PartPosNoOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Part preview color.
        /// </summary>
        internal static string PartPreviewColor {
            get {
                return ResourceManager.GetString("PartPreviewColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Part preview transparency.
        /// </summary>
        internal static string PartPreviewTransparency {
            get {
                return ResourceManager.GetString("PartPreviewTransparency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parts.
        /// </summary>
        internal static string Parts {
            get {
                return ResourceManager.GetString("Parts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parts colon.
        /// </summary>
        internal static string PartsColon {
            get {
                return ResourceManager.GetString("PartsColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pick command.
        /// </summary>
        internal static string PickCommand {
            get {
                return ResourceManager.GetString("PickCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait.
        /// </summary>
        internal static string PleaseWait {
            get {
                return ResourceManager.GetString("PleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview error.
        /// </summary>
        internal static string PreviewError {
            get {
                return ResourceManager.GetString("PreviewError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview error msg.
        /// </summary>
        internal static string PreviewErrorMsg {
            get {
                return ResourceManager.GetString("PreviewErrorMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile custom placement message.
        /// </summary>
        internal static string ProfileCustomPlacementMessage {
            get {
                return ResourceManager.GetString("ProfileCustomPlacementMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile hint.
        /// </summary>
        internal static string ProfileHint {
            get {
                return ResourceManager.GetString("ProfileHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile no channels message.
        /// </summary>
        internal static string ProfileNoChannelsMessage {
            get {
                return ResourceManager.GetString("ProfileNoChannelsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile pos no offset.
        /// </summary>
        internal static string ProfilePosNoOffset {
            get {
                return ResourceManager.GetString("ProfilePosNoOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile preview color.
        /// </summary>
        internal static string ProfilePreviewColor {
            get {
                return ResourceManager.GetString("ProfilePreviewColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile preview transparency.
        /// </summary>
        internal static string ProfilePreviewTransparency {
            get {
                return ResourceManager.GetString("ProfilePreviewTransparency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile sketch line missing message.
        /// </summary>
        internal static string ProfileSketchLineMissingMessage {
            get {
                return ResourceManager.GetString("ProfileSketchLineMissingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profiles.
        /// </summary>
        internal static string Profiles {
            get {
                return ResourceManager.GetString("Profiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profiles no axis intersection message.
        /// </summary>
        internal static string ProfilesNoAxisIntersectionMessage {
            get {
                return ResourceManager.GetString("ProfilesNoAxisIntersectionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profiles no construction geo message.
        /// </summary>
        internal static string ProfilesNoConstructionGeoMessage {
            get {
                return ResourceManager.GetString("ProfilesNoConstructionGeoMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profiles pmp hint.
        /// </summary>
        internal static string ProfilesPmpHint {
            get {
                return ResourceManager.GetString("ProfilesPmpHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote joint db ask init.
        /// </summary>
        internal static string RemoteJointDbAskInit {
            get {
                return ResourceManager.GetString("RemoteJointDbAskInit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote joint db broken.
        /// </summary>
        internal static string RemoteJointDbBroken {
            get {
                return ResourceManager.GetString("RemoteJointDbBroken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote joint db future version.
        /// </summary>
        internal static string RemoteJointDbFutureVersion {
            get {
                return ResourceManager.GetString("RemoteJointDbFutureVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote joint db init io error.
        /// </summary>
        internal static string RemoteJointDbInitIoError {
            get {
                return ResourceManager.GetString("RemoteJointDbInitIoError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote joint db init required.
        /// </summary>
        internal static string RemoteJointDbInitRequired {
            get {
                return ResourceManager.GetString("RemoteJointDbInitRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote joint db init write access denied.
        /// </summary>
        internal static string RemoteJointDbInitWriteAccessDenied {
            get {
                return ResourceManager.GetString("RemoteJointDbInitWriteAccessDenied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote joint db io error.
        /// </summary>
        internal static string RemoteJointDbIoError {
            get {
                return ResourceManager.GetString("RemoteJointDbIoError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote joint db locked.
        /// </summary>
        internal static string RemoteJointDbLocked {
            get {
                return ResourceManager.GetString("RemoteJointDbLocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote joint db share in progress.
        /// </summary>
        internal static string RemoteJointDbShareInProgress {
            get {
                return ResourceManager.GetString("RemoteJointDbShareInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote joint db share write access denied.
        /// </summary>
        internal static string RemoteJointDbShareWriteAccessDenied {
            get {
                return ResourceManager.GetString("RemoteJointDbShareWriteAccessDenied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote joint db sync in progress.
        /// </summary>
        internal static string RemoteJointDbSyncInProgress {
            get {
                return ResourceManager.GetString("RemoteJointDbSyncInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote joint db unknown error.
        /// </summary>
        internal static string RemoteJointDbUnknownError {
            get {
                return ResourceManager.GetString("RemoteJointDbUnknownError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote joint db unreachable.
        /// </summary>
        internal static string RemoteJointDbUnreachable {
            get {
                return ResourceManager.GetString("RemoteJointDbUnreachable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote share all.
        /// </summary>
        internal static string RemoteShareAll {
            get {
                return ResourceManager.GetString("RemoteShareAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote sync.
        /// </summary>
        internal static string RemoteSync {
            get {
                return ResourceManager.GetString("RemoteSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote sync conflicts message.
        /// </summary>
        internal static string RemoteSyncConflictsMessage {
            get {
                return ResourceManager.GetString("RemoteSyncConflictsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote sync file system error.
        /// </summary>
        internal static string RemoteSyncFileSystemError {
            get {
                return ResourceManager.GetString("RemoteSyncFileSystemError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        internal static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove joint.
        /// </summary>
        internal static string RemoveJoint {
            get {
                return ResourceManager.GetString("RemoveJoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove joint hint.
        /// </summary>
        internal static string RemoveJointHint {
            get {
                return ResourceManager.GetString("RemoveJointHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reverse face cut.
        /// </summary>
        internal static string ReverseFaceCut {
            get {
                return ResourceManager.GetString("ReverseFaceCut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reverse face cut hint.
        /// </summary>
        internal static string ReverseFaceCutHint {
            get {
                return ResourceManager.GetString("ReverseFaceCutHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right.
        /// </summary>
        internal static string Right {
            get {
                return ResourceManager.GetString("Right", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate profiles hint.
        /// </summary>
        internal static string RotateProfilesHint {
            get {
                return ResourceManager.GetString("RotateProfilesHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save assembly message.
        /// </summary>
        internal static string SaveAssemblyMessage {
            get {
                return ResourceManager.GetString("SaveAssemblyMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select bom config hint.
        /// </summary>
        internal static string SelectBomConfigHint {
            get {
                return ResourceManager.GetString("SelectBomConfigHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select channel hint.
        /// </summary>
        internal static string SelectChannelHint {
            get {
                return ResourceManager.GetString("SelectChannelHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select cross beam.
        /// </summary>
        internal static string SelectCrossBeam {
            get {
                return ResourceManager.GetString("SelectCrossBeam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select cross beam hint.
        /// </summary>
        internal static string SelectCrossBeamHint {
            get {
                return ResourceManager.GetString("SelectCrossBeamHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select cut against profiles.
        /// </summary>
        internal static string SelectCutAgainstProfiles {
            get {
                return ResourceManager.GetString("SelectCutAgainstProfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select cut against profiles hint.
        /// </summary>
        internal static string SelectCutAgainstProfilesHint {
            get {
                return ResourceManager.GetString("SelectCutAgainstProfilesHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select cut profiles hint.
        /// </summary>
        internal static string SelectCutProfilesHint {
            get {
                return ResourceManager.GetString("SelectCutProfilesHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select end beam.
        /// </summary>
        internal static string SelectEndBeam {
            get {
                return ResourceManager.GetString("SelectEndBeam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select end beam hint.
        /// </summary>
        internal static string SelectEndBeamHint {
            get {
                return ResourceManager.GetString("SelectEndBeamHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select end cap parts hint.
        /// </summary>
        internal static string SelectEndCapPartsHint {
            get {
                return ResourceManager.GetString("SelectEndCapPartsHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select end cap profile hint.
        /// </summary>
        internal static string SelectEndCapProfileHint {
            get {
                return ResourceManager.GetString("SelectEndCapProfileHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select excel template hint.
        /// </summary>
        internal static string SelectExcelTemplateHint {
            get {
                return ResourceManager.GetString("SelectExcelTemplateHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select extruded cuts.
        /// </summary>
        internal static string SelectExtrudedCuts {
            get {
                return ResourceManager.GetString("SelectExtrudedCuts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select extruded cuts hint.
        /// </summary>
        internal static string SelectExtrudedCutsHint {
            get {
                return ResourceManager.GetString("SelectExtrudedCutsHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select face cut profiles.
        /// </summary>
        internal static string SelectFaceCutProfiles {
            get {
                return ResourceManager.GetString("SelectFaceCutProfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select face cut profiles hint.
        /// </summary>
        internal static string SelectFaceCutProfilesHint {
            get {
                return ResourceManager.GetString("SelectFaceCutProfilesHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select joint parts hint.
        /// </summary>
        internal static string SelectJointPartsHint {
            get {
                return ResourceManager.GetString("SelectJointPartsHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select lines.
        /// </summary>
        internal static string SelectLines {
            get {
                return ResourceManager.GetString("SelectLines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select lines hint.
        /// </summary>
        internal static string SelectLinesHint {
            get {
                return ResourceManager.GetString("SelectLinesHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select parts.
        /// </summary>
        internal static string SelectParts {
            get {
                return ResourceManager.GetString("SelectParts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select plane or face.
        /// </summary>
        internal static string SelectPlaneOrFace {
            get {
                return ResourceManager.GetString("SelectPlaneOrFace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select plane or face hint.
        /// </summary>
        internal static string SelectPlaneOrFaceHint {
            get {
                return ResourceManager.GetString("SelectPlaneOrFaceHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select profile.
        /// </summary>
        internal static string SelectProfile {
            get {
                return ResourceManager.GetString("SelectProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select profiles.
        /// </summary>
        internal static string SelectProfiles {
            get {
                return ResourceManager.GetString("SelectProfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select profiles hint.
        /// </summary>
        internal static string SelectProfilesHint {
            get {
                return ResourceManager.GetString("SelectProfilesHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select remove connections profile hint.
        /// </summary>
        internal static string SelectRemoveConnectionsProfileHint {
            get {
                return ResourceManager.GetString("SelectRemoveConnectionsProfileHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select slot hint.
        /// </summary>
        internal static string SelectSlotHint {
            get {
                return ResourceManager.GetString("SelectSlotHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected component not beam message.
        /// </summary>
        internal static string SelectedComponentNotBeamMessage {
            get {
                return ResourceManager.GetString("SelectedComponentNotBeamMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set conf names.
        /// </summary>
        internal static string SetConfNames {
            get {
                return ResourceManager.GetString("SetConfNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set conf names hint.
        /// </summary>
        internal static string SetConfNamesHint {
            get {
                return ResourceManager.GetString("SetConfNamesHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        internal static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings dialog hint.
        /// </summary>
        internal static string SettingsDialogHint {
            get {
                return ResourceManager.GetString("SettingsDialogHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Share.
        /// </summary>
        internal static string Share {
            get {
                return ResourceManager.GetString("Share", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Share new connection.
        /// </summary>
        internal static string ShareNewConnection {
            get {
                return ResourceManager.GetString("ShareNewConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Share new connection hint.
        /// </summary>
        internal static string ShareNewConnectionHint {
            get {
                return ResourceManager.GetString("ShareNewConnectionHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shared.
        /// </summary>
        internal static string Shared {
            get {
                return ResourceManager.GetString("Shared", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sketch segment not line message.
        /// </summary>
        internal static string SketchSegmentNotLineMessage {
            get {
                return ResourceManager.GetString("SketchSegmentNotLineMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slot offset hint.
        /// </summary>
        internal static string SlotOffsetHint {
            get {
                return ResourceManager.GetString("SlotOffsetHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slot size hint.
        /// </summary>
        internal static string SlotSizeHint {
            get {
                return ResourceManager.GetString("SlotSizeHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slots.
        /// </summary>
        internal static string Slots {
            get {
                return ResourceManager.GetString("Slots", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        internal static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Third party tech.
        /// </summary>
        internal static string ThirdPartyTech {
            get {
                return ResourceManager.GetString("ThirdPartyTech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tools.
        /// </summary>
        internal static string Tools {
            get {
                return ResourceManager.GetString("Tools", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tools hint.
        /// </summary>
        internal static string ToolsHint {
            get {
                return ResourceManager.GetString("ToolsHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top.
        /// </summary>
        internal static string Top {
            get {
                return ResourceManager.GetString("Top", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type colon.
        /// </summary>
        internal static string TypeColon {
            get {
                return ResourceManager.GetString("TypeColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update assembly.
        /// </summary>
        internal static string UpdateAssembly {
            get {
                return ResourceManager.GetString("UpdateAssembly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update assembly command hint.
        /// </summary>
        internal static string UpdateAssemblyCommandHint {
            get {
                return ResourceManager.GetString("UpdateAssemblyCommandHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upward direction.
        /// </summary>
        internal static string UpwardDirection {
            get {
                return ResourceManager.GetString("UpwardDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use default metadata.
        /// </summary>
        internal static string UseDefaultMetadata {
            get {
                return ResourceManager.GetString("UseDefaultMetadata", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use default metadata hint.
        /// </summary>
        internal static string UseDefaultMetadataHint {
            get {
                return ResourceManager.GetString("UseDefaultMetadataHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical offset hint.
        /// </summary>
        internal static string VerticalOffsetHint {
            get {
                return ResourceManager.GetString("VerticalOffsetHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write beam metadata.
        /// </summary>
        internal static string WriteBeamMetadata {
            get {
                return ResourceManager.GetString("WriteBeamMetadata", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write beam metadata hint.
        /// </summary>
        internal static string WriteBeamMetadataHint {
            get {
                return ResourceManager.GetString("WriteBeamMetadataHint", resourceCulture);
            }
        }
    }
}
