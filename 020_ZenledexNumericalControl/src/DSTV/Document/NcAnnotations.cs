/*
 * Turns plate features into DSTV NC text lines: NcSignature for marking text, and an
 * NcHoleDescriptor family for clearance holes, counterbores, countersinks and long holes. Each
 * object projects its 3D position into a PlanarVertex for its view direction. ApplyWeldWarp,
 * ApplyWeldWarpFactor or ApplyOffset can shift its X, and ToString renders it as two spaces and
 * the view abbreviation, then X and Q scaled by 1000. Hole descriptors support column alignment:
 * GetFormattingInfo reports each field's unpadded width and GetNumberString pads fields to widths
 * stored in FormattingInformation, so X shifts must come before widths are gathered.
 */
using Zenledex.Core.Numerics;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.NumericalControl.DSTV.GeometryDetection.DataStructures;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Zenledex.NumericalControl.DSTV.Document
{
    /// <summary>
    /// Represents a signature / marking in a NC file.
    /// </summary>
    internal class NcSignature
    {
        internal ViewDirection ViewDirection { get; }
        internal PlanarVertex Position { get; private set; }
        internal double Angle { get; }
        internal int Height { get; }
        internal string Text { get; }

        /// <summary>
        /// Acos of the orientation's X component gives an unsigned angle in 0..π for a unit
        /// orientation, and a negative Q component flips its sign. Example: orientation (0, -1, 0)
        /// in the Front view gives π/2, negated to -π/2 and written as -90.
        /// </summary>
        internal NcSignature(ViewDirection viewDirection, ISignatureElement signatureElement)
        {
            this.ViewDirection = viewDirection;

            //Calculate the position.
            Position = new PlanarVertex(signatureElement.Position, viewDirection);

            //Calculate the angle of the signature in the dstv coordinate system-
            Angle = Math.Acos(Vector.UnitX.Dot(signatureElement.Orientation));

            //Determine the sign of the angle.
            if (GetQPart(signatureElement.Orientation) < 0)
                Angle *= -1;


            // Text height is rounded to a whole number; Convert.ToInt32 throws OverflowException
            // for values outside the int range.
            Height = Convert.ToInt32(Math.Round(signatureElement.TextHeight, 0));

            Text = signatureElement.Text;

            // Front and Back read Y, Top and Bottom read Z; any other view returns 0, so its angle
            // is never negated.
            double GetQPart(Vector vector)
            {
                switch (this.ViewDirection)
                {
                    case ViewDirection.Front:
                    case ViewDirection.Back:
                        return vector.Y;
                    case ViewDirection.Top:
                    case ViewDirection.Bottom:
                        return vector.Z;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Stretches X in proportion to its own value: with X = 2.0 and a factor of 1.5, X becomes
        /// 2.0 + 2.0 × 1.5 / 1000 = 2.003. Position is a class instance, so the vertex is changed
        /// in place.
        /// </summary>
        internal void ApplyWeldWarp(double weldWarpFactor)
        {
            Position.X += (Position.X * weldWarpFactor / 1000.0);
        }

        public override string ToString()
        {
            StringBuilder signature = new StringBuilder();
            signature.Append("  ");
            signature.Append(Utility.GetViewDirectionAbbreviation(ViewDirection));
            signature.Append(' ');
            // X and Q are multiplied by 1000 and rounded to Settings.DecimalPoints but written
            // without a fixed digit count, so trailing zeros are dropped; the angle is turned from
            // radians into degrees.
            signature.Append(Math.Round(Position.X * 1000, Settings.DecimalPoints).ToString(CultureInfo.InvariantCulture));
            signature.Append(Utility.GetDimensionReferenceDescriptor(ViewDirection));
            signature.Append(' ');
            signature.Append(Math.Round(Position.Q * 1000, Settings.DecimalPoints).ToString(CultureInfo.InvariantCulture));
            signature.Append(' ');
            signature.Append(Math.Round((Angle / Math.PI) * 180, Settings.DecimalPoints).ToString(CultureInfo.InvariantCulture));
            signature.Append(' ');
            signature.Append(Height.ToString(CultureInfo.InvariantCulture)); //The signatures apparently is always in mm
            signature.Append(' ');
            signature.Append(Text);

            return signature.ToString();
        }
    }

    /// <summary>
    /// Represents bore hole descriptors in NC file representation.
    /// </summary>
    internal abstract class NcHoleDescriptor
    {
        internal ViewDirection ViewDirection { get; }
        internal PlanarVertex Center { get; }
        internal double Radius { get; }
        /// <summary>
        /// Of the descriptors shown, only clearance holes and counterbores write this, as the
        /// character right after Q.
        /// </summary>
        internal ThreadType Thread { get; set; }

        //Optional fields for counter bores.
        protected internal double Depth { get; protected set; }
        protected internal double Width { get; protected set; }
        protected internal double Height { get; protected set; }
        protected internal double Angle { get; protected set; }

        // Stores the minimum string length for a given formatting key (necessary for allgined text of different holes)
        // Key denotes the respective entry (eg "X") and int value denotes the character length.
        internal Dictionary<string, int> FormattingInformation { get; set; } = new Dictionary<string, int>();

        /// <summary>
        /// Projects the 3D center into the view's plane; Depth, Width, Height and Angle stay 0
        /// unless a subclass sets them.
        /// </summary>
        internal NcHoleDescriptor(ViewDirection viewDirection, Point center, double radius)
        {
            this.ViewDirection = viewDirection;
            Center = new PlanarVertex(center, viewDirection);
            this.Radius = radius;
        }

        internal abstract BoreHoleType HoleType { get; }

        /// <summary>
        /// The same proportional stretch as for signatures: X grows by X × factor / 1000.
        /// </summary>
        internal void ApplyWeldWarpFactor(double weldWarpFactor)
        {
            // Adjust the center point for weld warp
            Center.X += Center.X * weldWarpFactor / 1000.0;
        }

        internal void ApplyOffset(double offset)
        {
            // Offsets smaller than 1e-06 in magnitude are ignored.
            if (Math.Abs(offset) < 1e-06)
                return;

            Center.X += offset;
        }

        /// <summary>
        /// Formats a field exactly as GetFormattingInfo measures it, then pads on the left.
        /// Example: with FormattingInformation["X"] = 8 and a value of 120 at two decimals,
        /// "120.00" gets two leading spaces.
        /// </summary>
        protected string GetNumberString(double value, string propertyName)
        {
            // Round number to maximum length
            string output = Math.Round(value, Settings.DecimalPoints).ToString($"F{Settings.DecimalPoints}", CultureInfo.InvariantCulture);

            //Pad the string with whitespace if required.
            return CreatePaddedString(output);

            // A missing key, or an input already as wide as the stored width, gives a count of
            // zero or less, so the loop adds nothing.
            string CreatePaddedString(string input)
            {
                //Calculate the number of leading spaces.
                int spaces = FormattingInformation.ContainsKey(propertyName) ?
                                           FormattingInformation[propertyName] - input.Length :
                                           0;

                StringBuilder paddedString = new StringBuilder();
                for (int i = 0; i < spaces; i++)
                {
                    paddedString.Append(' ');
                }
                paddedString.Append(input);

                return paddedString.ToString();
            }
        }

        public abstract override string ToString();

        /// <summary>
        /// Reports for each field key the length it takes before padding, with the same scaling as
        /// ToString: coordinates and depth times 1000, the radius times 2000 so the diameter is
        /// measured, and the angle in degrees. Storing the largest length per key across all
        /// descriptors in each one's FormattingInformation makes GetNumberString line their columns
        /// up.
        /// </summary>
        internal List<(string, int)> GetFormattingInfo()
        {
            string GetFormattedNumber(double value)
            {
                return Math.Round(value, Settings.DecimalPoints).ToString($"F{Settings.DecimalPoints}", CultureInfo.InvariantCulture);
            }

            return new List<(string, int)>
            {
                ("X", GetFormattedNumber(Center.X * 1000).Length),
                ("Q", GetFormattedNumber(Center.Q * 1000).Length),
                ("Radius", GetFormattedNumber(Radius * 2000).Length),
                ("Depth", GetFormattedNumber(Depth * 1000).Length),
                ("Width", GetFormattedNumber(Width * 1000).Length),
                ("Height", GetFormattedNumber(Height * 1000).Length),
                ("Angle", GetFormattedNumber((Angle / Math.PI) * 180).Length),
            };
        }
    }

    internal class ClearanceHoleDescriptor : NcHoleDescriptor
    {
        internal override BoreHoleType HoleType { get { return BoreHoleType.ClearanceHole; } }

        internal ClearanceHoleDescriptor(ViewDirection viewDirection, Point center, double radius) :
                                                          base(viewDirection, center, radius)
        {
        }

        /// <summary>
        /// Writes view, X, Q with the thread character, diameter and depth; Width, Height and Angle
        /// are not written.
        /// </summary>
        public override string ToString()
        {
            StringBuilder holeDescriptor = new StringBuilder();
            holeDescriptor.Append("  ");
            holeDescriptor.Append(Utility.GetViewDirectionAbbreviation(ViewDirection));
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Center.X * 1000, "X"));
            holeDescriptor.Append(Utility.GetDimensionReferenceDescriptor(ViewDirection));
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Center.Q * 1000, "Q"));
            holeDescriptor.Append(Thread.GetThreadDescriptor());
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Radius * 2000, "Radius"));
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Depth * 1000, "Depth"));

            return holeDescriptor.ToString();
        }
    }

    internal class CounterBoreDescriptor : NcHoleDescriptor
    {
        internal override BoreHoleType HoleType { get { return BoreHoleType.CounterBore; } }

        internal CounterBoreDescriptor(ViewDirection viewDirection, Point center, double radius, double boreDepth) :
                                       base(viewDirection, center, radius)
        {
            // Depth is the only extra field; the output layout matches a clearance hole.
            this.Depth = boreDepth;
        }

        public override string ToString()
        {
            StringBuilder holeDescriptor = new StringBuilder();
            holeDescriptor.Append("  ");
            holeDescriptor.Append(Utility.GetViewDirectionAbbreviation(ViewDirection));
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Center.X * 1000, "X"));
            holeDescriptor.Append(Utility.GetDimensionReferenceDescriptor(ViewDirection));
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Center.Q * 1000, "Q"));
            holeDescriptor.Append(Thread.GetThreadDescriptor());
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Radius * 2000, "Radius"));
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Depth * 1000, "Depth"));

            return holeDescriptor.ToString();
        }
    }

    internal class CounterSinkDescriptor : CounterBoreDescriptor
    {
        internal override BoreHoleType HoleType { get { return BoreHoleType.CounterSink; } }

        internal CounterSinkDescriptor(ViewDirection viewDirection, Point center, double radius,
                                       double boreDepth, double boreAngle) :
                                       base(viewDirection, center, radius, boreDepth)
        {
            // The angle is held in radians and turned into degrees only when written.
            this.Angle = boreAngle;
        }

        public override string ToString()
        {
            StringBuilder holeDescriptor = new StringBuilder();
            holeDescriptor.Append("  ");
            holeDescriptor.Append(Utility.GetViewDirectionAbbreviation(ViewDirection));
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Center.X * 1000, "X"));
            holeDescriptor.Append(Utility.GetDimensionReferenceDescriptor(ViewDirection));
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Center.Q * 1000, "Q"));
            // A fixed 's' follows Q in place of a thread character.
            holeDescriptor.Append('s');
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Radius * 2000, "Radius"));
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Depth * 1000, "Depth"));
            holeDescriptor.Append(' ');
            // Append fields for the counter bore with dummy values [0]
            holeDescriptor.Append(' ');
            // Width and Height are written as padded zeros.
            holeDescriptor.Append(GetNumberString(0, "Width"));
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(0, "Height"));
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Angle / Math.PI * 180, "Angle"));

            return holeDescriptor.ToString();
        }
    }

    internal class LongHoleDescriptor : NcHoleDescriptor
    {
        internal override BoreHoleType HoleType { get { return BoreHoleType.LongHole; } }

        /// <summary>
        /// Width, height, angle and depth are stored as given; the radius is still written as a
        /// diameter.
        /// </summary>
        internal LongHoleDescriptor(ViewDirection viewDirection, Point center, double radius, double width,
                                    double height, double angle, double depth) :
                                   base(viewDirection, center, radius)
        {
            this.Width = width;
            this.Height = height;
            this.Angle = angle;
            this.Depth = depth;
        }

        public override string ToString()
        {
            StringBuilder holeDescriptor = new StringBuilder();
            holeDescriptor.Append("  ");
            holeDescriptor.Append(Utility.GetViewDirectionAbbreviation(ViewDirection));
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Center.X * 1000, "X"));
            holeDescriptor.Append(Utility.GetDimensionReferenceDescriptor(ViewDirection));
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Center.Q * 1000, "Q"));
            // 's' after Q marks a positive depth; zero or negative depth gives a space.
            holeDescriptor.Append(Depth > 0 ? 's' : ' ');
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Radius * 2000, "Radius"));
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Depth * 1000, "Depth"));
            // 'l' follows the depth, then width, height and the angle in degrees.
            holeDescriptor.Append('l');
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Width * 1000, "Width"));
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Height * 1000, "Height"));
            holeDescriptor.Append(' ');
            holeDescriptor.Append(GetNumberString(Angle / Math.PI * 180, "Angle"));

            return holeDescriptor.ToString();
        }
    }

    public static class ThreadTypeExtensions
    {
        /// <summary>
        /// Maps a thread type to the character written after Q: 'g' for right-handed, 'l' for
        /// left-handed, and a space for None or any other value.
        /// </summary>
        public static char GetThreadDescriptor(this ThreadType threadType)
        {
            switch (threadType)
            {
                case ThreadType.None: { return ' '; }
                case ThreadType.RightHanded: { return 'g'; }
                case ThreadType.LeftHanded: { return 'l'; }
                default: { return ' '; }
            }
        }
    }
}
