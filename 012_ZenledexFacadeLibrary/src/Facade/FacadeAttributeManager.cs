/*
 * Keeps one serializable attribute per identifier, so callers can register attributes and later
 * fetch them by that identifier.
 */
using Zenledex.FacadeLibrary.Facade.Interface;
using System.Collections.Generic;

namespace Zenledex.FacadeLibrary.Facade
{
    public class FacadeAttributeManager
    {
        Dictionary<string, ISerializable> Attributes = new Dictionary<string, ISerializable>();

        /// <summary>
        /// Adding an attribute whose identifier is already present replaces the stored one, so the
        /// last one added wins.
        /// </summary>
        public void AddAttribute(ISerializable attribute)
        {
            if(Attributes.ContainsKey(attribute.Identifier))
            {
                Attributes[attribute.Identifier] = attribute;
            }
            else
            {
                Attributes.Add(attribute.Identifier, attribute);

            }
        }

        public ISerializable GetAttributeByName(string attributeName)
        {
            if(Attributes.ContainsKey(attributeName))
            {
                return Attributes[attributeName];
            }

            // A missing name yields null rather than an exception.
            return null;
        }

    }
}
