// Stand-in for the licence client library: asks the server once in the background; grants no licence, whatever it answers.
using System;
using System.Threading;

namespace Zenledex.License.Client
{
    public class LicenseJob
    {
        private readonly ProductInfo product;
        private volatile bool initComplete;
        private Thread thread;

        public event EventHandler<LicenseErrorEventArgs> RaiseLicenseErrorEvent;

        public LicenseJob(ProductInfo product)
        {
            this.product = product;
        }

        public void Start(LicenseTcpClient client)
        {
            thread = new Thread(() =>
            {
                try
                {
                    client.Request(product);
                    initComplete = true;
                }
                catch (Exception ex)
                {
                    RaiseLicenseErrorEvent?.Invoke(this, new LicenseErrorEventArgs(ex));
                }
            }) { IsBackground = true };
            thread.Start();
        }

        public bool InitComplete() => initComplete;

        public bool IsOkay() => false;

        public void Stop()
        {
            thread?.Join(1000);
            initComplete = false;
        }
    }
}
