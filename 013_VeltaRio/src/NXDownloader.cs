/*
 * Downloads the NX package zip with a new WebClient on each call and shows progress and completion
 * on the form through Invoke. After the file arrives, it waits for InstDownloader.Unpacked and
 * moves the zip into the single "*libs" folder beneath the target. It then reports the version
 * through NXUpdater.UpdateStats. DownloadString returns null when offline or on any failure.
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
    internal static class NXDownloader
    {
        /// <summary>
        /// MoveSSPFile looks for exactly this name in the target folder, so the download URL must
        /// end in it for the move to happen.
        /// </summary>
        public static string ZIPFileName
        {
            get { return "AllaRel_NX.zip"; }
        }

        public static WebClient WebClient => webClient;
        /// <summary>
        /// Reads whichever client DownloadAsync created last, so it reflects only the most recent
        /// download.
        /// </summary>
        public static bool Busy => webClient.IsBusy;

        private static string heruntergeladenString { get; set; }

        /// <summary>
        /// Used only until the first DownloadAsync replaces it. The replacement sets no Proxy, so
        /// WebClient's default proxy applies instead of the one set here.
        /// </summary>
        private static WebClient webClient = new WebClient
        {
            Credentials = new NetworkCredential("zenledex", LangStuff.GetVarValue("pwd")),
            Proxy = WebRequest.GetSystemWebProxy()
        };

        public static string DownloadString(string downloadString)
        {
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
        /// async void: errors after the first await are only logged, and callers cannot await
        /// completion.
        /// </summary>
        public static async void DownloadAsync(string url, string targetPath, string version)
        {
            if (!VeltaRioFrm.ValidInternetConnection) return;

            heruntergeladenString = LangStuff.GetText(83);

            // A new client per call keeps handlers from accumulating, since each call attaches
            // both handlers once to its own client.
            webClient = new WebClient
            {
                Credentials = new NetworkCredential("zenledex", LangStuff.GetVarValue("pwd"))
            };

            Uri.TryCreate(url, UriKind.Absolute, out Uri uri);
            // The file name comes from the URL, e.g. ".../AllaRel_NX.zip" into "C:\dl" gives
            // "C:\dl\AllaRel_NX.zip".
            string targetFile = Path.GetFullPath(targetPath + uri.AbsolutePath.Substring(uri.AbsolutePath.LastIndexOf('/')));

            //Progressaenderung
            webClient.DownloadProgressChanged +=
                new DownloadProgressChangedEventHandler(AsyncDownloadProgress);
            // Endereignishandler registrieren
            webClient.DownloadFileCompleted +=
                new AsyncCompletedEventHandler(WebClient_DownloadFileCompleted);

            try
            {
                VeltaRio.KLForm.downloadSSPStartBtn.Enabled = false;
                VeltaRio.KLForm.sspPackZIPFileBtn.Enabled = false;
                await webClient.DownloadFileTaskAsync(uri, targetFile);

                // Blocks the thread that resumed after the await for 200 ms.
                Thread.Sleep(200);

                // the setup downloaded with the package is unpacked first: the package goes into its libs folder
                await InstDownloader.Unpacked;
                // Runs only after the setup has been unpacked, so the libs folder exists if the
                // unpack succeeded.
                MoveSSPFile(targetPath, ZIPFileName);
                // Runs even when the move was skipped; only an exception stops it.
                NXUpdater.UpdateStats(version);
            }
            catch (Exception ex)
            {
                VeltaRio.Log.NXError(ex);
            }
        }

        [Obsolete]
        private static void ExtractFile(string filePath, string targetPath)
        {
            try
            {
                // Unpacks the zip and deletes it only if extraction succeeded; a failure leaves
                // the zip and is logged.
                ZipFile.ExtractToDirectory(filePath, targetPath);
                File.Delete(filePath);
            }
            catch (Exception ex)
            {
                VeltaRio.Log.NXError(ex);
            }
        }

        private static void MoveSSPFile(string downloadFolder, string sspFileName)
        {
            var sspFile = Path.Combine(downloadFolder, sspFileName);

            if (File.Exists(sspFile))
            {
                // Searches every subfolder for directories whose names end in "libs", e.g.
                // "C:\dl\App\libs" makes the target "C:\dl\App\libs\AllaRel_NX.zip".
                var libsFolder = Directory.GetDirectories(downloadFolder, "*libs", SearchOption.AllDirectories);

                // Zero or several matches leave the zip where it is and log a note instead; a
                // missing zip logs nothing.
                if (libsFolder.Length == 1)
                {
                    try
                    {
                        // File.Move throws if the destination file already exists; the error is
                        // logged and the zip stays put.
                        File.Move(sspFile, Path.Combine(libsFolder[0], sspFileName));
                    }
                    catch (Exception ex)
                    {
                        VeltaRio.Log.NXError(ex);
                    }
                }
                else
                {
                    VeltaRio.Log.Info("Cannot move '" + sspFileName + "' - None, or more than one 'libs'-folder found in '" + downloadFolder + "'");
                }
            }
        }

        private static void WebClient_DownloadFileCompleted(object sender,
            AsyncCompletedEventArgs e)
        {
            if (!e.Cancelled && e.Error == null)
            {
                VeltaRio.KLForm.Invoke(new Action(() =>
                {
                    // The buttons are re-enabled only if the last progress event reached 100
                    // percent; otherwise they stay disabled.
                    if (VeltaRio.KLForm.downloadSSPProgressBar.Value == 100)
                    {
                        VeltaRio.KLForm.downloadSSPStartBtn.Enabled = true;
                        VeltaRio.KLForm.sspPackZIPFileBtn.Enabled = true;

                        VeltaRio.KLForm.downloadSSPActionDoneLbl.Text = LangStuff.GetText(79);
                        VeltaRio.KLForm.downloadSSPCancelBtn.Text = LangStuff.GetText(2);
                    }
                }));
            }
            else if (e.Error != null)
            {
                // On error, the bar is reset, the error is logged and the cancel button text is
                // restored. A cancelled download with no error changes nothing.
                VeltaRio.KLForm.Invoke(new Action(() =>
                {
                    VeltaRio.KLForm.downloadSSPProgressBar.Value = 0;
                    VeltaRio.Log.Info(e.Error);
                    VeltaRio.KLForm.downloadSSPCancelBtn.Text = LangStuff.GetText(2);
                }));
            }
        }

        private static void AsyncDownloadProgress(object sender,
            DownloadProgressChangedEventArgs e)
        {
            // The byte counts are converted to float before dividing, so the MB values keep their
            // fractions.
            float mbToDownload = e.TotalBytesToReceive,
                  mbDownloaded = e.BytesReceived;

            // Divides by 1,048,576, e.g. 3,145,728 of 10,485,760 bytes shows "3.00 MB / 10.00 MB "
            // followed by heruntergeladenString.
            mbToDownload /= (1024 * 1024);
            mbDownloaded /= (1024 * 1024);

            VeltaRio.KLForm.Invoke(new Action(() =>
            {
                VeltaRio.KLForm.downloadSSPProgressLbl.Text =
                    Math.Round(mbDownloaded, 2).ToString("F2", CultureInfo.InvariantCulture) + " MB / " +
                    Math.Round(mbToDownload, 2).ToString("F2", CultureInfo.InvariantCulture) + " MB " +
                    heruntergeladenString;
                VeltaRio.KLForm.downloadSSPProgressBar.Value = e.ProgressPercentage;
            }));
        }
    }
}
