/*
 * Gives the partial form class one public static list of strings, so every form instance and any
 * other code share that same list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Compression;
using System.Security.Principal;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Data.SQLite;
using System.Net.Http;
using System.Management; // Add reference to 'System.Management.dll'


namespace VeltaRio
{
    public partial class VeltaRioFrm : Form
    {
        /// <summary>
        /// Starts empty and, being static, keeps its entries across form instances until code
        /// removes them.
        /// </summary>
        public static List<string> onlineAvailableSWSSPVersions = new List<string>();
    }
}
