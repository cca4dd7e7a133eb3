using System.Collections.Generic;

namespace Zenledex.Part.Beams
{
    /// <summary>
    /// The named dimensions of a profile and the sizes read from them.
    /// </summary>
    public interface IBaseBeamDimensions
    {
        double WidthInX { get; }

        double HeightInY { get; }

        IReadOnlyDictionary<string, double> AllDimension { get; }

        double CoatingArea { get; }

        double Mass { get; }
    }
}
