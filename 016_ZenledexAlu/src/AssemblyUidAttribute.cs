using System;
using System.Xml;
using System.Xml.Linq;
using Zenledex.Core;
using Zenledex.Core.ModelObjects;

namespace Zenledex.Alu
{
    /// <summary>
    /// Represents the <i>AssemblyUID</i> attribute defined for
    /// components created with Aluflex. The attribute is defined
    /// on an Aluflex sheet.
    /// </summary>
    class AssemblyUidAttribute
    {
        /// <summary>
        /// The stored layout is an AssemblyUID root holding a data child whose UID attribute
        /// carries the GUID.
        /// </summary>
        const string DataKey = "data";
        internal const string AttributeName = "AssemblyUID";
        const string UidAttributeKey = "UID";
        const string AssemblyUidKey = "AssemblyUID";

        internal Guid Uid { get; }

        /// <summary>
        /// Creates the attribute with the given GUID.
        /// </summary>
        internal AssemblyUidAttribute(Guid uid)
        {
            Uid = uid;
        }

        /// <summary>
        /// Searches <paramref name="assemblyModel"/>'s attributes for
        /// "AssemblyUID" and parses it. If <paramref name="assemblyModel"/>
        /// has no such attribute, the assembly is a normal assembly.
        /// </summary>
        /// <param name="assemblyModel"></param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="assemblyModel"/> was null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="assemblyModel"/> had no such attribute.
        /// </exception>
        internal AssemblyUidAttribute(IAssemblyModel assemblyModel)
        {
            if (assemblyModel == null) {
                throw new ArgumentNullException(nameof(assemblyModel));
            }

            // A missing attribute raises ArgumentException; a present one with bad content raises
            // InvalidAttributeException.
            var attribute = assemblyModel.GetAttributeByName(AttributeName)
                as IAttribute;
            if (attribute == null) {
                throw new ArgumentException(InternalStrings.AssemblyHasNoUid);
            }

            try {
                var xml = XElement.Parse(attribute.GetContent());
                var element = xml.Element(DataKey);
                var uidString = element.Attribute(UidAttributeKey).Value;
                // A missing data element or UID attribute gives NullReferenceException, and
                // malformed GUID text gives FormatException; both are mapped to
                // InvalidAttributeException.
                Uid = new Guid(uidString);
            } catch (Exception e) when (
                (e is XmlException) || (e is NullReferenceException)
                || (e is FormatException) || (e is ArgumentNullException)) {
                throw new InvalidAttributeException(e);
            }
        }

        /// <summary>
        /// Writes the guid into <paramref name="assemblyModel"/>'s
        /// attribute <i>AssemblyUID</i>.
        /// </summary>
        /// <param name="assemblyModel"></param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="assemblyModel"/> was null.
        /// </exception>
        internal void Write(IAssemblyModel assemblyModel)
        {
            if (assemblyModel == null) {
                throw new ArgumentNullException(nameof(assemblyModel));
            }

            // Despite its name, wasActive is true when the assembly is not active, meaning it must
            // be activated for the write and closed afterwards.
            var wasActive = !assemblyModel.IsActive();

            IModel activeModel = null;
            if (wasActive) {
                // The currently active model is remembered before switching so it can be restored.
                activeModel = assemblyModel.GetCadInstance().GetActiveModel();
                assemblyModel.GetCadInstance().ActivateModel(assemblyModel);
            }

            try {
                var attribute = assemblyModel.GetAttributeByName(AttributeName);
                if (attribute == null) {
                    attribute = assemblyModel.AddAttribute(AttributeName);
                }

                var data = new XElement(DataKey,
                    new XAttribute(UidAttributeKey, Uid.ToString()));
                var xml = new XElement(AssemblyUidKey, data);

                // Content is written without formatting, matching the layout the reading
                // constructor expects.
                attribute.SetContent(xml.ToString(SaveOptions.DisableFormatting));
            } finally {
                if (wasActive) {
                    // The finally block runs even if writing fails, so an assembly opened only for
                    // this write is always closed again.
                    assemblyModel.GetCadInstance().CloseModel(assemblyModel);
                }
                // Restoring runs after closing, so the model that was active before the call ends
                // up active again.
                if (activeModel != null) {
                    assemblyModel.GetCadInstance().ActivateModel(activeModel);
                }
            }
        }
    }
}
