/*
 * Groups the contour entries of one view and contour type and writes them as a DSTV block.
 * ToString first computes shared column widths from all entries, then emits a block code for the
 * type, or nothing at all when that block is switched off in Settings.BlockExport. It writes each
 * entry and then repeats the first one. ApplyWeldWarpFactor, ApplyOffset and ClampCoordinates
 * change entry coordinates in place and take effect only if called before writing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.NumericalControl.DSTV.Document;
using Zenledex.NumericalControl.DSTV.GeometryDetection.DataStructures;
using Zenledex.Core.Numerics;

namespace Zenledex.NumericalControl.DSTV.Document
{
    internal class NcContour
    {
        internal List<ContourEntry> ContourEntries { get; } = new List<ContourEntry>();

        internal NcContour(ViewDirection viewDirection, ContourType type)
        {
            ViewDirection = viewDirection;
            ContourType = type;
        }

        internal void ClampCoordinates(double xBound, double qBound)
        {
            foreach (ContourEntry entry in ContourEntries)
            {
                entry.ClampCoordinates(xBound, qBound);
            }
        }

        /// <summary>
        /// An empty entry list makes First throw. Unknown contour types get no block code, but
        /// their entries are still written.
        /// </summary>
        public override string ToString()
        {
            PopulateFormattingData();

            StringBuilder builder = new StringBuilder();

            switch (ContourType)
            {
                case ContourType.Inner:
                    if (!Settings.BlockExport[BlockType.InnerContours]) return "";
                    builder.AppendLine("IK");
                    break;
                case ContourType.Outer:
                    if (!Settings.BlockExport[BlockType.OuterContours]) return "";
                    builder.AppendLine("AK");
                    break;
                case ContourType.Mark:
                    if (!Settings.BlockExport[BlockType.Marking]) return "";
                    builder.AppendLine("KO");
                    break;
                case ContourType.Powder:
                    if (!Settings.BlockExport[BlockType.Pulver]) return "";
                    builder.AppendLine("PU");
                    break;
                default:
                    break;
            }
            foreach (ContourEntry entry in ContourEntries)
            {
                entry.formattingData = formattingData;
                builder.AppendLine(entry.ToString());
            }
            // Repeating the first vertex closes the polygon.
            builder.AppendLine(ContourEntries.First().ToString());

            return builder.ToString();
        }

        /// <summary>
        /// For each column index the largest width over all entries wins, so widths 5 and 7 give 7.
        /// </summary>
        private void PopulateFormattingData()
        {
            formattingData = new Dictionary<int, int>();
            foreach (ContourEntry entry in ContourEntries)
            {
                foreach ((int index, int length) in entry.GetFormattingList())
                {
                    formattingData[index] = formattingData.ContainsKey(index) ? Math.Max(length, formattingData[index]) : length;
                }
            }
        }

        private Dictionary<int, int> formattingData;

        internal ViewDirection ViewDirection { get; }
        internal ContourType ContourType { get; }

        /// <summary>
        /// Stretches X by weldWarpFactor per thousand of its own value: with factor 2, X 5.0
        /// becomes 5.01. Zero, negative or tiny factors leave the contour unchanged, and non-outer
        /// contours scale every entry.
        /// </summary>
        internal void ApplyWeldWarpFactor(double weldWarpFactor)
        {
            if (weldWarpFactor <= 1e-6)
            {
                return;
            }
            if (ContourType != ContourType.Outer)
            {
                foreach (ContourEntry entry in ContourEntries)
                {
                    entry.XCoordinate += entry.XCoordinate * weldWarpFactor / 1000;
                }
                return;
            }

            // The sorted list holds the same entry objects, so changes reach ContourEntries.
            // Sorted positions 0 and 1 are skipped by the loop, and positions 2 up to the
            // third-last are scaled individually. The last two both move by the shift computed
            // from the last one, so X [0,0,3,3,6,6] with factor 2 becomes
            // [0,0,3.006,3.006,6.012,6.012]. Fewer than two entries make the indexing below throw.
            List<ContourEntry> contour = ContourEntries.OrderBy(entry => entry.XCoordinate).ToList();

            for (int idx = 2; idx < contour.Count - 2; idx++)
            {
                ContourEntry entry = contour[idx];
                entry.XCoordinate += entry.XCoordinate * weldWarpFactor / 1000;
            }

            ContourEntry lastEntry = contour[contour.Count - 1];
            ContourEntry secondToLastEntry = contour[contour.Count - 2];
            double factor = lastEntry.XCoordinate * weldWarpFactor / 1000;
            lastEntry.XCoordinate += factor;
            secondToLastEntry.XCoordinate += factor;
        }

        /// <summary>
        /// Shifts every X by offset; magnitudes below 1e-6 are skipped.
        /// </summary>
        internal void ApplyOffset(double offset)
        {
            if (Math.Abs(offset) < 1e-6)
            {
                return;
            }
            foreach (ContourEntry entry in ContourEntries)
            {
                entry.XCoordinate += offset;
            }
        }
    }
}
