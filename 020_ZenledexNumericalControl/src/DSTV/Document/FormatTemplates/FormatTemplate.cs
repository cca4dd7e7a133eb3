/*
 * Turns a parsed template XML document into header element descriptors and format settings. It
 * also provides a built-in standard template loaded from an embedded resource. NcDocument falls
 * back to StandardTemplate when no custom template is set or usable.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Zenledex.NumericalControl.DSTV.Document.FormatTemplates
{
    internal class FormatTemplate
    {
        internal static FormatTemplate StandardTemplate { get; private set; }

        /// <summary>
        /// Runs once, before the type's first use; a missing resource yields a null stream,
        /// StreamReader then throws, and the type fails to initialise.
        /// </summary>
        static FormatTemplate()
        {
            var assembly = Assembly.GetExecutingAssembly();
            string resourceName = "Zenledex.NumericalControl.DSTV.Document.FormatTemplates.StandardTemplate.xml";

            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            using (StreamReader reader = new StreamReader(stream))
            {
                StandardTemplate = new FormatTemplate(XDocument.Parse(reader.ReadToEnd()));
            }
        }

        internal static readonly XNamespace NSpace = "urn:DStVA:Formatting";

        internal List<FormatHeaderElement> HeaderElements { get; private set; }
        internal FormatSettings Settings { get; private set; }

        /// <summary>
        /// Expects an NcDocument root in the formatting namespace with DocumentHeader and Settings
        /// children, and a missing one causes a null dereference. Header elements keep document
        /// order.
        /// </summary>
        internal FormatTemplate(XDocument templateDocument)
        {
            XElement rootElement = templateDocument.Element(NSpace + "NcDocument");
            XElement docHeaderElement = rootElement.Element(NSpace + "DocumentHeader");
            XElement settingsElement = rootElement.Element(NSpace + "Settings");

            HeaderElements = docHeaderElement.Elements().Select(element => new FormatHeaderElement(element)).ToList();
            this.Settings = new FormatSettings(settingsElement);
        }
    }
}
