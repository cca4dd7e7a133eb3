/*
 * Hole size choices, numbered from zero in the order listed.
 */
namespace Zenledex.Core.Wrapper.FeatureData
{
    public enum DinHoleSizes { Diam1, Diam1_5, Diam2, Diam2_5, Diam3, Diam4, Diam5, Diam6, Diam8, Diam10, Diam12, Diam16, Diam20, Diam25 }
}
