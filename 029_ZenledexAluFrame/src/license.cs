/*
 * Gates add-in functions on a license held through a client job and server connection. The job is
 * started lazily on the first IsOkay call, which blocks while polling until the job reports
 * initialization or an error arrives. Errors raised by the job's event are stored under a mutex
 * and read by the caller's thread. IsOkay shows each connection-error or missing-license alert
 * once until the state resets. Stop discards the job and restores the silent initial state, so the
 * next IsOkay starts a fresh job.
 */
using Zenledex.Core.Sw;
using Zenledex.Errors;
using Zenledex.License.Client;
using System;
using System.Threading;

namespace Zenledex.AluFrame
{
    internal class License
    {
        private const string PartnerKey = "PARTNER_KEY";
        private const string ProductCode = "PRODUCT_CODE";
        private const string Version = "002";
        /// <summary>
        /// This is the maximum wait for initialization, in milliseconds. The elapsed time is
        /// checked after each 100 ms sleep, so a timeout is noticed after about 101 sleeps.
        /// </summary>
        private const int WaitForInit = 10_000;
        private const int WaitInterval = 100;

        private readonly IHandleException errorHandler;
        private readonly ServerInfo serverInfo;
        private readonly SwInstance swInstance;
        private LicenseJob? licenseJob;
        private bool error = false;
        private System.Exception? errorException = null;
        /// <summary>
        /// Both alert flags start true and are cleared when a job starts, so nothing is shown
        /// before a job exists. Unlike the error state, they are not protected by the mutex.
        /// </summary>
        private bool suppressErrorAlert = true;
        private bool suppressLicenseAlert = true;
        /// <summary>
        /// This mutex guards only the error flag and the exception. Those two can be written from
        /// the license job's error event while another thread reads them.
        /// </summary>
        private readonly Mutex errorMutex = new();

        internal License(ServerInfo serverInfo, IHandleException errorHandler, SwInstance swInstance)
        {
            this.serverInfo = serverInfo ?? throw new ArgumentNullException(nameof(serverInfo));
            this.errorHandler = errorHandler ?? throw new ArgumentNullException(nameof(errorHandler));
            this.swInstance = swInstance ?? throw new ArgumentNullException(nameof(swInstance));
        }

        private bool GetError()
        {
            errorMutex.WaitOne();
            var r = error;
            errorMutex.ReleaseMutex();
            return r;
        }

        private System.Exception? GetErrorException()
        {
            errorMutex.WaitOne();
            var r = errorException;
            errorMutex.ReleaseMutex();
            return r;
        }

        private void SetError(System.Exception? errorException)
        {
            errorMutex.WaitOne();
            error = true;
            this.errorException = errorException;
            errorMutex.ReleaseMutex();
        }

        private void ClearError()
        {
            errorMutex.WaitOne();
            error = false;
            errorException = null;
            errorMutex.ReleaseMutex();
        }

        private void StartIfNeeded()
        {
            if (licenseJob == null)
            {
                // Start and wait for initialization to complete.
                suppressErrorAlert = false;
                suppressLicenseAlert = false;
                var prodInfo = new ProductInfo(PartnerKey, ProductCode, Version);
                licenseJob = new LicenseJob(prodInfo);
                licenseJob.RaiseLicenseErrorEvent += HandleLicenseErrorEvent;
                var client = new LicenseTcpClient(serverInfo);
                licenseJob.Start(client);
                var t0 = DateTime.UtcNow;
                // The loop ends as soon as initialization completes or any error is set. A timeout
                // sets an error with no exception, which ends the loop on the next check.
                while (!(licenseJob.InitComplete() || GetError()))
                {
                    Thread.Sleep(WaitInterval);
                    var diff = DateTime.UtcNow.Subtract(t0);
                    if (diff.TotalMilliseconds > WaitForInit)
                    {
                        // Timeout, take this as an error to alert the user.
                        SetError(null);
                    }
                }
            }
        }

        private void HandleLicenseErrorEvent(object? sender, LicenseErrorEventArgs e)
        {
            SetError(e.Exception);
        }

        /// <summary>
        /// Returns false while an error is stored. It does not clear the error, so only Stop
        /// followed by a new start can bring back a true result.
        /// </summary>
        internal bool IsOkay()
        {
            StartIfNeeded();
            if (GetError())
            {
                // Message loop might be blocked, so show error box on main thread.
                if (!suppressErrorAlert)
                {
                    errorHandler.Handle(GetErrorException()!);
                    swInstance.ShowErrorMessage(Strings.LicenseConnectionFailedMessage);
                    suppressErrorAlert = true;
                }
                return false;
            }
            if (licenseJob!.IsOkay())
            {
                // We have a license. For the next time, when the license is lost, show an
                // error so the user knows that the function will no longer work.
                suppressLicenseAlert = false;
                return true;
            }
            // No license.
            if (!suppressLicenseAlert)
            {
                swInstance.ShowErrorMessage(Strings.NoLicenseMessage);
                suppressLicenseAlert = true;
            }
            return false;
        }

        /// <summary>
        /// The error is cleared and both alerts are suppressed again. The next IsOkay then creates
        /// a new job, which re-enables the alerts.
        /// </summary>
        internal void Stop()
        {
            if (licenseJob != null)
            {
                licenseJob.Stop();
                licenseJob = null;
            }
            ClearError();
            suppressErrorAlert = true;
            suppressLicenseAlert = true;
        }
    }
}
