// Stands in for the CAD add-in's facade builder and facade parts, handed to the facade library (012); no such
// host is in the repository. The builder keeps what it is asked to build; a part holds its tile and cuts.
using System;
using System.Collections.Generic;
using System.Linq;
using ProfileManager.Models.Facade;
using Zenledex.FacadeLibrary.Facade.Interface;
using Zenledex.FacadeLibrary.Geometry;

namespace FacadeHost
{
    public class FacadeBuilder : IFacadeBuilder
    {
        public FacadeBuilderType BuilderType { get; set; }
        public FacadeElement FacadeElement { get; private set; }
        public List<FacadeTile> Tiles { get; private set; } = new List<FacadeTile>();
        public IFacadePart ReferencePart { get; private set; }
        public List<IFacadePart> Deleted { get; } = new List<IFacadePart>();

        public void SetFacadeElement(FacadeElement facadeElement) => FacadeElement = facadeElement;
        public void SetTiles(List<FacadeTile> tiles) => Tiles = tiles;
        public void SetReferencePart(IFacadePart part) => ReferencePart = part;

        public List<IFacadePart> CreateFacadeElements(bool isChangePlacementOfReferencePart = true)
        {
            string facade = Guid.NewGuid().ToString();
            return Tiles.Select(T => (IFacadePart)new FacadePart(facade, FacadeElement, T, this)).ToList();
        }

        public void DeleteFacade(IEnumerable<IFacadePart> facadeParts) => Deleted.AddRange(facadeParts);
    }

    public class FacadePart : IFacadePart
    {
        private readonly FacadeBuilder builder;
        private readonly List<string> cutIDs = new List<string>();
        private FacadeTile tile;

        public FacadePart(string facadeIdentifier, FacadeElement facadeElement, FacadeTile tile, FacadeBuilder builder)
        {
            FacadeIdentifier = facadeIdentifier;
            FacadeElement = facadeElement;
            this.tile = tile;
            this.builder = builder;
        }

        public string PartIdentifier { get; set; } = Guid.NewGuid().ToString();
        public string FacadeIdentifier { get; }
        public FacadeElement FacadeElement { get; }
        public bool IsDeleted { get; private set; }
        public double Weight => 0;
        public double Width => tile.Width;
        public double StartOffset => 0;
        public double EndOffset => 0;
        public IFacadeContourSelection FacadeContourSelection => null;

        public void Create() => IsDeleted = false;
        public void Delete() => IsDeleted = true;
        public void Cut() => cutIDs.Add("Contour");
        public void DeleteCut() => cutIDs.Clear();
        public void DeleteCut(string CutID) => cutIDs.Remove(CutID);
        public List<string> GetCutIDs() => cutIDs.ToList();
        public FacadeTile GetTile() => tile;
        public void SetTile(FacadeTile facadeTile, bool withRebuild = true) => tile = facadeTile;
        public void CreateCut(IFacadeCut Cut) => cutIDs.Add(Cut.CutID);
        public void UpdateCut(IFacadeCut cut) { }
        public IJointLineManager GetJointlineManager() => null;
        public IFacadeBuilder CreateFacadeBuilder() => builder;
        public IEnumerable<IFacadeCut> GetCuts() => Enumerable.Empty<IFacadeCut>();
        public Polygon GetRealSizePolygon() => tile.Polygon;
        public Polygon GetFacadeContour() => tile.CutWithContour;
        public List<IFacadePart> GetCompleteFacade() => new List<IFacadePart> { this };

        public IFacadePart Copy()
        {
            var copy = new FacadePart(FacadeIdentifier, FacadeElement, tile, builder);
            copy.cutIDs.AddRange(cutIDs);
            return copy;
        }
    }
}
