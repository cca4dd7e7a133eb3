using System.Collections.Generic;

namespace Zenledex.Core.Common.Steel
{
    /// <summary>
    ///     Type of a beam profile, the level between region and series in the beam catalog (IBeamSource).
    /// </summary>
    public enum BeamType
    {
        /// <summary>
        ///     I-Beam, IPE, IPB, ...
        /// </summary>
        I,

        /// <summary>
        ///     L-Beam, or rather L-profile, L-angle, etc.
        /// </summary>
        L,

        /// <summary>
        ///     U-Beam, UPE, UPB, ....
        /// </summary>
        U,

        /// <summary>
        ///     FL-Beam, or rather flat beam.
        /// </summary>
        FL,
        Flat = FL,

        /// <summary>
        ///     RERO-Beam, or rather a rectangular hollow profile.
        /// </summary>
        RERO,
        Rero = RERO, RectangularTube = RERO, ReRo = RERO,

        /// <summary>
        ///     RURO-Beam, or rather a square hollow profile.
        /// </summary>
        RURO,
        Ruro = RURO,

        /// <summary>
        ///     RUND-Beam, or rather a round hollow profile.
        /// </summary>
        RUND,
        Rund = RUND, RoundTube = RUND,

        /// <summary>
        ///     T-Beam, or rather a T-profile, T-angle, etc.
        /// </summary>
        T,

        /// <summary>
        ///     Sheet, rather a plate.
        /// </summary>
        SHEET,
        Sheet_Metal = SHEET,

        /// <summary>
        ///     Represents the custom beam catalog entry.
        /// </summary>
        CUSTOM,
        Custom = CUSTOM,

        /// <summary>
        /// Rather a wide flange beam.
        /// </summary>
        WB,

        /// <summary>
        /// An angled plate. "L" is reserved for the corresponding L-Profils.
        /// </summary>
        L_SHEET,

        /// <summary>
        /// An plate with boxing up to the half hight on two sides. "U" is reserved for the corresponding U-Profils.
        /// </summary>
        U_SHEET,

        /// <summary>
        /// An plate with the tip of the Z is a plane, used for sheathing.
        /// </summary>
        Z_SHEET,

        // Further kinds named by 021 and 010. Other spellings of one kind follow its member above, so that
        // ToString gives the catalogue's own name (the one declared first) that lookups by type text need.
        PLATE, KWS, Kastenbiegen,
        IBeam, Angle, Channel, Tee, FlatBar, Sheet, RoundBar, CSection, ZSection, Rail, SheetPile, Other,
        Rect, RHSCor, Round, Ro, Tub,
        CIeeig, ZetStahl, TraeStahl, Rechteck, Rohr, Winkel, Unknown,
    }

    /// <summary>
    ///     Beam source interface for acquisition of beam geometries from a given beam series i.e. IPE, UPB, etc.
    /// </summary>
    public interface IBeamSource
    {
        /// <summary>
        ///     Returns all available regions.
        /// </summary>
        List<string> GetRegions();

        /// <summary>
        ///     Returns all available types for a given region.
        /// </summary>
        /// <param name="region">BeamGroup to filter for.</param>
        List<BeamType> GetTypes(string region);

        /// <summary>
        ///     Returns all available series for a given region and type combination.
        /// </summary>
        /// <param name="region">BeamGroup to filter for.</param>
        /// <param name="type">Type to filter for.</param>
        List<string> GetSeries(string region, BeamType type);

        /// <summary>
        ///     Returns all available sizes for a given region, type and series combination.
        /// </summary>
        /// <param name="region">BeamGroup to filter for.</param>
        /// <param name="type">Type to filter for.</param>
        /// <param name="series">Series to filter for.</param>
        List<string> GetSizes(string region, BeamType type, string series);

        /// <summary>
        /// Retrieves the dimensions of a concrete beam profile.
        /// </summary>
        /// <param name="id">Id to return dimensions for.</param>
        /// <returns>Dictionary containing all available dimensions. Not every beam type may have all dimensions available. In this case it is suggested to set the value to <c>null</c>.</returns>
        Dictionary<string, double> GetDimensions(BeamId id);

        /// <summary>
        /// Retrieves the user, i. e., non-interpreted, properties of a concrete beam profile.
        /// </summary>
        /// <param name="id">Id to return dimensions for.</param>
        Dictionary<string, string> GetUserProperties(BeamId id);

        /// <summary>
        /// Retrieves the absolute path of a Beam Template.
        /// </summary>
        /// <param name="series">When set to null, a path of the series-ground-template, e. g., .\IPN\template.jt, is returned.</param>
        string GetTemplatePath(string region, BeamType type, string series);

        /// <summary>
        /// Returns the catalog ids whose dimensions fit the given DSTV profile type and
        /// measurements; the list may be empty.
        /// </summary>
        List<BeamId> FindDstvMatches(string dstvType, double width, double height, double flangeThickness, double webThickness, double radius);
    }
}
