using System;
using System.Xml;
using System.Xml.Linq;
using Zenledex.Core;
using Zenledex.Core.ModelObjects;

namespace Zenledex.Alu
{
    /// <summary>
    /// Represents the <b>KlStandardPart</b>attribute defined for components
    /// created with Aluflex. The attribute is defined on an Aluflex sheet
    /// part and ist type is always <i>AluConnectionPart</i>.
    /// </summary>
    public class AluPartAttribute
    {
        /// <summary>
        /// AttributeName and StdPartKey hold the same text; reading uses StdPartKey and writing
        /// uses AttributeName, so both must stay equal for a written tag to be found again.
        /// </summary>
        internal const string AttributeName = "KlStandardPart";
        internal const string StdPartKey = "KlStandardPart";
        internal const string TypeKey = "AluConnectionPart";

        /// <summary>
        /// The xml object that will be serialized at the very end.
        /// </summary>
        readonly XElement xml;

        /// <summary>
        /// Create a new attribute.
        /// </summary>
        public AluPartAttribute()
        {
            // A new tag carries only the Type marker, so it is always accepted by the parsing
            // constructor.
            xml = new XElement(AttributeName,
                new XAttribute("Type", TypeKey)
                );
        }

        /// <summary>
        /// Search <paramref name="component"/>'s attributes for
        /// "KlStandardPart" and parse it. If <paramref name="component"/>
        /// has no such attribute, the component is not a part.
        /// </summary>
        /// <param name="component"></param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="component"/> was null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="component"/> had no such attribute.
        /// </exception>
        internal AluPartAttribute(IComponent component)
        {
            if (component == null) {
                throw new ArgumentNullException(nameof(component));
            }

            // A missing attribute raises ArgumentException, while a present but unreadable one
            // raises InvalidAttributeException.
            var attributeStd = component.GetAttributeByName(StdPartKey);
            if (attributeStd == null) {
                throw new ArgumentException(InternalStrings.ComponentNoAluPart, nameof(component));
            }

            try {
                xml = XElement.Parse(attributeStd.GetContent());
                // A root without a Type attribute makes Attribute return null, and the resulting
                // NullReferenceException is turned into InvalidAttributeException below.
                var type = xml.Attribute("Type").Value;
                // Ordinal comparison, so a Type differing only in case is treated as not an
                // Aluflex part.
                if (!TypeKey.Equals(type, StringComparison.Ordinal)) {
                    // This ArgumentException is raised inside the try but is not caught by either
                    // handler, so it reaches the caller unchanged.
                    throw new ArgumentException(InternalStrings.ComponentNoAluPart, nameof(component));
                }
            } catch (XmlException e) {
                throw new InvalidAttributeException(e);
            } catch (NullReferenceException e) {
                throw new InvalidAttributeException(e);
            }
        }

        /// <summary>
        /// Write the attribute content into <paramref name="component"/>'s attribute <b>KlStandardPart</b>.
        /// </summary>
        /// <param name="component"></param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="component"/> was null.
        /// </exception>
        public void Write(IComponent component)
        {
            if (component == null) {
                throw new ArgumentNullException(nameof(component));
            }

            // An existing attribute is reused and overwritten; only when none exists is one added
            // to the component's model.
            var attribute = (component.GetAttributeByName(AttributeName)
                ?? component.GetModel().AddAttribute(AttributeName));
            // Written without formatting, so the whole tag is stored on one line.
            attribute.SetContent(xml.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>
        /// Write the attribute content into <paramref name="model"/>'s attribute <b>KlStandardPart</b>.
        /// </summary>
        /// <param name="model"></param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="model"/> was null.
        /// </exception>
        public void Write(IModel model)
        {
            if (model == null) {
                throw new ArgumentNullException(nameof(model));
            }

            // Same rule as for components: reuse the attribute if present, otherwise add it.
            var attribute = (model.GetAttributeByName(AttributeName)
                ?? model.AddAttribute(AttributeName));
            attribute.SetContent(xml.ToString(SaveOptions.DisableFormatting));
        }
    }
}
