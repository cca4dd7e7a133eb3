namespace Zenledex.FacadeLibrary.Properties {
    /// <summary>
    ///   SVG icons of the facade library, as text.
    /// </summary>
    internal class ImageResources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Zenledex.FacadeLibrary.Properties.ImageResources", typeof(ImageResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string Info {
            get {
                return ResourceManager.GetString("Info");
            }
        }

        internal static string Refresh {
            get {
                return ResourceManager.GetString("Refresh");
            }
        }

        internal static string DeleteIcon {
            get {
                return ResourceManager.GetString("DeleteIcon");
            }
        }

        internal static string NegLengthOffset {
            get {
                return ResourceManager.GetString("NegLengthOffset");
            }
        }

        internal static string PosLengthOffset {
            get {
                return ResourceManager.GetString("PosLengthOffset");
            }
        }

        internal static string NegWithOffset {
            get {
                return ResourceManager.GetString("NegWithOffset");
            }
        }

        internal static string PosWidthOffset {
            get {
                return ResourceManager.GetString("PosWidthOffset");
            }
        }

        internal static string NormalOffset {
            get {
                return ResourceManager.GetString("NormalOffset");
            }
        }
    }
}
