/*
 * Base for objects that carry attributes: AddRefAttribute attaches one by name, and
 * GetRefAttributes lists them.
 */
using System.Collections.Generic;

namespace Zenledex.Core.ModelObjects
{
    public interface IAttributeRef : IModelObject
    {
        IAttribute AddRefAttribute(string name);
        IEnumerable<IAttribute> GetRefAttributes();
    }
}
