/*
 * Serializable cut with an ID, applied to facade parts. It gives its cut polygon either plain, for
 * given height and width directions, or for a part, and exposes typed references and a
 * fitting-plate flag.
 */
using System.Collections.Generic;
using Zenledex.Core.Numerics;
using Zenledex.FacadeLibrary.Geometry;

namespace Zenledex.FacadeLibrary.Facade.Interface
{
    public interface IFacadeCut : ISerializable
    {
        List<T> GetCutReferences<T>();
        Polygon GetCutPolygon(Vector HeightDir, Vector WidthDir);
        Polygon GetCutPolygon(IFacadePart part);
        string CutID { get; set; }
        bool IsCreateFittingPlate { get; }
        Polygon GetCutPolygon();

        void Update(IFacadePart part);
    }
}
