/*
 * Captures a beam's profile dimensions and miter angles and writes them as the profile part of a
 * DSTV header. ToString writes the profile type and type abbreviation, then the numeric fields:
 * lengths converted from metres to millimetres, miter angles from radians to degrees, and weight
 * and coating area unchanged. All numeric lines are right-aligned to one width from
 * GetPaddingInfo, and four part info lines close the block. NcDocument reads Length and the
 * heights to clamp plate contours and stretches Length for weld warp.
 */
using Zenledex.NumericalControl.DSTV.BeamHandling;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Zenledex.NumericalControl.DSTV.Document
{
    public class ProfileData
    {
        /// <summary>
        /// For type B beams, flange height and thickness are forced to 0. ProfileHeight takes the
        /// beam's width, and each miter tuple gives the web angle first and the flange angle
        /// second.
        /// </summary>
        internal ProfileData(INcBeam beam)
        {
            ProfileType = beam.ProfileSize;
            Abbreviation = beam.TypeAbbreviation;
            Length = beam.Length;
            SawLength = 0;
            ProfileHeight = beam.Width;
            FlangeHeight = beam.TypeAbbreviation == NcBeamType.B ? 0.0 : beam.Height;
            FlangeThickness = beam.TypeAbbreviation == NcBeamType.B ? 0.0 : beam.FlangeThickness;
            WebThickness = beam.WebThickness;
            Radius = beam.Radius;
            WeightPerMeter = beam.WeightPerMeter;
            CoatingAreaPerMeter = beam.CoatingArea;
            (MiterWebFront, MiterFlangeFront) = beam.StartMiterAngles;
            (MiterWebBack, MiterFlangeBack) = beam.EndMiterAngles;

            // beam.PartInfo must not be null. The array is grown to at least four slots and the
            // new slots are filled with empty strings, so two given lines yield ["a", "b", "",
            // ""]. Longer arrays keep all their entries, but ToString writes only the first four.
            string[] partInfo = beam.PartInfo;
            int givenCount = partInfo.Length;
            Array.Resize(ref partInfo, Math.Max(givenCount, 4));
            this.PartInfo = partInfo;
            for (int i = givenCount; i < 4; i++)
            {
                PartInfo[i] = "";
            }
        }

        public string ProfileType { get; set; }
        public NcBeamType Abbreviation { get; set; }
        public double Length { get; set; }
        public double SawLength { get; set; }
        public double ProfileHeight { get; set; }
        public double FlangeHeight { get; set; }
        public double FlangeThickness { get; set; }
        public double WebThickness { get; set; }
        public double Radius { get; set; }
        public double WeightPerMeter { get; set; }
        public double CoatingAreaPerMeter { get; set; }
        public double MiterFlangeFront { get; set; }
        public double MiterFlangeBack { get; set; }
        public double MiterWebFront { get; set; }
        public double MiterWebBack { get; set; }
        public string[] PartInfo { get; set; } = new string[4];
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            string prefix = "  ";

            builder.AppendLine(prefix + ProfileType.ToString());
            builder.AppendLine(prefix + Abbreviation.ToString());

            // Length is not part of the width calculation, so a wider length line is printed
            // unpadded. With two decimals, Length 6.5 gives "6500.00", while the other lines align
            // to the widest of themselves; at width 6, "10.70" becomes " 10.70".
            int paddingInfo = GetPaddingInfo();

            // A positive saw length follows the length after a comma with width 0, so it is never
            // padded. The constructor starts it at 0, so this branch needs a later assignment.
            if (SawLength <= 0)
            {
                builder.AppendLine(prefix + GetNumberString(Length * 1000.0, paddingInfo));
            }
            else
            {
                builder.AppendLine(prefix + GetNumberString(Length * 1000.0, paddingInfo) + ", " + GetNumberString(SawLength * 1000.0, 0));
            }

            builder.AppendLine(prefix + GetNumberString(ProfileHeight * 1000.0, paddingInfo));
            builder.AppendLine(prefix + GetNumberString(FlangeHeight * 1000.0, paddingInfo));
            builder.AppendLine(prefix + GetNumberString(FlangeThickness * 1000.0, paddingInfo));
            builder.AppendLine(prefix + GetNumberString(WebThickness * 1000.0, paddingInfo));
            builder.AppendLine(prefix + GetNumberString(Radius * 1000.0, paddingInfo));
            builder.AppendLine(prefix + GetNumberString(WeightPerMeter, paddingInfo));
            builder.AppendLine(prefix + GetNumberString(CoatingAreaPerMeter, paddingInfo));
            builder.AppendLine(prefix + GetNumberString(MiterWebFront / Math.PI * 180.0, paddingInfo));
            builder.AppendLine(prefix + GetNumberString(MiterWebBack / Math.PI * 180.0, paddingInfo));
            builder.AppendLine(prefix + GetNumberString(MiterFlangeFront / Math.PI * 180.0, paddingInfo));
            builder.AppendLine(prefix + GetNumberString(MiterFlangeBack / Math.PI * 180.0, paddingInfo));


            // Exactly four info lines are written, so a PartInfo array shorter than four, which
            // the public setter allows, makes this throw.
            for (int x = 0; x < 4; x++)
            {
                builder.AppendLine(prefix + PartInfo[x]);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Width of the widest rounded fixed-point value among the numeric fields other than
        /// Length, seeded with 0.
        /// </summary>
        private int GetPaddingInfo()
        {
            var sizeList = new List<int>{
                Math.Round(ProfileHeight * 1000.0, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture).Length,
                Math.Round(FlangeHeight * 1000.0, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture).Length,
                Math.Round(FlangeThickness * 1000.0, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture).Length,
                Math.Round(WebThickness * 1000.0, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture).Length,
                Math.Round(Radius * 1000.0, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture).Length,
                Math.Round(WeightPerMeter, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture).Length,
                Math.Round(CoatingAreaPerMeter, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture).Length,
                Math.Round(MiterWebFront / Math.PI * 180.0, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture).Length,
                Math.Round(MiterWebBack / Math.PI * 180.0, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture).Length,
                Math.Round(MiterFlangeFront / Math.PI * 180.0, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture).Length,
                Math.Round(MiterFlangeBack / Math.PI * 180.0, Settings.DecimalPoints).ToString(string.Format("F{0}", Settings.DecimalPoints), CultureInfo.InvariantCulture).Length,
            };

            return sizeList.Aggregate(0, Math.Max);
        }

        /// <summary>
        /// Rounds and prints the same way ContourEntry does, then left-pads to paddingInfo; a
        /// string already that long or longer is returned unchanged.
        /// </summary>
        private string GetNumberString(double value, int paddingInfo)
        {
            string CreatePaddedString(string input)
            {
                int numberPaddingAmount = paddingInfo - input.Length;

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
    }
}
