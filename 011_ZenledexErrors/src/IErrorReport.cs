/*
 * Contract for a report the user can choose to send.
 */
namespace Zenledex.Errors
{
    public interface IErrorReport
    {
        void Send();
    }
}
