using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using IAttribute = Zenledex.Core.ModelObjects.IAttribute;
using Zenledex.Core.Sw.Internal;
using Zenledex.Core.Sw.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw.Internal
{
    /// <summary>
    /// Provides helper methods for internal use.
    /// </summary>
    internal static class Functions
    {
        /// <summary>
        /// Provides fully qualified member name for an API member.
        /// </summary>
        /// <param name="calledObject">The responsible object for the API member.</param>
        /// <param name="memberName">The name of the member being called.</param>
        /// <returns>The fully qualified member name.</returns>
        internal static string GetFullMemberName(this object calledObject, string memberName)
        {
            // Returns an empty name rather than throwing, since it only builds text for exception
            // messages.
            if (calledObject == null || memberName == null)
            {
                return string.Empty;
            }

            var typeName = calledObject.GetType().FullName;
            return $"{typeName}.{memberName}";
        }

        /// <summary>
        /// Provides an error message based on PropertyManagerPage status.
        /// </summary>
        /// <param name="status">The status being translated.</param>
        /// <returns>The status message.</returns>
        internal static string GetPmpErrorMessage(swPropertyManagerPageStatus_e status)
        {
            switch (status)
            {
                case swPropertyManagerPageStatus_e.swPropertyManagerPage_CreationFailure:
                    return InternalStrings.PmpCreateFailure;
                case swPropertyManagerPageStatus_e.swPropertyManagerPage_NoDocument:
                    return InternalStrings.PmpNoActiveModel;
                case swPropertyManagerPageStatus_e.swPropertyManagerPage_UnsupportedHandler:
                    return InternalStrings.PmpInvalidHandler;
                default:
                    return InternalStrings.UndefinedError;
            }
        }

        /// <summary>
        /// Selects an entity object (edge, vertex) with a mark that is zero or a single bit.
        /// </summary>
        internal static void SelectEntity(ModelObject modelObject, int mark, bool append)
        {
            if ((mark & (mark - 1)) != 0)
                throw new System.ArgumentOutOfRangeException(nameof(mark));
            SelectionMgr selectionMgr = modelObject.Context.GetSelectionManager();
            try
            {
                var selectData = selectionMgr.CreateSelectData() ?? throw new CadCallException(selectionMgr.GetFullMemberName(nameof(selectionMgr.CreateSelectData)));
                selectData.Mark = mark;
                var entity = (Entity)modelObject.apiObject;
                if (!entity.Select4(append, selectData))
                    throw new CadCallException(entity.GetFullMemberName(nameof(entity.Select4)));
            }
            catch (System.Runtime.InteropServices.ExternalException ex) { throw new CadInteropException(ex); }
        }

        /// <summary>
        /// As for faces: the attribute is created in all configurations, attached to the entity object, and looked up by name.
        /// </summary>
        internal static IAttribute AddRefAttribute(ModelObject modelObject, string name)
        {
            if (name == null)
                throw new System.ArgumentNullException(nameof(name));
            var context = modelObject.Context;
            if (context.GetApiFeatureByName(name) != null)
                throw new System.ArgumentException($"An attribute or feature named {name} already exists.", nameof(name));
            if (context.Instance.ApiXmlAttributeDef.CreateInstance5(context.ApiModelDoc, modelObject.apiObject, name, 1, (int)swInConfigurationOpts_e.swAllConfiguration) == null)
                throw new CadCallException(nameof(context.Instance.ApiXmlAttributeDef.CreateInstance5), $"Owner = {context.GetTitle()}, Name = {name}");
            return context.GetAttributeByName(name);
        }

        /// <summary>
        /// Returns a collection of Attributes representing the referenced object when instantiating a CustomAttributeManager for a Component object.
        /// </summary>
        /// <param name="refObject">The reference object.</param>
        /// <returns>The Core.IAttribute objects.</returns>
        internal static List<IAttribute> GetRefAttributes(IAttributeRef refObject)
        {
            // The cast throws InvalidCastException if the IAttributeRef implementation is not a
            // ModelObject.
            var modelObject = (ModelObject)refObject;

            var objectType = modelObject.GetObjectType();

            var apiAttributeDef = modelObject.Context.Instance.ApiXmlAttributeDef;

            // The names are read once, before any candidate is checked, and reused for each level
            // of the parent chain and for the model search.
            var targetRefObjectAttributeNames = RefAttributeNames();

            SolidWorks.Interop.sldworks.Attribute GetApiRefAttribute(int attributeIndex)
            {
                if (objectType == ObjectType.Component)
                {
                    var component = (Component)refObject;
                    return component.ApiComponent.FindAttribute(apiAttributeDef, attributeIndex);
                }
                else
                {
                    var entity = (SolidWorks.Interop.sldworks.Entity)modelObject.apiObject;
                    return entity.FindAttribute(apiAttributeDef, attributeIndex);
                }
            }

            HashSet<string> RefAttributeNames()
            {
                // FindAttribute is called with increasing indexes from 0 until it returns null;
                // for example, attributes at 0 and 1 mean three calls and two names. The HashSet
                // drops repeated names.
                var currentApiAttribute = GetApiRefAttribute(0);
                var index = 1;

                var attributeNames = new HashSet<string>();
                while (currentApiAttribute != null)
                {
                    attributeNames.Add(currentApiAttribute.GetName());
                    currentApiAttribute = GetApiRefAttribute(index);
                    index++;
                }

                return attributeNames;
            }

            // A candidate matches only when it points back at exactly this object, compared by
            // persistRef with ordinal comparison.
            bool CheckAttributeCandidate(IAttribute attribute)
            {
                if (attribute == null)
                {
                    return false;
                }

                try
                {
                    var attributeRefObject = (ModelObject)attribute.GetReferencedObject();
                    if (attributeRefObject == null)
                    {
                        return false;
                    }

                    // This can generate a false-positive "Access Violation Exception" from the CLR. The workaround is to
                    // disable that feature when debugging. It is still catchable exception.
                    // https://stackoverflow.com/questions/3469368/how-to-handle-accessviolationexception
                    return attributeRefObject.persistRef.Equals(modelObject.persistRef, System.StringComparison.Ordinal);
                }
                catch (PersistRefException)
                {
                    // Thrown if the attribute is the one we are targeting. The persistRef is not valid until after this getLinkedObject
                    // call runs and finishes.
                    return false;
                }
            }

            // Walks from the given component up through each parent until GetParent returns null,
            // so attributes on every enclosing component are searched.
            void GetMatchingComponentModelAttributes(IComponent component, List<IAttribute> results)
            {
                if (component == null)
                {
                    return;
                }

                foreach (var attributeName in targetRefObjectAttributeNames)
                {
                    var candidate = component.GetAttributeByName(attributeName);
                    if (CheckAttributeCandidate(candidate))
                    {
                        results.Add(candidate);
                    }
                }

                GetMatchingComponentModelAttributes(component.GetParent(), results);
            }

            // Entities outside any component, for example in a part document, have no component
            // here and the search starts at the model level only.
            IComponent GetRefObjectParent()
            {
                if (objectType == ObjectType.Component)
                {
                    return ((Component)refObject).GetParent();
                }

                var entity = (SolidWorks.Interop.sldworks.Entity)modelObject.apiObject;

                Component2 apiComp = entity.GetComponent();

                if (apiComp != null)
                {
                    return new Component(apiComp, modelObject.Context);
                }
                else
                {
                    return null;
                }
            }

            var result = new List<IAttribute>();

            // Results list parent component matches first, from nearest upwards, and then matches
            // found on the model itself.
            GetMatchingComponentModelAttributes(GetRefObjectParent(), result);

            foreach (var attributeName in targetRefObjectAttributeNames)
            {
                var candidate = modelObject.Context.GetAttributeByName(attributeName);
                if (CheckAttributeCandidate(candidate))
                {
                    result.Add(candidate);
                }
            }

            return result;
        }
    }
}
