/*
 * Facade coordinate frame: optional length, width and normal directions, an optional origin and a
 * normal offset. IsComplete reports whether the frame is complete, and the frame supports change
 * notification and serialization.
 */
using Zenledex.Core.Numerics;
using System.ComponentModel;

namespace Zenledex.FacadeLibrary.Facade.Interface
{
    public interface IFacadeOrientation : INotifyPropertyChanged, ISerializable
    {
        Vector? LengthDirection { get; set; }
        Vector? WidthDirection { get; set; }
        Vector? NormalDirection { get; set; }

        Point? Origin { get; set; }
        double NormalOffset { get; set; }

        bool IsComplete { get; }
    }
}
