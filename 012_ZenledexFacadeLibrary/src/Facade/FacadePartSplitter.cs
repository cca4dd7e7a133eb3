using Zenledex.FacadeLibrary.Facade.Interface;
using Zenledex.FacadeLibrary.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.FacadeLibrary.Facade
{
    /// <summary>
    /// Splits a facade part into multible parts according to the enumerated facade tiles.
    /// </summary>
    public static class FacadePartSplitter
    {
        /// <summary>
        /// Splits a facade part into multible parts according to the enumerated facade tiles.
        /// </summary>
        /// <param name="partToBeSplited">The part to be splited. This part will be a resulting part.</param>
        /// <param name="tiles">The tiles that define the resulting parts.</param>
        /// <returns>The resulting parts.</returns>
        public static IEnumerable<IFacadePart> Split(IFacadePart partToBeSplited, IEnumerable<FacadeTile> tiles)
        {
            // Enumerates the tiles once, before the null check, so a null tiles argument throws
            // from ToList rather than ArgumentNullException.
            List<FacadeTile> facadeTilesFuse = tiles.ToList();

            if (partToBeSplited == null)
            {
                throw new ArgumentNullException(nameof(partToBeSplited));
            }
            // Zero or one tile yields an empty list and leaves the part unchanged.
            if (facadeTilesFuse.Count <= 1)
            {
                return new List<IFacadePart>();
            }

            List<IFacadePart> result = new List<IFacadePart>();

            FacadeTile firstFacadeTile = facadeTilesFuse.First();
            facadeTilesFuse.RemoveAt(0);
            foreach (FacadeTile facadeTile in facadeTilesFuse)
            {
                // Copies are made before the original is retiled, so each copy starts from the
                // part's original state.
                IFacadePart facadePart = partToBeSplited.Copy();
                // Drops any cut on each copy; the original part keeps its cut.
                facadePart.DeleteCut();
                facadePart.SetTile(facadeTile, true);
                facadePart.PartIdentifier = Guid.NewGuid().ToString();
                result.Add(facadePart);
            }
            // The original part takes the first tile, so with 3 tiles it returns 2 new parts.
            partToBeSplited.SetTile(firstFacadeTile, true);
            return result;
        }
    }
}
