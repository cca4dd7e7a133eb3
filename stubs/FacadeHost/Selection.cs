// Stands in for the CAD add-in that hands the facade library (012) its orientation, contour selection and
// joint lines; no such host is in the repository. Plain holders of what they are given.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Zenledex.Core.Numerics;
using Zenledex.FacadeLibrary.Facade.Interface;
using Zenledex.FacadeLibrary.Geometry;

namespace FacadeHost
{
    public abstract class Notifying : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class FacadeOrientation : Notifying, IFacadeOrientation
    {
        private Vector? lengthDirection, widthDirection, normalDirection;
        private Point? origin;
        private double normalOffset;

        public Vector? LengthDirection { get => lengthDirection; set => Set(ref lengthDirection, value); }
        public Vector? WidthDirection { get => widthDirection; set => Set(ref widthDirection, value); }
        public Vector? NormalDirection { get => normalDirection; set => Set(ref normalDirection, value); }
        public Point? Origin { get => origin; set => Set(ref origin, value); }
        public double NormalOffset { get => normalOffset; set => Set(ref normalOffset, value); }
        public bool IsComplete => LengthDirection.HasValue && WidthDirection.HasValue && NormalDirection.HasValue && Origin.HasValue;
        public XElement SaveElement => new XElement(Identifier, new XElement("Origin", Origin), new XElement("Length", LengthDirection), new XElement("Width", WidthDirection), new XElement("Normal", NormalDirection));
        public string Identifier => "FacadeOrientation";
    }

    public class FacadeContourSelection : Notifying, IFacadeContourSelection
    {
        public List<LineSegment> ContourSelection { get; } = new List<LineSegment>();
        public List<LineSegment> InnergeometrySelection { get; } = new List<LineSegment>();
        public XElement SaveElement => new XElement(Identifier, ContourSelection.Count);
        public string Identifier => "FacadeContourSelection";

        /// <summary>A closed contour through the points, in order.</summary>
        public static List<LineSegment> Closed(params Point[] points)
        {
            var lines = new List<LineSegment>();
            for (int i = 0; i < points.Length; i++) lines.Add(new LineSegment(points[i], points[(i + 1) % points.Length]));
            return lines;
        }
    }

    public class JointLine : IJointLine
    {
        public JointLine(LineSegment line, double overlapUnder, double overlapOver, bool isCreateCut)
        {
            Line = line;
            OverlapUnder = overlapUnder;
            OverlapOver = overlapOver;
            IsCreateCut = isCreateCut;
        }

        public LineSegment Line { get; }
        public double OverlapUnder { get; }
        public double OverlapOver { get; set; }
        public bool IsCreateCut { get; set; }
        public string Displaystring => $"{Line.StartPoint} - {Line.EndPoint}";
        public bool IsPerpendicularToLine => false;
        public XElement SaveElement => new XElement(Identifier, Displaystring);
        public string Identifier => "JointLine";
    }

    public class JointLineManager : IJointLineManager
    {
        public List<IJointLine> JointLines { get; } = new List<IJointLine>();
        public Line? TopLine { get; set; }
        public Line? BottomLine { get; set; }
        public Vector? LengthDir { get; set; }
        public Vector? WidthDir { get; set; }
        public bool IsUpdateNeeded { get; set; }
        public XElement SaveElement => CreateSaveString();
        public string Identifier => "JointLineManager";

        public XElement CreateSaveString() => new XElement(Identifier, JointLines.ConvertAll(J => J.SaveElement));
        public void AddJointLines(IEnumerable<IJointLine> lines) => JointLines.AddRange(lines);
        public void ClearJointLines() => JointLines.Clear();
    }
}
