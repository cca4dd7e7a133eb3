/*
 * Derives a profile's cross-section area from the DStV header, then its gross volume as section
 * times Length, both once at construction. It then reports them as XML together with a cutting
 * volume that the caller supplies.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using Zenledex.NcParser.DStV;

namespace Zenledex.NcCosting.Machines
{
    public class ProfileData
    {
        private readonly Header profileHeader;
        public double GrossVolume { get; private set; }
        public double ProfileSection { get; private set; }

        public ProfileData(Header header)
        {
            this.profileHeader = header;

            // CalculateVolume multiplies ProfileSection, so CalculateSection must run first;
            // otherwise the volume would be 0.
            CalculateSection();
            CalculateVolume();
        }

        private void CalculateSection()
        {
            double flangeSection = profileHeader.FlangeThickness * profileHeader.Height;
            double webSection = profileHeader.WebThickness * profileHeader.Width;
            double overlapSection = profileHeader.FlangeThickness * profileHeader.WebThickness;

            // ToUpper makes type codes case-insensitive. An unknown code gives section 0 and so
            // volume 0. For "I" with FlangeThickness 10, Height 200, WebThickness 6 and Width 300:
            // 2 x 2000 + 1800 - 2 x 60 = 5680.
            switch (profileHeader.ProfileType.ToUpper())
            {
                case "I":
                case "U":
                    ProfileSection = 2 * flangeSection + webSection - 2 * overlapSection;
                    break;
                case "RO":
                    // Tube section as the outer disc minus a disc whose diameter is the width
                    // minus two wall thicknesses, FlangeThickness.
                    ProfileSection = Math.PI * Math.Pow(profileHeader.Width / 2, 2) - Math.PI * Math.Pow((profileHeader.Width - 2 * profileHeader.FlangeThickness) / 2, 2);
                    break;
                case "RU":
                    // A solid disc whose diameter is the header Width.
                    ProfileSection = Math.PI * Math.Pow(profileHeader.Width / 2, 2);
                    break;
                case "B":
                    // Only WebThickness x Width is counted.
                    ProfileSection = webSection;
                    break;
                case "C":
                    ProfileSection = 2 * flangeSection + webSection - 2 * overlapSection;
                    break;
                case "L":
                case "T":
                    // One flange and one web, with their single shared overlap subtracted once.
                    ProfileSection = flangeSection + webSection - overlapSection;
                    break;
                case "M":
                    ProfileSection = 2 * (flangeSection + webSection - 2 * overlapSection);
                    break;
                default:
                    ProfileSection = 0;
                    break;
            }
        }

        private void CalculateVolume()
        {
            // Volumen = Fläche * Länge
            GrossVolume = ProfileSection * profileHeader.Length;
        }

        public XElement ToXml(double cuttingVolume)
        {
            XElement xProfileData = new XElement("VolumetricInformation");
            xProfileData.Add(new XElement("GrossVolume", GrossVolume.ToString(CultureInfo.InvariantCulture)));
            // The net volume is gross minus the caller's cutting volume and is not checked against
            // zero. The invariant culture always writes a decimal point, whatever the locale.
            xProfileData.Add(new XElement("NetVolume", (GrossVolume - cuttingVolume).ToString(CultureInfo.InvariantCulture)));
            xProfileData.Add(new XElement("CuttingVolume", cuttingVolume.ToString(CultureInfo.InvariantCulture)));
            return xProfileData;
        }
    }
}
