namespace Zenledex.FacadeLibrary.Properties {
    /// <summary>
    ///   Localised strings of the facade library.
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Zenledex.FacadeLibrary.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string EdgeSheetMainBendTooltip {
            get {
                return ResourceManager.GetString("EdgeSheetMainBendTooltip");
            }
        }
    }
}
