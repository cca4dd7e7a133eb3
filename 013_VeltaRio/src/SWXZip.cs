using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace VeltaRio
{
    using static VeltaRio;

    /// <summary>
    /// The SSP for SOLIDWORKS package zip: versions it holds, unpacking a version, and the copy of the
    /// setup in the public folder.
    /// </summary>
    internal static class SWXZip
    {
        public static string PublicFolderPath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zenledex", "Kl_SSP4SWX") + @"\";

        /// <summary>
        /// Copies the setup (without the package zips) into the public folder, the uninstaller's home,
        /// and records it as the add-in's update path.
        /// </summary>
        public static void ExtractSWSSPCabPublicFolderFile()
        {
            try
            {
                string swZip = Path.GetFileName(LangStuff.GetVarValue("SW SSP Zip Name").Replace('\\', '/'));
                string sspZip = Path.GetFileName(LangStuff.GetVarValue("SSP Zip Name").Replace('\\', '/'));
                CopyFilesRecursively(new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory), new DirectoryInfo(PublicFolderPath), new[] { swZip, sspZip }, true);
                if (File.Exists(Path.Combine(PublicFolderPath, "Kl_LS.exe")))
                    File.Delete(Path.Combine(PublicFolderPath, "Kl_LS.exe"));
                SWX.CheckUpdatePath = PublicFolderPath;
            }
            catch (Exception e)
            {
                Log.InstallLog("FAILED: Copy installer to ProgramData Path. See Log file for error(s).");
                Log.SWError(e);
            }
        }

        /// <summary>
        /// Top-level folders (versions) of a package zip; with a release, only those with a "SW {release}"
        /// folder or with no release folders at all.
        /// </summary>
        public static List<string> GetVersionsInZip(string zipPath, int forSWVersion) =>
            GetVersionsInZip(zipPath, "SW ", forSWVersion == -1 ? null : forSWVersion.ToString(CultureInfo.InvariantCulture), Log.SWError);

        /// <summary>
        /// Top-level folders (versions) of a package zip; with a release, only those with a
        /// "{folderPrefix}{release}" folder or with no such release folders at all.
        /// </summary>
        public static List<string> GetVersionsInZip(string zipPath, string folderPrefix, string release, Action<object> logError)
        {
            var versions = new List<string>();
            if (string.IsNullOrEmpty(zipPath) || !File.Exists(zipPath)) return versions;
            try
            {
                using (ZipArchive archive = ZipFile.OpenRead(zipPath))
                {
                    var paths = archive.Entries.Select(e => e.FullName.Replace('\\', '/').Split('/')).Where(p => p.Length > 1).ToList();
                    foreach (string version in paths.Select(p => p[0]).Distinct())
                    {
                        var releaseFolders = paths.Where(p => p[0] == version && p.Length > 2 && p[1].StartsWith(folderPrefix, StringComparison.OrdinalIgnoreCase)).Select(p => p[1]).ToList();
                        if (string.IsNullOrEmpty(release) || releaseFolders.Count == 0 || releaseFolders.Contains(folderPrefix + release, StringComparer.OrdinalIgnoreCase))
                            versions.Add(version);
                    }
                }
            }
            catch (Exception e)
            {
                logError(e);
            }
            versions.Sort(new CustomVersionStringComparer(StringComparer.CurrentCulture));
            return versions;
        }

        /// <summary>
        /// Unpacks the entries below "{version}/" into the folder. A fresh install into a folder that is
        /// not empty goes to "{folder}_1", "_2", ...; an update empties the folder first. Returns the folder used.
        /// </summary>
        public static string UnpackVersion(string zipPath, string version, string folder, bool freshInst)
        {
            folder = folder.TrimEnd('\\', '/');
            if (Directory.Exists(folder) && !freshInst)
            {
                Directory.Delete(folder, true);
            }
            else
            {
                string candidate = folder;
                for (int i = 1; Directory.Exists(candidate) && Directory.EnumerateFileSystemEntries(candidate).Any(); i++)
                    candidate = folder + "_" + i.ToString(CultureInfo.InvariantCulture);
                folder = candidate;
            }
            Directory.CreateDirectory(folder);
            using (ZipArchive archive = ZipFile.OpenRead(zipPath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string name = entry.FullName.Replace('\\', '/');
                    if (!name.StartsWith(version + "/", StringComparison.OrdinalIgnoreCase) || name.EndsWith("/")) continue;
                    string target = Path.Combine(folder, name.Substring(version.Length + 1).Replace('/', Path.DirectorySeparatorChar));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, true);
                }
            }
            Log.InstallLog(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(24), zipPath, folder));
            return folder;
        }
    }
}
