/*
 * Gives an offset pair and a rotation, and writes itself to XML.
 */
using System.Xml.Linq;

namespace Zenledex.Alu
{
    public interface IParallelMovement
    {
        (double, double) GetOffset();
        double GetRotation();

        XElement ToXml();
    }
}
