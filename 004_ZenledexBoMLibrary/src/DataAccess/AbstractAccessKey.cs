/*
 * Base for keys that read data from entities; each key carries a display name taken from an XML
 * element's displayname attribute, falling back to the element's local name, or passed in
 * directly.
 */
using System;
using System.Xml.Linq;

namespace Zenledex.BoMLibrary.DataAccess
{
    /// <summary>
    /// Abstract access identifier
    /// </summary>
    public abstract class AbstractAccessKey
    {
        internal string DisplayName { get; }
        internal AbstractAccessKey(XElement xmlDefinition)
        {
            if (xmlDefinition == null)
                throw new ArgumentNullException(nameof(xmlDefinition));
            this.DisplayName = xmlDefinition.Attribute("displayname")?.Value ?? xmlDefinition.Name.LocalName;
        }
        internal AbstractAccessKey(string displayName)
        {
            DisplayName = displayName;
        }
    }
}
