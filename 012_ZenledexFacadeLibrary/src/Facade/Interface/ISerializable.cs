/*
 * Gives an object an XML form for saving and an identifier.
 */
using System.Xml.Linq;

namespace Zenledex.FacadeLibrary.Facade.Interface
{
    public interface ISerializable
    {
        XElement SaveElement { get; }
        string Identifier { get; }
    }
}
