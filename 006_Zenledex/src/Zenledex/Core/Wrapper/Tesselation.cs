using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.sldworks;
using Face = Zenledex.Core.Wrapper.Entities.Face;
namespace Zenledex.Core.Wrapper{
	/// <summary>
	/// Provides methods to tessellate faces and bodies into triangular facets.
	/// </summary>
	public sealed class Tesselation : IWrapper, IHasConverter<Tesselation> {
		internal Tessellation SwTesselation = default;

		object IWrapper.Data { get => SwTesselation; set => SwTesselation = (Tessellation)value; }

		internal static IConverter<Tesselation> Converter { get; } = new WrapperConverter<Tessellation, Tesselation>();

		IConverter<Tesselation> IHasConverter<Tesselation>.GetConverter() { return Converter; }

		/// <summary>
		/// Whether to improve the quality of the tessellation.
		/// </summary>
		public bool ImprovedQuality {
			get {
				return SwTesselation.ImprovedQuality;
			}
			set {
				SwTesselation.ImprovedQuality = value;
			}
		}

		/// <summary>
		/// Whether the edge-fin map need to be generated during tessellation.
		/// </summary>
		public bool NeedEdgeFinMap {
			get {
				return SwTesselation.NeedEdgeFinMap;
			}
			set {
				SwTesselation.NeedEdgeFinMap = value;
			}
		}

		/// <summary>
		/// Whether the error list needs to be generated during tessellation.
		/// </summary>
		public bool NeedErrorList {
			get {
				return SwTesselation.NeedErrorList;
			}
			set {
				SwTesselation.NeedErrorList = value;
			}
		}

		/// <summary>
		/// Whether to generate the face-facet map during tessellation.
		/// </summary>
		public bool NeedFaceFacetMap {
			get {
				return SwTesselation.NeedFaceFacetMap;
			}
			set {
				SwTesselation.NeedFaceFacetMap = value;
			}
		}

		/// <summary>
		/// Whether to generate the vertex normals data.
		/// </summary>
		public bool NeedVertexNormal {
			get {
				return SwTesselation.NeedVertexNormal;
			}
			set {
				SwTesselation.NeedVertexNormal = value;
			}
		}

		/// <summary>
		/// Whether to return the parameters of the vertex points. 
		/// </summary>
		public bool NeedVertexParams {
			get {
				return SwTesselation.NeedVertexParams;
			}
			set {
				SwTesselation.NeedVertexParams = value;
			}
		}

		/// <summary>
        /// Gets the number of %facets generated during tessellation.
        /// </summary>
		public int FacetCount {
			get {
				return SwTesselation.GetFacetCount();
			}
		}

		/// <summary>
        /// Gets the number of %fins generated during tessellation.
        /// </summary>
		public int FinCount {
			get {
				return SwTesselation.GetFinCount();
			}
		}

		/// <summary>
        /// Gets the number of unique points described by the vertices.
        /// </summary>
		public int VertexCount {
			get {
				return SwTesselation.GetVertexCount();
			}
		}

		/// <summary>
        /// Tessellates the face or body using the current settings and properties.
        /// </summary>
		public bool Tesselate() {
			return SwTesselation.Tessellate();
		}

		private int[] GetFaceFacets(Face face) {
			return (int[])SwTesselation.GetFaceFacets(face.SwFace);
		}

		private int[] GetFacetFins(int facetID) {
			return (int[])SwTesselation.GetFacetFins(facetID);
		}

		private int[] GetFinVertices(int finID) {
			return (int[])SwTesselation.GetFinVertices(finID);
		}

		private double[] GetVertexParameters(int vertexID) {
			return (double[])SwTesselation.GetVertexParams(vertexID);
		}

		/// <summary>
		/// Both flags must be on before tessellating, or the face-facet map and the vertex
		/// parameters are not available. If either flag is off, it is turned on and the method tessellates again.
		/// </summary>
		public List<Facet> GetFaceTesselation(Face face) {
			if(!NeedFaceFacetMap || !NeedVertexParams) {
				NeedFaceFacetMap = true;
				NeedVertexParams = true;
				Tesselate();
			}
			List<Facet> facets = new List<Facet>();
			foreach(int facetID in GetFaceFacets(face)){
				List<Point> vertices = new List<Point>();
				// Fins of one facet share their end vertices, so the set keeps each vertex only
				// once; the three fins of a triangle give three distinct IDs.
				HashSet<int> vertexIDs = new HashSet<int>();
				foreach(int finID in GetFacetFins(facetID)) {
					foreach(int vertexID in GetFinVertices(finID)) {
						vertexIDs.Add(vertexID);
					}
				}

				foreach(int vertexId in vertexIDs) {
					double[] vertexParameters = GetVertexParameters(vertexId);
					// Vertices are rebuilt by evaluating the face at the stored (u, v) parameters
					// instead of reading vertex coordinates.
					vertices.Add(face.Evaluate(vertexParameters[0], vertexParameters[1]).Item1);
				}

				// Any facet that does not come out as exactly three distinct points aborts the
				// whole face.
				if(vertices.Count != 3) {
					throw new Exception(GenericErrorHandling.BuildExceptionMessage("Unexpected Result", ("Count", vertices.Count)));
				}

				facets.Add(new Facet(vertices[0], vertices[1], vertices[2]));
			}

			return facets;
		}

