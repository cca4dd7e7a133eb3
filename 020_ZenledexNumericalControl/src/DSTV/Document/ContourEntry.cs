/*
 * Holds one vertex of a DSTV contour as X/Q coordinates in a view's plane, together with a
 * cope-type character, an arc radius and any weld preparation pairs, and renders it as one text
 * line of its contour block. The constructor projects a 3D point through PlanarVertex for the
 * given view, and NcContour may later clamp or shift X and Q in place. Before ToString runs, the
 * owning NcContour collects GetFormattingList from every entry and keeps the largest width per
 * column index. It then assigns that shared dictionary to formattingData, so all lines of one
 * contour right-align. Lengths are written in millimetres (×1000) and angles in degrees.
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
    internal class ContourEntry
    {
        public ViewDirection ViewDirection { get; }

        public string DirectionAbbreviation { get; }

        public double XCoordinate { get; internal set; }
        public double QCoordinate { get; set; }

        public char CopeType { get; set; }

        public double ArcRadius { get; set; }

        public List<WeldPreparationData> WeldPreparation { get; }

        /// <summary>
        /// Straight-line distance in the X/Q plane, ignoring view and cope type; entries at (0, 0)
        /// and (3, 4) are 5 apart.
        /// </summary>
        public double DistanceTo(ContourEntry otherEntry)
        {
            return Math.Sqrt(
                Math.Pow(XCoordinate - otherEntry.XCoordinate, 2) + Math.Pow(QCoordinate - otherEntry.QCoordinate, 2));
        }

        internal ContourEntry(ViewDirection viewDirection, Point point, char copeType, double arcRadius)
        {
            ViewDirection = viewDirection;
            DirectionAbbreviation = Utility.GetViewDirectionAbbreviation(viewDirection);
            PlanarVertex vertex = new PlanarVertex(point, viewDirection);
            XCoordinate = vertex.X;
            QCoordinate = vertex.Q;
            CopeType = copeType;
            ArcRadius = arcRadius;
            WeldPreparation = new List<WeldPreparationData>();
        }

        /// <summary>
        /// Caps each coordinate from above only, so values below the bounds, including negatives,
        /// pass through unchanged; X 12.5 with xBound 12 becomes 12.
        /// </summary>
        internal void ClampCoordinates(double xBound, double qBound)
        {
            XCoordinate = Math.Min(XCoordinate, xBound);
            QCoordinate = Math.Min(QCoordinate, qBound);
        }

        /// <summary>
        /// formattingData must be assigned first, because GetNumberString looks it up without a
        /// null check. Each value is scaled to output units before formatting: with two decimal
        /// places, X 0.25 becomes "250.00". Weld pairs are appended in list order after the radius.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("  ");
            builder.Append(DirectionAbbreviation);
            builder.Append(' ');

            builder.Append(GetNumberString(XCoordinate * 1000.0, 1));
            builder.Append(Utility.GetDimensionReferenceDescriptor(ViewDirection));
            builder.Append(' ');

            builder.Append(GetNumberString(QCoordinate * 1000.0, 2));
            builder.Append(CopeType);
            builder.Append(' ');

            builder.Append(GetNumberString(ArcRadius * 1000.0, 3));

            int counter = 3;
            foreach (WeldPreparationData weldData in WeldPreparation)
            {
                builder.Append(' ');
                builder.Append(GetNumberString(weldData.WeldPreparationAngle / Math.PI * 180, counter++));
                builder.Append(' ');
                builder.Append(GetNumberString(weldData.WeldPreparationDistance * 1000, counter++));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns the unpadded width of each column using the same rounding and fixed-point format
        /// as GetNumberString, so the maximum over all entries is exactly the width that
        /// right-aligns that column.
        /// </summary>
        internal List<(int Index, int Length)> GetFormattingList()
        {
            var returnList = new List<(int, int)>
            {
                (1, Math.Round(XCoordinate * 1000.0, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture).Length),
                (2, Math.Round(QCoordinate * 1000.0, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture).Length),
                (3, Math.Round(ArcRadius * 1000.0, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture).Length)
            };
            int counter = 3;
            foreach (WeldPreparationData weldData in WeldPreparation)
            {
                returnList.Add((counter++, Math.Round(weldData.WeldPreparationAngle / Math.PI * 180, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture).Length));
                returnList.Add((counter++, Math.Round(weldData.WeldPreparationDistance * 1000, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture).Length));
            }

            return returnList;
        }

        /// <summary>
        /// Rounds to Settings.DecimalPoints and prints in fixed-point with invariant culture, so
        /// the decimal separator is always a dot, then left-pads with spaces to the width stored
        /// for index. A missing key, or a string already at or over that width, gets no padding.
        /// With width 7, "250.00" becomes " 250.00".
        /// </summary>
        private string GetNumberString(double value, int index)
        {
            string CreatePaddedString(string input)
            {
                int numberPaddingAmount = formattingData.ContainsKey(index) ? (formattingData[index] - input.Length) : 0;

                StringBuilder numberBuilder = new StringBuilder();

                for (int x = 0; x < numberPaddingAmount; x++)
                {
                    numberBuilder.Append(' ');
                }

                numberBuilder.Append(input);

                return numberBuilder.ToString();
            }

            string unpaddedString = Math.Round(value, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture);

            return CreatePaddedString(unpaddedString);
        }

        /// <summary>
        /// Maps column index to maximum text width; one dictionary is shared by all entries of a
        /// contour and is replaced on each NcContour.ToString call.
        /// </summary>
        internal Dictionary<int, int> formattingData { get; set; }
    }

    /// <summary>
    /// Weld preparation pair in internal units: when written, the angle is converted from radians
    /// to degrees and the distance is multiplied by 1000. ToString here rounds but uses the default
    /// number format, so trailing zeros are dropped: an angle of π/6 prints as 30, not 30.00.
    /// </summary>
    internal readonly struct WeldPreparationData
    {
        public readonly double WeldPreparationAngle;
        public readonly double WeldPreparationDistance;

        public WeldPreparationData(double weldPreparationAngle, double weldPreparationDistance)
        {
            WeldPreparationAngle = weldPreparationAngle;
            WeldPreparationDistance = weldPreparationDistance;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(' ');
            builder.Append(Math.Round(WeldPreparationAngle / Math.PI * 180, Settings.DecimalPoints)
                .ToString(CultureInfo.InvariantCulture));
            builder.Append(' ');
            builder.Append(Math.Round(WeldPreparationDistance * 1000, Settings.DecimalPoints)
                .ToString(CultureInfo.InvariantCulture));

            return builder.ToString();
        }
    }
}
