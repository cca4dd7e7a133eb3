namespace VeltaRio.Properties {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Resources {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources() {
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VeltaRio.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		internal static System.Drawing.Bitmap Collapse {
			get {
				object obj = ResourceManager.GetObject("Collapse", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Expand {
			get {
				object obj = ResourceManager.GetObject("Expand", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ICN_DSTV4SWX {
			get {
				object obj = ResourceManager.GetObject("ICN_DSTV4SWX", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Icon ICN_DSTV4SWX_ICO {
			get {
				object obj = ResourceManager.GetObject("ICN_DSTV4SWX_ICO", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ICN_Lock_closed {
			get {
				object obj = ResourceManager.GetObject("ICN_Lock_closed", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Icon ICN_Lock_closed_ICO {
			get {
				object obj = ResourceManager.GetObject("ICN_Lock_closed_ICO", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ICN_Lock_open {
			get {
				object obj = ResourceManager.GetObject("ICN_Lock_open", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ICN_SSP4SWX {
			get {
				object obj = ResourceManager.GetObject("ICN_SSP4SWX", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Icon ICN_SSP4SWX_ICO {
			get {
				object obj = ResourceManager.GetObject("ICN_SSP4SWX_ICO", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap info24 {
			get {
				object obj = ResourceManager.GetObject("info24", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap info32 {
			get {
				object obj = ResourceManager.GetObject("info32", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap logo {
			get {
				object obj = ResourceManager.GetObject("logo", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap nouse {
			get {
				object obj = ResourceManager.GetObject("nouse", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap nx {
			get {
				object obj = ResourceManager.GetObject("nx", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap question {
			get {
				object obj = ResourceManager.GetObject("question", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap solidworks {
			get {
				object obj = ResourceManager.GetObject("solidworks", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Icon SSPIcon {
			get {
				object obj = ResourceManager.GetObject("SSPIcon", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap SSPPNG {
			get {
				object obj = ResourceManager.GetObject("SSPPNG", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap writeno {
			get {
				object obj = ResourceManager.GetObject("writeno", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap writeyes {
			get {
				object obj = ResourceManager.GetObject("writeyes", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
	}
}
