namespace Zenledex.Alu
{
    /// <summary>
    /// The outcome of creating or updating one connection; Error None means it is intact.
    /// </summary>
    public class ConnectionStatus
    {
        public IConnection Connection { get; }
        public ConnectionError Error { get; }

        public ConnectionStatus(IConnection connection, ConnectionError error)
        {
            Connection = connection;
            Error = error;
        }
    }
}
