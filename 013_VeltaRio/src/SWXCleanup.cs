using System;
using System.Linq;
using Microsoft.Win32;

namespace VeltaRio
{
    using static VeltaRio;

    /// <summary>
    /// Removes what SOLIDWORKS keeps of the add-ins after their files are gone: the AddIns and
    /// AddInsStartup entries of the DStV Assistant.
    /// </summary>
    internal static class SWXCleanup
    {
        public static void AssemblyCleanup()
        {
            string guid = LangStuff.GetVarValue("SW Dstv GUID");
            if (string.IsNullOrEmpty(guid)) return;
            try
            {
                foreach (string regPath in SWXRegistry.RegPaths())
                {
                    using (RegistryKey addIns = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(regPath + "AddIns", true))
                    {
                        addIns?.DeleteSubKeyTree(guid, false);
                    }
                }
                using (RegistryKey startup = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\SolidWorks\AddInsStartup", true))
                {
                    startup?.DeleteSubKeyTree(guid, false);
                }
            }
            catch (Exception e)
            {
                Log.SWError(e);
            }
        }
    }
}
