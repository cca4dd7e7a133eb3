/*
 * Turns error text into a sendable report, or null.
 */
namespace Zenledex.Errors
{
    public interface IErrorReportFactory
    {
        IErrorReport CreateReport(string errorText);
    }
}
