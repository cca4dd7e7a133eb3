/*
 * Moves a SolidWorks triad manipulator along one of its axes while a handle is dragged, then
 * reports the axis and the signed offset when the drag ends. OnUpdateDrag projects each drag step
 * onto the chosen axis and advances CurrentLocation. OnEndDrag measures from DragStartPoint to
 * CurrentLocation, sets the origin there, makes that the next start, and raises OnOffsetChanged.
 * Neither method sets the two point fields before using them.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Manipulator;
using SolidWorks.Interop.sldworks;

namespace Zenledex.Core.Tools {
    [ComVisible(true)]
    public class OffsetManipulatorHandler : ManipulatorHandler, INotifyPropertyChanged {
        #region - - -   FIELDS   - - -

        /// <summary>
        /// Origin at the start of a drag; OnEndDrag replaces it with the end position, so the next
        /// drag is measured from there.
        /// </summary>
        public Point DragStartPoint;
        /// <summary>
        /// Running origin during a drag, advanced by each OnUpdateDrag step.
        /// </summary>
        public Point CurrentLocation;

        #endregion

        #region - - -   CONSTRUCTORS   - - -

        public OffsetManipulatorHandler() : base() {
        }

        #endregion

        #region - - -   EVENTS   - - -

        public event OffsetEventHandler OnOffsetChanged;
        public delegate void OffsetEventHandler(object source, OffsetChangedEventArgs e);
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region - - -   METHODS (PUBLIC)   - - -

        public override void OnUpdateDrag(object pManipulator, int handleIndex, object newPosMathPt) {
            var man = pManipulator as SolidWorks.Interop.sldworks.TriadManipulator;
            Point currentPoint = MathInterop.ToPoint(newPosMathPt as MathPoint);
            Zenledex.Core.Wrapper.Manipulator.TriadManipulator triadManipulator = Zenledex.Core.Wrapper.Manipulator.TriadManipulator.Converter.Convert(man);

            // Handle indexes 1 to 3 pick the triad's X, Y or Z axis; any other index falls back to
            // the global unit X.
            Vector DragAxis = Vector.UnitX;
            switch (handleIndex) {
                case 1: DragAxis = triadManipulator.XAxis; break;
                case 2: DragAxis = triadManipulator.YAxis; break;
                case 3: DragAxis = triadManipulator.ZAxis; break;
            }

            // Only movement along the axis counts: with previous point (0,0,0), current point
            // (2,3,0) and X axis (1,0,0), the distance is 2 and the 3 along Y is ignored.
            double distance = DistanceInDirection(triadManipulator.PreviousDragPoint, currentPoint, DragAxis);

            // Adds only the step since the previous drag point, so CurrentLocation builds up over
            // the drag.
            var newLocation = CurrentLocation + DragAxis.Scale(distance);
            triadManipulator.Origin = newLocation;

            CurrentLocation = newLocation;

            triadManipulator.UpdatePosition();
        }

        public override void OnEndDrag(object pManipulator, int handleIndex) {
            base.OnEndDrag(pManipulator, handleIndex);
            // Stays X unless handle 2 or 3 is used, matching the axis fallback below.
            OffsetChangedEventArgs.Directions direction = OffsetChangedEventArgs.Directions.X;
            var man = pManipulator as SolidWorks.Interop.sldworks.TriadManipulator;
            Zenledex.Core.Wrapper.Manipulator.TriadManipulator triadManipulator = Zenledex.Core.Wrapper.Manipulator.TriadManipulator.Converter.Convert(man);
            Point previousPoint = triadManipulator.PreviousDragPoint;

            Vector DragAxis = Vector.UnitX;
            switch (handleIndex) {
                case 1: DragAxis = triadManipulator.XAxis; break;
                case 2: DragAxis = triadManipulator.YAxis; direction = OffsetChangedEventArgs.Directions.Y; break;
                case 3: DragAxis = triadManipulator.ZAxis; direction = OffsetChangedEventArgs.Directions.Z; break;
            }

            // Signed offset of the whole drag: a start at x=5 and a current x=2 on the X axis give
            // -3.
            double distance = DistanceInDirection(DragStartPoint, CurrentLocation, DragAxis);

            Point newLocation = DragStartPoint + DragAxis.Scale(distance);
            triadManipulator.Origin = newLocation;
            
            DragStartPoint = newLocation;

            OnOffsetChanged?.Invoke(this, new OffsetChangedEventArgs(direction, distance));
        }

        public override void OnHandleSelected(object pManipulator, int handleIndex) {
            base.OnHandleSelected(pManipulator, handleIndex);
        }

        void OnPropertyChanged(string PropertyName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }

        public override bool OnDoubleValueChanged(object pManipulator, int Id, ref double Value) {
            return base.OnDoubleValueChanged(pManipulator, Id, ref Value);
        }

        #endregion

        #region - - -   METHODS (PRIVATE)   - - -

        /// <summary>
        /// Difference of the two points' projections onto Direction; this equals the distance along
        /// the axis only when Direction has unit length.
        /// </summary>
        static double DistanceInDirection(Point pointA, Point pointB, Vector Direction) {
            return pointB.ToVector().Dot(Direction)
                 - pointA.ToVector().Dot(Direction);
        }

        #endregion

    }
}
