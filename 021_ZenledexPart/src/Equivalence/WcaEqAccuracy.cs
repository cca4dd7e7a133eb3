/*
 * Three accuracy levels for Wca equivalence comparison.
 */
namespace Zenledex.Part.Equivalence
{
    public enum WcaEqAccuracy
    {
        SameModelDoc,
        Simple,
        PositionBased
    }
}
