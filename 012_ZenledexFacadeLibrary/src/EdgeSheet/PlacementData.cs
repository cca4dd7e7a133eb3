/*
 * Keeps the placement of an edge sheet: eight plain offsets stored here, plus start and end points
 * and two planes that live in an IEdgeSheetOrientation this object reads and writes through.
 * Whenever a plane or point changes, here or inside the orientation, CalculateDirections derives
 * front, right and up directions from where the two planes meet, and then PropertyChanged is
 * raised. The XElement constructor and CreateSaveString use the same LookUp element names and
 * invariant-culture numbers, and nest the orientation's own saved element. An orientation must be
 * set before any point, plane or save is used.
 */
using Zenledex.Core.Numerics;
using Zenledex.FacadeLibrary.EdgeSheet.Interface;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Plane = Zenledex.Core.Numerics.Plane;

namespace Zenledex.FacadeLibrary.EdgeSheet
{
    public class PlacementData : INotifyPropertyChanged, Facade.Interface.ISerializable
    {
        private double offsetFront;
        private double offsetRight;
        private double offsetUp;
        private double endCutOffset;
        private double startCutOffset;
        private double overlap;
        private double endOffset;
        private double startOffset;
        /// <summary>
        /// Source of points and planes. It stays null after the parameterless constructor, and also
        /// after the XElement constructor when no orientation element is found, until the
        /// EdgeSheetOrientation setter supplies one.
        /// </summary>
        private IEdgeSheetOrientation edgeSheetOrientation;

        public IEdgeSheetOrientation EdgeSheetOrientation
        {
            get { return edgeSheetOrientation; }
            set
            {
                edgeSheetOrientation = value;
                // Subscribing lets changes made directly on the orientation recompute the
                // directions and reach this object's listeners. Assigning an orientation does not
                // itself recompute directions or raise an event.
                edgeSheetOrientation.PropertyChanged += EdgeSheetOrientation_PropertyChanged;
            }
        }

        /// <summary>
        /// Leaves the orientation unset, so EdgeSheetOrientation has to be assigned before points
        /// or planes are read or written, or the object is saved.
        /// </summary>
        public PlacementData()
        {
        }

        public PlacementData(IEdgeSheetOrientation edgeSheetOrientation)
        {
            this.edgeSheetOrientation = edgeSheetOrientation;
            this.edgeSheetOrientation.PropertyChanged += EdgeSheetOrientation_PropertyChanged;
        }

        /// <summary>
        /// Reads from element itself or, if its name differs, from the first PlacementData element
        /// anywhere below it. If neither matches, every field keeps its default.
        /// </summary>
        public PlacementData(XElement element)
        {
            if (element.Name!= LookUp.RootName)
            {
                var tmp = element.Descendants(LookUp.RootName).FirstOrDefault();
                if (tmp!=null)
                {
                    element = tmp;
                }
            }

            if (element.Name == LookUp.RootName)
            {
                // Each value is looked up anywhere under the root, and a missing or unparsable one
                // leaves its field at 0. Commas become dots before parsing, so "2,5" is read as
                // 2.5; otherwise NumberStyles.Any with the invariant culture would treat the comma
                // as a thousands separator and give 25.
                var offsetFrontElement = element.Descendants(LookUp.OffsetFront).FirstOrDefault();
                if (offsetFrontElement != null && double.TryParse(offsetFrontElement.Value.Replace(',', '.'),
                    NumberStyles.Any, CultureInfo.InvariantCulture, out double offsetFrontValue))
                {
                    offsetFront = offsetFrontValue;
                }

                var offsetRightElement = element.Descendants(LookUp.OffsetRight).FirstOrDefault();
                if (offsetRightElement != null && double.TryParse(offsetRightElement.Value.Replace(',', '.'),
                    NumberStyles.Any, CultureInfo.InvariantCulture, out double offsetRightValue))
                {
                    offsetRight = offsetRightValue;
                }

                var offsetUpElement = element.Descendants(LookUp.OffsetUp).FirstOrDefault();
                if (offsetUpElement != null && double.TryParse(offsetUpElement.Value.Replace(',', '.'),
                    NumberStyles.Any, CultureInfo.InvariantCulture, out double offsetUpValue))
                {
                    offsetUp = offsetUpValue;
                }

                var endCutOffsetElement = element.Descendants(LookUp.EndCutOffset).FirstOrDefault();
                if (endCutOffsetElement != null && double.TryParse(endCutOffsetElement.Value.Replace(',', '.'),
                    NumberStyles.Any, CultureInfo.InvariantCulture, out double endCutOffsetValue))
                {
                    endCutOffset = endCutOffsetValue;
                }

                var startCutOffsetElement = element.Descendants(LookUp.StartCutOffset).FirstOrDefault();
                if (startCutOffsetElement != null && double.TryParse(startCutOffsetElement.Value.Replace(',', '.'),
                    NumberStyles.Any, CultureInfo.InvariantCulture, out double startCutOffsetValue))
                {
                    startCutOffset = startCutOffsetValue;
                }

                var overlapElement = element.Descendants(LookUp.Overlap).FirstOrDefault();
                if (overlapElement != null && double.TryParse(overlapElement.Value.Replace(',', '.'),
                    NumberStyles.Any, CultureInfo.InvariantCulture, out double overlapValue))
                {
                    overlap = overlapValue;
                }

                var endOffsetElement = element.Descendants(LookUp.EndOffset).FirstOrDefault();
                if (endOffsetElement != null && double.TryParse(endOffsetElement.Value.Replace(',', '.'),
                    NumberStyles.Any, CultureInfo.InvariantCulture, out double endOffsetValue))
                {
                    endOffset = endOffsetValue;
                }

                var startOffsetElement = element.Descendants(LookUp.StartOffset).FirstOrDefault();
                if (startOffsetElement != null && double.TryParse(startOffsetElement.Value.Replace(',', '.'),
                    NumberStyles.Any, CultureInfo.InvariantCulture, out double startOffsetValue))
                {
                    startOffset = startOffsetValue;
                }
                // The orientation is built by InterfaceLoader from its own element and subscribed
                // to, as in the other constructors.
                var eso = element.Descendants(Facade.InterfaceLoader.EdgeSheetOrientationRootName).FirstOrDefault();
                if (eso != null)
                {
                    edgeSheetOrientation = Facade.InterfaceLoader.LoadEdgeSheetOrientation(eso);
                    edgeSheetOrientation.PropertyChanged += EdgeSheetOrientation_PropertyChanged;
                }

                // The fields above were set directly and no property setter ran, so the directions
                // must be derived here from the loaded planes.
                CalculateDirections();
            }
        }

