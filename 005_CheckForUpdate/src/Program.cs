/*
 * Command-line entry point that determines the client's region and reports the newest version
 * available there for the requested program, optionally compared with an installed version. Main
 * checks server reachability and the IP database file, then parses /name=value switches into
 * static properties. It prepares the target file unless /console is given, resolves country and
 * continent through Localization, and asks the per-program lookup for the newest version. Finally
 * it writes key=value lines to the file or a TRUE/FALSE verdict to the console. All state lives in
 * static properties set by Main and read afterwards by the output methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Xml;

namespace CheckForUpdate
{
    public static class Program
    {
        /// <summary>
        /// Credential sent with the user name "updateuser" on every request to the update server:
        /// by HandlerPOST, by HandlerXML and by the connection check.
        /// </summary>
        public static readonly string Pwd = "<update-service-password>";
        /// <summary>
        /// Base URL for all server paths, taken from the UpdateServer app setting with a built-in
        /// default.
        /// </summary>
        public static readonly string Server = System.Configuration.ConfigurationManager.AppSettings["UpdateServer"] ?? "http://updates.example";
        private const string RegionTag = "Region";

        private static string IP { get; set; }
        private static string Continent { get; set; }
        /// <summary>
        /// Held as "%-Name-%". NX strips the '%' signs, and WriteOutput strips both '%' and '-'
        /// before printing.
        /// </summary>
        private static string Country { get; set; } 
        private static string ForProgram { get; set; }
        private static string Version { get; set; }
        private static string TargetFile { get; set; }
        private static bool OverwriteFile { get; set; }
        private static bool ConsoleOutput { get; set; }
        private static bool ShowBetas { get; set; }
        private static string NewestVersion { get; set; }
        private static string CurrentSSPVersion { get; set; }

        private static void Main(string[] args)
        {
            // Both checks run before argument parsing, so even the help text needs a reachable
            // server and the database file.
            if (!CheckForValidInternetConnection())
            {
                Console.WriteLine("ERROR: No internet connection. Exiting...");
                return;
            }

            if (!File.Exists("../libs/dbip-country-lite-2018-10.mmdb"))
            {
                Console.WriteLine("ERROR: IP Database file '../libs/dbip-country-lite-2018-10.mmdb' not found.");
                return;
            }

            // Handed to Localization, which needs it to be a FileStream.
            Stream readerDB = File.OpenRead("../libs/dbip-country-lite-2018-10.mmdb");

            // With no arguments, the help text is printed and a key press awaited; the length
            // check below then skips all further work.
            if (args.Length == 0)
            {
                Console.WriteLine("CheckForUpdate Hilfsprogramm, das die Region des Clients festellt und die für diese Region neuste Version von SSP (Für NX bzw. SOLIDWORKS) in eine Datei schreibt." +
                    "\nMithilfe der Flag 'NewerVersionAvailable' kann festgestellt werden, ob eine neuere Version verfügbar ist." +
                    "\n\nUsage:" +
                    "\n\n'/program=' - definiert das Programm, für die die Anfrage gestellt werden soll. ('solidworks' oder 'nx')" +
                    "\n'/version=' - definiert die Programmversion (erstmal nur für NX relevant)." +
                    "\n'/currentsspversion=' - setzt die aktuell installierte SSP Version (Wichtig für Vergleich)." +
                    "\n'/file=' - spezifiziert den Pfad zur Datei, in die die Auswertung geschrieben werden soll. Existiert die Datei und ist sie NICHT leer, wird ein Fehler ausgegeben." +
                    "'/overwrite=' - true/false Datei wird überschrieben, oder nicht. (Standard: true)" +
                    "\n\nZum Beenden, beliebige Taste drücken...");
                Console.ReadKey();
            }

            // Only two to six arguments are processed; any other count ends Main without output.
            if (args.Length == 2 || args.Length == 3 || args.Length == 4 || args.Length == 5 || args.Length == 6)
            {
                // Overwriting stays on unless /overwrite= gives something other than "true".
                OverwriteFile = true;

                for (int i = 0; i < args.Length; i++)
                {
                    // Values are lower-cased and taken from the text after the first '='. Anything
                    // after a second '=' is lost, and the target path is lower-cased too.
                    if (args[i].ToLower(CultureInfo.InvariantCulture).StartsWith("/program=", StringComparison.OrdinalIgnoreCase) && args[i].Length > "/program=".Length)
                    {
                        ForProgram = args[i].ToLower(CultureInfo.InvariantCulture).Split('=')[1];
                    }

                    if (args[i].ToLower(CultureInfo.InvariantCulture).StartsWith("/version=", StringComparison.OrdinalIgnoreCase) && args[i].Length > "/version=".Length)
                    {
                        Version = args[i].ToLower(CultureInfo.InvariantCulture).Split('=')[1];
                    }

                    if (args[i].ToLower(CultureInfo.InvariantCulture).StartsWith("/currentsspversion=", StringComparison.OrdinalIgnoreCase) && args[i].Length > "/currentsspversion=".Length)
                    {
                        CurrentSSPVersion = args[i].ToLower(CultureInfo.InvariantCulture).Split('=')[1];
                    }

                    if (args[i].ToLower(CultureInfo.InvariantCulture).StartsWith("/file=", StringComparison.OrdinalIgnoreCase) && args[i].Length > "/file=".Length)
                    {
                        TargetFile = args[i].ToLower(CultureInfo.InvariantCulture).Split('=')[1];
                    }

                    // Flags must match exactly, so "/showbetas=true" is ignored.
                    if (args[i].ToLower(CultureInfo.InvariantCulture).StartsWith("/showbetas", StringComparison.OrdinalIgnoreCase) && args[i].Length == "/showbetas".Length)
                    {
                        ShowBetas = true;
                    }

                    if (args[i].ToLower(CultureInfo.InvariantCulture).StartsWith("/console", StringComparison.OrdinalIgnoreCase) && args[i].Length == "/console".Length)
                    {
                        ConsoleOutput = true;
                    }

                    if (args[i].ToLower(CultureInfo.InvariantCulture).StartsWith("/overwrite=", StringComparison.OrdinalIgnoreCase) && args[i].Length > "/overwrite=".Length)
                    {
                        OverwriteFile = args[i].ToLower(CultureInfo.InvariantCulture).Split('=')[1].Equals("true");
                    }
                }


                // Exits silently without a program, or without a target file when console output
                // is off. && binds tighter than ||, so the console flag only relaxes the file
                // requirement.
                if (String.IsNullOrEmpty(ForProgram) || String.IsNullOrEmpty(TargetFile) && !ConsoleOutput)
                    return;

                StreamWriter fileWriteStream = null;

                if (!ConsoleOutput)
                {
                    FileInfo targetFile = new FileInfo(TargetFile);
                    // if the file already exists, and is not empty, and shall not be overwritten, print an error message and exit
                    if (targetFile.Exists && targetFile.Length != 0 && !OverwriteFile)
                    {
                        Console.WriteLine("ERROR:\nFile '" + TargetFile + "' already exists and is not empty. Please delete or empty it first.");
                        return;
                    }
                    // else create a new file 
                    else if (!targetFile.Exists)
                    {
                        File.Create(targetFile.FullName).Dispose();
                    }
                    else if (targetFile.Exists && OverwriteFile)
                    {
                        // With overwrite on, an existing file is deleted here and recreated by
                        // AppendText, dropping the old content. An existing empty file with
                        // overwrite off is appended to.
                        File.Delete(targetFile.FullName);
                    }
                    fileWriteStream = targetFile.AppendText();
                }

                UpdateCountryAndRegion(readerDB);

                // Both branches need /version=. For the second program name it must also parse as
                // an int; otherwise NewestVersion stays null and the output shows no newest
                // version.
                if (ForProgram.Equals("nx", StringComparison.OrdinalIgnoreCase) && !String.IsNullOrEmpty(Version))
                {
                    NewestVersion = NX.GetNewestVersionForRegion(Version, Country, Continent);
                }
                else if (ForProgram.Equals("solidworks", StringComparison.OrdinalIgnoreCase) && !String.IsNullOrEmpty(Version))
                {
                    if (Int32.TryParse(Version, out int version))
                    {
                        NewestVersion = SOLIDWORKS.GetNewestVersionForRegion(version, Country, Continent, ShowBetas);
                    }
                }
                else
                {
                    // The error text goes into the file, which WriteFile then closes, and also to
                    // the console.
                    if (!ConsoleOutput && fileWriteStream != null)
                        WriteFile("ERROR:\nWrong program, or invalid program version.\n\nArguments:\n" + string.Join(",\n", args), fileWriteStream);


                    Console.WriteLine("ERROR:");
                    Console.WriteLine("Wrong program, or invalid program version.");
                    return;
                }

                if (ConsoleOutput)
                {
                    WriteOutput();
                }
                else if (!ConsoleOutput && fileWriteStream != null)
                {
                    WriteOutput(fileWriteStream);
                }
            }
        }

        /// <summary>
        /// Any exception while opening Server + "/204.html", such as a network, name-resolution or
        /// authentication failure, counts as no connection; the content is not read.
        /// </summary>
        private static bool CheckForValidInternetConnection()
        {
            try
            {
                using (var client = new WebClient {Credentials = new NetworkCredential("updateuser", Pwd)})
                {
                    using (var stream = client.OpenRead(Server + "/204.html"))
                        return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void WriteOutput(StreamWriter writerStream)
        {
            // Nothing is written when no target file was given.
            if (String.IsNullOrEmpty(TargetFile))
                return;

            var versionIsEmpty = String.IsNullOrEmpty(Version);
            var newestVersionIsEmpty = String.IsNullOrEmpty(NewestVersion);

            // "%-Germany-%" becomes "Germany", later printed lower-cased as "germany".
            var parsedCountry = Country.Replace("%", "").Replace("-", "");

            string newerVersionAvailable = "";
            if (!String.IsNullOrEmpty(CurrentSSPVersion))
            {
                // TRUE only when the comparer sorts NewestVersion last, and equal strings
                // short-circuit to FALSE. For example, installed "1.2.3b" against newest "1.2.3"
                // gives TRUE, because the b build ranks lower.
                if (CurrentSSPVersion.Equals(NewestVersion, StringComparison.OrdinalIgnoreCase))
                    newerVersionAvailable = "FALSE";
                else
                {
                    var list = new List<string>()
                    {
                        NewestVersion,
                        CurrentSSPVersion
                    };
                    list.Sort(new CustomVersionStringComparer(StringComparer.CurrentCulture));
                    if (list.Last().Equals(NewestVersion, StringComparison.OrdinalIgnoreCase))
                        newerVersionAvailable = "TRUE";
                    else
                        newerVersionAvailable = "FALSE";
                }
            }

            // Key=value lines separated by \n. CurrentSSPVersion and NewerVersionAvailable appear
            // only when a current version was supplied.
            var content = "Program=" + ForProgram +
                          "\nProgramVersion=" + (versionIsEmpty ? "" : Version) +
                          "\nClientCountry=" + (String.IsNullOrEmpty(parsedCountry) ? "" : parsedCountry.ToLower(CultureInfo.InvariantCulture)) +
                          "\nClientContinent=" + (String.IsNullOrEmpty(Continent) ? "" : Continent.ToLower(CultureInfo.InvariantCulture)) +
                          (String.IsNullOrEmpty(CurrentSSPVersion) ? "" : "\nCurrentSSPVersion=" + CurrentSSPVersion) +
                          "\nNewestVersionForClient=" + (newestVersionIsEmpty ? "" : NewestVersion);
            if (!String.IsNullOrEmpty(newerVersionAvailable))
                content += "\nNewerVersionAvailable=" + newerVersionAvailable;

            if (!ConsoleOutput)
            {
                // The using block disposes the writer, so the stream passed in cannot be used
                // again after this call.
                using (writerStream)
                {
                    writerStream.Write(content);
                    writerStream.Close();
                }
            }
            else
            {
                Console.WriteLine(newerVersionAvailable);
            }
        }

        /// <summary>
        /// Console variant: prints the verdict, followed by the newest version when it is TRUE,
        /// e.g. "TRUE 1.2.3". Without /currentsspversion= it prints an empty line.
        /// </summary>
        private static void WriteOutput()
        {
            string newerVersionAvailable = "";
            if (!String.IsNullOrEmpty(CurrentSSPVersion))
            {
                if (CurrentSSPVersion.Equals(NewestVersion, StringComparison.OrdinalIgnoreCase))
                    newerVersionAvailable = "FALSE";
                else
                {
                    var list = new List<string>()
                        {
                            NewestVersion,
                            CurrentSSPVersion
                        };
                    list.Sort(new CustomVersionStringComparer(StringComparer.CurrentCulture));
                    if (list.Last().Equals(NewestVersion, StringComparison.OrdinalIgnoreCase))
                        newerVersionAvailable = "TRUE";
                    else
                        newerVersionAvailable = "FALSE";
                }
            }

            if (!String.IsNullOrEmpty(NewestVersion) && newerVersionAvailable.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                Console.WriteLine(newerVersionAvailable + " " + NewestVersion);
            }
            else
            {
                Console.WriteLine(newerVersionAvailable);
            }
        }

        private static void WriteFile(string message, StreamWriter writerStream)
        {
            if (String.IsNullOrEmpty(TargetFile))
                return;

            // Like WriteOutput, this disposes the caller's writer.
            using (writerStream)
            {
                writerStream.Write(message);
                writerStream.Close();
            }
        }

        private static void UpdateCountryAndRegion(Stream readerDB)
        {
            // Localization needs ReaderDB before any lookup, so it is assigned first.
            Localization.ReaderDB = readerDB;
            IP = Localization.GetIPAddress();

            string continent = Localization.GetContinentForIP(IP);
            string country = Localization.GetCountryForIP(IP);
            
            // If either lookup returns "failed", both fall back to Europe and Germany. Otherwise
            // the country is wrapped as "%-Name-%" for the Contains match in NX.
            if (continent.Equals("failed") || country.Equals("failed"))
            {
                Continent = "Europe";
                Country = "%-Germany-%";
            }
            else
            {
                Continent = continent;
                Country = "%-" + country + "-%";
            }
        }

        /// <summary>
        /// Same request-then-fetch sequence as NX, but posted to the sw endpoint with the
        /// getallregions command. The result of the two-second wait is not checked, and the Region
        /// elements of the reply are returned, e.g. for NX.UpdateNewestVersionForAllRegions.
        /// </summary>
        public static XmlNodeList GetAllRegions()
        {
            string id = Guid.NewGuid().ToString();
            var postData = new Dictionary<string, string>()
            {
                {"getallregions", ""},
                {"id", id}
            };
            Task.Run(async () => await HandlerPOST.RunPostSW(postData).ConfigureAwait(false)).Wait(2000);
            var xmldoc = new XmlDocument();
            xmldoc.LoadXml(HandlerXML.GetXMLContent(id));
            return xmldoc.GetElementsByTagName(RegionTag);
        }
    }
}
