/*
 * Adds a facade element and an edge sheet element through the service access layer, then finds
 * them again through their identifier and name queries. Data stays in the shared service for the
 * whole collection. The last test checks that a failed update request surfaces to the caller as an
 * exception.
 */
using ProfileManager.Models.EdgeSheet;
using ProfileManager.Models.Facade;
using ProfileManager.Service.Access.EdgeSheet;
using ProfileManager.Service.Access.Facade.User;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace ProfileManager.Tests
{
    [Collection("service")]
    public class FacadeAndEdgeSheetTests
    {
        [Fact]
        public void FacadeIsAddedAndFoundBySeriesSizeAndIdentifier()
        {
            // The identifier is posted together with the element, and the queries below find both.
            FacadeController.PostFacade(new FacadeElement
            {
                Size = "0.75 mm",
                FacadeIdentifier = new FacadeIdentifier { Series = "Trapez 35/207", FacadeSheetType = FacadeSheetType.CorrugatedSheet, Standard = "EN 14782", Category = "Wall" },
                FacadeDimensions = { new FacadeDimension { Name = "t", Value = "0.75" } }
            });

            var found = FacadeController.GetFacadeBySeriesAndSize("Trapez 35/207", "0.75 mm").Result;
            Assert.Equal("0.75", found.GetDimensions()["t"]);
            // Single expects exactly one corrugated-sheet identifier for this standard; the
            // element's IdentifierID must point to it.
            var identifier = FacadeIdentifierController.GetFacadeIdentifierByTypeAndStandard(FacadeSheetType.CorrugatedSheet, "EN 14782").Single();
            Assert.Equal(found.IdentifierID, identifier.ID);
            // Nothing was marked as a favorite, so the favorites query is empty.
            Assert.Empty(FacadeIdentifierController.GetFavoriteIdentifierByCategory("Wall"));
        }

        [Fact]
        public void EdgeSheetIsAddedAndFound()
        {
            // Waiting for the add makes sure the element is stored before the queries run.
            EdgeSheetElementController.AddEdgeSheetElement(new EdgeSheetElement
            {
                Size = "Ridge_Default",
                EdgeSheetIdentifier = new EdgeSheetIdentifier { Series = "Ridge", EdgeSheetType = EdgeSheetType.Default, PartPath = "ridge.sldprt" },
                EdgeSheetDimensions = new ObservableCollection<EdgeSheetDimension>
                {
                    new EdgeSheetDimension { Value = "120", Dimension = new Dimension { Name = "Width", Type = DimensionType_EdgeSheet.Basic } }
                }
            }).Wait();

            var identifier = EdgeSheetIdentifierController.GetEdgeSheetIdentifierByType(EdgeSheetType.Default).Single();
            var element = EdgeSheetElementController.GetEdgeSheetElementsByIdentifierID(identifier).Single();
            Assert.Equal("120", element.GetDimensions()["Width"]);
            // The lowercase text "ridge" finds the element, and its identifier's part path comes
            // back with it.
            Assert.Equal("ridge.sldprt", EdgeSheetElementController.GetEdgeSheetElementsByName("ridge").Single().EdgeSheetIdentifier.PartPath);
        }

        [Fact]
        public async Task RejectedEdgeSheetUpdateReachesTheCaller()
        {
            // No test creates this ID, so the service rejects the update.
            var unknown = new EdgeSheetElement { ID = 987654, Size = "Ridge_Old" };
            // The rejected request must surface from the task as an HttpRequestException.
            await Assert.ThrowsAsync<HttpRequestException>(() => EdgeSheetElementController.UpdateEdgeSheetElement(unknown));
        }
    }
}
