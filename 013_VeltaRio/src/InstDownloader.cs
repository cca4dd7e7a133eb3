/*
 * Downloads a setup zip into a target folder through one shared WebClient, unpacks it there and
 * deletes the zip. Unpacked lets the SW and NX package downloads wait for this unpacking before
 * they move their zip into the unpacked libs folder. DownloadString is a separate one-shot
 * synchronous fetch on its own client that returns null on any failure.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Windows.Forms;

namespace VeltaRio
{
    internal static class InstDownloader
    {
        public static WebClient WebClient
        {
            get { return webClient; }
        }

        /// <summary>
        /// Set at the start of each DownloadAsync to the folder the setup is unpacked into.
        /// </summary>
        public static string DownloadedVersionPath { get; set; }

        /// <summary>Done when the setup last fetched is unpacked (or has failed): a package downloaded with it waits for its libs folder.</summary>
        public static System.Threading.Tasks.Task Unpacked { get; private set; } = System.Threading.Tasks.Task.CompletedTask;

        private static string DownloadedVersionZIPFile { get; set; }

        public static bool Busy
        {
            get { return webClient == null ? false : webClient.IsBusy; }
        }

        private static string heruntergeladenString { get; set; }

        /// <summary>
        /// The one client used for every setup download. A WebClient runs one operation at a time,
        /// so a second DownloadAsync started while this is busy throws; the catch logs it, and
        /// Unpacked still completes.
        /// </summary>
        private static readonly WebClient webClient = new WebClient
        {
            Credentials = new NetworkCredential("zenledex", LangStuff.GetVarValue("pwd")),
            Proxy = WebRequest.GetSystemWebProxy()
        };
        
        /// <summary>
        /// Unlike the SW and NX versions, this does not consult ValidInternetConnection. Any error,
        /// including a bad URL, yields null.
        /// </summary>
        public static string DownloadString(string downloadString)
        {
            string downloadTextResult = null;
            try
            {
                using (WebClient client = new WebClient
                {
                    Credentials = new NetworkCredential("zenledex", LangStuff.GetVarValue("pwd")),
                    Proxy = WebRequest.GetSystemWebProxy()
                })
                {
                    downloadTextResult = client.DownloadString(downloadString);
                }
            }
            catch {}
            
            
            return downloadTextResult;
        }

        /// <summary>
        /// async void, so callers cannot await it; Unpacked is the completion signal.
        /// </summary>
        public static async void DownloadAsync(string url, string targetPath)
        {
            // Returning here leaves the previous Unpacked task in place.
            if (!VeltaRioFrm.ValidInternetConnection) return;

            heruntergeladenString = LangStuff.GetText(83);

            Uri.TryCreate(url, UriKind.Absolute, out Uri uri);
            string targetFile = Path.GetFullPath(targetPath + uri.AbsolutePath.Substring(uri.AbsolutePath.LastIndexOf('/')));
            var unpacked = new System.Threading.Tasks.TaskCompletionSource<bool>();
            // Replaced before the download starts, so a package download that awaits it afterwards
            // waits for this setup.
            Unpacked = unpacked.Task;
            
            try
            {
                DownloadedVersionPath = targetPath;
                DownloadedVersionZIPFile = targetFile;
                VeltaRio.KLForm.downloadSWSSPStartBtn.Enabled = false;
                await webClient.DownloadFileTaskAsync(uri, targetFile);

                ExtractFile(targetFile, targetPath);
            }
            catch (Exception ex)
            {
                VeltaRio.Log.Error(ex);
            }
            // Completed on both success and failure so that waiters never hang; completion does
            // not mean the unpack succeeded.
            unpacked.SetResult(true);
        }

        private static void ExtractFile(string filePath, string targetPath)
        {
            try
            {
                // If a file already exists in the target, this throws. The zip is then kept,
                // because Delete is skipped, and the error is logged.
                ZipFile.ExtractToDirectory(filePath, targetPath);
                File.Delete(filePath);
            }
            catch (Exception ex)
            {
                VeltaRio.Log.Error(ex);
            }
        }

        private static void WebClient_DownloadFileCompleted(object sender, 
            AsyncCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
            }
            else if (e.Error != null)
            {
                VeltaRio.KLForm.downloadSWSSPProgressBar.Value = 0;
                VeltaRio.Log.Info(e.Error);
                VeltaRio.KLForm.downloadSWSSPCancelBtn.Text = LangStuff.GetText(2);
            }
        }

        private static void AsyncDownloadProgress(object sender,
            DownloadProgressChangedEventArgs e)
        {
            float mbToDownload = e.TotalBytesToReceive,
                  mbDownloaded = e.BytesReceived;

            mbToDownload /= (1024 * 1024);
            mbDownloaded /= (1024 * 1024);

            // Progress events arrive off the UI thread, so the label and bar are updated through
            // Invoke.
            VeltaRio.KLForm.downloadSWSSPProgressLbl.Invoke(new Action(() =>
            {
                VeltaRio.KLForm.downloadSWSSPProgressLbl.Text =
                    Math.Round(mbDownloaded, 2).ToString("F2", CultureInfo.InvariantCulture) + " MB / " +
                    Math.Round(mbToDownload, 2).ToString("F2", CultureInfo.InvariantCulture) + " MB " +
                    heruntergeladenString;
                VeltaRio.KLForm.downloadSWSSPProgressBar.Value = e.ProgressPercentage;
            }));
        }
    }
}
