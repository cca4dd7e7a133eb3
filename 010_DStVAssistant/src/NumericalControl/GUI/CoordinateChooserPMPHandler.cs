using DStVAssistant.AddinClasses;
using DStVAssistant.NumericalControl.GUI;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using SolidWorks.Interop.swconst;
using System;
using static Zenledex.Core.Solidworks;

namespace DStVAssistant.NumericalControl.GUI
{
    public partial class CoordinateChooserPMPHandler : DStVAPmpHandlerBase
    {
        /// <summary>
        /// the chosen Coordinate System.
        /// Cannot be set directly, is set by the Xa and Ya axis.
        /// </summary>
        private CoordinateSystem? chosenCoordinates
        {
            get
            {
                // With no X axis chosen yet there is nothing to build, so the preview and the
                // reported result get null instead of a degenerate frame.
                if(chosenXAxis.EqualsRoughly(Vector.Zero))
                    return null;
                var point = Point.Zero;
                Vector yaxis;
                switch(coordinatePMP.ChosenBeamType)
                {
                    case NcBeamType.B1:
                    case NcBeamType.B2:
                        // For B1 and B2 only the X axis matters; Y is derived by crossing X with
                        // world Y, or with world X when X is within 1e-6 of parallel to world Y,
                        // because the cross product of parallel vectors is zero.
                        yaxis = 1 - Math.Abs(chosenXAxis.Dot((Vector.UnitY))) < 0.000001
                    ? chosenXAxis.Cross(Vector.UnitX)
                    : chosenXAxis.Cross(Vector.UnitY);
                        // Z is X × Y, so the frame is right-handed; X and Y are perpendicular
                        // because Y was built as a cross product with X.
                        var coordinates = new CoordinateSystem(chosenXAxis, yaxis, chosenXAxis.Cross(yaxis), point);
                        // Only this branch maps the frame through the inverse of the owner
                        // transform; the other types return chosenXAxis and chosenYAxis unchanged.
                        return coordinates.Transform(coordinatePMP.owner.Transform.Invert());

                    default:
                        // Other types need both axes, so a Y axis still at zero means the
                        // selection is incomplete.
                        if(chosenYAxis.EqualsRoughly(Vector.Zero))
                            return null;
                        break;
                }

                return new CoordinateSystem(chosenXAxis, chosenYAxis, chosenXAxis.Cross(chosenYAxis), point);
            }
        }

        /// <summary>
        /// Creates a new PropertyHandler for a given coordinate system chooser PMP
        /// </summary>
        /// <param name="pmp">Coordinatechooser PMP that should belong to this handler</param>
        public CoordinateChooserPMPHandler(CoordinateChooserPMP pmp)
            : base(pmp)
        {
            // A zero vector is the "nothing chosen" marker that chosenCoordinates and the
            // selection handlers test for.
            this.chosenXAxis = Vector.Zero;
            this.chosenYAxis = Vector.Zero;
            this.coordinatePMP = pmp;
        }

