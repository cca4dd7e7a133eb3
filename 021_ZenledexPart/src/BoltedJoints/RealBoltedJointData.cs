/*
 * Plain property container for a resolved joint: placement matrices grouped by nominal screw, nut
 * and washer objects, matrices grouped by component id, and a collection of strings called
 * MissingComponents. It has no logic, and every property starts as null until it is set.
 */
using Zenledex.Core.Numerics;
using Zenledex.Types.BoltedJoints;
using VelriVan;
using VelriVan.Data;
using System.Collections.Generic;

namespace Zenledex.Part.BoltedJoints
{
    public class RealBoltedJointData
    {
        public Dictionary<Screw, List<Matrix>> NominalScrews { get; set; }
        public Dictionary<Nut, List<Matrix>> NominalNuts { get; set; }
        public Dictionary<Washer, List<Matrix>> NominalWashers { get; set; }

        public Dictionary<ScrewId, IEnumerable<Matrix>> ScrewComponents { get; set; }
        public Dictionary<NutId, IEnumerable<Matrix>> NutComponents { get; set; }
        public Dictionary<WasherId, IEnumerable<Matrix>> WasherComponents { get; set; }

        public ICollection<string> MissingComponents { get; set; }
    }
}
