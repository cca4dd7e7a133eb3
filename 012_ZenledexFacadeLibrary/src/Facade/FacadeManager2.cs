/*
 * Turns a selected facade outline into tiles, and those tiles into facade parts. The first
 * constructor takes the orientation, contour selection, joint line manager, builder and sketch
 * settings, and builds a FacadeContourManager from them. It then subscribes to change events. A
 * contour change runs OnPropertyChangedPreviewUpdate, which sets the top and bottom joint lines,
 * recalculates segments, rebuilds Tiles and pushes the results to whichever previews are attached.
 * Execute either rebuilds Tiles from the segments or takes caller-supplied tiles, and both paths
 * end in LoadParts on the builder. The XElement constructor restores the collaborators from nodes
 * written by CreateSaveString and computes tiles straight away.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zenledex.FacadeLibrary.Geometry;
using Zenledex.Core.Numerics;
using Zenledex.FacadeLibrary.Math;
using Intersection = Zenledex.FacadeLibrary.Math.Intersection;
using System.ComponentModel;
using Zenledex.FacadeLibrary.Facade.Interface;
using ProfileManager.Models.Facade;

namespace Zenledex.FacadeLibrary.Facade
{
    /// <summary>
    /// Facade Manager class. Get Orientation of the facade. Build Tile layout. Break down the elements into elements with joint lines
    /// </summary>
    public partial class FacadeManager2 : INotifyPropertyChanged
    {

        /// <summary>
        /// Node names shared by CreateSaveString and the XElement constructor, so changing one
        /// value makes earlier saved data unreadable.
        /// </summary>
        public static class Lookup
        {
            /// <summary>
            /// The XElement constructor does nothing unless the element it receives has exactly
            /// this name.
            /// </summary>
            public const string Root = "FacadeManager";
            // The name of the JointLineManager Node
            public const string JointLineManagerNode = "JointLineManagerNode";
            // The name of the FacadeOrientation Node
            public const string FacadeOrientationNode = "FacadeOrientationNode";
            // The name of the FacadeContourSelection Node
            public const string FacadeContourSelectionNode = "FacadeContourSelectionNode";
            // The name of the SketchSettings Node
            public const string SketchSettingsNode = "SketchSettingsNode";
        }
        /// <summary>
        /// The facadeOrientationPreview
        /// </summary>
        private IFacadeOrientationPreview facadeOrientationPreview;
        /// <summary>
        /// The facadeContourSelectionPreview
        /// </summary>
        private IFacadeContourSelectionPreview facadeContourSelectionPreview;
        /// <summary>
        /// Facade Preview
        /// </summary>
        private IFacadePreview facadePreview;
        /// <summary>
        /// A List of Facade Elements
        /// </summary>
        private List<IFacadePart> parts = new List<IFacadePart>();
        /// <summary>
        /// The selected profile type
        /// </summary>
        private FacadeElement facadeElement;
        /// <summary>
        /// The startPoint
        /// </summary>
        private Point? startPoint = null;
        /// <summary>
        /// Determines if a preview is created
        /// </summary>
        private bool isCreatePreview = false;
        /// <summary>
        /// The startPointOffset
        /// </summary>
        private double startPointOffset = 0;
        /// <summary>
        /// The facadeOrientation
        /// </summary>
        public IFacadeOrientation FacadeOrientation;
        /// <summary>
        /// The facadeBuilder
        /// </summary>
        public IFacadeBuilder FacadeBuilder;
        /// <summary>
        /// The jointLineManager
        /// </summary>
        public IJointLineManager JointLineManager;
        /// <summary>
        /// The facadeContourSelection
        /// </summary>
        public IFacadeContourSelection FacadeContourSelection;
        /// <summary>
        /// The sketchSettings
        /// </summary>
        public SketchSettings SketchSettings;
        /// <summary>
        /// The FacadeContourManager
        /// </summary>
        public FacadeContourManager FacadeContourManager;
        /// <summary>
        /// The segments
        /// </summary>
        private List<FacadeSegment> Segments = new List<FacadeSegment>();
        /// <summary>
        /// The selectedParts
        /// </summary>
        private List<IFacadePart> selectedParts = new List<IFacadePart>();
        /// <summary>
        /// The calculated FacadeContour
        /// </summary>
        public FacadeContour FacadeContour
        {
            // Both get and set go through FacadeContourManager, so the manager must exist first;
            // the XElement constructor only creates it when the root name matches.
            get => FacadeContourManager.FacadeContour;
            set => FacadeContourManager.FacadeContour = value;
        }

        /// <summary>
        /// An event that rises when a PropertyChange Occurs
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Invokes the PropertyChanged Event. In the Setter of a PropertyChanged<br />
        /// add the OnPropertyChanged method call<br/>
        /// and pass the name of the variable you want to have changed.<br/>
        /// Example OnPropertyChanged(nameof(ProjectStudent));
        /// <br/>
        /// </summary>
        /// <param name="PropertyName"></param>
        private void OnPropertyChanged(string PropertyName)
        {
            // The null-conditional call makes raising the event harmless when nothing has
            // subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }

        /// <summary>
        /// The selected building element
        /// </summary>
        public FacadeElement FacadeElement
        {
            get => facadeElement;
            set
            {
                facadeElement = value;
                // Every assignment is handed on to TileSettings.SetSettingsForSelectedFacade,
                // including repeated values and null.
                TileSettings.SetSettingsForSelectedFacade(value);
            }
        }

        /// <summary>
        /// Methods that controls a Preview
        /// </summary>
        public bool IsCreatePreview
        {
            get => isCreatePreview;
            set
            {
                // The field is written before branching because UpdatePreview checks
                // isCreatePreview itself; assigning it afterwards would send true down
                // UpdatePreview's clearing branch. CleanUp clears all three previews, while
                // UpdatePreview only refreshes the facade preview.
                isCreatePreview = value;
                if (!isCreatePreview)
                {
                    CleanUp();
                }
                else
                {
                    UpdatePreview();
                }
            }
        }

        /// <summary>
        /// The calculated position of the bottom left corner of the facade
        /// </summary>
        public Point? StartPoint
        {
            get => FacadeOrientation.Origin;
            set => startPoint = value;
        }

        /// <summary>
        /// The offset of the start point
        /// </summary>
        public double StartPointOffset { get => startPointOffset; set => startPointOffset = value; }
        public List<FacadeTile> Tiles { get; private set; } = new List<FacadeTile>();

        /// <summary>
        /// The three previews are optional. facadeOrientation must not be null, because its
        /// PropertyChanged event is subscribed at the end.
        /// </summary>
        public FacadeManager2(IFacadeOrientation facadeOrientation, IFacadeBuilder facadeBuilder, IJointLineManager jointLineManager, IFacadeContourSelection facadeContourSelection,  SketchSettings sketchSettings, IFacadeOrientationPreview facadeOrientationPreview = null, IFacadeContourSelectionPreview facadeContourSelectionPreview = null, IFacadePreview facadePreview = null)
        {
            this.FacadeBuilder = facadeBuilder;
            this.JointLineManager = jointLineManager;
            this.FacadeOrientation = facadeOrientation;
            this.facadeOrientationPreview = facadeOrientationPreview;
            // The orientation preview is linked to the same orientation instance that the contour
            // manager below receives.
            this.facadeOrientationPreview?.SetFacadeOrientation(this.FacadeOrientation);
            this.FacadeContourSelection = facadeContourSelection;
            this.facadeContourSelectionPreview = facadeContourSelectionPreview;
            this.facadePreview = facadePreview;
            this.SketchSettings = sketchSettings;
            FacadeContourManager = new FacadeContourManager(this.FacadeOrientation, this.FacadeContourSelection, this.SketchSettings, this.JointLineManager);
            // The initial contour update runs before the event handlers are attached, so any
            // change it raises does not start a preview or tile refresh.
            FacadeContourManager.UpdateFacadeContour(false);
            this.FacadeOrientation.PropertyChanged += FacadeOrientation_PropertyChanged;
            FacadeContourManager.PropertyChanged += FacadeContourManager_PropertyChanged;
        }

        /// <summary>
        /// Replaces all three previews at once, and null turns a slot off. Previews being replaced
        /// are not cleared here, so call CleanUp first if their output should disappear.
        /// </summary>
        public void SetPreviews(IFacadeOrientationPreview facadeOrientationPreview, IFacadeContourSelectionPreview facadeContourSelectionPreview, IFacadePreview facadePreview)
        {
            this.facadeOrientationPreview = facadeOrientationPreview;
            this.facadeOrientationPreview?.SetFacadeOrientation(this.FacadeOrientation);
            this.facadeContourSelectionPreview = facadeContourSelectionPreview;
            this.facadePreview = facadePreview;
        }

        /// <summary>
        /// Only two property names have an effect. A change to IsComplete refreshes the orientation
        /// preview, and copies the length and width directions into the joint line manager only
        /// once the orientation reports itself complete. A change to NormalOffset is mirrored into
        /// SketchSettings.
        /// </summary>
        private void FacadeOrientation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(FacadeOrientation.IsComplete):
                    facadeOrientationPreview?.Update();
                    facadeOrientationPreview?.Show();
                    if (JointLineManager != null && FacadeOrientation.IsComplete)
                    {
                        JointLineManager.LengthDir = FacadeOrientation.LengthDirection;
                        JointLineManager.WidthDir = FacadeOrientation.WidthDirection;
                    }
                    break;
                case nameof(FacadeOrientation.NormalOffset):
                    this.SketchSettings.NormalOffset = FacadeOrientation.NormalOffset;
                    break;
                case nameof(FacadeOrientation.LengthDirection):
                    break;
                case nameof(FacadeOrientation.WidthDirection):
                    break;
                case nameof(FacadeOrientation.Origin):
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only a change to FacadeContour starts the preview and tile refresh; BoundaryLine and
        /// every other name are ignored.
        /// </summary>
        private void FacadeContourManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(FacadeContourManager.FacadeContour):
                    OnPropertyChangedPreviewUpdate();
                    break;
                case nameof(FacadeContourManager.BoundaryLine):
                    break;
                default:
                    break;
            }
        }

        private void OnPropertyChangedPreviewUpdate()
        {
            // The selection preview receives the contour even when it is null, but it is only
            // redrawn while preview mode is on.
            facadeContourSelectionPreview?.SetFacadeContour(FacadeContourManager.FacadeContour);
            if (isCreatePreview)
            {
                facadeContourSelectionPreview?.Update();
            }

            // Top and bottom joint lines are only reset when the outline has at least three
            // points. Each line spans the bounding box width along XDir. With XDir (1,0,0), width
            // 5, TopRight (5,3,0) and BottomLeft (0,0,0), TopLine runs from (0,3,0) to (5,3,0) and
            // BottomLine from (0,0,0) to (5,0,0).
            if (FacadeContourManager.FacadeContour != null && FacadeContourManager.FacadeContour.Outline.Contour.Count >= 3)
            {
                JointLineManager.TopLine = new Line(FacadeContourManager.FacadeContour.TopRight - FacadeContourManager.FacadeContour.XDir * FacadeContourManager.FacadeContour.BoundingBoxWidth, FacadeContourManager.FacadeContour.TopRight);
                JointLineManager.BottomLine = new Line(FacadeContourManager.FacadeContour.BottomLeft, FacadeContourManager.FacadeContour.BottomLeft + FacadeContourManager.FacadeContour.XDir * FacadeContourManager.FacadeContour.BoundingBoxWidth);
            }
            // Segments and tiles are recalculated on every contour change, whether or not preview
            // mode is on, so Tiles stays current for Execute and UpdateTiles callers.
            CalculateSegmentPositions();
            LoadTiles();
            facadePreview?.SetTiles(Tiles);
            if (JointLineManager != null)
            {
                facadePreview?.SetJointLines(JointLineManager.JointLines);
            }
        }

        public void CleanUp()
        {
            facadeOrientationPreview?.Clear();
            facadeContourSelectionPreview?.Clear();
            facadePreview?.Clear();
        }

        /// <summary>
        /// Builds a segment parallel to YDir, offset XDistance along XDir from point, and
        /// stretching BoundingBoxHeight above and below it, so its total length is twice the
        /// height. Both ends are projected onto the contour plane, and the return value is the
        /// intersection test against the outline. For point (0,0,0), XDistance 2 and height 3, the
        /// segment runs from (2,3,0) to (2,-3,0). The intersection points themselves are discarded.
        /// </summary>
        private bool CheckIfSideIsFull(Point point, double XDistance)
        {
            Plane cPlane = FacadeContourManager.FacadeContour.Plane;
            LineSegment l_rightTile = new LineSegment(cPlane.ProjectPointOntoPlane(point + FacadeContourManager.FacadeContour.XDir.Scale(XDistance) + FacadeContourManager.FacadeContour.YDir.Scale(FacadeContourManager.FacadeContour.BoundingBoxHeight)),
                                                      cPlane.ProjectPointOntoPlane(point + FacadeContourManager.FacadeContour.XDir.Scale(XDistance) + FacadeContourManager.FacadeContour.YDir.Scale(-1 * FacadeContourManager.FacadeContour.BoundingBoxHeight)));
            return Intersection.IntersectionLineWithPolygon(FacadeContourManager.FacadeContour.Outline, l_rightTile, out List<Point> tilesIntersection, true);
        }

        public void UpdatePreview()
        {
            // Segment and tile recalculation happens only in preview mode; otherwise just the
            // facade preview is cleared.
            if (isCreatePreview)
            {
                CalculateSegmentPositions();
                LoadTiles();
                facadePreview?.SetTiles(Tiles);
                facadePreview?.SetJointLines(JointLineManager.JointLines);
                if (FacadeContour != null)
                {
                    // The start marker rises from BottomLeft by the bounding box height, and the
                    // end marker drops from TopRight by the same height. With height 3, BottomLeft
                    // (0,0,0) gives the start segment (0,0,0) to (0,3,0).
                    facadePreview?.SetStart(new LineSegment(FacadeContour.BottomLeft, FacadeContour.BottomLeft + FacadeContour.YDir.Scale(FacadeContour.BoundingBoxHeight)));
                    facadePreview?.SetEnd(new LineSegment(FacadeContour.TopRight, FacadeContour.TopRight - FacadeContour.YDir.Scale(FacadeContour.BoundingBoxHeight)));
                }
                facadePreview?.Update();
            }
            else
            {
                facadePreview?.Clear();
            }
        }

        /// <summary>
        /// Refreshes or clears only the orientation preview, depending on preview mode.
        /// </summary>
        public void UpdateOrientationPreview()
        {
            if (isCreatePreview)
            {
                this.facadeOrientationPreview?.Update();
            }
            else
            {
                this.facadeOrientationPreview?.Clear();
            }
        }

        /// <summary>
        /// Refreshes or clears only the contour selection preview, depending on preview mode.
        /// </summary>
        public void UpdateFacadeContourPreview()
        {
            if (isCreatePreview)
            {
                this.facadeContourSelectionPreview?.Update();
            }
            else
            {
                this.facadeContourSelectionPreview?.Clear();
            }
        }
        ///// <summary>
        ///// Converts the Result of a Tiling algorithm to Tile List
        ///// </summary>
        ///// <returns></returns>
        private void LoadTiles()
        {
            // Each segment computes its own tile positions before they are collected.
            Segments.ForEach(Segment =>
            {
                Segment.CalculateTilePositions();
            });
            // Tiles is replaced by a new list flattened in segment order. A preview that was given
            // the old list keeps it until SetTiles is called again.
            Tiles = Segments.SelectMany(S => S.Tiles).ToList();
        }
        ///// <summary>
        ///// Builds the facade and returns a list of the parts that were created.
        ///// </summary>
        ///// <returns></returns>
        public List<IFacadePart> Execute()
        {
            // Always recalculates segments and tiles before building, so tiles a caller edited in
            // Tiles are overwritten; use the overload that takes tiles to keep them.
            return BuildFacade();
        }
        ///// <summary>
        ///// Recalculates the Tiles
        ///// </summary>
        public void UpdateTiles()
        {

            // The same recalculation the preview paths perform, but without touching any preview.
            CalculateSegmentPositions();
            LoadTiles();
        }
        /// <summary>
        /// Builds the facade and returns a list of the parts that were created.
        /// Also instead of auto generating Tile Positions it uses the given tiles
        /// </summary>
        /// <param name="tiles">The given tiles</param>
        /// <returns></returns>
        public List<IFacadePart> Execute(List<FacadeTile> tiles, bool isChangePlacementOfReferencePart = true)
        {
            // The given tiles go straight to the builder; they are not stored in Tiles and no
            // segments are recalculated.
            return LoadParts(tiles, isChangePlacementOfReferencePart);
        }
        ///// <summary>
        ///// Calculates the segment and tile positions and creates the facade parts from the resulting tiles.
        ///// </summary>
        private List<IFacadePart> BuildFacade()
        {
            // Repeats the CalculateSegmentPositions and LoadTiles steps, then builds from the
            // refreshed Tiles with the reference part placement flag left at true.
            CalculateSegmentPositions();
            Segments.ForEach(Segment =>
            {
                Segment.CalculateTilePositions();
            });
            Tiles = Segments.SelectMany(S => S.Tiles).ToList();
            var parts = LoadParts(this.Tiles);
            return parts;
        }
        ///// <summary>
        ///// Converts the given Tiles to a List of facade parts using the FacadeBuilder.
        ///// </summary>
        private List<IFacadePart> LoadParts(List<FacadeTile> tiles, bool isChangePlacementOfReferencePart = true)
        {
            // The element and tiles are set on each call before CreateFacadeElements, so a builder
            // reused between calls always works from the current selection.
            FacadeBuilder.SetFacadeElement(FacadeElement);
            FacadeBuilder.SetTiles(tiles);
            List<IFacadePart> parts = this.FacadeBuilder.CreateFacadeElements(isChangePlacementOfReferencePart);
            return parts;
        }

        public void DeleteFacade(IEnumerable<IFacadePart> facadeParts)
        {
            // When a builder is present it handles deletion of the whole collection; otherwise
            // each part deletes itself in enumeration order.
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

        public XElement SaveString
        {
            get
            {
                // A new XElement is built on each read, so repeated reads return separate trees.
                return CreateSaveString();
            }
        }

        /// <summary>
        /// Restores the manager from a tree saved by CreateSaveString. When the root name does not
        /// match, every collaborator stays null. Descendants searches the whole subtree and takes
        /// the first node with each name, so the order of nodes inside the root does not matter.
        /// </summary>
        public FacadeManager2(XElement xElement)
        {
            if (xElement.Name==Lookup.Root)
            {
                // get the FacadeOrientation
                XElement FacadeOrientationNode = xElement.Descendants(Lookup.FacadeOrientationNode).FirstOrDefault();
                if (FacadeOrientationNode != null)
                {
                    // Each collaborator is loaded only when its node exists; a missing node leaves
                    // that member null.
                    FacadeOrientation = InterfaceLoader.LoadIFacadeOrientation(FacadeOrientationNode);
                }
                // get the FacadeContourSelection
                XElement FacadeContourSelectionNode = xElement.Descendants(Lookup.FacadeContourSelectionNode).FirstOrDefault();
                if (FacadeContourSelectionNode != null)
                {
                    FacadeContourSelection = InterfaceLoader.LoadIFacadeContourSelection(FacadeContourSelectionNode);
                }
                // get the SketchSettings
                XElement SketchSettingsNode = xElement.Descendants(Lookup.SketchSettingsNode).FirstOrDefault();
                if (SketchSettingsNode != null)
                {
                    SketchSettings = new SketchSettings(SketchSettingsNode);
                }
                // get the JointLineManager at the end because it needs a FacadeContourSelection
                // in case a JointLineAvoider was used
                XElement JointLineManagerNode = xElement.Descendants(Lookup.JointLineManagerNode).FirstOrDefault();
                if (JointLineManagerNode != null)
                {
                    // Receives the orientation and contour selection loaded just above, so it must
                    // stay after both of them.
                    JointLineManager = InterfaceLoader.LoadIJointLineManager(JointLineManagerNode, FacadeOrientation,FacadeContourSelection);
                }
                // get the FacadeBuilder
                FacadeBuilder = InterfaceLoader.CreateFacadeBuilder(FacadeBuilderType.Facade);
                // initialize the FacadeContourManager
                FacadeContourManager = new FacadeContourManager(FacadeOrientation, FacadeContourSelection, SketchSettings, JointLineManager);
                // Unlike the other constructor, this passes true to UpdateFacadeContour, and tiles
                // are computed immediately. No previews exist yet, so nothing is drawn until
                // SetPreviews is called and a preview refresh runs.
                FacadeContourManager.UpdateFacadeContour(true);
                // update the Tiles
                CalculateSegmentPositions();
                LoadTiles();
                // Handlers are attached last, so the contour update and tile load above do not set
                // off a preview refresh during loading.
                FacadeOrientation.PropertyChanged += FacadeOrientation_PropertyChanged;
                FacadeContourManager.PropertyChanged += FacadeContourManager_PropertyChanged;
            }
        }

        /// <summary>
        /// Wraps each collaborator's saved data in its named node under Root. The builder, element,
        /// tiles and previews are not written, and the joint line manager, orientation, contour
        /// selection and sketch settings must all be set when this runs.
        /// </summary>
        private XElement CreateSaveString()
        {
            var result = new XElement(Lookup.Root);
            result.Add(new XElement(Lookup.JointLineManagerNode, JointLineManager.CreateSaveString()));
            result.Add(new XElement(Lookup.FacadeOrientationNode, FacadeOrientation.SaveElement));
            result.Add(new XElement(Lookup.FacadeContourSelectionNode, FacadeContourSelection.SaveElement));
            result.Add(new XElement(Lookup.SketchSettingsNode, SketchSettings.SaveElement));
            return result;
        }
    }
}
