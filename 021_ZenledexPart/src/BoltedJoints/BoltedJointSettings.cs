/*
 * Holds shared, mutable defaults for bolted joints: copying or suppressing bolt parts, the bolt
 * diameter key, and the hole diameter.
 */
using VelriVan.Enums;

namespace Zenledex.Part.BoltedJoints
{
    public static class BoltedJointSettings
    {
        /// <summary>
        /// Static setters mean any change applies to every later reader.
        /// </summary>
        public static bool CopyBoltParts { get; set; } = false;
        public static DiameterKey DiameterKey { get; set; } = DiameterKey.M16;
        public static double DefaultHoleDiameter { get; set; } = 0.017; //17mm default hole diameter
        public static bool SuppressBoltParts { get; set; } = true;
    }
}
