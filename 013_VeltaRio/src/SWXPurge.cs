using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace VeltaRio
{
    using static VeltaRio;

    /// <summary>
    /// Removes every SSP and DStV for SOLIDWORKS installation: program folders, registry keys and the
    /// public setup folders (the /purgeswssp run).
    /// </summary>
    internal static class SWXPurge
    {
        /// <summary>Deletes the install folder of every recorded version; returns the folders that could not be deleted.</summary>
        public static List<string> DeleteAndUnregisterAllSWProgramFiles()
        {
            var errors = new List<string>();
            foreach (var sw in SWX.InstalledSWVersions)
            {
                foreach (string path in GetInstallPaths(SWXRegistry.RegistrySWRootPath, sw.Item1))
                    DeleteFolder(path, errors);
                foreach (string path in GetInstallPaths(DstvRegistry.RegistrySWRootPath, sw.Item1))
                    DeleteFolder(path, errors);
            }
            return errors;
        }

        /// <summary>Deletes the AllaRelSW and DStVAssistant keys; returns the error text, "" on success.</summary>
        public static string DeleteAllRegistryEntries()
        {
            string errors = "";
            foreach (string root in new[] { SWXRegistry.RegistrySWRootPath, DstvRegistry.RegistrySWRootPath })
            {
                try
                {
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).DeleteSubKeyTree(root.TrimEnd('\\'), false);
                }
                catch (Exception e)
                {
                    Log.SWError(e);
                    errors += root + ": " + e.Message + Environment.NewLine;
                }
            }
            return errors;
        }

        /// <summary>Deletes the public setup folders; returns those that could not be deleted.</summary>
        public static List<string> DeletePublicFolderStuff()
        {
            var errors = new List<string>();
            DeleteFolder(SWXZip.PublicFolderPath, errors);
            DeleteFolder(Dstv.PublicFolderPath, errors);
            return errors;
        }

        private static IEnumerable<string> GetInstallPaths(string root, int swVersion)
        {
            foreach (string version in SWXRegistry.GetVersionKeys(root, swVersion))
            {
                string path = ReadValueFromRegistry(root + "SW " + swVersion + "\\" + version, "installPath", false);
                if (!string.IsNullOrEmpty(path)) yield return path;
            }
        }

        private static void DeleteFolder(string path, List<string> errors)
        {
            try
            {
                if (Directory.Exists(path)) Directory.Delete(path, true);
            }
            catch (Exception e)
            {
                Log.SWError(e);
                errors.Add(path);
            }
        }
    }
}
