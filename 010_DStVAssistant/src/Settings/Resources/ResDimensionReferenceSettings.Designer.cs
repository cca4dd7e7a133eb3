namespace DStVAssistant.Settings.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ResDimensionReferenceSettings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ResDimensionReferenceSettings() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DStVAssistant.Settings.Resources.ResDimensionReferenceSettings", typeof(ResDimensionReferenceSettings).Assembly);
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
        ///   Looks up a localized string similar to Reference bottom.
        /// </summary>
        public static string ReferenceBottom {
            get {
                return ResourceManager.GetString("ReferenceBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference none.
        /// </summary>
        public static string ReferenceNone {
            get {
                return ResourceManager.GetString("ReferenceNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference symmetry.
        /// </summary>
        public static string ReferenceSymmetry {
            get {
                return ResourceManager.GetString("ReferenceSymmetry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference top.
        /// </summary>
        public static string ReferenceTop {
            get {
                return ResourceManager.GetString("ReferenceTop", resourceCulture);
            }
        }
    }
}
