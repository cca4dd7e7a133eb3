// Stands in for the CAD add-in's preview of the bolting areas, handed to the facade library's (012) BoltCalculator;
// no such host is in the repository. It keeps the polygons it is given to draw.
using System.Collections.Generic;
using Zenledex.FacadeLibrary.Facade.Interface;
using Zenledex.FacadeLibrary.Geometry;

namespace FacadeHost
{
    public class BoltingAreaPreview : IBoltingAreaPreview
    {
        public List<Polygon> CenterPolygons { get; private set; } = new List<Polygon>();
        public List<Polygon> CornerPolygons { get; private set; } = new List<Polygon>();
        public List<Polygon> EdgePolygons { get; private set; } = new List<Polygon>();
        public bool IsShown { get; private set; }

        public void SetPolygons(List<Polygon> CenterPolygons, List<Polygon> CornerPolygons, List<Polygon> EdgePolygon)
        {
            this.CenterPolygons = CenterPolygons;
            this.CornerPolygons = CornerPolygons;
            EdgePolygons = EdgePolygon;
        }

        public void Clear()
        {
            CenterPolygons = new List<Polygon>();
            CornerPolygons = new List<Polygon>();
            EdgePolygons = new List<Polygon>();
        }

        public void Hide() => IsShown = false;
        public void Update() => IsShown = true;
    }
}
