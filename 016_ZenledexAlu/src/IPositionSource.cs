/*
 * Yields a Position, for an optional target assembly, and serializes to XML.
 */
using System.Xml.Linq;

namespace Zenledex.Alu
{
    public interface IPositionSource
    {
        Position GetPosition(AluAssembly targetAssembly = null);
        XElement ToXml();
    }
}
