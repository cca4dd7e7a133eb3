/*
 * Exposes three localized strings (a page title, a selection group caption and a sketch selection
 * box hint), each fetched by key from one shared ResourceManager that reads this assembly's
 * resources under the ResSignatures base name, using the culture held in Culture.
 */
namespace DStVAssistant.NumericalControl.Signatures.Resources {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResSignatures {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResSignatures() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is built on first access and cached in resourceMan, so later lookups
                // reuse it.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource's full name, or each string
                    // lookup throws MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DStVAssistant.NumericalControl.Signatures.Resources.ResSignatures", typeof(ResSignatures).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Null by default, in which case GetString uses the thread's current UI culture.
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string pageTitle {
            get {
                // Returns null if no resource with this key exists for the culture or its
                // fallbacks.
                return ResourceManager.GetString("pageTitle", resourceCulture);
            }
        }

        internal static string selectionGroupCaption {
            get {
                return ResourceManager.GetString("selectionGroupCaption", resourceCulture);
            }
        }

        internal static string sketchSelectionBoxHint {
            get {
                return ResourceManager.GetString("sketchSelectionBoxHint", resourceCulture);
            }
        }
    }
}
