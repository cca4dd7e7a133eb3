/*
 * Holds a kernel tesselation given at construction. Face tesselation, body tesselation, and
 * building sheets or solids from facets each throw NotSupportedException whatever the input, so
 * callers must be ready to handle that exception.
 */
using System.Collections.Generic;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.Common.Geometry.Tesselation;
using Zenledex.Core.Wrapper.Entities;
using KL = Zenledex.Core.Wrapper;

namespace Zenledex.Core.CompatibilityLayer.Geometry.Tesselation
{
    public class CommonTesselation : ITesselation
    {
        public CommonTesselation(KL.Tesselation tesselation)
        {
            this.tesselation = tesselation;
        }

        private KL.Tesselation tesselation { get; }

        public IEnumerable<IEnumerable<IFacet>> GetBodyTesselation(IBody body)
        {
            throw new System.NotSupportedException();
        }

        public IEnumerable<IFacet> GetFaceTesselation(IFace face)
        {
            throw new System.NotSupportedException();
        }

        public IBody CreateSheetFromFacets(IEnumerable<IFacet> facets)
        {
            throw new System.NotSupportedException();
        }

        public IBody CreateSolidFromFacets(IEnumerable<IEnumerable<IFacet>> facets)
        {
            throw new System.NotSupportedException();
        }
    }
}
