namespace DStVAssistant.Settings.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ResNamingSettings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ResNamingSettings() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DStVAssistant.Settings.Resources.ResNamingSettings", typeof(ResNamingSettings).Assembly);
                }
                return resourceMan;
            }
        }
        
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assembly name token name.
        /// </summary>
        public static string assemblyNameTokenName {
            get {
                return ResourceManager.GetString("assemblyNameTokenName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Body name token name.
        /// </summary>
        public static string bodyNameTokenName {
            get {
                return ResourceManager.GetString("bodyNameTokenName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Component name token name.
        /// </summary>
        public static string componentNameTokenName {
            get {
                return ResourceManager.GetString("componentNameTokenName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom property dialog message.
        /// </summary>
        public static string customPropertyDialogMessage {
            get {
                return ResourceManager.GetString("customPropertyDialogMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom property token name.
        /// </summary>
        public static string customPropertyTokenName {
            get {
                return ResourceManager.GetString("customPropertyTokenName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order number token name.
        /// </summary>
        public static string orderNumberTokenName {
            get {
                return ResourceManager.GetString("orderNumberTokenName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plain text dialog message.
        /// </summary>
        public static string plainTextDialogMessage {
            get {
                return ResourceManager.GetString("plainTextDialogMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plain text token name.
        /// </summary>
        public static string plainTextTokenName {
            get {
                return ResourceManager.GetString("plainTextTokenName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pos number token name.
        /// </summary>
        public static string posNumberTokenName {
            get {
                return ResourceManager.GetString("posNumberTokenName", resourceCulture);
            }
        }
    }
}
