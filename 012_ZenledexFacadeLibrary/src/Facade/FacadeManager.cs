/*
 * Keeps a facade's input state (outer contour, inner edges, up and width directions, start point
 * and offset) and rebuilds the derived layout whenever any of it changes. Setters, SketchSettings
 * changes and the constructor with arguments all funnel into Create. Create rebuilds
 * FacadeContour, recomputes segment positions and then tile positions, and refreshes the preview
 * when IsCreatePreview is set. A TileSettings change skips the contour rebuild and only recomputes
 * positions. BuildFacade hands the current tiles to the injected builder, which must be set
 * together with a FacadeElement; otherwise it returns an empty list.
 */
using Zenledex.Core.Numerics;
using Zenledex.FacadeLibrary.Facade.Interface;
using Zenledex.FacadeLibrary.Geometry;
using Zenledex.FacadeLibrary.Math;
using Intersection = Zenledex.FacadeLibrary.Math.Intersection;
using ProfileManager.Models.Facade;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
namespace Zenledex.FacadeLibrary.Facade
{
	public partial class FacadeManager
	{
		#region privateFields
		internal List<FacadeSegment> Segments = new List<FacadeSegment>();
		public FacadeContour FacadeContour;
		/// <summary>
		/// Same default that CleanUp restores, so a cleaned-up manager starts from the initial
		/// start point.
		/// </summary>
		private Point StartPoint = Point.One.Scale(1000);
		private double StartPointOffset;
		private List<LineSegment> Contour = new List<LineSegment>();
		private List<LineSegment> InnerContours = new List<LineSegment>();
		/// <summary>
		/// Vector.One marks a direction as unset: UpdateFacadeContour builds nothing until both
		/// directions differ from it.
		/// </summary>
		private Vector FacadeUpDirection = Vector.One;
		private Vector FacadeWidthDirection = Vector.One;
		private Polygon OutWardLines;
		private IFacadePreview FacadePreview;
		private FacadeElement FacadeElement;
		private IJointLineManager JointLineManager;
		private bool isCreatePreview = false;
		#endregion

		#region publicDependencyFields
		public SketchSettings SketchSettings = new SketchSettings();
		public FacadeContourManager FacadeContourManager;
		public IFacadeBuilder FacadeBuilder { get; private set; }
		public IFacadeOrientation FacadeOrientation;
		public IFacadeContourSelection FacadeContourSelection;
		public IFacadeOrientationPreview FacadeOrientationPreview;
		public IFacadeContourSelectionPreview FacadeContourSelectionPreview;
		#endregion

		#region properties
		public bool IsCreatePreview
		{
			get
			{
				return isCreatePreview;
			}
			// Turning the flag on pushes the current state to the preview at once; turning it off
			// clears the preview.
			set
			{
				isCreatePreview = value;
				if (value)
				{
					UpdatePreview();
				}
				else
				{
					ClearPreview();
				}
			}
		}
		/// <summary>
		/// A new flattened list is built on every read, so each call in UpdatePreview walks all
		/// segments again.
		/// </summary>
		public List<FacadeTile> Tiles
		{
			get
			{
				return Segments.SelectMany(S => S.Tiles).ToList();
			}
		}
		#endregion

		#region constructors
		/// <summary>
		/// Nothing is built here, because Contour is empty until a setter supplies one.
		/// </summary>
		public FacadeManager()
		{
			RegisterEvents();
		}
		public FacadeManager(List<LineSegment> edges, List<LineSegment> InnerEdges, Vector FacadeUpDirection, Vector FacadeXDirection, Point Startpoint, double StartpointOffset)
		{
			Contour = edges;
			InnerContours = InnerEdges;
			this.FacadeUpDirection = FacadeUpDirection;
			this.FacadeWidthDirection = FacadeXDirection;
			this.StartPoint = Startpoint;
			this.StartPointOffset = StartpointOffset;
			// Create runs before the handlers are attached, so building the initial state does not
			// fire this manager's own events.
			Create();
			RegisterEvents();
		}
		#endregion

