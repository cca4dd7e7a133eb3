/*
 * Loads a serializable attribute from XML when it can, and writes an attribute onto a facade part.
 */
using System.Xml.Linq;

namespace Zenledex.FacadeLibrary.Facade.Interface
{
    public interface IFacadeAttributeSystem
    {
        bool TryLoad(XElement xElement, out ISerializable type);
        void Write(IFacadePart facadePart, ISerializable attribute);
    }
}