        protected override void AfterActivation(bool wasPinned)
        {
            //Select the beam component in solidworks and isolate it, so we get a good look at it
            SelectionManager.SelectById(coordinatePMP.owner.GetSelectByIDString(), "COMPONENT", false, 512);
            ActiveAssembly.SetIsolateVisibility(swIsolateVisibility_e.swIsolateVisibility_HIDDEN);
            ActiveAssembly.Isolate();


            //Prepare the selections
            ResetSelections();
            ModelViewManager modelViewManager = ActiveDoc.GetModelViewManager();
            previewManipulator = modelViewManager.CreateTriadManipulator(new CoordinateChooserManipulatorHandler());
            // The triad is only a preview; the user must not be able to pick or drag it.
            previewManipulator.Manipulator.Selectable = false;
            previewManipulator.Manipulator.Visible = false;

            //Show only the axes, hide the planes and rotation rings
            previewManipulator.DoNotShow = swTriadManipulatorDoNotShow_e.swTriadManipulatorDoNotShowXYPlane
                | swTriadManipulatorDoNotShow_e.swTriadManipulatorDoNotShowYZPlane
                | swTriadManipulatorDoNotShow_e.swTriadManipulatorDoNotShowZXPlane
                | swTriadManipulatorDoNotShow_e.swTriadManipulatorDoNotShowXYRING
                | swTriadManipulatorDoNotShow_e.swTriadManipulatorDoNotShowYZRING
                | swTriadManipulatorDoNotShow_e.swTriadManipulatorDoNotShowZXRING;

            // Show makes the manipulator visible again, so Visible is set back to false right
            // after it; the triad appears only once a valid axis set exists.
            previewManipulator.Manipulator.Show(ActiveDoc);
            //Make the manipulator invisible, since we only want it after a selection occured
            previewManipulator.Manipulator.Visible = false;

            //If we open this PMP while another one is open, we will have an existing NcBeam to analyze
            chosenBeamType = NcBeamType.Default;
            if(coordinatePMP.existingNcBeam != null)
            {
                // The page starts from the stored beam type, and chosenBeamType follows it, so
                // closing without changes reports the same type back.
                coordinatePMP.ChosenBeamType = coordinatePMP.existingNcBeam.TypeAbbreviation;
                chosenBeamType = coordinatePMP.ChosenBeamType;
                coordinatePMP.SetBitmap();
                SetPreviewOrigin(coordinatePMP.relevantBody, coordinatePMP.owner);

                //Transform coordinates to fit in the assembly
                previewManipulator.XAxis = coordinatePMP.existingNcBeam.NcCoordinates.XAxis.Transform(coordinatePMP.owner.Transform);
                previewManipulator.YAxis = coordinatePMP.existingNcBeam.NcCoordinates.YAxis.Transform(coordinatePMP.owner.Transform);
                previewManipulator.ZAxis = coordinatePMP.existingNcBeam.NcCoordinates.ZAxis.Transform(coordinatePMP.owner.Transform);
                previewManipulator.UpdatePosition();
                previewManipulator.Manipulator.Visible = true;
            }
        }

        /// <summary>
        /// Moves the manipulator to the bounding box's center
        /// </summary>
        /// <param name="owner"></param>
        private void SetPreviewOrigin(Body body, Component owner)
        {
            // Get the bounding box for calculating the center point
            (Point bboxMinPoint, Point bboxMaxPoint) = body.GetBounds();

            // Calculate the center point of the bounding box
            Point bboxCenterPoint = bboxMinPoint.Add((bboxMaxPoint.Subtract(bboxMinPoint)).Scale(0.5));

            previewManipulator.Origin = bboxCenterPoint.Transform(owner.Transform);
        }

        /// <summary>
        /// Will set the manipulator's axiis according to the chosen coordinate system
        /// </summary>
        /// <param name="owner">needed for the coordiante transform</param>
        private void SetPreviewAxes(Component owner)
        {
            // Callers must make sure chosenCoordinates is not null, since Value throws on null;
            // every caller of ShowPreview comes after a successful Generate… call.
            previewManipulator.TriadCoordinateSystem = chosenCoordinates.Value.Transform(owner.Transform);
        }

        /// <summary>
        /// Shows the preview according to the chosen coordinates and converted to assembly coordinates
        /// </summary>
        private void ShowPreview()
        {
            // The axes are set before the origin and UpdatePosition comes last, so the triad is
            // redrawn once with both values.
            SetPreviewAxes(coordinatePMP.owner);
            SetPreviewOrigin(coordinatePMP.relevantBody, coordinatePMP.owner);
            previewManipulator.UpdatePosition();
            previewManipulator.Manipulator.Visible = true;
        }

        protected override void AfterAfterClose()
        {
            // The dimension selection PMP has the actual ncBeam object. this object transfers the results from one PMP to another
            if(reportResult)
                coordinatePMP.ReportResult(chosenCoordinates, chosenBeamType, chosenDimensions);
            else
                coordinatePMP.ClearReportHandler();
            // The selections are reset while the owner is still set; only after that are the
            // references on the shared PMP cleared, so the next opening starts clean.
            ResetSelections();
            coordinatePMP.owner = null;
            coordinatePMP.relevantBody = null;
            coordinatePMP.existingNcBeam = null;
            ActiveAssembly.ExitIsolate();
            // The null checks cover a close that happens before AfterActivation created the
            // manipulator.
            previewManipulator?.Manipulator?.Remove();
            previewManipulator = null;
        }