		#region registerEvents
		private void RegisterEvents()
		{
			SketchSettings.PropertyChanged += SketchSettings_PropertyChanged;
			TileSettings.OnTileSettingsChanged += TileSettings_OnTileSettingsChanged;
		}
		/// <summary>
		/// Every property change ends in a full Create. A NormalOffset change also sends the new Z
		/// offset to the preview first, and only while previewing.
		/// </summary>
		private void SketchSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case nameof(SketchSettings.NormalOffset):
					if (IsCreatePreview)
						FacadePreview?.SetZOffset(SketchSettings.NormalOffset);
					break;

				case nameof(SketchSettings.IsCreateCuts):
					break;

				default:
					break;
			}
			Create();
		}

		/// <summary>
		/// Tile settings do not affect the contour, so only segment and tile positions are
		/// recomputed before the preview refresh.
		/// </summary>
		private void TileSettings_OnTileSettingsChanged()
		{
			CalculateSegmentPositions();

			foreach (FacadeSegment segment in Segments)
			{
				segment.CalculateTilePositions();
			}

			UpdatePreview();
		}


		#endregion

		#region preview
		public void SetFacadePreview(IFacadePreview facadePreview)
		{
			FacadePreview = facadePreview;
			UpdatePreview();
		}
		public void SetJointLineManager(IJointLineManager jointLineManager)
		{
			JointLineManager = jointLineManager;
			UpdatePreview();
		}
		/// <summary>
		/// Nothing is sent unless previewing. The contour is sent only after a FacadeContour
		/// exists, and joint lines only when a manager is set.
		/// </summary>
		private void UpdatePreview()
		{
			if (IsCreatePreview)
			{
				if (FacadeContour != null)
					FacadePreview?.SetContour(new List<Polygon>() { FacadeContour.Outline });
				FacadePreview?.SetTiles(Tiles);
				FacadePreview?.SetCuts(Tiles.SelectMany(T => T.Cuts).ToList());
				if (JointLineManager != null)
				{
					FacadePreview?.SetJointLines(JointLineManager.JointLines);
				}
				FacadePreview?.Update();
			}
		}
		public void ClearPreview()
		{
			FacadePreview?.Clear();
		}
		#endregion

		#region manageFacade
		private void Create()
		{
			UpdateFacadeContour();
			CalculateSegmentPositions();

			Segments.ForEach(S =>
			{
				S.CalculateTilePositions();
			});

			if (JointLineManager != null && this.IsCreatePreview)
			{
				FacadePreview?.SetJointLines(JointLineManager.JointLines);
			}

			UpdatePreview();
		}

		/// <summary>
		/// Detaches from the TileSettings event and drops the builder, element, preview and joint
		/// line manager. A later BuildFacade returns an empty list until a builder and element are
		/// set again.
		/// </summary>
		public void CleanUp()
		{
			ClearPreview();

			StartPoint = Point.One.Scale(1000);
			StartPointOffset = 0;
			FacadePreview = null;
			TileSettings.OnTileSettingsChanged -= TileSettings_OnTileSettingsChanged;
			FacadeBuilder = null;
			FacadeElement = null;
			JointLineManager = null;
		}

		#endregion

		#region manageModel
		public IEnumerable<IFacadePart> BuildFacade()
		{
			return ConstructFacade(Tiles);
		}
		public IEnumerable<IFacadePart> BuildFacade(List<FacadeTile> tiles, bool isChangePlacementOfReferencePart = true)
		{
			return ConstructFacade(tiles, isChangePlacementOfReferencePart);
		}
		/// <summary>
		/// Uses yield, so the update callback runs only when the result is enumerated, not when
		/// this method is called.
		/// </summary>
		public IEnumerable<IFacadePart> BuildFacade(Func<FacadeManager, IEnumerable<IFacadePart>, IEnumerable<IFacadePart>> update, IEnumerable<IFacadePart> facadeParts)
		{
			foreach (var part in update(this, facadeParts))
			{
				yield return part;
			}
		}

		/// <summary>
		/// Builder and element must both be present; otherwise an empty list is returned. When
		/// TileSettings.CreateCuts is set, Cut is called on each non-null part after creation.
		/// </summary>
		private List<IFacadePart> ConstructFacade(List<FacadeTile> tiles, bool isChangePlacementOfReferencePart = true)
		{
			if (FacadeBuilder != null && !(FacadeElement is null))
			{
				FacadeBuilder?.SetFacadeElement(FacadeElement);
				FacadeBuilder?.SetTiles(tiles);
				List<IFacadePart> stringBodies = FacadeBuilder?.CreateFacadeElements(isChangePlacementOfReferencePart);
				if (TileSettings.CreateCuts)
				{
					foreach (var part in stringBodies)
					{
						part?.Cut();
					}
				}
				return stringBodies;
			}
			else
			{
				return new List<IFacadePart>();
			}
		}
		/// <summary>
		/// Deletion goes through the builder when one is set; otherwise each part deletes itself.
		/// </summary>
		public void DeleteFacade(IEnumerable<IFacadePart> facadeParts)
		{
			if (FacadeBuilder != null)
			{
				FacadeBuilder.DeleteFacade(facadeParts);
			}
			else
			{
				foreach (var facadePart in facadeParts)
				{
					facadePart.Delete();
				}
			}
		}
		#endregion

		#region setter
		public void SetFacadeElement(FacadeElement facadeElement)
		{
			FacadeElement = facadeElement;
		}
		public void SetFacadeBuilder(IFacadeBuilder builder)
		{
			FacadeBuilder = builder;
		}
		public void SetContour(List<LineSegment> contour)
		{
			Contour = contour;
			Create();
		}
		public void SetInnerGeometry(List<LineSegment> innergeo)
		{
			InnerContours = innergeo;
			Create();
		}
		public void SetFacadeUpDirection(Vector Updir)
		{
			FacadeUpDirection = Updir;
			Create();
		}
		public void SetFacadeWidthDirection(Vector WidthDir)
		{
			FacadeWidthDirection = WidthDir;
			Create();
		}
		public void SetStartPoint(Point startPoint)
		{
			StartPoint = startPoint;
			CalculateSegmentPositions();

			Segments.ForEach(S =>
			{
				S.CalculateTilePositions();
			});

			// Create then rebuilds the contour and repeats the segment and tile pass on it.
			Create();
		}
		public void SetStartPointOffset(double startpointoffset)
		{
			StartPointOffset = startpointoffset;
			CalculateSegmentPositions();
			Segments.ForEach(S =>
			{
				S.CalculateTilePositions();
			});
			Create();
		}

		/// <summary>
		/// All inputs are assigned before a single Create, so the facade is rebuilt once instead of
		/// once per value.
		/// </summary>
		public void SetComplete(List<LineSegment> contour, List<LineSegment> innergeo, Vector Updir, Vector WidthDir, Point startPoint, double startpointoffset)
		{
			Contour = contour;
			InnerContours = innergeo;
			FacadeUpDirection = Updir;
			FacadeWidthDirection = WidthDir;
			StartPoint = startPoint;
			StartPointOffset = startpointoffset;
			Create();
		}
		#endregion

		#region privateMethods

		private void UpdateFacadeContour()
		{
			// At least three outer segments and both directions set are required; otherwise the
			// previous FacadeContour stays in place.
			if (Contour.Count > 2 && FacadeUpDirection != Vector.One && FacadeWidthDirection != Vector.One)
			{
				List<LineSegment> lines = new List<LineSegment>();
				List<LineSegment> innerlines = new List<LineSegment>();
				foreach (LineSegment geo in Contour)
				{
					lines.Add(new LineSegment(geo.StartPoint, geo.EndPoint));
				}
				foreach (LineSegment geo in InnerContours)
				{
					innerlines.Add(new LineSegment(geo.StartPoint, geo.EndPoint));
				}
				// Without cuts, inner edges are dropped, so the contour gets no inner polygons.
				if (!SketchSettings.IsCreateCuts)
				{
					innerlines.Clear();
				}
				FacadeContour = new FacadeContour(lines, innerlines, FacadeUpDirection, FacadeWidthDirection, SketchSettings.NormalOffset);

				OutWardLines = Polygon.CreateAsymmetricalOutline(FacadeContour.Outline, FacadeContour.YDir, FacadeContour.XDir, SketchSettings.PositivWidthOffset, SketchSettings.NegativWidthOffset, SketchSettings.PositivLengthOffset, SketchSettings.NegativLengthOffset);

				// The offset outline replaces the projected one only when at least one of the four
				// offsets is nonzero.
				if (SketchSettings.PositivWidthOffset != 0 || SketchSettings.NegativWidthOffset != 0 || SketchSettings.PositivLengthOffset != 0 || SketchSettings.NegativLengthOffset != 0)
				{
					FacadeContour.Outline = OutWardLines;
				}

				if (IsCreatePreview)
				{
					// The start marker runs up from BottomLeft by the box height, and the end
					// marker runs down from TopRight by the same height.
					FacadePreview?.SetStart(new LineSegment(FacadeContour.BottomLeft, FacadeContour.BottomLeft + FacadeContour.YDir.Scale(FacadeContour.BoundingBoxHeight)));
					FacadePreview?.SetEnd(new LineSegment(FacadeContour.TopRight, FacadeContour.TopRight - FacadeContour.YDir.Scale(FacadeContour.BoundingBoxHeight)));
				}
			}
		}
		/// <summary>
		/// Tests a line parallel to YDir, XDistance along XDir from point, reaching
		/// BoundingBoxHeight both up and down. With XDistance 500 and height 3000, the line runs
		/// from +3000 to -3000 along YDir and crosses the whole outline height wherever point sits
		/// inside the box. The result comes from the intersection with Outline.
		/// </summary>
		private bool CheckIfSideIsFull(Point point, double XDistance)
		{
			LineSegment checkIfSideIsFullLine = new LineSegment(FacadeContour.Plane.ProjectPointOntoPlane(point + FacadeContour.XDir.Scale(XDistance) + (FacadeContour.YDir.Scale(FacadeContour.BoundingBoxHeight))), FacadeContour.Plane.ProjectPointOntoPlane(point + FacadeContour.XDir.Scale(XDistance) + ((FacadeContour.YDir * -1).Scale(FacadeContour.BoundingBoxHeight))));
			return Intersection.IntersectionLineWithPolygon(FacadeContour.Outline, checkIfSideIsFullLine, out List<Point> intersectionPoints, true);
		}
		/// <summary>
		/// Same test turned by ninety degrees: XDistance is applied along YDir, and the line spans
		/// BoundingBoxWidth both ways along XDir.
		/// </summary>
		private bool CheckIfTopIsFull(Point point, double XDistance)
		{
			LineSegment checkIfSideIsFullLine = new LineSegment(FacadeContour.Plane.ProjectPointOntoPlane(point + FacadeContour.YDir.Scale(XDistance) + (FacadeContour.XDir.Scale(FacadeContour.BoundingBoxWidth))), FacadeContour.Plane.ProjectPointOntoPlane(point + FacadeContour.YDir.Scale(XDistance) + ((FacadeContour.XDir).Scale(FacadeContour.BoundingBoxWidth * -1))));
			return Intersection.IntersectionLineWithPolygon(FacadeContour.Outline, checkIfSideIsFullLine, out List<Point> intersectionPoints, true);
		}

		#endregion
	}
}
