/*
 * Turns a DSTV NC stream into an NcDocument with one pass over its lines, driven by the name of
 * the current block. The first meaningful line must be ST. After that, any line that starts with a
 * non-blank character names a new block, and indented lines are data for that block. ST data goes
 * by position to ReadHeaderLine, each AK, IK, KO or PU block opens a new Contour that later lines
 * feed through ReadContourLine, BO lines become holes through ReadBoreLine, and EN stops reading.
 * Errors are collected rather than thrown, and contours left without points are dropped at the
 * end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Zenledex.NcParser.DStV
{
    /// <summary>
    /// Reads a DSTV NC file: the ST block (comment lines starting with "**", then the header lines in
    /// standard order), contour blocks AK, IK, KO, PU, the BO block and EN. Other blocks (SI, SC, ...) are skipped.
    /// </summary>
    public class DStVNcParser
    {
        /// <summary>
        /// Optional sign, digits, an optional decimal part, then at most one lowercase letter.
        /// "50.00o" splits into 50.00 and 'o', while ".5", "1e3" and "5ab" do not match.
        /// </summary>
        private static readonly Regex numberToken = new Regex(@"^([-+]?\d+(?:\.\d*)?)([a-z]?)$");
        private static readonly string[] contourBlocks = { "AK", "IK", "KO", "PU" };

        /// <summary>
        /// Reads the whole stream; returns false, with the errors found, when the file does not follow the format.
        /// </summary>
        public bool TryParse(Stream ncStream, out NcDocument document, out List<Error> errors)
        {
            document = new NcDocument();
            errors = new List<Error>();
            string[] lines;
            // Disposing the reader also closes ncStream, so the caller cannot read the stream
            // again afterwards.
            using (StreamReader reader = new StreamReader(ncStream))
                lines = reader.ReadToEnd().Replace("\r\n", "\n").Split('\n');

            string block = null;
            int headerIndex = 0;
            bool ended = false;
            Contour contour = null;
            // Reading stops right after the EN line, so anything after it is ignored.
            for (int i = 0; i < lines.Length && !ended; i++)
            {
                string line = lines[i];
                int lineNumber = i + 1;
                // Comment lines are skipped everywhere, even inside the header, so they never use
                // up one of the 24 header positions.
                if (line.StartsWith("**")) continue;
                if (block == null)
                {
                    if (line.Trim().Length == 0) continue;
                    // Only leading blank lines may come before ST. The first other line must be
                    // exactly "ST", apart from trailing whitespace.
                    if (line.TrimEnd() != "ST") { errors.Add(new Error(lineNumber, "File does not start with an ST block")); break; }
                    block = "ST";
                    continue;
                }
                // A line that starts at column 0 always names a block, so data lines, header
                // values included, must be indented.
                if (line.Length > 0 && !char.IsWhiteSpace(line[0]))
                {
                    block = line.TrimEnd();
                    // The name is kept even when it is malformed. Well-formed names other than the
                    // contour blocks and BO, such as SI, raise no error, and their lines fall
                    // through both branches below unread.
                    if (!Regex.IsMatch(block, "^[A-Z][A-Z0-9]$")) errors.Add(new Error(lineNumber, $"Unknown block \"{block}\""));
                    if (block == "EN") ended = true;
                    if (contourBlocks.Contains(block))
                    {
                        // Each contour block line starts a separate Contour, so two AK blocks give
                        // two contours.
                        contour = new Contour { ContourType = GetContourType(block) };
                        document.Contours.Add(contour);
                    }
                    continue;
                }
                if (block == "ST")
                {
                    // Blank header lines also count as a position here, because the blank-line
                    // check comes further down. Lines after the 24th are ignored.
                    if (headerIndex < 24) ReadHeaderLine(document.Header, headerIndex++, line.Trim(), lineNumber, errors);
                    continue;
                }
                if (line.Trim().Length == 0) continue;
                // Tokens are split on spaces and tabs, so the view letter and each number must be
                // separate tokens, as in "o 50.00 20.00".
                string[] tokens = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (contourBlocks.Contains(block))
                    ReadContourLine(contour, tokens, lineNumber, errors);
                else if (block == "BO")
                    ReadBoreLine(document, tokens, lineNumber, errors);
            }

            // At most one of these end checks adds an error. The header and EN errors are added
            // only when nothing went wrong before, so the first real error is not buried.
            if (block == null) errors.Add(new Error(1, "File is empty"));
            else if (headerIndex < 24 && errors.Count == 0) errors.Add(new Error(lines.Length, $"Header has {headerIndex} of 24 lines"));
            else if (!ended && errors.Count == 0) errors.Add(new Error(lines.Length, "EN block is missing"));
            // ToList takes a snapshot, because removing items while enumerating the list itself
            // would throw. This also drops contours whose lines were all rejected.
            foreach (Contour empty in document.Contours.Where(c => c.ContourEntries.Count == 0).ToList())
                document.Contours.Remove(empty);
            // The document stays filled with whatever was read, even when this returns false.
            return errors.Count == 0;
        }

        private static ContourType GetContourType(string block)
        {
            switch (block)
            {
                case "KO": return ContourType.OuterMarking;
                case "PU": return ContourType.InnerMarking;
                default: return ContourType.Notched;
            }
        }

        private static void ReadHeaderLine(Header header, int index, string value, int lineNumber, List<Error> errors)
        {
            // Position 7 (the eighth line) is stored as raw text. Positions 8 to 19 must be
            // numbers, and 13 to 15 are checked but not stored.
            if (index == 7) { header.ProfileType = value; return; }
            if (index < 8 || index > 19) return;
            // The length line may carry the saw length after a comma.
            string number = index == 8 ? value.Split(',')[0].Trim() : value;
            // NumberStyles.Float accepts a sign, a decimal point, an exponent and surrounding
            // blanks. An empty line in this range fails and is reported.
            if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed))
            {
                errors.Add(new Error(lineNumber, $"Header value \"{value}\" is not a number"));
                return;
            }
            switch (index)
            {
                case 8: header.Length = parsed; break;
                case 9: header.Width = parsed; break;
                case 10: header.Height = parsed; break;
                case 11: header.FlangeThickness = parsed; break;
                case 12: header.WebThickness = parsed; break;
                case 16: header.WebMiterFront = parsed; break;
                case 17: header.WebMiterBack = parsed; break;
                case 18: header.FlangeMiterFront = parsed; break;
                case 19: header.FlangeMiterBack = parsed; break;
            }
        }

        private static bool TryGetViewDirection(string token, out ViewDirection viewDirection)
        {
            switch (token)
            {
                case "o": viewDirection = ViewDirection.WebInside; return true;
                case "v": viewDirection = ViewDirection.FlangeTop; return true;
                case "u": viewDirection = ViewDirection.WebOutside; return true;
                case "h": viewDirection = ViewDirection.FlangeBottom; return true;
                // The out value is only a placeholder here; callers go by the false return.
                default: viewDirection = ViewDirection.FlangeTop; return false;
            }
        }

        /// <summary>
        /// Splits a token such as "50.00o" into its number and the letter written right after it ('\0' for none).
        /// </summary>
        private static bool TryReadNumber(string token, out double value, out char suffix)
        {
            Match match = numberToken.Match(token);
            value = 0;
            suffix = '\0';
            if (!match.Success) return false;
            // The regex has already checked group 1, so this Parse cannot fail.
            value = double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            if (match.Groups[2].Value.Length > 0) suffix = match.Groups[2].Value[0];
            return true;
        }

        /// <summary>
        /// Reads the view letter of a block line and the numbers after it.
        /// </summary>
        private static bool TryReadPoint(string[] tokens, int lineNumber, List<Error> errors, out ViewDirection viewDirection, out double[] values, out char[] suffixes)
        {
            // values[i - 1] and suffixes[i - 1] belong to tokens[i]. Blank lines are skipped
            // earlier, so tokens[0] always exists, but a line holding only the view letter gives
            // empty arrays, which callers reject by count.
            values = new double[tokens.Length - 1];
            suffixes = new char[tokens.Length - 1];
            if (!TryGetViewDirection(tokens[0], out viewDirection))
            {
                errors.Add(new Error(lineNumber, $"Unknown view direction \"{tokens[0]}\""));
                return false;
            }
            for (int i = 1; i < tokens.Length; i++)
            {
                // Stops at the first bad token, so each line adds at most one error.
                if (!TryReadNumber(tokens[i], out values[i - 1], out suffixes[i - 1]))
                {
                    errors.Add(new Error(lineNumber, $"\"{tokens[i]}\" is not a number"));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A contour point: view, X (with dimension reference), Q (with cope letter), radius, then angle/distance pairs of weld preparations.
        /// </summary>
        private static void ReadContourLine(Contour contour, string[] tokens, int lineNumber, List<Error> errors)
        {
            if (!TryReadPoint(tokens, lineNumber, errors, out ViewDirection viewDirection, out double[] values, out char[] suffixes)) return;
            // Because && binds tighter than ||, the accepted counts are 2, 3, 5, 7 and so on. Four
            // values (X, Q, radius and a lone angle) are rejected, while five give one weld
            // preparation.
            if (values.Length < 2 || values.Length > 3 && values.Length % 2 == 0)
            {
                errors.Add(new Error(lineNumber, "Contour point needs X, Q, radius and pairs of weld preparation values"));
                return;
            }
            // The contour's view comes from its first accepted point; the views of later points
            // are ignored.
            if (contour.ContourEntries.Count == 0) contour.ViewDirection = viewDirection;
            ContourEntry entry = new ContourEntry
            {
                XCoordinate = values[0],
                QCoordinate = values[1],
                Radius = values.Length > 2 ? values[2] : 0,
                CopeType = suffixes[1] == 't' ? CopeType.Arc : suffixes[1] == 'w' ? CopeType.LineJointArc : CopeType.None,
            };
            // Pairs start after the radius, and each angle is converted to radians: 45 becomes
            // about 0.785.
            for (int i = 3; i + 1 < values.Length; i += 2)
                entry.WeldmentPreparations.Add(new WeldmentPreparation { Angle = values[i] / 180.0 * Math.PI, Distance = values[i + 1] });
            contour.ContourEntries.Add(entry);
        }

        /// <summary>
        /// A hole: view, X, Q (with 'g'/'l' thread, 's' sink or 'm' marking), diameter, depth (with 'l' for an oblong
        /// hole, followed by width, height, angle); a sink hole may carry width, height and angle as well.
        /// </summary>
        private static void ReadBoreLine(NcDocument document, string[] tokens, int lineNumber, List<Error> errors)
        {
            if (!TryReadPoint(tokens, lineNumber, errors, out ViewDirection viewDirection, out double[] values, out char[] suffixes)) return;
            if (values.Length < 3)
            {
                errors.Add(new Error(lineNumber, "Hole needs X, Q and diameter"));
                return;
            }
            BoreHole hole;
            // The 'l' after the depth is checked before any letter after Q, so an oblong hole wins
            // over a thread, sink or marking flag.
            if (values.Length > 3 && suffixes[3] == 'l')
            {
                if (values.Length < 7)
                {
                    errors.Add(new Error(lineNumber, "Long hole needs width, height and angle"));
                    return;
                }
                // Example: "o 100 50 22 10l 40 22 0" gives X 100, Q 50, diameter 22, depth 10,
                // width 40, height 22 and angle 0.
                hole = new LongHole { Width = values[4], Height = values[5], Angle = values[6] };
            }
            else if (suffixes[1] == 's')
                hole = new SinkHole { Angle = values.Length > 6 ? values[6] : 0 };
            else if (suffixes[1] == 'g' || suffixes[1] == 'l')
                hole = new ThreadedBore();
            else if (suffixes[1] == 'm')
                hole = new BoreMarking();
            else
                hole = new ThroughBore();
            hole.ViewDirection = viewDirection;
            hole.XCoordinate = values[0];
            hole.QCoordinate = values[1];
            hole.Diameter = values[2];
            // Holes written without a depth get 0. For a long hole this is the number in front of
            // the 'l'.
            hole.Depth = values.Length > 3 ? values[3] : 0;
            document.BoreHoles.Add(hole);
        }
    }
}
