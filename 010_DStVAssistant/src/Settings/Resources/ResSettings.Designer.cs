namespace DStVAssistant.Settings.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ResSettings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ResSettings() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DStVAssistant.Settings.Resources.ResSettings", typeof(ResSettings).Assembly);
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
        ///   Looks up a localized string similar to Contour settings name.
        /// </summary>
        public static string contourSettingsName {
            get {
                return ResourceManager.GetString("contourSettingsName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database settings name.
        /// </summary>
        public static string databaseSettingsName {
            get {
                return ResourceManager.GetString("databaseSettingsName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dimension reference settings name.
        /// </summary>
        public static string dimensionReferenceSettingsName {
            get {
                return ResourceManager.GetString("dimensionReferenceSettingsName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter settings name.
        /// </summary>
        public static string filterSettingsName {
            get {
                return ResourceManager.GetString("filterSettingsName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General settings name.
        /// </summary>
        public static string generalSettingsName {
            get {
                return ResourceManager.GetString("generalSettingsName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Naming settings name.
        /// </summary>
        public static string namingSettingsName {
            get {
                return ResourceManager.GetString("namingSettingsName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path settings name.
        /// </summary>
        public static string pathSettingsName {
            get {
                return ResourceManager.GetString("pathSettingsName", resourceCulture);
            }
        }
    }
}
