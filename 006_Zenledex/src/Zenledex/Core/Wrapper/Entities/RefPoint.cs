/*
 * Wraps a SolidWorks RefPoint and reads its position, either from the wrapped point or from a
 * Feature whose specific feature is a RefPoint. The raw result is converted through
 * MathInterop.ToPoint. Unlike the other entity wrappers here, it does not derive from EntityBase.
 */
using System;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Wrapper.Entities
{
	/// <summary>
	/// Wrapper Class for the SolidWorks RefPoint entity.
	/// </summary>
	public class RefPoint : IWrapper, IHasConverter<RefPoint>
	{
		internal SolidWorks.Interop.sldworks.RefPoint SwRefPoint { get; private set; }

		#region IWrapper interface
		object IWrapper.Data
		{
			get => SwRefPoint;
			set => SwRefPoint = (SolidWorks.Interop.sldworks.RefPoint) ((SolidWorks.Interop.sldworks.Entity) value).GetSafeEntity() ?? (SolidWorks.Interop.sldworks.RefPoint) value;
		}

		internal static IConverter<RefPoint> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.RefPoint, RefPoint>();
		IConverter<RefPoint> IHasConverter<RefPoint>.GetConverter() => Converter;
		#endregion
		
		public Point GetPosition()
		{
			return MathInterop.ToPoint(SwRefPoint.GetRefPoint());
		}

		public static bool TryGetPosition(Feature feature, out Point point)
		{
			if (feature?.GetSpecificFeature() is SolidWorks.Interop.sldworks.RefPoint refPoint)
			{
				var p = refPoint.GetRefPoint();
				point = MathInterop.ToPoint(p);
				return true;
			}

			// A null feature, or one that is not a RefPoint, yields false and a Point built from
			// NaN.
			point = new Point(double.NaN);
			return false;
		}

		public static Point ExtractPosition(Feature feature)
		{
			// Throws ArgumentException instead of handing out the NaN point.
			if(!TryGetPosition(feature, out var position))
				throw new ArgumentException("Given feature is no RefPoint");
			return position;
		}
	}
}
