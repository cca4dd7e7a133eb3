namespace Zenledex.FacadeLibrary.Facade.WpfControl {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class FacadeWpfResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal FacadeWpfResources() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zenledex.FacadeLibrary.Facade.WpfControl.FacadeWpfResources", typeof(FacadeWpfResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Endoffset ähnelt.
        /// </summary>
        public static string Endoffset {
            get {
                return ResourceManager.GetString("Endoffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Länge ähnelt.
        /// </summary>
        public static string LabelLength {
            get {
                return ResourceManager.GetString("LabelLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die negativen Endversatz ähnelt.
        /// </summary>
        public static string LabelNegativLengthOffset {
            get {
                return ResourceManager.GetString("LabelNegativLengthOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die negatives Breitenversatz ähnelt.
        /// </summary>
        public static string LabelNegativWidthOffset {
            get {
                return ResourceManager.GetString("LabelNegativWidthOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die mittlerer Höhenversatz ähnelt.
        /// </summary>
        public static string LabelNormalOffset {
            get {
                return ResourceManager.GetString("LabelNormalOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Overlap ähnelt.
        /// </summary>
        public static string LabelOverlapWidth {
            get {
                return ResourceManager.GetString("LabelOverlapWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die positiven Endversatz ähnelt.
        /// </summary>
        public static string LabelPositivLengthOffset {
            get {
                return ResourceManager.GetString("LabelPositivLengthOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die positives Breitenversatz ähnelt.
        /// </summary>
        public static string LabelPositivWidthOffset {
            get {
                return ResourceManager.GetString("LabelPositivWidthOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ausgewähltes Element ähnelt.
        /// </summary>
        public static string LabelSelectedElement {
            get {
                return ResourceManager.GetString("LabelSelectedElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Breite ähnelt.
        /// </summary>
        public static string LabelWidth {
            get {
                return ResourceManager.GetString("LabelWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Offsetanfang ähnelt.
        /// </summary>
        public static string Startoffset {
            get {
                return ResourceManager.GetString("Startoffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die gibt die gesamte Länge einer Fahrbahn an ähnelt.
        /// </summary>
        public static string TooltipLength {
            get {
                return ResourceManager.GetString("TooltipLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Offset am Ende einer Fahrbahn oder eines Vertiefung. Note the offset is negative ähnelt.
        /// </summary>
        public static string TooltipNegativLengthOffset {
            get {
                return ResourceManager.GetString("TooltipNegativLengthOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Offset bezieht sich auf den unteren Punkt des Vertiefung  ähnelt.
        /// </summary>
        public static string TooltipNegativWidthOffset {
            get {
                return ResourceManager.GetString("TooltipNegativWidthOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die mittlere Höhenoffset relativ in mm/m ähnelt.
        /// </summary>
        public static string TooltipNormalOffset {
            get {
                return ResourceManager.GetString("TooltipNormalOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Breite return value inner fahrbahn  ähnelt.
        /// </summary>
        public static string TooltipOverlapWidth {
            get {
                return ResourceManager.GetString("TooltipOverlapWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Offset am Anfang oder Eine Fahrbahn.  ähnelt.
        /// </summary>
        public static string TooltipPositivLengthOffset {
            get {
                return ResourceManager.GetString("TooltipPositivLengthOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Offset bezieht sich auf den unteren Punkt des Höcker  ähnelt.
        /// </summary>
        public static string TooltipPositivWidthOffset {
            get {
                return ResourceManager.GetString("TooltipPositivWidthOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die returnvalue...ungezeichnet die konstante Länge einer einzelne Fahrbahn  ähnelt.
        /// </summary>
        public static string TooltipWidth {
            get {
                return ResourceManager.GetString("TooltipWidth", resourceCulture);
            }
        }
    }
}
