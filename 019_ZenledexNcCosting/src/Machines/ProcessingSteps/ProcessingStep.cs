/*
 * Models machining operations as ProcessingSteps that share five measurements: diameter, volume,
 * distance, thickness and section. Each concrete step derives some of these from its constructor
 * arguments and leaves the rest at -1. ToXML treats -1 as not applicable because it writes only
 * values above zero. Steps that implement IHasPositions also keep MinX, MaxX, MinQ and MaxQ
 * bounds. Tool tests and prices steps through these shared measurements, so the -1 convention also
 * affects its range checks and products.
 */
using System.Globalization;
using System.Xml.Linq;
using System;

namespace Zenledex.NcCosting.Machines.ProcessingSteps
{
    public abstract class ProcessingStep
    {
        public abstract string Identifier { get; }
        public abstract ProcessingStepType ProcessingStepType { get; }
        public abstract double Diameter { get; }
        public abstract double Volume { get; }
        public abstract double Distance { get; }
        public abstract double Thickness { get; }
        public abstract double Section { get; }

        /// <summary>
        /// Type is always written, and each measurement only when it is above zero, so -1
        /// placeholders and zeros are left out. A Milling of volume 500 yields only Type Mill and
        /// Volume 500.
        /// </summary>
        public virtual XElement ToXML()
        {
            XElement node = new XElement("ProcessingStep");

            node.Add(new XElement("Type", ProcessingStepType.ToString()));

            if (Diameter > 0) node.Add(new XElement("Diameter", Diameter));
            if (Volume > 0) node.Add(new XElement("Volume", Volume));
            if (Distance > 0) node.Add(new XElement("Distance", Distance));
            if (Thickness > 0) node.Add(new XElement("Thickness", Thickness));
            if (Section > 0) node.Add(new XElement("Section", Section));

            return node;
        }
    }

    public class Bore: ProcessingStep, IHasPositions
    {
        public override string Identifier { get; }
        public override ProcessingStepType ProcessingStepType { get => ProcessingStepType.Bore; }
        public override double Diameter { get; }
        public override double Thickness { get; }
        public override double Volume { get; }
        public override double Distance { get; }
        public override double Section { get; }
        public double MinX { get; }
        public double MaxX { get; }
        public double MinQ { get; }
        public double MaxQ { get; }
        /// <summary>
        /// A diameter of 10 and a boreDepth of 2 give radius 5 and Volume 5*5*PI*2, about 157.1.
        /// Distance is the circumference, about 31.4.
        /// </summary>
        public Bore(double boreDiameter, double boreDepth, double minX, double maxX, double minQ, double maxQ)
        {
            double radius = boreDiameter / 2;
            Diameter = boreDiameter;
            Thickness = boreDepth;
            Volume = radius * radius * Math.PI * boreDepth;
            Distance = Diameter * Math.PI;
            // -1 marks section as not applicable, so ToXML omits it, and a Section-domain Tool
            // range whose lower limit is zero or more rejects a bore.
            Section = -1;
            MinX = minX; MaxX = maxX;
            MinQ = minQ; MaxQ = maxQ;
        }
        public override string ToString()
        {
            // InvariantCulture keeps the decimal separator a dot whatever the locale, so 6.5 never
            // becomes 6,5.
            return "Bore a hole of " + Diameter.ToString(CultureInfo.InvariantCulture) + "mm in diameter to a depth of " + Thickness.ToString(CultureInfo.InvariantCulture) + "mm";
        }
    }

    /// <summary>
    /// Uses Bore's geometry unchanged; only the step type and the description text differ.
    /// </summary>
    internal class ThreadBore: Bore
    {
        public override ProcessingStepType ProcessingStepType { get => ProcessingStepType.ThreadBore; }
        public ThreadBore(double boreDiameter, double boreDepth, double minX, double maxX, double minQ, double maxQ) : base(boreDiameter, boreDepth, minX, maxX, minQ, maxQ)
        {
        }
        public override string ToString()
        {
            return "Bore a threaded hole of " + Diameter.ToString(CultureInfo.InvariantCulture) + "mm in diameter to a depth of " + Thickness.ToString(CultureInfo.InvariantCulture) + "mm";
        }
    }

