using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.NumericalControl;
using Zenledex.NumericalControl.DSTV;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.Part.Beams.Allarel;
using System;
using System.Collections.Generic;
using System.Linq;
using Vector = Zenledex.Core.Numerics.Vector;

namespace DStVAssistant.NumericalControl.NcBeams
{
    /// <summary>
    /// Solid steel DStV beam with the possibility to have alternate cut planes.
    /// </summary>
    public class AlternateCutDStVNcBeam : DStVNcBeam, IHasAlternateCutPlanes
    {
        /// <summary>
        /// Feature names are searched for this prefix plus the ViewDirection name, e.g. "CutPlane"
        /// followed by the direction name.
        /// </summary>
        public const string CutPlanePrefix = "CutPlane";

        public Dictionary<ViewDirection, List<Plane>> AlternateCutPlanes { get; private set; }
        public AlternateCutDStVNcBeam(SteelBeam steelBeam, bool usePartLevelBody) : base(steelBeam, usePartLevelBody)
        {
            // Computed once at construction; features renamed or added later are not reflected.
            AlternateCutPlanes = GetAlternateCutPlanes(steelBeam);
        }

        /// <summary>
        /// Ermittelt alle alternativen Schnittebenen eines Steelbeams.
        /// </summary>
        /// <param name="steelBeam">beam.</param>
        /// <returns>Alternative Schnittebenen.</returns>
        public static Dictionary<ViewDirection, List<Plane>> GetAlternateCutPlanes(SteelBeam steelBeam)
        {
            var alternateCutPlanes = new Dictionary<ViewDirection, List<Plane>>();
            Component beamComponent = steelBeam.Component;
            // One lookup per enum value, so the features are enumerated once for each view
            // direction.
            foreach (var viewDirection in Enum.GetValues(typeof(ViewDirection)).Cast<ViewDirection>())
            {
                // Only check for Refference Planes.
                // Since we seek for multiple cut planes we need to find all.
                // The identifier is made up as prefix (defined in this class) + the name of the viewing direction.
                string planeIdentifier = CutPlanePrefix + viewDirection.ToString();
                // Contains matches anywhere in the name, so a direction name that is a substring
                // of another would pick up both sets of planes.
                var intendedCutPlanes = beamComponent.GetFeatures().Where(feature => feature.Name.Contains(planeIdentifier))
                    .Select(feature => feature.GetAsSpecificFeature<RefPlane>()?.Plane)
                    .Where(plane => plane.HasValue).Select(plane => plane.Value).ToList();

                // Directions without planes get no key, so callers must use TryGetValue rather
                // than the indexer.
                if (intendedCutPlanes.Any())
                {
                    alternateCutPlanes[viewDirection] = intendedCutPlanes;
                }
            }
            return alternateCutPlanes;
        }

        /// <summary>
        /// Checks if there is any feature whose name marks it as an alternate cut plane.
        /// It is recommended to call this method before creating the beam using the regular or
        /// alternate cut constructor.
        /// </summary>
        /// <param name="steelBeam">source beam</param>
        /// <returns>true if cut planes found, false otherwise</returns>
        public static bool HasAlternateCutPlanes(SteelBeam steelBeam)
        {
            Component beamComponent = steelBeam.Component;
            // Matches by name only, without checking for a reference plane, so this can be true
            // while GetAlternateCutPlanes returns an empty dictionary.
            return Enum.GetValues(typeof(ViewDirection)).Cast<ViewDirection>()
                .Select(direction => CutPlanePrefix + direction.ToString())
                .Aggregate(false, (acc, next) => acc || beamComponent.GetFeatures()
                    .Any(feat => feat.Name.Contains(next)));
        }
    }
}
