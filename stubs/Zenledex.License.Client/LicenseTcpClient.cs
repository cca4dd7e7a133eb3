// Stand-in for the licence client library: one request line to the licence server over TCP, one answer line back.
using System.IO;
using System.Net.Sockets;

namespace Zenledex.License.Client
{
    public class LicenseTcpClient
    {
        private readonly ServerInfo serverInfo;

        public LicenseTcpClient(ServerInfo serverInfo)
        {
            this.serverInfo = serverInfo;
        }

        internal string Request(ProductInfo product)
        {
            using (var client = new TcpClient(serverInfo.Host, serverInfo.Port))
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream))
            using (var writer = new StreamWriter(stream) { AutoFlush = true })
            {
                writer.WriteLine($"LICENSE {product.ProductCode} {product.Version}");
                return reader.ReadLine() ?? throw new IOException("The licence server closed the connection.");
            }
        }
    }
}
