/*
 * Wraps a SolidWorks RefAxis and reads its geometry either from the wrapped axis or from any
 * Feature whose specific feature is a RefAxis. GetRefAxisParams supplies six values: the start
 * point's x, y and z, followed by the end point's. The axis helpers turn these into a start point
 * plus a normalized direction from start to end. The Try variants report failure by returning
 * false, while GetPoints and GetAxis throw ArgumentException instead.
 */
using System;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Wrapper.Entities
{
	/// <summary>
	/// Wrapper Class for the SolidWorks RefAxis entity.
	/// </summary>
	public class RefAxis : EntityBase, IWrapper, IHasConverter<RefAxis>
	{
		internal SolidWorks.Interop.sldworks.RefAxis SwRefAxis { get; private set; }

		#region IWrapper interface
		object IWrapper.Data
		{
			get => SwRefAxis;
			set => SwRefAxis = (SolidWorks.Interop.sldworks.RefAxis) ((SolidWorks.Interop.sldworks.Entity) value).GetSafeEntity() ?? (SolidWorks.Interop.sldworks.RefAxis) value;
		}

		internal static IConverter<RefAxis> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.RefAxis, RefAxis>();
		IConverter<RefAxis> IHasConverter<RefAxis>.GetConverter() => Converter;
		#endregion

		/// <summary>
		/// indicates whether this is a temporary axis of a cylindrical face.
		/// </summary>
		public bool IsTemporary => SwRefAxis.IsTempAxis();

		#region entity interface
		/// <inheritdoc cref="Entities.Entity.GetEntity()"/>
		public override SolidWorks.Interop.sldworks.Entity GetEntity()
		{
			return (SolidWorks.Interop.sldworks.Entity)SwRefAxis;
		}

		/// <summary>
		/// Casts the same COM object to the SolidWorks Feature interface, whereas GetFeature goes
		/// through SwConverter.
		/// </summary>
		public Feature ToFeature() => new Feature { feature = (SolidWorks.Interop.sldworks.Feature)SwRefAxis };

		#endregion

		public static (Point start, Point end) GetPoints(Feature feature)
		{
			if (TryGetPoints(feature, out var start, out var end))
			{
				return (start, end);
			}

			throw new ArgumentException("The feature is not a RefAxis.");
		}

		public (Point start, Point end) GetPoints()
		{
			double[] axisParams = SwRefAxis.GetRefAxisParams();
			return (new Point(axisParams[0], axisParams[1], axisParams[2]), new Point(axisParams[3], axisParams[4], axisParams[5]));
		}

		public static (Point point, Vector dir) GetAxis(Feature feature)
		{
			var (start, end) = GetPoints(feature);
			Vector dir = end.Subtract(start);
			// For example, start (1,0,0) and end (1,0,4) give the point (1,0,0) and the direction
			// (0,0,1).
			return (start, dir.Normalize());
		}

		public static bool TryGetPoints(Feature feature, out Point start, out Point end)
		{
			// Covers a null feature and a feature whose specific feature is not a RefAxis in the
			// same way.
			if (feature?.GetSpecificFeature() is SolidWorks.Interop.sldworks.RefAxis refAxis)
			{
				double[] axisParams = refAxis.GetRefAxisParams();
				start = new Point(axisParams[0], axisParams[1], axisParams[2]);
				end = new Point(axisParams[3], axisParams[4], axisParams[5]);
				return true;
			}

			// On failure both out points are default-constructed Points and are not read from the
			// feature.
			start = new Point();
			end = new Point();
			return false;
		}

		public static bool TryGetAxis(Feature feature, out Point point,
			out Vector dir)
		{
			if (TryGetPoints(feature, out point, out var end))
			{
				dir = end.Subtract(point).Normalize();
				return true;
			}

			dir = new Vector();
			return false;
		}

		public Feature GetFeature() => SwConverter.Convert<Feature>(SwRefAxis);

		/// <inheritdoc cref="IEntity.MakeSafeEntity"/>
		public override void MakeSafeEntity()
		{
			if (IsSafe)
				return;
			var safeEntity = ((SolidWorks.Interop.sldworks.Entity)SwRefAxis).GetSafeEntity();
			SwRefAxis = (SolidWorks.Interop.sldworks.RefAxis)safeEntity;
		}
	}
}
