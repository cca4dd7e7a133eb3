/*
 * Gives typed access to localized strings embedded under the name
 * ProfileManager.Properties.Resources in this assembly. Every string property looks its key up
 * through one shared ResourceManager, built on first use, and passes the Culture override; while
 * that override is null, lookups follow the current thread's UI culture. Setting Culture therefore
 * changes the text of every later lookup, including the DataType labels that the preset and
 * template converters write and compare, so a value saved under one culture can read back as
 * String under another.
 */
using System.Diagnostics;
using System.Xml.Serialization;

namespace ProfileManager.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources
    {
        /// <summary>
        /// Cached manager shared by all lookups; null until ResourceManager is first read.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is created once and then reused, so later reads skip construction.
                if ((resourceMan == null))
                {
                    // The base name must match the embedded resource name, or GetString finds no
                    // resources and throws a MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ProfileManager.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            // The field is static, so the chosen culture applies to lookups on every thread.
            set
            {
                resourceCulture = value;
            }
        }

        public static string DataType_Bool
        {
            get
            {
                // GetString walks from the given culture back to the neutral resources and returns
                // null if no entry with this key exists.
                return ResourceManager.GetString("DataType_Bool", resourceCulture);
            }
        }

        public static string DataType_Double
        {
            get
            {
                return ResourceManager.GetString("DataType_Double", resourceCulture);
            }
        }

        public static string DataType_Enum
        {
            get
            {
                return ResourceManager.GetString("DataType_Enum", resourceCulture);
            }
        }

        public static string DataType_Integer
        {
            get
            {
                return ResourceManager.GetString("DataType_Integer", resourceCulture);
            }
        }

        public static string DataType_String
        {
            get
            {
                return ResourceManager.GetString("DataType_String", resourceCulture);
            }
        }

        /// <summary>
        /// The dimension and facade labels below follow the same lookup pattern with their own
        /// keys.
        /// </summary>
        public static string DimensionType_Basic
        {
            get
            {
                return ResourceManager.GetString("DimensionType_Basic", resourceCulture);
            }
        }

        public static string DimensionType_Equation
        {
            get
            {
                return ResourceManager.GetString("DimensionType_Equation", resourceCulture);
            }
        }

        public static string DimensionType_String
        {
            get
            {
                return ResourceManager.GetString("DimensionType_String", resourceCulture);
            }
        }

        public static string FacadeSheetType_CurrogatedSheet
        {
            get
            {
                return ResourceManager.GetString("FacadeSheetType_CurrogatedSheet", resourceCulture);
            }
        }

        public static string FacadeSheetType_Custom
        {
            get
            {
                return ResourceManager.GetString("FacadeSheetType_Custom", resourceCulture);
            }
        }

        public static string FacadeSheetType_Panel
        {
            get
            {
                return ResourceManager.GetString("FacadeSheetType_Panel", resourceCulture);
            }
        }

        public static string FacadeType_Facade
        {
            get
            {
                return ResourceManager.GetString("FacadeType_Facade", resourceCulture);
            }
        }

        public static string FacadeType_Roof
        {
            get
            {
                return ResourceManager.GetString("FacadeType_Roof", resourceCulture);
            }
        }
    }
}
