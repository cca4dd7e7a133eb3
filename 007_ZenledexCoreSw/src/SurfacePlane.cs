using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Exceptions;
using Zenledex.Core.Sw.Internal;

namespace Zenledex.Core.Sw
{
    /// <summary>
    /// A planar API surface from which trimmed sheet bodies are cut.
    /// </summary>
    internal class SurfacePlane
    {
        internal SolidWorks.Interop.sldworks.Surface ApiSurface { get; }
        internal SwInstance SwInstance { get; }

        internal SurfacePlane(SolidWorks.Interop.sldworks.Surface apiSurface, SwInstance swInstance)
        {
            ApiSurface = apiSurface ?? throw new ArgumentNullException(nameof(apiSurface));
            SwInstance = swInstance ?? throw new ArgumentNullException(nameof(swInstance));
        }

        /// <summary>
        /// Creates a temporary sheet body bounded by the given loops of trimmed curves.
        /// </summary>
        internal TmpBody CreateTrimmedSheet(IList<IList<TrimmedCurve>> loops)
        {
            if (loops == null) throw new ArgumentNullException(nameof(loops));

            // The API takes all loops in one array, separated by null entries.
            var curves = new List<SolidWorks.Interop.sldworks.Curve>();
            foreach (var loop in loops)
            {
                if (curves.Count > 0) curves.Add(null);
                curves.AddRange(loop.Select(c => c.ApiCurve));
            }

            try
            {
                var body = ApiSurface.CreateTrimmedSheet5(curves.ToArray(), true, 1e-05);
                if (body == null)
                    throw new CadCallException(ApiSurface.GetFullMemberName(nameof(ApiSurface.CreateTrimmedSheet5)));
                return new TmpBody(body, SwInstance);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }
    }
}