        /// <summary>
        /// Written as the text content of the saved root element. The XElement constructor does not
        /// read it back.
        /// </summary>
        public static readonly Version CurrentVersion = new Version(0, 1);

        /// <summary>
        /// Element names shared by the XElement constructor and CreateSaveString. Renaming one
        /// means previously saved data no longer loads into that field.
        /// </summary>
        public static class LookUp
        {
            public const string RootName = "PlacementData";
            public const string OffsetFront = "OffsetFront";
            public const string OffsetRight = "OffsetRight";
            public const string OffsetUp = "OffsetUp";
            public const string EndCutOffset = "EndCutOffset";
            public const string StartCutOffset = "StartCutOffset";
            public const string Overlap = "Overlap";
            public const string EndOffset = "EndOffset";
            public const string StartOffset = "StartOffset";
        }

        /// <summary>
        /// Returns true only when both planes are set and RightDir and UpDir are present, which
        /// happens only after the planes produced an intersection line. Start and end points are
        /// not checked.
        /// </summary>
        public bool PlacementSelectionComplete()
        {
            if (FirstPlane.HasValue)
            {
                if (SecondPlane.HasValue)
                {
                    if (UpDir.HasValue)
                    {
                        if (RightDir.HasValue)
                        {
                            return true;
                        }
                    }

                }
            }

            return false;
        }


        /// <summary>
        /// Directions are recomputed before the event is forwarded, so handlers read updated
        /// values. Listeners receive the orientation's property name as if this object had raised
        /// it.
        /// </summary>
        private void EdgeSheetOrientation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CalculateDirections();
            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Set by CalculateDirections. They are null unless both planes are set and PlanePlane
        /// returned a line.
        /// </summary>
        public Vector? UpDir { get; private set; }
        public Vector? RightDir { get; private set; }
        public Vector? FrontDir { get; private set; }

        /// <summary>
        /// Holds PlanePlane's result, which may be null. It is assigned only while both planes are
        /// present.
        /// </summary>
        public Line? PlaneInterSectionLine { get; private set; }

        /// <summary>
        /// Each offset setter raises PropertyChanged on every assignment, even when the value is
        /// unchanged, and leaves the directions untouched.
        /// </summary>
        public double StartOffset
        {
            get
            {
                return startOffset;
            }
            set
            {
                startOffset = value;
                OnPropertyChanged(nameof(StartOffset));
            }
        }
        public double EndOffset
        {
            get
            {
                return endOffset;
            }
            set
            {
                endOffset = value;
                OnPropertyChanged(nameof(EndOffset));
            }
        }
        public double Overlap
        {
            get
            {
                return overlap;
            }
            set
            {
                overlap = value;
                OnPropertyChanged(nameof(Overlap));
            }
        }
        public double StartCutOffset
        {
            get
            {
                return startCutOffset;
            }
            set
            {
                startCutOffset = value;
                OnPropertyChanged(nameof(StartCutOffset));
            }
        }
        public double EndCutOffset
        {
            get
            {
                return endCutOffset;
            }
            set
            {
                endCutOffset = value;
                OnPropertyChanged(nameof(EndCutOffset));
            }
        }

