/*
 * Stores two roof-extension flags and round-trips them through XML. The XElement constructor reads
 * a "RoofExtensionSettings" element, and SaveElement writes one with the same child names. Both
 * flags default to true, and any value not found in the XML keeps that default.
 */
namespace Zenledex.FacadeLibrary.Facade
{
    using System;
    using System.Linq;
    using System.Xml.Linq;

    public class RoofExtensionSettings
    {
        public static readonly Version CurrentVersion = new Version(0, 1);

        private bool isUseJointLinesOfReferencePart = true;

        private bool isReorientateSelectedElements = true;


        public RoofExtensionSettings()
        {
        }

        /// <summary>
        /// Any element with a different name is ignored and leaves both defaults in place.
        /// </summary>
        public RoofExtensionSettings(XElement element)
        {           
            if (element.Name == "RoofExtensionSettings")
            {
                // This child is required: casting a missing XElement to bool throws.
                this.isReorientateSelectedElements = (bool)element.Element("IsReorienteSelectedElements");

                // This child is optional, so settings saved without it keep the default of true.
                if (element.Descendants("IsUseJointLinesOfReferencePart").FirstOrDefault() != null)
                {
                    this.isUseJointLinesOfReferencePart = (bool)element.Element("IsUseJointLinesOfReferencePart");
                }
            }
        }

        public bool IsReorientateSelectedElements { get => this.isReorientateSelectedElements; set => this.isReorientateSelectedElements = value; }

        public bool IsUseJointLinesOfReferencePart
        {
            get
            {
                return this.isUseJointLinesOfReferencePart;
            }

            set
            {
                this.isUseJointLinesOfReferencePart = value;
            }
        }


        /// <summary>
        /// Each read builds a new element, so later changes to the returned tree do not affect this
        /// object.
        /// </summary>
        public XElement SaveElement => this.CreateSaveElement();

        private XElement CreateSaveElement()
        {
            // The version becomes the root's text content, "0.1".
            XElement element = new XElement("RoofExtensionSettings", RoofExtensionSettings.CurrentVersion);
            // The misspelled name must match the one the constructor reads.
            element.Add(new XElement("IsReorienteSelectedElements", this.isReorientateSelectedElements));
            element.Add(new XElement("IsUseJointLinesOfReferencePart", this.isUseJointLinesOfReferencePart));

            return element;
        }

        public class Lookup
        {
            public const string Root = "RoofExtensionSettings";

            public const string IsReorienteSelectedElements = "IsReorienteSelectedElements";
            public const string IsUseJointLinesOfReferencePart = "IsUseJointLinesOfReferencePart";
        }
    }
}
