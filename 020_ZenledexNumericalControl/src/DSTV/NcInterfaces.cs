/*
 * Declares the view directions, beam types and marking kinds, and the interfaces a beam supplies
 * for NC output: coordinates, body, profile dimensions, miter angles, part data, signatures and
 * markings. Optional providers add alternate cut planes, a weld warp factor and thread data.
 */
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Numerics;
using Zenledex.NumericalControl.DSTV.Document;
using System.Collections.Generic;

namespace Zenledex.NumericalControl.DSTV
{
    /// <summary>
    /// NcPlate pairs Front with Back and Top with Bottom when it reads the opposite face of a
    /// plate.
    /// </summary>
    public enum ViewDirection
    {
        Front,
        Back,
        Top,
        Bottom
    }
}

namespace Zenledex.NumericalControl.DSTV.BeamHandling
{
    /// <summary>
    /// Values run consecutively from zero in declared order, so COUNT equals the number of types
    /// declared before it.
    /// </summary>
    public enum NcBeamType
    {
        I,
        RO,
        RU,
        U,
        B,
        L,
        C,
        M,
        T,
        Custom,
        // Types of the DStV Assistant (010) of their own
        ROR,
        B1,
        B2,
        K,
        R,
        O,
        V,
        P,
        S,
        ZetStahl,
        TraeStahl,
        Default,
        /// <summary>No type chosen (010); never offered as a type.</summary>
        COUNT
    }

    /// <summary>
    /// Text equals Mark, while HoleMarking and PowderMarking both equal Powder, so there are only
    /// two distinct values.
    /// </summary>
    public enum MarkingType
    {
        Mark,
        Powder,
        HoleMarking = Powder,
        Text = Mark,
        PowderMarking = Powder
    }

    /// <summary>
    /// Gives, for each view direction, a list of planes.
    /// </summary>
    public interface IHasAlternateCutPlanes
    {
        Dictionary<ViewDirection, List<Plane>> AlternateCutPlanes { get; }
    }

    public interface INcBeam
    {
        CoordinateSystem NcCoordinates { get; }
        IBody BeamBody { get; }
        string ProfileSize { get; }
        NcBeamType TypeAbbreviation { get; }
        double Width { get; }
        double Height { get; }
        double Length { get; }
        double FlangeThickness { get; }
        double WebThickness { get; }
        double Radius { get; }

        (double startMiterWeb, double startMiterFlange) StartMiterAngles { get; }
        (double endMiterWeb, double endMiterFlange) EndMiterAngles { get; }

        double WeightPerMeter { get; }
        double CoatingArea { get; }
        /// <summary>
        /// This parameter has somewhat ambiguous semantics. It can be used to return something like a part comment
        /// or to specify some special attributes of the beam geometry.
        /// </summary>
        string[] PartInfo { get; }

        PartData GetPartData();
        List<ISignatureElement> GetSignatures();
        List<IMarkingElement> GetMarkings();
    }

    /// <summary>
    /// Adds a list of segment definitions to the beam contract.
    /// </summary>
    public interface ISegmentedNcBeam : INcBeam
    {
        List<SegmentDefinition> BeamSegments { get; }
    }

    public interface IMarkingElement
    {
        MarkingType MarkingType { get; }
        List<IContour> Contours { get; }
        Vector Normal { get; }
        Matrix CoEdgeCorrectionTransorm { get; }
        Matrix EdgeCorrectionTransform { get; }
    }

    public interface ISignatureElement
    {
        string Text { get; }
        Vector Orientation { get; }
        Point Position { get; }
        Vector Normal { get; }
        double TextHeight { get; }

        void Transform(Matrix matrix);
    }

    public interface IWeldWarpProvider
    {
        double GetWeldWarpFactor();
    }

    /// <summary>
    /// NcPlate matches each returned ThreadData by its Center to a bore hole and reads IsLeftHanded
    /// to set that hole's thread type.
    /// </summary>
    public interface IThreadDataProvider
    {
        List<ThreadData> GetThreadData();
    }
}
