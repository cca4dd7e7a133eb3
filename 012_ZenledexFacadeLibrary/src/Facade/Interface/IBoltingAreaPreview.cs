/*
 * Preview of bolting areas given as center, corner and edge polygon lists, which can then be
 * updated, hidden or cleared.
 */
using Zenledex.FacadeLibrary.Geometry;
using System.Collections.Generic;

namespace Zenledex.FacadeLibrary.Facade.Interface
{
    public interface IBoltingAreaPreview
    {
        void SetPolygons(List<Polygon> CenterPolygons, List<Polygon> CornerPolygons, List<Polygon> EdgePolygon);
        void Clear();
        void Hide();
        void Update();
    }
}
