/*
 * Recognizes standard parts by the feature named AttributeName, reads their type from the "Type"
 * value of that feature's XML tree, and counts Bolt, BoltDrill and BoltDatum as bolting parts.
 */
using System;
using Zenledex.Core.Wrapper;

namespace Zenledex.Part.StdParts
{
    public static class StandardPartUtility
    {
        /// <summary>
        /// This one name serves as the feature name searched for in parts and as the root element
        /// name of the XML tree.
        /// </summary>
        public const string AttributeName = "KlStandardPart";

        /// <summary>
        /// Checks whether the give component is a standard part.
        /// </summary>
        /// <param name="component">The component to check.</param>
        /// <returns>True if the component contains the standard part feature.</returns>
        public static bool CheckIsStdPart(Component component)
        {
            return component.GetFeatureByName(AttributeName) is not null;
        }
        public static bool CheckIsBoltingPart(Component component)
        {
            if (!CheckIsStdPart(component))
            {
                return false;
            }

            // The type is read only after the feature check, so a part without the feature is
            // never read.
            var stdPartType = GetStdPartType(component);
            if (stdPartType == StandardPartType.Bolt || stdPartType == StandardPartType.BoltDrill || stdPartType == StandardPartType.BoltDatum)
            {
                return true;
            }
            return false;
        }
        public static StandardPartType GetStdPartType(Component component)
        {
            var xmlAttribute = XmlAttribute.ReadAttributeFromComponent(component, AttributeName);

            if (xmlAttribute is null)
                return StandardPartType.Invalid;

            // A missing attribute, a missing Type value or text that does not parse gives Invalid;
            // parsing ignores case.
            if (!Enum.TryParse(xmlAttribute.XmlTree.Attribute("Type")?.Value, true, out StandardPartType retType))
                return StandardPartType.Invalid;

            return retType;
        }

    }
}
