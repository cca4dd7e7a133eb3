/*
 * Loads an XML schema embedded in the assembly once, in the static constructor, and checks format
 * template files against it. ParseTemplate reads a file into an XDocument, validates it and turns
 * any validation problem into an XmlException before building a FormatTemplate. VerifyTemplate
 * does not throw on validation problems and reports the outcome as a bool plus a message. Both
 * parse the whole file as text first, then validate the parsed tree.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Reflection;

namespace Zenledex.NumericalControl.DSTV.Document.FormatTemplates
{
    public static class TemplateParser
    {
        private static readonly XmlSchema ncTemplateSchema;
        /// <summary>
        /// Namespace of the template format, set once in the static constructor.
        /// </summary>
        internal static readonly XNamespace NSpace;

        static TemplateParser()
        {
            NSpace = "urn:DStVA:Formatting";

            var assembly = Assembly.GetExecutingAssembly();
            // The resource name must match the embedded file's namespace-qualified path, or
            // GetManifestResourceStream returns null.
            using (Stream resourceStream = assembly.GetManifestResourceStream(
                "Zenledex.NumericalControl.DSTV.Document.FormatTemplates.FormatTemplateSchema.xsd"))
            {
                ncTemplateSchema = XmlSchema.Read(XmlReader.Create(resourceStream), null);
            }
        }

        /// <summary>
        /// Parses the given template file.
        /// </summary>
        /// <param name="templatePath">Path of file to be parsed</param>
        /// <returns>A FormatTemplate instance containing all the domain objects corresponding to the template file.</returns>
        internal static FormatTemplate ParseTemplate(string templatePath)
        {
            // Turns each reported validation problem into an XmlException, so the first one stops
            // ParseTemplate.
            void ValidationHandler(object sender, ValidationEventArgs args)
            {
                throw new XmlException(args.Message, args.Exception);
            }

            if (ncTemplateSchema == null) { throw new XmlSchemaException("Error: XmlSchema was not initialized"); }
            if (templatePath == null) { throw new ArgumentNullException(nameof(templatePath)); }
            if (!File.Exists(templatePath)) { throw new ArgumentException("File does not exist: " + templatePath, nameof(templatePath)); }

            XDocument document;
            using (StreamReader streamReader = new StreamReader(templatePath))
            {
                // Malformed XML surfaces as an XmlException from XDocument.Parse before schema
                // validation runs.
                document = XDocument.Parse(streamReader.ReadToEnd());
            }

            XmlSchemaSet schemaSet = new XmlSchemaSet();
            schemaSet.Add(ncTemplateSchema);
            document.Validate(schemaSet, ValidationHandler);

            return new FormatTemplate(document);
        }

        /// <summary>
        /// Verifies the given template file against its schema.
        /// </summary>
        /// <param name="templatePath">Path of file to be parsed</param>
        /// <param name="message">Returned error message. Empty if successful</param>
        /// <returns>True id successful; false if file doesn't match format</returns>
        public static bool VerifyTemplate(string templatePath, out string message)
        {
            XDocument document = null;

            // These are captured by the validation lambda below, and only the last reported
            // message is kept if several problems are found.
            string localMessage = "";
            bool success = true;

            using (StreamReader streamReader = new StreamReader(templatePath))
            {
                try
                {
                    document = XDocument.Parse(streamReader.ReadToEnd());
                }
                catch (XmlException ex)
                {
                    // Malformed XML returns here with the parser's message, and schema validation
                    // is not attempted.
                    message = ex.Message;
                    return false;
                }
            }

            XmlSchemaSet schemaSet = new XmlSchemaSet();
            schemaSet.Add(ncTemplateSchema);

            XmlReaderSettings settings = new XmlReaderSettings()
            {
                ValidationType = ValidationType.Schema
            };
            // Warnings are reported as well, so they also set success to false.
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            settings.Schemas = schemaSet;
            settings.ValidationEventHandler += (object sender, ValidationEventArgs args) =>
            {
                localMessage = args.Message;
                success = false;
                return;
            };

            // Reading to the end drives validation, since every node passes through the validating
            // reader and fires the handler on each problem.
            using (XmlReader xmlReader = XmlReader.Create(document.CreateReader(), settings))
            {
                while (xmlReader.Read()) ;
            }

            message = localMessage;
            return success;
        }
    }
}
