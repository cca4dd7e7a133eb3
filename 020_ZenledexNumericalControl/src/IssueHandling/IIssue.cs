
/*
 * Defines two enums: four severities numbered 0 to 3 in rising order, and three issue types.
 */
namespace Zenledex.NumericalControl.IssueHandling
{
    public enum IssueSeverity
    {
        Low = 0,
        Medium = 1,
        High = 2,
        Fatal = 3
    }

    public enum IssueType
    {
        IncompatibleGeometricEntity,
        InvalidHolePosition,
        DetectionError
    }
}