        /// <summary>
        /// Point and plane properties store nothing here. Each setter writes to the orientation,
        /// recomputes the directions, then raises its own name.
        /// </summary>
        public virtual Point? StartPoint
        {
            get
            {
                return edgeSheetOrientation.StartPoint;
            }
            set
            {
                edgeSheetOrientation.StartPoint = value;
                CalculateDirections();
                OnPropertyChanged(nameof(StartPoint));
            }
        }
        public virtual Point? EndPoint
        {
            get
            {
                return edgeSheetOrientation.EndPoint;
            }
            set
            {
                edgeSheetOrientation.EndPoint = value;
                CalculateDirections();
                OnPropertyChanged(nameof(EndPoint));
            }
        }
        public virtual Plane? FirstPlane
        {
            get
            {
                return edgeSheetOrientation.FirstPlane;
            }
            set
            {
                edgeSheetOrientation.FirstPlane = value;
                CalculateDirections();
                OnPropertyChanged(nameof(FirstPlane));
            }
        }
        public virtual Plane? SecondPlane
        {
            get
            {
                return edgeSheetOrientation.SecondPlane;
            }
            set
            {
                edgeSheetOrientation.SecondPlane = value;
                CalculateDirections();
                OnPropertyChanged(nameof(SecondPlane));
            }
        }





        public double OffsetUp
        {
            get
            {
                return offsetUp;
            }
            set
            {
                offsetUp = value;
                OnPropertyChanged(nameof(OffsetUp));
            }
        }

        public double OffsetRight
        {
            get
            {
                return offsetRight;
            }
            set
            {
                offsetRight = value;
                OnPropertyChanged(nameof(OffsetRight));
            }
        }
        public double OffsetFront
        {
            get
            {
                return offsetFront;
            }
            set
            {
                offsetFront = value;
                OnPropertyChanged(nameof(OffsetFront));
            }
        }

        /// <summary>
        /// Builds a fresh element on every read.
        /// </summary>
        public XElement SaveElement => CreateSaveString();

        public string Identifier => "PlacementData";

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Front runs along the planes' intersection line. Right is the normalised average of both
        /// normals crossed with Front, and Up is Front crossed with Right, so the three are
        /// mutually perpendicular and Up is parallel to the bisector of the normals. Example:
        /// normals (1,0,0) and (0,1,0) average to (0.5,0.5,0), normalised to (0.707,0.707,0). If
        /// Front is (0,0,1), Right is (0.707,-0.707,0) and Up is (0.707,0.707,0).
        /// </summary>
        private void CalculateDirections()
        {
            if (FirstPlane.HasValue)
            {
                if (SecondPlane.HasValue)
                {
                    // The planes go to PlanePlane in swapped order, second plane first, as local
                    // copies because the call takes them by ref.
                    var firstPlane = SecondPlane.Value;
                    var secondPlane = FirstPlane.Value;
                    PlaneInterSectionLine = Intersection.PlanePlane(ref firstPlane, ref secondPlane);
                    // If PlanePlane finds no line, all three directions are cleared.
                    if (PlaneInterSectionLine.HasValue)
                    {
                        FrontDir = PlaneInterSectionLine.Value.Direction;
                        var tmpRight = (FirstPlane.Value.Normal +
                                        SecondPlane.Value.Normal) *
                                       0.5;
                        tmpRight.Normalize();
                        RightDir = tmpRight.Cross(FrontDir.Value);
                        var tmpUp = FrontDir.Value;
                        UpDir = tmpUp.Cross(RightDir.Value);
                    }
                    else
                    {
                        ResetDirections();
                    }
                }
                else
                {
                    ResetDirections();
                }
            }
            else
            {
                ResetDirections();

            }
        }

        /// <summary>
        /// Clears only the three directions. PlaneInterSectionLine keeps whatever value it last
        /// had.
        /// </summary>
        private void ResetDirections()
        {

            FrontDir = null;
            RightDir = null;
            UpDir = null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Writes all eight offsets in invariant culture, matching the dot-decimal parsing in the
        /// XElement constructor, followed by the orientation's element. The root's text is
        /// CurrentVersion.
        /// </summary>
        public XElement CreateSaveString()
        {
            var element = new XElement(LookUp.RootName, CurrentVersion);
            element.Add(new XElement(LookUp.StartOffset, StartOffset.ToString(CultureInfo.InvariantCulture)));
            element.Add(new XElement(LookUp.EndOffset, EndOffset.ToString(CultureInfo.InvariantCulture)));
            element.Add(new XElement(LookUp.Overlap, Overlap.ToString(CultureInfo.InvariantCulture)));
            element.Add(new XElement(LookUp.StartCutOffset, StartCutOffset.ToString(CultureInfo.InvariantCulture)));
            element.Add(new XElement(LookUp.EndCutOffset, EndCutOffset.ToString(CultureInfo.InvariantCulture)));
            element.Add(new XElement(LookUp.OffsetUp, OffsetUp.ToString(CultureInfo.InvariantCulture)));
            element.Add(new XElement(LookUp.OffsetRight, OffsetRight.ToString(CultureInfo.InvariantCulture)));
            element.Add(new XElement(LookUp.OffsetFront, OffsetFront.ToString(CultureInfo.InvariantCulture)));
            // Dereferences the orientation, so saving needs one to be set. The constructor looks
            // this element up by InterfaceLoader's orientation root name.
            element.Add(edgeSheetOrientation.SaveElement);
            return element;
        }
    }
}
