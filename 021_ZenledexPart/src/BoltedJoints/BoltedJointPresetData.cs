/*
 * Plain field container for a preset's diameter, flip flag, gap position and indexed components.
 */
using System.Collections.Generic;

namespace Zenledex.Part.BoltedJoints
{
    public class BoltedJointPresetData
    {
        public double ManualDiameter;
        public bool Flipped;
        public int GapPosition;
        public Dictionary<int, (string Type, string Id)> Components;
    }
}