        protected override void BeforeOnClose(bool willExecute)
        {
            if(willExecute)
                reportResult = true;
            // The type and dimensions are read here while the controls still exist, because
            // AfterAfterClose runs after the page is gone.
            chosenBeamType = coordinatePMP.ChosenBeamType;
            chosenDimensions = coordinatePMP.UserProvidedDimensions;
        }

        /// <summary>
        /// Not used; just a placeholder
        /// </summary>
        protected override void Execute()
        {
        }

        public override void OnComboboxSelectionChanged(int id, int item)
        {
            // Changing the beam-type combobox drops all earlier picks, since the same faces can
            // mean different axes for another type.
            if(id == 100)
            {
                ResetSelections();
                coordinatePMP.SetBitmap();
                coordinatePMP.SetControlState();
                chosenBeamType = coordinatePMP.ChosenBeamType;
            }
        }

        public override void OnNumberboxChanged(int id, double value)
        {
            coordinatePMP.VerifyDimensions();
        }

        public override bool OnSubmitSelection(int id, object selection, int selType)
        {
            // A selection is either a face or an edge; when it is not a face it is treated as an
            // edge, so edgeSelection must not be null there.
            Face faceSelection = SwConverter.Convert<Face>(selection);
            Edge edgeSelection = SwConverter.Convert<Edge>(selection);
            Vector tempStorage = Vector.Zero;
            switch(id)
            {
                case 200:

                    // The old value is kept so that a pick which fails to give a valid pair can be
                    // undone and the selection box refused.
                    tempStorage = firstSelection;
                    // A face adds its normal, an edge adds the direction of its line; both are
                    // normalized so the orthogonality test sees unit vectors.
                    firstSelection = faceSelection == null
                    ? edgeSelection.GetCurve().GetLineParams().direction.Normalize()
                    : faceSelection.Normal.Normalize();
                    // With only one box filled, type L can still build a frame from a single
                    // planar face. Any other type keeps the pick and accepts it while waiting for
                    // the second box.
                    if(secondSelection.EqualsRoughly(Vector.Zero))
                    {
                        //single selection, beamtype L
                        if(chosenBeamType == NcBeamType.L && faceSelection != null && GenerateCoordinatesForSingleFaceSelection(faceSelection))
                        {
                            ShowPreview();
                            coordinatePMP.ActivateDimensionSelection((CoordinateSystem)chosenCoordinates, chosenBeamType);
                        }
                        // Unlike box 300, box 200 accepts the lone pick even when no frame
                        // results, so the user can still fill box 300.
                        return true;
                    }
                    else if(GenerateCoordinatesForDualSelection())
                    {
                        ShowPreview();
                        coordinatePMP.ActivateDimensionSelection((CoordinateSystem)chosenCoordinates, chosenBeamType);
                        return true;
                    }
                    else
                    {
                        // The two picks are not perpendicular (or one is zero), so the earlier
                        // value comes back and the selection is refused.
                        firstSelection = tempStorage;
                        return false;
                    }

                case 300:

                    tempStorage = secondSelection;
                    secondSelection = faceSelection == null
                    ? edgeSelection.GetCurve().GetLineParams().direction.Normalize()
                    : faceSelection.Normal.Normalize();
                    if(firstSelection.EqualsRoughly(Vector.Zero))
                    {
                        //single selection, beamtype L
                        if(chosenBeamType == NcBeamType.L && faceSelection != null && GenerateCoordinatesForSingleFaceSelection(faceSelection))
                        {
                            ShowPreview();
                            coordinatePMP.ActivateDimensionSelection((CoordinateSystem)chosenCoordinates, chosenBeamType);
                            return true;
                        }
                        // A single pick in box 300 that gives no L frame is refused and undone.
                        secondSelection = tempStorage;
                        return false;
                    }
                    else if(GenerateCoordinatesForDualSelection())
                    {
                        ShowPreview();
                        coordinatePMP.ActivateDimensionSelection((CoordinateSystem)chosenCoordinates, chosenBeamType);
                        return true;
                    }
                    else
                    {
                        secondSelection = tempStorage;
                        return false;
                    }

                case 400:
                    if(GenerateCoordinatesForCylinderSelection(faceSelection))
                    {
                        ShowPreview();
                        coordinatePMP.ActivateDimensionSelection((CoordinateSystem)chosenCoordinates, chosenBeamType);
                        return true;
                    }
                    return false;

                default:
                    // Selections in any other box are accepted as they are.
                    return true;
            }
        }

