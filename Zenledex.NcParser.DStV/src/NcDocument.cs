using System.Collections.Generic;

namespace Zenledex.NcParser.DStV
{
    /// <summary>
    /// The parts of a DSTV NC file read by <see cref="DStVNcParser"/>: header, bore holes and contours, values in mm.
    /// </summary>
    public class NcDocument
    {
        public Header Header { get; } = new Header();
        public List<BoreHole> BoreHoles { get; } = new List<BoreHole>();
        public List<Contour> Contours { get; } = new List<Contour>();
    }

    /// <summary>
    /// The profile lines of the ST block. Width is the profile height line, Height the flange width line; miters in degrees.
    /// </summary>
    public class Header
    {
        public string ProfileType { get; internal set; } = "";
        public double Length { get; internal set; }
        public double Width { get; internal set; }
        public double Height { get; internal set; }
        public double FlangeThickness { get; internal set; }
        public double WebThickness { get; internal set; }
        public double WebMiterFront { get; internal set; }
        public double WebMiterBack { get; internal set; }
        public double FlangeMiterFront { get; internal set; }
        public double FlangeMiterBack { get; internal set; }
    }

    /// <summary>
    /// The faces of a profile as the costing reads them: o = WebInside, u = WebOutside (sheet Height high, FlangeThickness
    /// thick), v = FlangeTop, h = FlangeBottom (sheet Width high, WebThickness thick: a plate's face).
    /// The parser gives only these four; Frontal, Top, Back and Bottom are display names never read from a file.
    /// </summary>
    public enum ViewDirection
    {
        FlangeTop,
        WebInside,
        FlangeBottom,
        WebOutside,
        Frontal,
        Top,
        Back,
        Bottom
    }

    /// <summary>
    /// AK and IK blocks are cut contours (Notched), KO markings are OuterMarking, PU powder markings InnerMarking.
    /// </summary>
    public enum ContourType
    {
        Notched,
        TProfil,
        InnerMarking,
        OuterMarking
    }

    /// <summary>
    /// The letter after the Q value of a contour point: blank none, 't' an arc centre, 'w' a line joint arc.
    /// </summary>
    public enum CopeType
    {
        None,
        Arc,
        LineJointArc
    }

    public class Contour
    {
        public ContourType ContourType { get; internal set; }
        public ViewDirection ViewDirection { get; internal set; }
        public List<ContourEntry> ContourEntries { get; } = new List<ContourEntry>();
    }

    public class ContourEntry
    {
        public double XCoordinate { get; internal set; }
        public double QCoordinate { get; internal set; }
        public double Radius { get; internal set; }
        public CopeType CopeType { get; internal set; }
        public List<WeldmentPreparation> WeldmentPreparations { get; } = new List<WeldmentPreparation>();
    }

    /// <summary>
    /// A bevel of a contour edge: the angle in radians (written in degrees in the file) and the distance in mm.
    /// </summary>
    public class WeldmentPreparation
    {
        public double Angle { get; internal set; }
        public double Distance { get; internal set; }
    }

    public abstract class BoreHole
    {
        public ViewDirection ViewDirection { get; internal set; }
        public double XCoordinate { get; internal set; }
        public double QCoordinate { get; internal set; }
        public double Diameter { get; internal set; }
        public double Depth { get; internal set; }
    }

    public class ThroughBore : BoreHole { }

    /// <summary>A hole flagged 'g' (right-hand) or 'l' (left-hand thread) after Q.</summary>
    public class ThreadedBore : BoreHole { }

    /// <summary>A hole flagged 'm' after Q: only marked, not bored.</summary>
    public class BoreMarking : BoreHole { }

    /// <summary>A hole flagged 's' after Q: counter bore or counter sink, with its own depth.</summary>
    public class SinkHole : BoreHole
    {
        public double Angle { get; internal set; }
    }

    /// <summary>A hole whose depth is followed by 'l': an oblong hole of the given width and height.</summary>
    public class LongHole : BoreHole
    {
        public double Width { get; internal set; }
        public double Height { get; internal set; }
        public double Angle { get; internal set; }
    }
}
