/*
 * Wraps a SolidWorks Vertex, returning its position as a Point and the edges and faces that meet
 * at it as wrapped Edge and Face objects. Raw COM arrays are filtered by runtime type before
 * conversion, and a null array from SolidWorks is treated as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using SolidWorks.Interop.sldworks;

namespace Zenledex.Core.Wrapper.Entities
{
	/// <summary>
	/// Represents the Vertex entity
	/// </summary>
	public sealed class Vertex : EntityBase, IWrapper, IHasConverter<Vertex>
	{
		internal SolidWorks.Interop.sldworks.Vertex vertex;

		#region IWrapper Interface
		object IWrapper.Data
		{
			get { return vertex; }
			set
			{
				vertex = (SolidWorks.Interop.sldworks.Vertex)((SolidWorks.Interop.sldworks.Entity)value).GetSafeEntity() ??
				         (SolidWorks.Interop.sldworks.Vertex)value;
			}
		}

		internal static IConverter<Vertex> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.Vertex, Vertex>();
		IConverter<Vertex> IHasConverter<Vertex>.GetConverter() => Converter;
		#endregion

		#region Entity Interface

		/// <inheritdoc cref="Entities.Entity.GetEntity()"/>
		public override SolidWorks.Interop.sldworks.Entity GetEntity()
		{
			return (SolidWorks.Interop.sldworks.Entity)vertex;
		}

		#endregion

		/// <summary>
		/// Returns the [global] position of the vertex
		/// </summary>
		public Point GetPoint()
		{
			// Only the first three entries of the returned array are used, as x, y and z.
			double[] point = vertex.GetPoint();
			return new Point(point[0], point[1], point[2]);
		}

		/// <summary>
		/// Returns all edges connected to the vertex
		/// </summary>
		public IEnumerable<Edge> GetEdges()
		{
			// The COM call runs at once, but the filtering and conversion are deferred, so each
			// enumeration of the result converts the edges again.
			return ((object[])(vertex.GetEdges() ?? Array.Empty<object>())).Where(obj => obj is SolidWorks.Interop.sldworks.Edge).Select(obj => Edge.Converter.Convert(obj as SolidWorks.Interop.sldworks.Edge));
		}

		/// <summary>
		/// Returns all faces connected to the vertex
		/// </summary>
		public IEnumerable<Face> GetAdjacentFaces()
		{
			return ((object[])(vertex.GetAdjacentFaces() ?? Array.Empty<object>())).Where(obj => obj is Face2).Select(obj => Face.Converter.Convert(obj as Face2));
		}

		/// <inheritdoc cref="IEntity.MakeSafeEntity"/>
		public override void MakeSafeEntity()
		{
			// Leaves an already safe entity alone; otherwise replaces the held vertex with its
			// safe entity.
			if (IsSafe) return;
			var safeEntity = ((SolidWorks.Interop.sldworks.Entity)vertex).GetSafeEntity();
			vertex = (SolidWorks.Interop.sldworks.Vertex) safeEntity;
		}
	}
}
