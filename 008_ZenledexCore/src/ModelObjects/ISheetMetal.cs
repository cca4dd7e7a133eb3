namespace Zenledex.Core.ModelObjects
{
    public interface ISheetMetal : IFeature
    {
        /// <summary>
        /// Thickness is in model length units.
        /// </summary>
        double GetThickness();
        /// <summary>
        /// Default offset and 1/2 gages thickness to yes (as in add sketch sheet metal feature)
        /// </summary>
        void SetThickness(double thickness);
    }
}
