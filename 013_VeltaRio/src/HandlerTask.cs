/*
 * Registers a one-time Windows scheduled task through schtasks. The task runs "cmd /c rmdir /s /q"
 * on the given folder at 08:00 the next day with the highest run level. Standard output is echoed
 * to the console. Standard error lines are collected while schtasks runs and logged after it
 * exits. A failure to start or read the process is logged rather than thrown.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

namespace VeltaRio
{
    internal static class HandlerTask
    {
        public static void CreateTaskToDeleteTemporaryFolder(string path)
        {
            // A double quote in the path would break the nested quoting of the /TR argument, so no
            // task is created.
            if (path != null && path.Contains("\"")) return;

            // The GUID suffix makes every task name unique, so /F never replaces a task created by
            // an earlier call.
            string TaskName = "ZENLEDEXDELETETEMPFOLDER" + Guid.NewGuid().ToString();
            // The escaped slashes force literal '/' separators whatever the culture, giving
            // day/month/four-digit year.
            string dtDate = DateTime.Now.AddDays(1).ToString("dd\\/MM\\/yyyy", CultureInfo.InvariantCulture);
            // The /TR value is wrapped in quotes, and the path inside it is wrapped in doubled
            // quotes so that folders with spaces survive cmd parsing.
            var pi = new ProcessStartInfo("schtasks", "/CREATE /SC ONCE /TN \"" + TaskName + "\" /SD " + dtDate + " /ST 08:00 /RL HIGHEST /F /TR \"cmd.exe /c rmdir /s /q \"\"" + path + "\"\"\"")
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            };

            var exitCode = -1;

            var errorList = new System.Collections.Generic.List<string>();

            try
            {
                var p = Process.Start(pi);

                p.OutputDataReceived += (sender, e) => Console.WriteLine("CMD output>> " + e.Data);
                p.BeginOutputReadLine();

                p.ErrorDataReceived += (sender, e) => errorList.Add("CMD error>> " + e.Data);
                p.BeginErrorReadLine();

                // Waits at most 5 seconds. If schtasks is still running, reading ExitCode throws
                // InvalidOperationException, which the catch logs.
                p.WaitForExit(5000);

                Console.WriteLine("ExitCode: {0}", p.ExitCode);

                exitCode = p.ExitCode;

                p.Close();

                if (errorList.Count > 0)
                {
                    foreach (string err in errorList)
                    {
                        // When the error stream ends, it delivers null Data, which yields just the
                        // bare prefix; those entries are skipped.
                        if (!err.Equals("CMD error>> ")) VeltaRio.Log.SWError(err);
                    }
                }
            }
            catch (Exception exp)
            {
                VeltaRio.Log.Error(exp);
            }
        }

    }
}
