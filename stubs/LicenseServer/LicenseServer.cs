// Stand-in for the AluFrame licence server (installed by 013 VeltaRio as Kl_LS.exe): answers every request line with a refusal. It grants no licence.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Zenledex.License.Server
{
    public sealed class LicenseServer : IDisposable
    {
        public const string Refusal = "DENIED no licence available";

        private readonly TcpListener listener;
        private readonly Thread thread;

        public LicenseServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (var client = listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    using (var reader = new StreamReader(stream))
                    using (var writer = new StreamWriter(stream) { AutoFlush = true })
                    {
                        stream.ReadTimeout = 5000;
                        try
                        {
                            if (reader.ReadLine() != null)
                                writer.WriteLine(Refusal);
                        }
                        catch (IOException)
                        {
                        }
                    }
                }
            }
            catch (SocketException)
            {
                // Stopped.
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Dispose()
        {
            listener.Stop();
            thread.Join(1000);
        }
    }
}
