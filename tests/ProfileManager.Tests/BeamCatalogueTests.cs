/*
 * Catalogue queries against the service started by ServiceFixture, using beams imported once from
 * the test data folder. The tests share the imported data and any changes made to it, such as the
 * favorite flag set in the last test.
 */
using ProfileManager.Service.Access.User;
using System.Linq;
using Xunit;

namespace ProfileManager.Tests
{
    [Collection("service")]
    public class BeamCatalogueTests
    {
        static BeamCatalogueTests()
        {
            // A static constructor runs once per test class, so the folder is imported a single
            // time for all three tests.
            ImportController.ReadBeamsFromDirectory(ServiceFixture.Data("beams"));
        }

        [Fact]
        public void ImportedFolderGivesOneIdentifierPerSeries()
        {
            var identifiers = BeamIdentifierController.GetBeamIdentifiersByNorm("EN 10365").ToList();

            // Exactly one identifier per series is expected, HEA and IPE.
            Assert.Equal(new[] { "HEA", "IPE" }, identifiers.Select(BI => BI.Series).OrderBy(S => S));
            Assert.Equal("EN 10365", identifiers.First().StandardDisplay);
        }

        [Fact]
        public void CatalogueQueriesFindTypesSeriesSizesAndBeam()
        {
            Assert.Contains("IPE", TypeController.GetTypes().Result);
            Assert.Equal(new[] { "HEA" }, TypeController.GetSeriesByType("HEA").Result);
            Assert.Equal(new[] { "HEA 100", "HEA 200" }, TypeController.GetSizesByTypeAndSeries("HEA", "HEA").Result);

            var beam = TypeController.GetBeamByTypeSeriesAndSize("HEA", "HEA", "HEA 200").Result;
            Assert.Equal("190", beam.GetDimensions()["h"]);
            // An unknown size gives a null result rather than an exception.
            Assert.Null(TypeController.GetBeamByTypeSeriesAndSize("HEA", "HEA", "HEA 999").Result);
        }

        [Fact]
        public void FavoriteBeamRangesAndIdentifiers()
        {
            var identifier = BeamIdentifierController.GetBeamIdentifiersByType("HEA").Single();
            // Height and width both lie between 150 and 250, and only HEA 200 is expected in that
            // range.
            var beams = BeamController.GetBeamsWithHeightAndWidthBetweenByIdentifier(150, 250, 150, 250, identifier).ToList();
            var beam = Assert.Single(beams);
            Assert.Equal("HEA 200", beam.Size);

            beam.IsFavorite = true;
            // The flag changes only the local object until SetIsFavorite stores it.
            BeamController.SetIsFavorite(beam);

            Assert.Equal(new[] { "HEA" }, TypeController.GetFavoriteTypes().Result);
            // The partial text "200" is enough to find the favorite.
            Assert.Equal("HEA 200", BeamController.GetFavoriteBeamsByName("200").Single().Size);
        }
    }
}
