/*
 * Describes where an edge sheet lies, using optional start and end points and two optional planes,
 * with change notification, serialization and an orientation-changed flag.
 */
using Zenledex.Core.Numerics;
using Zenledex.FacadeLibrary.Facade.Interface;
using System.ComponentModel;

namespace Zenledex.FacadeLibrary.EdgeSheet.Interface
{
    public interface IEdgeSheetOrientation : INotifyPropertyChanged, ISerializable
    {
        Point? StartPoint { get; set; }
        Point? EndPoint { get; set; }
        Plane? FirstPlane { get; set; }
        Plane? SecondPlane { get; set; }

        bool IsOrientationChanged { get; }

    }
}
