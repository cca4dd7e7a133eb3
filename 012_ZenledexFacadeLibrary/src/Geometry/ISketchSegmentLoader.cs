/*
 * Turns a saved XElement back into a sketch segment.
 */
using System.Xml.Linq;

namespace Zenledex.FacadeLibrary.Geometry
{
    public interface ISketchSegmentLoader
    {
        ISketchSegment Load(XElement xElement);
    }
}
