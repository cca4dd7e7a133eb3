/*
 * Handle returned by IModel.AddRevolveCut; it adds no members beyond IFeature.
 */
namespace Zenledex.Core.ModelObjects
{
    public interface IRevolveCut : IFeature
    {
    }
}
