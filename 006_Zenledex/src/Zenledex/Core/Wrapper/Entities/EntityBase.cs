#nullable enable
using System.Collections.Generic;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Interfaces;
using SolidWorks.Interop.sldworks;

namespace Zenledex.Core.Wrapper.Entities
{
    public abstract class EntityBase : ISelectable
    {
        /// <summary>
        /// Forwards to the underlying entity, so it needs a non-null entity.
        /// </summary>
        public bool IsSafe => this.GetEntity().IsSafe;

        public abstract Entity GetEntity();

        public abstract void MakeSafeEntity();

        /// <summary>
        /// gets the Component of this entity
        /// </summary>
        /// <returns>the component or NULL if this is no component</returns>
        public Component? GetComponentOfEntity() => Component.Converter.Convert(this.GetEntity()?.GetComponent() as Component2);

        public bool Select(bool append, SelectData selectData)
        {
            return this.GetEntity()
                       .Select4(append, selectData?.selectData);
        }

        public void SelectStrict(bool append = false, SelectData selectData = null)
        {
            // Turns a failed selection into an exception for callers that cannot continue without
            // it.
            if (!this.Select(append, selectData))
                throw new SolidworksException("Could not select Entity");
        }
        
        /// <summary>
        /// Gets the attributes of this entity 
        /// </summary>
        /// <returns>List of attributes, if no attributes are set, the list will be empty</returns>
        public List<XmlAttribute> GetXMLAttributes()
        {
            List<XmlAttribute> result = new List<XmlAttribute>();

            Entity entity = GetEntity();
            int i = 0;
            // Attribute instances are looked up by index from zero. The first null ends the scan,
            // so the indices are assumed to be contiguous.
            Attribute rawAttribute = entity.FindAttribute(XmlAttribute.XmlAttributeDefinition, i++) as Attribute;

            while (rawAttribute != null)
            {
                result.Add(new XmlAttribute(rawAttribute));
                
                rawAttribute = entity.FindAttribute(XmlAttribute.XmlAttributeDefinition, i++) as Attribute;
            }
            
            return result;
        }
    }
}
