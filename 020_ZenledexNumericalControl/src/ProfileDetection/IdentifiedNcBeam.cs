/*
 * Describes a beam whose type, coordinate system and dimensions are measured from a solid body
 * rather than supplied directly. The constructor runs a single Detector over the body at the given
 * resolution and copies its results into properties with private setters, so all of those values
 * come from one detection pass. Part data starts as an empty PartData that callers may replace.
 * Signatures and markings default to new empty lists, and subclasses can override both.
 */
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Numerics;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.NumericalControl.DSTV.Document;
using System.Collections.Generic;

namespace Zenledex.NumericalControl.ProfileDetection
{
    public class IdentifiedNcBeam : INcBeam
    {
        PartData partData = new PartData();

        public IdentifiedNcBeam(IBody geometry, int resolution)
        {
            var detector = new Detector(geometry, resolution);

            this.BeamBody = geometry;
            this.TypeAbbreviation = detector.DetectedBeamType;
            this.NcCoordinates = detector.DetectedCoordinates;
            (FlangeThickness, WebThickness) = detector.DetectFlangeAndWebWidth();
            (Length, Width, Height) = detector.GetOuterBounds();
            Radius = detector.GetRadius();
            (StartMiterAngles, EndMiterAngles) = detector.GetMiterAngles();
        }

        public string ProfileSize { get; set; } = "";

        public CoordinateSystem NcCoordinates { get; private set; }
        public IBody BeamBody { get; private set; }
        public NcBeamType TypeAbbreviation { get; private set; }
        public double Width { get; private set; }
        public double Height { get; private set; }
        public double Length { get; private set; }
        public double FlangeThickness { get; private set; }
        public double WebThickness { get; private set; }
        public double Radius { get; private set; }
        public double OuterRadius { get; private set; }
        public (double startMiterWeb, double startMiterFlange) StartMiterAngles { get; private set; }
        public (double endMiterWeb, double endMiterFlange) EndMiterAngles { get; private set; }
        public double WeightPerMeter { get; protected set; }
        public double CoatingArea { get; private set; }

        /// <summary>
        /// Returns a new four-element array of empty strings on each access, so one caller's
        /// changes never reach another.
        /// </summary>
        public string[] PartInfo => new string[] { "", "", "", "" };

        /// <summary>
        /// Returns the object last passed to SetPartData, or the empty instance created with the
        /// beam if none was set.
        /// </summary>
        public PartData GetPartData() => partData;

        public void SetPartData(PartData value) => partData = value;

        public virtual List<ISignatureElement> GetSignatures() => new List<ISignatureElement>();

        public virtual List<IMarkingElement> GetMarkings() => new List<IMarkingElement>();

    }
}
