/*
 * Selection of contour and inner geometry line segments for a facade, with change notification and
 * an XElement form for saving.
 */
using Zenledex.FacadeLibrary.Geometry;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;

namespace Zenledex.FacadeLibrary.Facade.Interface
{
    public interface IFacadeContourSelection : INotifyPropertyChanged, ISerializable
    {
        XElement SaveElement { get; }
        List<LineSegment> ContourSelection { get; }
        List<LineSegment> InnergeometrySelection { get; }
    }
}