        /// <summary>
        /// Will generate the axes from a single planar face selection.
        /// The X-Axis lies in the face's plane,
        /// face normal x X-Axis is Yaxis
        /// </summary>
        /// <param name="face">The face selection which the algorithm will use</param>
        /// <returns>True if the axes could be found as expected, false if anything went wrong</returns>
        private bool GenerateCoordinatesForSingleFaceSelection(Face face)
        {
            if(face == null)
                return false;

            if(!face.GetSurface().IsPlane)
                return false;

            // X must lie in the face plane, so it is world X × normal; when the normal is within
            // 1e-6 of parallel to world X it is world Y × normal, so the result is not zero.
            chosenXAxis = 1 - Math.Abs(Vector.UnitX.Dot(face.Normal.Normalize())) < 0.000001
            ? Vector.UnitY.Cross(face.Normal.Normalize())
            : Vector.UnitX.Cross(face.Normal.Normalize());

            // normal × X is perpendicular to X and lies in the plane, so X, Y and the normal make
            // a right-handed set.
            chosenYAxis = face.Normal.Normalize().Cross(chosenXAxis);

            return true;
        }

        /// <summary>
        /// Will analyse the selected face for a common base axis with relation to the beam structure 
        /// need a clindric surface
        /// the cylinder axis is coordinate X-Axis
        /// </summary>
        /// <param name="face">The face selection which the algorithm will use</param>
        /// <returns>True if the axes could be found as expected, false if anything went wrong</returns>
        private bool GenerateCoordinatesForCylinderSelection(Face face)
        {
            if(face == null)
                return false;
            if(!face.GetSurface().IsCylinder)
                return false;
            (Point position, Vector axis, double radius) = face.GetSurface().GetCylinderParams();
            // The cylinder axis becomes X; position and radius are not used.
            chosenXAxis = axis;
            chosenXAxis = chosenXAxis.Normalize();
            // Y comes from the same choice of world Y or world X that the B1/B2 branch uses, to
            // avoid a zero cross product for axes parallel to world Y.
            chosenYAxis = 1 - Math.Abs(chosenXAxis.Dot(Vector.UnitY)) < 0.000001
            ? chosenXAxis.Cross(Vector.UnitX)
            : chosenXAxis.Cross(Vector.UnitY);
            return true;
        }

        private bool GenerateCoordinatesForDualSelection()
        {
            if(firstSelection.EqualsRoughly(Vector.Zero))
                return false;
            if(secondSelection.EqualsRoughly(Vector.Zero))
                return false;
            // The two picks must be perpendicular within 1e-6; the dot product of unit vectors is
            // the cosine, so 90° ± about 0.00006° passes.
            if(Math.Abs(firstSelection.Dot(secondSelection)) > 0.000001)
                return false;
            chosenXAxis = firstSelection.Normalize();
            chosenYAxis = secondSelection.Normalize();
            return true;
        }

        public override int OnWindowFromHandleControlCreated(int id, bool status)
        {
            if(status)
                return 0;
            return 1;
        }

        private void ResetSelections()
        {
            SelectionManager.ClearSelection();
            firstSelection = Vector.Zero;
            secondSelection = Vector.Zero;
            chosenXAxis = Vector.Zero;
            chosenYAxis = Vector.Zero;
            chosenDimensions = null;
            reportResult = false;
            if(previewManipulator?.Manipulator != null)
                previewManipulator.Manipulator.Visible = false;
            // Dimension input is switched off whenever the axes are cleared, so dimensions are
            // never entered without a frame.
            coordinatePMP.DeactivateDimensionSelection();
        }
    }
}
