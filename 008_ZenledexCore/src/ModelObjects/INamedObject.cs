/*
 * Model object with a full name; sets of these feed IModel delete, suppress, resolve and select.
 */
namespace Zenledex.Core.ModelObjects
{
    public interface INamedObject : IModelObject
    {
        string GetFullName();
    }
}
