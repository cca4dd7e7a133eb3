/*
 * Carries one numerical-control issue as a severity plus a free-text description.
 */
namespace Zenledex.NumericalControl.IssueHandling
{
    public class BasicNCIssue
    {
        public IssueSeverity Severity { get; set; }
        public string Description { get; set; }
    }
}