		/// <summary>
		/// Returns one facet list per face, in the order GetFaces returns the faces.
		/// </summary>
		public List<List<Facet>> GetBodyTesselation(Body body) {
			return body.GetFaces().Select(GetFaceTesselation).ToList();
		}

		/// <summary>
		/// Scales the current tolerances rather than setting absolute values, so calls compound;
		/// calling High twice gives 0.5 × 0.5 = 0.25 of the original. Values outside the three
		/// cases leave the factor at 1.
		/// </summary>
		public void SetQuality(TesselationQuality quality) {
			double qualityFactor = 1d;
			switch(quality) {
			case TesselationQuality.Low:
				qualityFactor = 2d;
				break;
			case TesselationQuality.Medium:
				qualityFactor = 1d;
				break;
			case TesselationQuality.High:
				qualityFactor = 0.5;
				break;
			}

			SwTesselation.CurveChordAngleTolerance *= qualityFactor;
			SwTesselation.CurveChordTolerance *= qualityFactor;
			SwTesselation.SurfacePlaneAngleTolerance *= qualityFactor;
			SwTesselation.SurfacePlaneTolerance *= qualityFactor;
		}

		/// <summary>
		/// Sews the single-triangle sheets with a tolerance of 1E-6 and keeps only the first body.
		/// It throws if sewing returns no body.
		/// </summary>
		public static Body CreateSheetFromTesselation(List<Facet> facets) {
			return Modeler.CreateBodiesFromSheets(facets.Select(facet => facet.CreateSheet()).ToList(), SolidWorks.Interop.swconst.swSheetSewingOption_e.swSewToSheets, 1E-6).First();
		}

		/// <summary>
		/// Builds one sheet per face list and sews the sheets into a solid. Returns null if sewing
		/// returns no body.
		/// </summary>
		public static Body CreateSolidFromTesselation(List<List<Facet>> facets) {
			return Modeler.CreateBodiesFromSheets(facets.Select(CreateSheetFromTesselation), SolidWorks.Interop.swconst.swSheetSewingOption_e.swSewToSolid, 1E-6).FirstOrDefault();
		}
	}

    public readonly struct Facet {
		public readonly Point vertex1;
		public readonly Point vertex2;
		public readonly Point vertex3;

		public Facet(Point vertex1, Point vertex2, Point vertex3){
			this.vertex1 = vertex1;
			this.vertex2 = vertex2;
			this.vertex3 = vertex3;
		}

		/// <summary>
		/// The normal comes from (v2 - v1) × (v3 - v1), so the vertex order sets the side the sheet
		/// faces. Collinear vertices give a zero cross product.
		/// </summary>
		public Body CreateSheet() {
			Vector normal = vertex2.Subtract(vertex1).Cross(vertex3.Subtract(vertex1)).Normalize();
			Surface surface = Modeler.CreatePlanarSurface(vertex1, normal, vertex2.Subtract(vertex1));
			TrimmedCurve[][] trimcurves = new TrimmedCurve[1][];
			trimcurves[0] = new TrimmedCurve[3];
			// The three edges run v1→v2→v3→v1, forming one closed loop in the same order as the
			// normal.
			trimcurves[0][0] = Modeler.CreateLine(vertex1, vertex2.Subtract(vertex1)).TrimmCurve(vertex1, vertex2);
			trimcurves[0][1] = Modeler.CreateLine(vertex2, vertex3.Subtract(vertex2)).TrimmCurve(vertex2, vertex3);
			trimcurves[0][2] = Modeler.CreateLine(vertex3, vertex1.Subtract(vertex3)).TrimmCurve(vertex3, vertex1);

			return surface.CreateTrimmedSheet(true, trimcurves);
		}
	}
}
