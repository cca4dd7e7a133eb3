/*
 * Loads the embedded BoMTemplateSchema.xsd when constructed. Then, for each call, it reads a
 * template file, validates it against that schema, and turns each child of the root Templates
 * element into a TemplateDocument.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Linq;
using System.Xml.Schema;
using System.IO;
using System.Xml;
using System.Reflection;

namespace Zenledex.BoMLibrary.Templates
{
    internal class TemplateParser
    {
        internal static readonly XNamespace NSpace = "urn:AllaRel:BoM";
        private readonly XmlSchema templateSchema;


        internal TemplateParser()
        {
            // If no resource has this exact name, the stream is null and XmlReader.Create throws,
            // so the constructor fails.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Zenledex.BoMLibrary.Templates.BoMTemplateSchema.xsd"))
            {
                templateSchema = XmlSchema.Read(XmlReader.Create(stream), null);
            }
        }


        internal List<TemplateDocument> ParseTemplate(string templatePath)
        {
            if(templateSchema == null)
            {
                throw new IOException("Error: XmlSchema was not initialized");
            }

            if (templatePath == null)
                throw new ArgumentNullException("templatePath");

            if (!File.Exists(templatePath))
                throw new ArgumentException("File does not exist: " + templatePath, "templatePath");

            XDocument templateDoc = null;

            using (StreamReader reader = new StreamReader(templatePath))
            {
                templateDoc = XDocument.Parse(reader.ReadToEnd());
            }


            XmlSchemaSet schemaSet = new XmlSchemaSet();
            schemaSet.Add(templateSchema);

            // Perform validation or throw on error
            void ValidationHandler(object sender, ValidationEventArgs args)
            {
                throw new XmlException(args.Message, args.Exception);
            }

            // The handler throws on every validation event, warnings included, so the first
            // problem stops parsing before any TemplateDocument is built.
            templateDoc.Validate(schemaSet, ValidationHandler);

            // Every child of Templates is taken as one template, in document order.
            return templateDoc
                .Element(NSpace + "Templates")
                .Elements()
                .Select(elem => new TemplateDocument(elem))
                .ToList();
        }
    }
}
