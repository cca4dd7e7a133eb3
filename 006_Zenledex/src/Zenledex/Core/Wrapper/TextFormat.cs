/*
 * Wraps a SolidWorks `TextFormat`. Every property and method reads or writes the wrapped COM
 * object directly, with no caching or checks. The static converter creates instances, and
 * `IWrapper.Data` gives access to the underlying object.
 */
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using Zenledex.Core.Wrapper.Base;
namespace Zenledex.Core.Wrapper {
	public class TextFormat : IWrapper, IHasConverter<TextFormat> {
		internal SolidWorks.Interop.sldworks.TextFormat textFormat;

		/// <summary>
		/// The setter casts, so assigning any object other than a SolidWorks `TextFormat` throws
		/// `InvalidCastException`.
		/// </summary>
		object IWrapper.Data { get => textFormat; set => textFormat = (SolidWorks.Interop.sldworks.TextFormat)value; }

		IConverter<TextFormat> IHasConverter<TextFormat>.GetConverter() { return Converter; }

		internal static IConverter<TextFormat> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.TextFormat, TextFormat>();

		/// <summary>
		/// Maps to the COM member spelled `BackWards`.
		/// </summary>
		public bool Backwards {
			get {
				return textFormat.BackWards;
			}
			set {
				textFormat.BackWards = value;
			}
		}

		public bool Bold {
			get {
				return textFormat.Bold;
			}
			set {
				textFormat.Bold = value;
			}
		}

		public double CharHeight {
			get {
				return textFormat.CharHeight;
			}
			set {
				textFormat.CharHeight = value;
			}
		}

		/// <summary>
		/// The height is given in points here, separately from `CharHeight`;
		/// `IsHeightSpecifiedInPts` reports what the COM object returns for this.
		/// </summary>
		public int CharHeightInPts {
			get {
				return textFormat.CharHeightInPts;
			}
			set {
				textFormat.CharHeightInPts = value;
			}
		}

		public double CharSpacingFactor {
			get {
				return textFormat.CharSpacingFactor;
			}
			set {
				textFormat.CharSpacingFactor = value;
			}
		}

		/// <summary>
		/// Maps to the COM `Escapement` member.
		/// </summary>
		public double Escapapement {
			get {
				return textFormat.Escapement;
			}
			set {
				textFormat.Escapement = value;
			}
		}

		public bool Italic {
			get {
				return textFormat.Italic;
			}
			set {
				textFormat.Italic = value;
			}
		}

		public double LineLength {
			get {
				return textFormat.LineLength;
			}
			set {
				textFormat.LineLength = value;
			}
		}

		public double LineSpacing {
			get {
				return textFormat.LineSpacing;
			}
			set {
				textFormat.LineSpacing = value;
			}
		}

		public double ObliqueAngle {
			get {
				return textFormat.ObliqueAngle;
			}
			set {
				textFormat.ObliqueAngle = value;
			}
		}

		public bool Strikeout {
			get {
				return textFormat.Strikeout;
			}
			set {
				textFormat.Strikeout = value;
			}
		}

		public string TypeFaceName {
			get {
				return textFormat.TypeFaceName;
			}
			set {
				textFormat.TypeFaceName = value;
			}
		}

		public bool Underline {
			get {
				return textFormat.Underline;
			}
			set {
				textFormat.Underline = value;
			}
		}

		public bool UpsideDown {
			get {
				return textFormat.UpsideDown;
			}
			set {
				textFormat.UpsideDown = value;
			}
		}

		public bool Vertical {
			get {
				return textFormat.Vertical;
			}
			set {
				textFormat.Vertical = value;
			}
		}

		public double WidthFactor {
			get {
				return textFormat.WidthFactor;
			}
			set {
				textFormat.WidthFactor = value;
			}
		}

		public bool IsHeightSpecifiedInPts() {
			return textFormat.IsHeightSpecifiedInPts();
		}
	}
}
