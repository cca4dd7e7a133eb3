/*
 * Named text attribute whose content can be read and replaced; GetReferencedObject returns the
 * IAttributeRef it points to.
 */
namespace Zenledex.Core.ModelObjects
{
    public interface IAttribute : IModelObject
    {
        string GetName();
        string GetContent();
        void SetContent(string content);
        IAttributeRef GetReferencedObject();
        void Delete();
    }
}
