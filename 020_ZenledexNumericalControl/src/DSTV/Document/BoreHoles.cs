/*
 * Enumerations for bore-hole kinds and thread handedness. NcPlate keeps backside counterbores and
 * countersinks and sets thread type from thread data.
 */
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Numerics;
using static Zenledex.NumericalControl.Utility;

namespace Zenledex.NumericalControl.DSTV.Document
{
    enum BoreHoleType
    {
        None,
        ClearanceHole,
        CounterBore,
        CounterSink,
        LongHole
    }

    public enum ThreadType
    {
        None,
        RightHanded,
        LeftHanded
    }
}
