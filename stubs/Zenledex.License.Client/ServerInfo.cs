// Stand-in for the licence client library: where the licence server listens.
namespace Zenledex.License.Client
{
    public class ServerInfo
    {
        public string Host { get; }
        public int Port { get; }

        public ServerInfo(string host, int port)
        {
            Host = host;
            Port = port;
        }
    }
}