    public class Milling : ProcessingStep, IHasPositions
    {
        public override string Identifier { get; }
        public override ProcessingStepType ProcessingStepType { get => ProcessingStepType.Mill; }
        /// <summary>
        /// Only Volume is set for a milling step; the other measurements keep these -1 initial
        /// values because the constructor never assigns them.
        /// </summary>
        public override double Diameter { get; } = -1;
        public override double Volume { get; }
        public override double Distance { get; } = -1;
        public override double Thickness { get; } = -1;
        public override double Section { get; } = -1;
        public double MinX { get; }

        public double MaxX { get; }

        public double MinQ { get; }

        public double MaxQ { get; }
        public Milling(double volume, double minX, double maxX, double minQ, double maxQ)
        {
            Volume = volume;
            MinX = minX; MaxX = maxX;
            MinQ = minQ; MaxQ = maxQ;
        }
        public override string ToString()
        {
            return "Mill a total volume of " + Volume.ToString(CultureInfo.InvariantCulture) + "mm³";
        }
    }

    public class Burn: ProcessingStep, IHasPositions
    {
        public override string Identifier { get; }
        public override ProcessingStepType ProcessingStepType { get => ProcessingStepType.Burn; }
        public override double Diameter { get; } = -1;
        public override double Volume { get; } = -1;
        public override double Distance { get; } = -1;
        public override double Thickness { get; } = -1;
        public override double Section { get; }
        public double MinX { get; }
        public double MaxX { get; }
        public double MinQ { get; }
        public double MaxQ { get; }
        /// <summary>
        /// The -1 initializers of Distance and Thickness are replaced here, because a get-only
        /// auto-property can still be assigned in the constructor after its initializer runs.
        /// </summary>
        public Burn(double distance, double depth, double minX, double maxX, double minQ, double maxQ)
        {
            Distance = distance;
            Thickness = depth;
            // Section is the cut area: a distance of 200 and a depth of 3 give 600.
            Section = Distance * Thickness;
            MinX = minX; MaxX = maxX;
            MinQ = minQ; MaxQ = maxQ;
        }
        public override string ToString()
        {
            return "Plasma cut a distance of " + Distance.ToString(CultureInfo.InvariantCulture) + "mm up to a depth of " + Thickness.ToString(CultureInfo.InvariantCulture) + "mm";
        }
    }

    public class Marking : ProcessingStep, IHasPositions
    {
        public override string Identifier { get; }
        public override ProcessingStepType ProcessingStepType { get => ProcessingStepType.Mark; }
        public override double Diameter { get; }
        public override double Volume { get; } = -1;
        public override double Distance { get; }
        public override double Thickness { get; } = -1;
        public override double Section { get; } = -1;
        public double MinX { get; }

        public double MaxX { get; }

        public double MinQ { get; }

        public double MaxQ { get; }

        /// <summary>
        /// Distance and Diameter take the line length and the diameter, while Volume, Thickness and
        /// Section stay -1.
        /// </summary>
        public Marking(double lineDistance, double diameter, double minX, double maxX, double minQ, double maxQ)
        {
            Distance = lineDistance;
            Diameter = diameter;
            MinX = minX; MaxX = maxX;
            MinQ = minQ; MaxQ = maxQ;
        }
    }

    internal class Saw : ProcessingStep
    {
        public override string Identifier { get; }
        public override ProcessingStepType ProcessingStepType { get => ProcessingStepType.Saw; }
        public override double Section { get; }
        public override double Diameter { get; } = -1;
        public override double Volume { get; } = -1;
        public override double Distance { get; } = -1;
        public override double Thickness { get; } = -1;
        /// <summary>
        /// Takes the section as given; Distance stays at its -1 initializer.
        /// </summary>
        public Saw(double section)
        {
            Section = section;
        }

        public Saw(double height, double depth, double angle)
        {
            // Converts degrees to radians for Math.Cos, because the cut length grows as the cut
            // leans. A height of 10 at 60 degrees gives 10 / 0.5 = 20, and with depth 3 the
            // section is 60. Near 90 degrees the cosine nears zero and the distance becomes very
            // large. Thickness stays -1.
            double angleRad = angle / 180 * Math.PI;
            Distance = height / Math.Cos(angleRad);
            Section = Distance * depth;
        }
    }
}
