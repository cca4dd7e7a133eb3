/*
 * Runs installer steps around the Dstv zip archive. UnpackZip extracts the entries below the
 * folder named after Dstv.Version into Dstv.InstallPath, picking a free "_n" folder on fresh
 * installs, then keeps only the x64 or x86 files that match the OS. The other two methods copy
 * setup files and the zip itself into Dstv.PublicFolderPath. UnpackZip can change
 * Dstv.InstallPath, so steps that read it must run afterwards. None of the methods awaits
 * anything, so each runs to completion before returning.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace VeltaRio {
  using static VeltaRio;

  internal static class DstvZIP {
    /// <summary>
    /// Read from LangStuff on every access; it serves as the zip's path, and its last segment as
    /// the file name.
    /// </summary>
    public static String ZipFileName => LangStuff.GetVarValue("SW Dstv Zip Name");
    /// <summary>
    /// Extract the SolidWorks dstv Version that matches current SW version
    /// </summary>
    /// 
    public static async void UnpackZip() {
      string zipPath = ZipFileName;
      string extractPath = Dstv.InstallPath;

      // An update clears and reuses the existing folder. A fresh install never writes into a
      // non-empty folder and tries path_1, path_2, ... instead: with C:\X and C:\X_1 non-empty,
      // C:\X\ ends at C:\X_2. An empty folder is reused, and a folder that does not exist ends the
      // loop at once.
      if(Directory.Exists(extractPath) && !IsFreshInst) {
        Directory.Delete(extractPath, true);
        Directory.CreateDirectory(extractPath);
      } else {
        int versionIndex = 1;
        String alternativeExtractPath = extractPath;
        while(Directory.Exists(alternativeExtractPath) &&
          (Directory.GetFiles(alternativeExtractPath).Length != 0 ||
          Directory.GetDirectories(alternativeExtractPath).Length != 0)) {

          if(extractPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase)) extractPath = extractPath.Substring(0, extractPath.Length - 1);
          alternativeExtractPath = extractPath + "_" + versionIndex;
          versionIndex++;
        }
        extractPath = alternativeExtractPath;
        // InstallPath is updated so later steps see the folder that was chosen.
        Dstv.InstallPath = extractPath;
      }
      String directory = Dstv.Version;
      try {
        bool pathFound = false;

        using(ZipArchive archive = ZipFile.OpenRead(zipPath)) {
          // Keeps entries whose directory starts with the version folder; '/' becomes '\' and a
          // trailing '\' is added so that 3.1 does not match 3.10. Entries at the archive root
          // have an empty directory and are left out.
          IEnumerable<ZipArchiveEntry> result = archive.Entries.Where(currEntry => (Path.GetDirectoryName(currEntry.FullName).Replace('/', '\\') + "\\").StartsWith(directory + "\\", StringComparison.OrdinalIgnoreCase));

          foreach(ZipArchiveEntry entry in result) {

            String fullPath = Path.Combine(extractPath, entry.FullName);

            if(!extractPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase)) {
              extractPath += @"\";
            }
            String dir = extractPath + Path.GetDirectoryName(entry.FullName);
            fullPath = fullPath.Replace(@"/", @"\");
            if(fullPath.Contains(directory)) {
              // The part after the last "version\" is kept, which strips the version folder:
              // version 3.1, entry 3.1/x64/a.dll and extractPath C:\X\ give C:\X\x64\a.dll.
              int offset = Dstv.Version.Length + 1;
              int pos = fullPath.LastIndexOf(Dstv.Version + "\\", StringComparison.OrdinalIgnoreCase) + offset;
              String file = extractPath + fullPath.Substring(pos, fullPath.Length - pos);
              dir = Path.GetDirectoryName(file);
              if(!dir.EndsWith(@"\", StringComparison.OrdinalIgnoreCase)) {
                dir += @"\";
              }
              if(!Directory.Exists(dir)) {
                Directory.CreateDirectory(dir);
              }
              // Directory entries end with a separator and only get their folder created; file
              // entries are extracted and overwrite existing files. A failed file is logged as a
              // warning and the loop goes on.
              if(!file.EndsWith(@"\", StringComparison.OrdinalIgnoreCase)) {
                try {
                  entry.ExtractToFile(file, true);
                } catch(Exception ex) {
                  Log.Warn(ex);
                }
              }
              // pathFound only decides whether the debug message below is written.
              pathFound = true;
            }
          }
          if(!pathFound) {
            Log.SWDebug(string.Format(CultureInfo.InvariantCulture, "Dstv Version {0} wurde nicht gefunden.", Dstv.Version));
          }
          String unpackLog = string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(24), zipPath, extractPath);
          Log.InstallLog(unpackLog);
        }
        // On a 64-bit OS the files of x64 are copied up to the install root and x86 is deleted; on
        // 32-bit it is the reverse. Only top-level files are copied, and any subfolders are
        // removed along with the folder.
        string[] subFolders = Directory.GetDirectories(Dstv.InstallPath);
        if(subFolders.Contains(Path.Combine(Dstv.InstallPath, "x64"))) {
          string path = Path.Combine(Dstv.InstallPath, "x64");
          if(Environment.Is64BitOperatingSystem) {
            foreach(string file in Directory.GetFiles(path)) {
              string fileName = file.Substring(file.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase) + 1);
              string targetPath = Path.Combine(Dstv.InstallPath, fileName);
              File.Copy(file, targetPath, true);
            }
            Directory.Delete(path, true);
          } else Directory.Delete(path, true);
        }
        if(subFolders.Contains(Path.Combine(Dstv.InstallPath, "x86"))) {
          string path = Path.Combine(Dstv.InstallPath, "x86");
          if(!Environment.Is64BitOperatingSystem) {
            foreach(string file in Directory.GetFiles(path)) {
              string fileName = file.Substring(file.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase) + 1);
              string targetPath = Path.Combine(Dstv.InstallPath, fileName);
              File.Copy(file, targetPath, true);
            }
            Directory.Delete(path, true);
          } else Directory.Delete(path, true);
        }
      } catch(Exception ex) {
        Log.SWError(ex);
      }
    }
    /// <summary>
    /// copies the setup files to the public swdstvfolder, except the
    /// sw dstv zip archive file, and removes the no longer needed license server executable.
    /// </summary>
    public static async void ExtractSWDstvCabPublicFolderFile() {
      string appPath = AppDomain.CurrentDomain.BaseDirectory;
      DirectoryInfo sourceDir = new DirectoryInfo(appPath);
      DirectoryInfo targetDir = new DirectoryInfo(Dstv.PublicFolderPath);
      try {
        string swDstvZipFilePath = ZipFileName;
        // Everything in the running program's base directory is copied to the public folder except
        // the zip, which is matched by its file name.
        string swDstvZipFileName = swDstvZipFilePath.Substring(swDstvZipFilePath.LastIndexOf('\\') + 1);
        String[] copyExceptions = { swDstvZipFileName };
        VeltaRio.CopyFilesRecursively(sourceDir, targetDir, copyExceptions, true);

        //Delete LicenseServerExecutable at PublicFolder because It is no more needed.
        if (System.IO.File.Exists(Path.Combine(Dstv.PublicFolderPath, @"Kl_LS.exe"))){
         File.Delete(Path.Combine(Dstv.PublicFolderPath, @"Kl_LS.exe"));
        }


      } catch(Exception ex) {
        Log.SWError(ex);
      }
    }
    /// <summary>
    /// copies the solidworks dstv zip file into the public folder
    /// </summary>
    public static async void SWCopyZIPFileToPublicFolder() {
      string zipFileName = ZipFileName;
      string sourceFile = zipFileName;
      string destFile = Path.Combine(Dstv.PublicFolderPath, Path.GetFileName(zipFileName));
      // Copies only when the source exists and the target is missing, so a copy already in the
      // public folder is kept as it is.
      if(!File.Exists(destFile) && File.Exists(sourceFile)) {
        File.Copy(sourceFile, destFile, true);
      }
    }
  }
}
