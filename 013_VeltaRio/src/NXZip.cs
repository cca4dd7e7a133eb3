/*
 * Puts the package files in place. The package zip and the program's own folder are copied to
 * folders under the common application-data folder, and SSPUnpackZip extracts the part of the zip
 * matching NX.SSPVersion and NX.NXVersionMajor into NX.SSPInstallPath. Zip and folder names come
 * from LangStuff.GetVarValue. The unpack writes the folder it actually used back into
 * NX.SSPInstallPath and NX.CustomProfilePath, so later code sees that folder. Failures are logged,
 * and the unpack also shows them to the user and returns false.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Management;
using System.Windows.Forms;
using System.Globalization;
using System.Linq;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Data.SQLite;
using System.Collections.Generic;
using static VeltaRio.VeltaRio;

namespace VeltaRio
{
    public static class NXZip
    {
        /// <summary>
        /// Copies the configured package zip into a fixed folder under the common application-data
        /// folder, keeping only its file name. Nothing happens when the copy already exists or the
        /// source is missing. A relative source name is resolved against the process's current
        /// directory, and the target folder is not created here.
        /// </summary>
        public static void CopyZIPFileToPublicFolder()
        {
            var KL_PUBPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zenledex", "Kl_SSP");

            string sspZipFile = LangStuff.GetVarValue("SSP Zip Name");

            string sspZipFileProgPath = sspZipFile;

            // the configured name may be a path (libs/...): the copy goes into the public folder itself
            string sspZipFilePublicPath = Path.Combine(KL_PUBPath, Path.GetFileName(sspZipFile));

            if (!File.Exists(sspZipFilePublicPath))
            {
                if (File.Exists(sspZipFileProgPath))
                {
                    File.Copy(sspZipFileProgPath, sspZipFilePublicPath, true);
                }
            }
        }

        /// <summary>
        /// Extracts the entries for the current package and CAD version from the package zip into
        /// NX.SSPInstallPath. An update moves the old folder aside first. A fresh install into a
        /// non-empty folder goes to a new folder with a numeric suffix. Returns false when the unpack
        /// failed (the error has been shown).
        /// </summary>
        public static bool SSPUnpackZip()
        {
            string zipPath = LangStuff.GetVarValue("SSP Zip Name");

            string endPath = NX.SSPInstallPath;

            // On an update over an existing folder, the old folder is renamed to path_backup_ plus
            // the date, or to that name with _1, _2 and so on when the name is taken. An empty
            // folder is then recreated at the same path, so SSPInstallPath stays unchanged.
            if (Directory.Exists(endPath) && !VeltaRio.IsFreshInst)
            {
                string formatMask = "yyyy-MM-dd"; // Mask for date
                string date = DateTime.Now.ToString(formatMask, CultureInfo.InvariantCulture); // Date in right format

                // String endPath (SSPInstallPath) must be different on next start
                string myEndPath = endPath;
                // The trailing backslash is dropped so the suffix joins the folder name: C:\SSP\
                // gives C:\SSP_backup_ followed by the date.
                if (endPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                {
                    myEndPath = myEndPath.Substring(0, myEndPath.Length - 1);
                }
                string backupDir = myEndPath + "_backup_" + date;
                string newBackupDir = backupDir;

                int k = 1;
                while (Directory.Exists(newBackupDir))
                {
                    if (backupDir.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                    {
                        backupDir = backupDir.Substring(0, backupDir.Length - 1);
                    }
                    newBackupDir = backupDir + "_" + k.ToString();
                    k++;
                }
                Directory.Move(endPath, newBackupDir);
                Log.Info("sspUnpackZiP : Update Install - Ordner der zu überschreibenden Installation als Backup gesichert.");
                Log.InstallLog("Ordner der zu überschreibenden Installation als Backup gesichert.");
                Directory.CreateDirectory(endPath);
            }
            else
            {
                // On a fresh install, or when no folder exists yet, an existing non-empty folder
                // is left alone and the first free name C:\SSP_1, C:\SSP_2 and so on is used. An
                // empty or missing folder is used as is.
                int i = 1;
                string endPath1 = endPath;
                while (Directory.Exists(endPath1) && (Directory.GetFiles(endPath1).Length != 0 || Directory.GetDirectories(endPath1).Length != 0))
                {
                    if (endPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                    {
                        endPath = endPath.Substring(0, endPath.Length - 1);
                    }
                    endPath1 = endPath + "_" + i.ToString();
                    i++;
                }
                // A custom profile path that pointed at the standard profile subfolder of the
                // original folder is moved to the same subfolder of the chosen folder, so it keeps
                // pointing into the folder actually installed to.
                if (!string.IsNullOrEmpty(NX.CustomProfilePath) && NX.CustomProfilePath.Equals(Path.Combine(endPath, LangStuff.GetVarValue("SSP Standard Profil Unterordner"))))
                    NX.CustomProfilePath = Path.Combine(endPath1, LangStuff.GetVarValue("SSP Standard Profil Unterordner"));

                endPath = endPath1;

                NX.SSPInstallPath = endPath;
            }

            string version = NX.SSPVersion;

            try
            {
                bool foundVersion = false;

                using (ZipArchive archive = ZipFile.OpenRead(zipPath))
                {
                    
                    // Only entries whose folder starts with the version are considered.
                    // GetDirectoryName turns the zip's / separators into \, so 13.0/NX1847/a.txt
                    // gives 13.0\NX1847.
                    IEnumerable<ZipArchiveEntry> entries = archive.Entries.Where(currEntry => Path.GetDirectoryName(currEntry.FullName).StartsWith(version, StringComparison.OrdinalIgnoreCase));

                    foreach (ZipArchiveEntry entry in entries)
                    {
                        string destination = Path.Combine(endPath, entry.FullName);

                        // endPath gets its trailing backslash once so the plain string joins below
                        // form valid paths. destination was built before this with Path.Combine,
                        // which adds the separator itself.
                        if (!endPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                        {
                            endPath += @"\";
                        }

                        string dest = endPath + Path.GetDirectoryName(entry.FullName);

                        destination = destination.Replace(@"/", @"\");

                        // A four-character major version uses the NX1847 folder of the zip, and
                        // any other major version uses the NX folder named after it. Entries under
                        // other NX folders are not extracted.
                        if (NX.NXVersionMajor.Length == 4)
                        {
                            string nx_dir = "1847";

                            if (destination.Contains(version + @"\NX" + nx_dir))
                            {
                                // Format: SSP Main Version/NX_Version/Variant        13.0/NX1847/Kl_b56b82_gt13.0_to_gt13.3
                                int index_start = NX.SSPVersion.Length + "NX".Length + nx_dir.Length + 2;
                                // index_start skips the version folder, NX, the version digits and
                                // two backslashes. For 13.0 and 1847 it is 4 + 2 + 4 + 2 = 12, the
                                // length of 13.0\NX1847\, so the entry 13.0\NX1847\Kl_x\a.txt is
                                // extracted to endPath\Kl_x\a.txt.
                                int substring_offset = destination.LastIndexOf(NX.SSPVersion + @"\NX" + nx_dir + @"\", StringComparison.OrdinalIgnoreCase) + index_start;
                                string path = endPath + destination.Substring(substring_offset);

                                dest = Path.GetDirectoryName(path);

                                if (!dest.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                                {
                                    dest += @"\";
                                }

                                if (!Directory.Exists(dest))
                                {
                                    Directory.CreateDirectory(dest);
                                }
                                // After the / replacement, directory entries end in a backslash.
                                // For them only the folder is created and nothing is extracted;
                                // existing files are overwritten.
                                if (!path.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                                {
                                    entry.ExtractToFile(path, true); // "True" is for overwriting, if File already exists
                                }
                                foundVersion = true;
                            }
                        }
                        else
                        {
                            if (destination.Contains(version + @"\NX" + NX.NXVersionMajor))
                            {
                                // Format: SSP Main Version/NX_Version/Variant        13.0/NX1847/Kl_b56b82_gt13.0_to_gt13.3
                                int index_start = NX.SSPVersion.Length + "NX".Length + NX.NXVersionMajor.Length + 2;
                                // Strips the same way as above, with the actual major version. For
                                // major 12 the skipped prefix is 13.0\NX12\, which is 4 + 2 + 2 +
                                // 2 = 10 characters.
                                int substring_offset = destination.LastIndexOf(NX.SSPVersion + @"\NX" + NX.NXVersionMajor + @"\", StringComparison.OrdinalIgnoreCase) + index_start;
                                string path = endPath + destination.Substring(substring_offset, destination.Length - substring_offset);

                                dest = Path.GetDirectoryName(path);

                                if (!dest.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                                {
                                    dest += @"\";
                                }

                                if (!Directory.Exists(dest))
                                {
                                    Directory.CreateDirectory(dest);
                                }
                                if (!path.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                                {
                                    entry.ExtractToFile(path, true); // "True" is for overwriting, if File already exists
                                }
                                foundVersion = true;
                            }
                        }
                    }
                    // A zip without matching entries is only logged at debug level; the method
                    // still returns true.
                    if (!foundVersion)
                    {
                        Log.NXDebug(string.Format(CultureInfo.InvariantCulture, "SSP Version {0} für NX Version {1} wurde nicht gefunden.", NX.SSPVersion, (NX.NXVersionMajor.Length >= 4) ? NX.NXVersionMajor + " Series" : NX.NXVersion));
                    }
                }

                string installInfo = string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(24), zipPath, endPath); // "Entpacke ZipFile '{0}' nach Zu-Pfad '{1}'."

                Log.InstallLog(installInfo);

                string customProfilePath = Path.Combine(endPath, LangStuff.GetVarValue("SSP Standard Profil Unterordner"));

                // The standard profile folder is mirrored to a custom profile folder only when one
                // is set elsewhere. When CustomProfilePath is empty, nothing is copied.
                if (!string.IsNullOrEmpty(NX.CustomProfilePath) && NX.CustomProfilePath != customProfilePath)
                {
                    if (Directory.Exists(customProfilePath))
                    {
                        DirectoryInfo sourceDIr = new DirectoryInfo(customProfilePath);
                        DirectoryInfo destDIr = new DirectoryInfo(NX.CustomProfilePath);
                        VeltaRio.CopyFilesRecursively(sourceDIr, destDIr, NX.OverwriteProfileDir);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // After a failure the old folder stays where the update branch moved it, and the
                // target folder may be partly filled.
                Log.NXError(ex);
                Log.InstallLog("FAILED: Unpack ZIP File to Target Dir. See Log file for error(s).");
                MessageBox.Show("Error occured while copying the files. Is the target directory still opened somewhere?\n\nPlease restart the installation.", @"ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Copies the application base directory into a second folder under the common
        /// application-data folder, then removes Kl_LS.exe from the copy. The file names of both
        /// package zips, taken after the last backslash of their configured values, are passed to
        /// CopyFilesRecursively together with true. The folder is stored with a trailing backslash
        /// in NX.SSPPublicFolderPath only when no exception occurs; otherwise the error is just
        /// logged.
        /// </summary>
        public static void ExtractSSPCabPublicFolderFile()
        {
            DirectoryInfo sourceDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);

            var KL_PUBPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zenledex", "Kl_SSP_gt13x");
            DirectoryInfo publicPath = new DirectoryInfo(KL_PUBPath);

            try
            {
                string swZipFileProgPath = LangStuff.GetVarValue("SW SSP Zip Name");

                string sw_zipFileName = swZipFileProgPath.Substring(swZipFileProgPath.LastIndexOf('\\') + 1);

                string sspZipFileProgPath = LangStuff.GetVarValue("SSP Zip Name");

                string sspZipFileName = sspZipFileProgPath.Substring(sspZipFileProgPath.LastIndexOf('\\') + 1);

                string[] extraFiles = { sw_zipFileName, sspZipFileName };

                VeltaRio.CopyFilesRecursively(sourceDir, publicPath, extraFiles, true);

                if (File.Exists(Path.Combine(KL_PUBPath, "Kl_LS.exe")))
                {
                    File.Delete(Path.Combine(KL_PUBPath, "Kl_LS.exe"));
                }

                if (!KL_PUBPath.EndsWith(@"\")) KL_PUBPath += @"\";
                NX.SSPPublicFolderPath = KL_PUBPath;
            }
            catch (Exception ex)
            {
                Log.InstallLog("FAILED: Copy installer to ProgramData Path. See Log file for error(s).");
                Log.NXError(ex);
            }
        }
    }
}
