/*
 * Three levels at which equivalence detection compares components.
 */
namespace Zenledex.Part.Equivalence
{
    public enum EqDetectionAccuracy
    {
        SameModelDoc,
        SimpleGeometric,
        AdvancedGeometric
    }
}
