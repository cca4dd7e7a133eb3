/*
 * Downloads the SW package zip with a new WebClient on each call and reports progress and
 * completion on the form. Once the file is saved, it waits for InstDownloader.Unpacked and moves
 * the zip into the single "*libs" folder found under the target folder. It then records the
 * version through SWUpdater.UpdateStats. DownloadString is a synchronous one-off fetch that
 * returns null when offline or on any failure.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace VeltaRio
{
    internal static class SWDownloader
    {
        /// <summary>
        /// MoveSSPFile searches the target folder for this fixed name, so nothing is moved unless
        /// the URL's last segment matches it.
        /// </summary>
        public static string ZIPFileName
        {
            get { return "AllaRel_SW.zip"; }
        }
        public static WebClient WebClient
        {
            get { return webClient; }
        }

        /// <summary>
        /// Tracks only the client from the most recent DownloadAsync, because each call replaces
        /// webClient.
        /// </summary>
        public static bool Busy
        {
            get { return webClient == null ? false : webClient.IsBusy; }
        }

        private static string heruntergeladenString { get; set; }

        /// <summary>
        /// Serves only until the first DownloadAsync replaces it with a client that sets
        /// credentials but no proxy.
        /// </summary>
        private static WebClient webClient = new WebClient
        {
            Credentials = new NetworkCredential("zenledex", LangStuff.GetVarValue("pwd")),
            Proxy = WebRequest.GetSystemWebProxy()
        };

        public static string DownloadString(string downloadString)
        {
            // Returns null without a request when ValidInternetConnection is false; any request
            // error also yields null.
            if (!VeltaRioFrm.ValidInternetConnection) return null;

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
        /// async void: failures after the first await are logged to the SW log, and callers cannot
        /// wait for the result.
        /// </summary>
        public static async void DownloadAsync(string url, string targetPath, string version)
        {
            if (!VeltaRioFrm.ValidInternetConnection) return;

            heruntergeladenString = LangStuff.GetText(83);

            // A new client on each call keeps handlers from stacking on a reused client.
            webClient = new WebClient
            {
                Credentials = new NetworkCredential("zenledex", LangStuff.GetVarValue("pwd"))
            };

            Uri.TryCreate(url, UriKind.Absolute, out Uri uri);
            // The target file takes the URL's last segment, e.g. ".../AllaRel_SW.zip" into "C:\dl"
            // gives "C:\dl\AllaRel_SW.zip".
            string targetFile = Path.GetFullPath(targetPath + uri.AbsolutePath.Substring(uri.AbsolutePath.LastIndexOf('/')));

            //Progressaenderung
            webClient.DownloadProgressChanged +=
                new DownloadProgressChangedEventHandler(AsyncDownloadProgress);
            // Endereignishandler registrieren
            webClient.DownloadFileCompleted +=
                new AsyncCompletedEventHandler(WebClient_DownloadFileCompleted);
            try
            {
                // InstDownloader disables this same start button, and in these files only this
                // class's completion handler enables it again.
                VeltaRio.KLForm.downloadSWSSPStartBtn.Enabled = false;
                VeltaRio.KLForm.swSSPPackZIPFileBtn.Enabled = false;
                await webClient.DownloadFileTaskAsync(uri, targetFile);

                // Holds the thread that resumed after the await for 200 ms before continuing.
                Thread.Sleep(200);

                // the setup downloaded with the package is unpacked first: the package goes into its libs folder
                await InstDownloader.Unpacked;
                // Waiting for Unpacked first means the libs folder from the setup exists before
                // the search, as long as the unpack succeeded.
                MoveSSPFile(targetPath, ZIPFileName);
                // Called whether or not the move took place; only an exception skips it.
                SWUpdater.UpdateStats(version);
            }
            catch (Exception ex)
            {
                VeltaRio.Log.SWError(ex);
            }
        }

        [Obsolete]
        private static void ExtractFile(string filePath, string targetPath)
        {
            try
            {
                // Extracts into the target and removes the zip only after a successful extraction.
                ZipFile.ExtractToDirectory(filePath, targetPath);
                File.Delete(filePath);
            }
            catch (Exception ex)
            {
                VeltaRio.Log.SWError(ex);
            }
        }

        private static void MoveSSPFile(string downloadFolder, string sspFileName)
        {
            var sspFile = Path.Combine(downloadFolder, sspFileName);

            if (File.Exists(sspFile))
            {
                // Recursive search for folder names ending in "libs". Exactly one match is
                // required, e.g. "C:\dl\App\libs".
                var libsFolder = Directory.GetDirectories(downloadFolder, "*libs", SearchOption.AllDirectories);

                // With no match or several matches, the zip stays in the download folder and a
                // note is logged.
                if (libsFolder.Length == 1)
                {
                    try
                    {
                        // Throws if a file of the same name is already there; the exception is
                        // logged and the zip remains.
                        File.Move(sspFile, Path.Combine(libsFolder[0], sspFileName));
                    }
                    catch (Exception ex)
                    {
                        VeltaRio.Log.SWError(ex);
                    }
                }
                else
                {
                    VeltaRio.Log.Info("Cannot move '" + sspFileName + "' - None, or more than one 'libs'-folder found in '" + downloadFolder + "'");
                }
            }
        }
                
        private static void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (!e.Cancelled && e.Error == null)
            {
                VeltaRio.KLForm.Invoke(new Action(() =>
                {
                    // Re-enables the buttons only when the bar was last set to 100, so a finish
                    // without a final 100 percent event leaves them disabled.
                    if (VeltaRio.KLForm.downloadSWSSPProgressBar.Value == 100)
                    {
                        VeltaRio.KLForm.downloadSWSSPStartBtn.Enabled = true;
                        VeltaRio.KLForm.swSSPPackZIPFileBtn.Enabled = true;

                        VeltaRio.KLForm.downloadSWSSPActionDoneLbl.Text = LangStuff.GetText(79);
                        VeltaRio.KLForm.downloadSWSSPCancelBtn.Text = LangStuff.GetText(2);
                    }
                }));
            }
            else if (e.Error != null)
            {
                // On error, the bar is reset to 0, the error is logged and the cancel button text
                // is restored on the UI thread.
                VeltaRio.KLForm.Invoke(new Action(() =>
                {
                    VeltaRio.KLForm.downloadSWSSPProgressBar.Value = 0;
                    VeltaRio.Log.Info(e.Error);
                    VeltaRio.KLForm.downloadSWSSPCancelBtn.Text = LangStuff.GetText(2);
                }));
            }
        }

        private static void AsyncDownloadProgress(object sender,
            DownloadProgressChangedEventArgs e)
        {
            // Casting the byte counts to float keeps fractional megabytes.
            float mbToDownload = e.TotalBytesToReceive,
                  mbDownloaded = e.BytesReceived;

            // Dividing by 1,048,576 turns e.g. 5,242,880 bytes into 5.00 MB for the label.
            mbToDownload /= (1024 * 1024);
            mbDownloaded /= (1024 * 1024);

            // Progress arrives off the UI thread, so the label and bar are set through the form's
            // Invoke.
            VeltaRio.KLForm.Invoke(new Action(() =>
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
