/*
 * Keeps the reuse-library entries in .dpv XML preference files in step with installed profile
 * databases. A path is stored in the shared static PathToReuseLibFile, either chosen by
 * SetUserReuseLibPath or set directly. The three edit methods read that property, so it must be
 * set before they are called; an empty value makes them return or log. Each edit loads the whole
 * file with XmlDocument and looks for Pref elements whose Application is Gateway, whose Tab is
 * General or Allgemein and whose Category names the reuse library. It changes the value and
 * displayValue attributes and writes the file back only when something changed. The lookup methods
 * find candidate .dpv files from variables read through NXInfo and the registry.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using static VeltaRio.VeltaRio;

namespace VeltaRio
{
    public static class NXReuse
    {
        /// <summary>
        /// Full path of the .dpv file that the add, delete and insert methods edit. It is shared by
        /// all callers, and an empty string means no usable file was chosen.
        /// </summary>
        public static string PathToReuseLibFile { get; set; }  // Pfad zur .dpv Datei

        /// <summary>
        /// Inserts an empty reuse-library Pref under the Gateway application when the file has
        /// none. It runs only when the file exists and CheckWritePerm does not return 0; otherwise
        /// it returns without any message.
        /// </summary>
        public static void AddMissingReuseLineToReuseFile()
        {
            string filePath = NXReuse.PathToReuseLibFile;

            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            if (File.Exists(filePath) && CheckFilePermissions.CheckWritePerm(filePath) != 0)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(filePath);

                XmlNode xmlRoot = xmlDoc.DocumentElement;

                XmlNodeList xmlNodeList = xmlRoot.SelectNodes("Pref");
                int numberOfSspEntries = 0;
                // Starts true and is overwritten by every Gateway Pref on a General or Allgemein
                // tab, so it ends with the tab of the last such Pref. It stays true when none is
                // found.
                bool EntryForGerman = true;

                // Any Gateway Pref on a General or Allgemein tab whose Category is already the
                // reuse library, in either language, ends the method without saving.
                foreach (XmlNode xmlNode in xmlNodeList)
                {
                    string prefApp = xmlNode.Attributes["Application"].Value;

                    if (!prefApp.Equals("Gateway", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    else
                    {
                        string prefTab = xmlNode.Attributes["Tab"].Value;

                        if (!prefTab.Equals("Allgemein", StringComparison.OrdinalIgnoreCase) && !prefTab.Equals("General", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        // True when the tab is General. True yields the English category, tab and
                        // title texts below, and false yields the German ones, so the new entry
                        // matches the language seen in the file.
                        EntryForGerman = prefTab.Equals("General", StringComparison.OrdinalIgnoreCase);

                        string prefCat = xmlNode.Attributes["Category"].Value;

                        if (prefCat.Equals("Wiederverwendungsbibliothek", StringComparison.OrdinalIgnoreCase))
                        {
                            return;
                        }
                        else if (prefCat.Equals("Reuse Library", StringComparison.OrdinalIgnoreCase))
                        {
                            return;
                        }
                    }
                }

                if (numberOfSspEntries != 0)
                {
                    return;
                }

                // SelectSingleNode on the document with a bare name matches only a root element
                // named PrefValues. The new Pref is appended there as the last child.
                var prefValues = xmlDoc.SelectSingleNode("PrefValues");

                // Append new node
                var newPref = xmlDoc.CreateNode(XmlNodeType.Element, "Pref", null);

                var newPref_application = xmlDoc.CreateAttribute("Application");
                newPref_application.Value = "Gateway";

                var newPref_category = xmlDoc.CreateAttribute("Category");
                if (EntryForGerman)
                    newPref_category.Value = "Reuse Library";
                else
                    newPref_category.Value = "Wiederverwendungsbibliothek";

                var newPref_tab = xmlDoc.CreateAttribute("Tab");
                if (EntryForGerman)
                    newPref_tab.Value = "General";
                else
                    newPref_tab.Value = "Allgemein";

                // The new entry starts with empty displayValue and value lists.
                // AddValueToReuseLibFile later fills them, because its Category test also matches
                // Reuse Library and Wiederverwendungsbibliothek.
                var newPref_displayValue = xmlDoc.CreateAttribute("displayValue");
                newPref_displayValue.Value = "";

                // Original NX UTC Date Time format: 2019-03-13T09:42:52
                string modified = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "T" + DateTime.Now.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                // Local time is built from two invariant-culture parts joined by T, giving the
                // form yyyy-MM-ddTHH:mm:ss on any machine culture.
                var newPref_modified = xmlDoc.CreateAttribute("modified");
                newPref_modified.Value = modified;

                var newPref_name = xmlDoc.CreateAttribute("name");
                newPref_name.Value = "KRU_LIB_NATIVE";

                var newPref_title = xmlDoc.CreateAttribute("title");
                if (EntryForGerman)
                    newPref_title.Value = "Native NX - Libraries Organized by Native Folder";
                else
                    newPref_title.Value = "Natives NX - Bibliotheken nach nativem Ordner anordnen";

                var newPref_value = xmlDoc.CreateAttribute("value");
                newPref_value.Value = "";

                // Attributes are appended in this order, and XmlDocument writes them to the file
                // in the same order.
                newPref.Attributes.Append(newPref_application);
                newPref.Attributes.Append(newPref_category);
                newPref.Attributes.Append(newPref_tab);
                newPref.Attributes.Append(newPref_displayValue);
                newPref.Attributes.Append(newPref_modified);
                newPref.Attributes.Append(newPref_name);
                newPref.Attributes.Append(newPref_title);
                newPref.Attributes.Append(newPref_value);

                prefValues.AppendChild(newPref);

                xmlDoc.Save(filePath);
            }
        }

        /// <summary>
        /// Removes the entry profileName|profilePath from the first matching reuse-library Pref. It
        /// removes it from both the quoted value list and the space-separated displayValue list.
        /// Any exception while loading, editing or saving is logged with Log.NXError and not
        /// rethrown. An empty PathToReuseLibFile is logged as an error.
        /// </summary>
        public static void DelValueFromReuseLibFile(string profileName, string profilePath)
        {
            string filePath = NXReuse.PathToReuseLibFile;
            if (!string.IsNullOrEmpty(filePath))
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(filePath);

                    string displayValue = null;
                    string refValue = null;
                    string modified = null;
                    bool modified_flag = false;

                    // Ggf. Schrägen am Ende anpassen
                    if (!profilePath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                        profilePath += @"\";

                    // Example: profileName P and profilePath C:\Lib become C:\Lib\ after the
                    // backslash step. valueToRemove is then "P|C:\Lib\" including the quotes,
                    // which is the form AddValueToReuseLibFile writes into value.
                    // displayValueToRemove is the same text without quotes.
                    string valueToRemove = "\"" + profileName + "|" + profilePath + "\"";
                    string displayValueToRemove = profileName + "|" + profilePath;

                    XmlNode xmlRoot = xmlDoc.DocumentElement;

                    XmlNodeList xmlNodeList = xmlRoot.SelectNodes("Pref");

                    foreach (XmlNode xmlNode in xmlNodeList)
                    {
                        // Only the attribute values are lowered with the invariant culture, so the
                        // match ignores their case. Category only has to contain the words, so
                        // both Reuse Library and Wiederverwendungsbibliothek match.
                        string prefApp = xmlNode.Attributes["Application"].Value.ToLower(System.Globalization.CultureInfo.InvariantCulture);
                        string prefCat = xmlNode.Attributes["Category"].Value.ToLower(System.Globalization.CultureInfo.InvariantCulture);
                        string prefTab = xmlNode.Attributes["Tab"].Value.ToLower(System.Globalization.CultureInfo.InvariantCulture);

                        if (prefApp.Equals("gateway") && ((prefCat.Contains("wiederverwendungsbibliothek")) || (prefCat.Contains("reuse") && prefCat.Contains("library"))) && (prefTab.Equals("general") || prefTab.Equals("allgemein")))
                        {
                            // Each matching Pref starts unchanged. The loop stops at the first
                            // Pref where anything was removed, so at most one Pref is edited per
                            // call.
                            modified_flag = false;

                            // A missing value, displayValue or modified attribute makes the
                            // indexer return null, and .Value then throws. The catch leaves the
                            // variable null, so that list is skipped below; only a missing value
                            // is logged.
                            try
                            {
                                refValue = xmlNode.Attributes["value"].Value;
                            }
                            catch
                            {
                                refValue = null;
                                Log.NXDebug(new ArgumentNullException("value", "Reuse Lib Value is null."));
                            }

                            try
                            {
                                displayValue = xmlNode.Attributes["displayValue"].Value;
                            }
                            catch
                            {
                                displayValue = null;
                            }

                            try
                            {
                                modified = xmlNode.Attributes["modified"].Value;
                            }
                            catch
                            {
                                modified = null;
                            }

                            if (refValue?.Contains(valueToRemove) ?? false)
                            {
                                // A single | means the list holds only this entry, so the whole
                                // value is cleared instead of leaving quotes or separators behind.
                                if (refValue.Count(f => f == '|') == 1)
                                {
                                    refValue = "";
                                }
                                else
                                {
                                    // Entries are stored as "A|C:\A\"\"P|C:\Lib\"\"B|C:\B\", with
                                    // one backslash between quoted entries. Removing the middle
                                    // entry leaves "A|C:\A\"\\"B|C:\B\", and the following
                                    // replaces collapse the doubled separator back to one.
                                    // Removing the first or last entry leaves a lone backslash at
                                    // the start or end, which the trim loops strip.
                                    refValue = refValue.Replace(valueToRemove, "");
                                    refValue = refValue.Replace(@"""\\""", @"""\""");
                                    refValue = refValue.Replace(@"\\\", @"\");
                                    while (refValue.StartsWith(@"\", StringComparison.OrdinalIgnoreCase))
                                        refValue = refValue.Substring(1);
                                    while (refValue.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                                        refValue = refValue.Substring(0, refValue.Length - 1);
                                }

                                // The attribute exists here, because refValue was read from it
                                // without being null.
                                xmlNode.Attributes["value"].Value = refValue;
                                modified_flag = true;
                            }

                            // displayValue keeps entries separated by single spaces, as
                            // AddValueToReuseLibFile writes them. Removing a middle entry leaves
                            // two spaces, which the replaces shrink to one, and the loops trim
                            // spaces left at either end.
                            if (displayValue?.Contains(displayValueToRemove) ?? false)
                            {
                                if (displayValue.Count(f => f == '|') == 1)
                                {
                                    displayValue = "";
                                }
                                else
                                {
                                    displayValue = displayValue.Replace(displayValueToRemove, "");
                                    displayValue = displayValue.Replace("  ", " ");
                                    displayValue = displayValue.Replace("   ", " ");
                                    while (displayValue.StartsWith(" ", StringComparison.OrdinalIgnoreCase))
                                        displayValue = displayValue.Substring(1);
                                    while (displayValue.EndsWith(" ", StringComparison.OrdinalIgnoreCase))
                                        displayValue = displayValue.Substring(0, displayValue.Length - 1);
                                }

                                xmlNode.Attributes["displayValue"].Value = displayValue;
                                modified_flag = true;

                                // The timestamp is refreshed only when displayValue changed and a
                                // modified attribute exists. A change to value alone keeps the old
                                // timestamp.
                                if (!(modified is null))
                                {
                                    // Original NX UTC Date Time format: 2019-03-13T09:42:52

                                    modified = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "T" + DateTime.Now.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

                                    xmlNode.Attributes["modified"].Value = modified;
                                }
                            }

                            if (modified_flag)
                            {
                                break;
                            }
                        }
                    }
                    // Nothing is written when no matching Pref held the entry; that case is only
                    // logged at debug level.
                    if (modified_flag)
                        xmlDoc.Save(filePath);
                    else
                        Log.NXDebug("DelValueFromReuseLibFile : Reuse Lib Entry could not be deleted.  Profile name: '" + profileName + "' , Profile path: '" + profilePath + "'");
                }
                catch (Exception ex)
                {
                    Log.NXError(ex);
                }
            }
            else
            {
                Log.NXError("Path to Reuse-Lib-File not filled.");
            }
        }

        /// <summary>
        /// Adds profileName|profilePath to the value and displayValue lists of a reuse-library
        /// Pref. When the file does not exist, message text 205 is shown with \n turned into line
        /// breaks and the entry filled in, and OK copies the entry to the clipboard. That entry
        /// uses profilePath as passed, without the trailing backslash added below.
        /// </summary>
        public static void AddValueToReuseLibFile(string profileName, string profilePath)
        {
            string filePath = NXReuse.PathToReuseLibFile;
            if (!string.IsNullOrEmpty(filePath))
            {
                if (!File.Exists(filePath))
                {
                    DialogResult dlgResult = MessageBox.Show(String.Format(LangStuff.GetText(205).Replace("\\n", System.Environment.NewLine), profileName + "|" + profilePath), "Information", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);

                    if (dlgResult == DialogResult.OK)
                        Clipboard.SetText(profileName + "|" + profilePath);
                }
                else
                {
                    try
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.Load(filePath);

                        string displayValue = null;
                        string refValue = null;
                        string modified = null;
                        bool modified_flag = false;
                        // Set when a Pref already holds the entry in both lists. This lets the end
                        // of the method tell an entry that is already present apart from a
                        // failure.
                        bool modified_flag_done = false;

                        // Add backslash if missing
                        if (!profilePath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                            profilePath += @"\";

                        // The presence tests below use Contains, a substring test. An existing
                        // entry whose text ends with this one, such as XP|C:\Lib\ for P|C:\Lib\,
                        // therefore also counts as present.
                        string valueToAdd = profileName + "|" + profilePath;

                        XmlNode xmlRoot = xmlDoc.DocumentElement;

                        foreach (XmlNode xmlNode in xmlRoot.SelectNodes("Pref"))
                        {
                            string prefApp = xmlNode.Attributes["Application"].Value.ToLower(System.Globalization.CultureInfo.InvariantCulture);
                            string prefCat = xmlNode.Attributes["Category"].Value.ToLower(System.Globalization.CultureInfo.InvariantCulture);
                            string prefTab = xmlNode.Attributes["Tab"].Value.ToLower(System.Globalization.CultureInfo.InvariantCulture);

                            if (prefApp.Equals("gateway") && ((prefCat.Contains("wiederverwendungsbibliothek")) || (prefCat.Contains("reuse") && prefCat.Contains("library"))) && (prefTab.Equals("general") || prefTab.Equals("allgemein")))
                            {
                                modified_flag = false;

                                try
                                {
                                    refValue = xmlNode.Attributes["value"].Value;
                                }
                                catch
                                {
                                    refValue = null;
                                    Log.NXDebug(new ArgumentNullException("value", "Reuse Lib Value is null."));
                                }

                                try
                                {
                                    displayValue = xmlNode.Attributes["displayValue"].Value;
                                }
                                catch
                                {
                                    displayValue = null;
                                }

                                try
                                {
                                    modified = xmlNode.Attributes["modified"].Value;
                                }
                                catch
                                {
                                    modified = null;
                                }

                                // A missing value attribute gives null, and ?? true then skips the
                                // add, so only an existing attribute gets the entry, even an empty
                                // one. Existing content is wrapped in quotes when needed, then the
                                // new entry follows after a backslash: an empty value becomes
                                // "P|C:\Lib\", and "A|C:\A\" becomes "A|C:\A\"\"P|C:\Lib\".
                                if (!(refValue?.Contains(valueToAdd) ?? true))
                                {
                                    if (!string.IsNullOrEmpty(refValue) && !refValue.StartsWith(@"""", StringComparison.OrdinalIgnoreCase))
                                    {
                                        refValue = @"""" + refValue;
                                    }

                                    if (!string.IsNullOrEmpty(refValue) && !refValue.EndsWith(@"""", StringComparison.OrdinalIgnoreCase))
                                    {
                                        refValue = refValue + @"""";
                                    }


                                    if (string.IsNullOrEmpty(refValue))
                                        refValue = @"""" + valueToAdd + @"""";
                                    else
                                        refValue = refValue + @"\""" + valueToAdd + @"""";

                                    xmlNode.Attributes["value"].Value = refValue;
                                    modified_flag = true;
                                }

                                // displayValue follows the same null rule and gets the unquoted
                                // entry after a space. For example, A|C:\A\ becomes A|C:\A\
                                // P|C:\Lib\.
                                if (!(displayValue?.Contains(valueToAdd) ?? true))
                                {
                                    if (string.IsNullOrEmpty(displayValue))
                                        displayValue = valueToAdd;
                                    else
                                        displayValue = displayValue + " " + valueToAdd;

                                    xmlNode.Attributes["displayValue"].Value = displayValue;
                                    modified_flag = true;
                                }

                                // Every matching Pref that has a modified attribute gets a new
                                // timestamp. It reaches the file only if modified_flag later
                                // causes a save.
                                if (!(modified is null))
                                {
                                    // Original NX UTC Date Time format: 2019-03-13T09:42:52

                                    modified = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "T" + DateTime.Now.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

                                    xmlNode.Attributes["modified"].Value = modified;
                                }

                                // Check
                                if (displayValue.Contains(valueToAdd) && refValue.Contains(valueToAdd))
                                {
                                    // Reached once both lists contain the entry, whether it was
                                    // just added or already there, so the search stops at this
                                    // Pref.
                                    modified_flag_done = true;

                                    break;
                                }
                                else
                                {
                                    if (modified_flag)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        // There are three outcomes. The file is saved and the install log notes
                        // it, or the entry was already present and is logged at debug level, or no
                        // matching Pref was usable and a failure is logged. A refreshed timestamp
                        // alone is not saved.
                        if (modified_flag)
                        {
                            xmlDoc.Save(filePath);
                            Log.InstallLog("Pfad zur AllaRel Profildatenbank zur Reuse-Library ('" + filePath + "') hinzugefügt.");
                        }
                        else if (!modified_flag && modified_flag_done)
                            Log.NXDebug("AddValueToReuseLibFile : Reuse Lib Entry is already there. Profile name: '" + profileName + "' , Profile path: '" + profilePath + "'");
                        else
                        {
                            Log.InstallLog("FAILED: Write reuse entries to reuse file. See Log file for error(s).");
                            Log.NXDebug("AddValueToReuseLibFile : Reuse Lib Entry could not be added.  Profile name: '" + profileName + "' , Profile path: '" + profilePath + "'");
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.InstallLog("FAILED: Write reuse entries to reuse file. See Log file for error(s).");
                        Log.NXError(ex);
                    }
                }
            }
            else
            {
                Log.NXError("Path to Reuse-Lib-File not filled.");
            }
        }

        /// <summary>
        /// Chooses PathToReuseLibFile in a fixed order. A non-empty customPath is taken as given
        /// without checks. Next comes the file named by UGII_LOCAL_USER_DEFAULTS, if it exists and
        /// CheckWritePerm returns 1, then the single site .dpv, then the single group .dpv. When
        /// none is found the property becomes empty, and the edit methods then log or return
        /// without changes.
        /// </summary>
        public static void SetUserReuseLibPath(string customPath = "")
        {
            if (!string.IsNullOrEmpty(customPath))
            {
                NXReuse.PathToReuseLibFile = customPath;
            }
            else
            {
                string file_location = NXInfo.GetVarFromNXInfoFile("UGII_LOCAL_USER_DEFAULTS"); // (Optional) Directory location of the UGII_USER_DEFAULTS file. // This will typically correspond to the USER environment variable.
                string tmp_path = "";

                if (!string.IsNullOrEmpty(file_location) && File.Exists(file_location) && CheckFilePermissions.CheckWritePerm(file_location) == 1)
                {
                    NXReuse.PathToReuseLibFile = file_location;
                    Log.NXDebug("Path to Reuse Lib File: '" + file_location + "'");
                }
                else
                {
                    // The UGII_USER_FLAG - Do not use this, the file is not necessarily created in the User Profile with future NX versions (e.g. NX 12)!

                    tmp_path = GetReuseSiteDirPath();

                    if (!string.IsNullOrEmpty(tmp_path))
                    {
                        NXReuse.PathToReuseLibFile = tmp_path;
                        Log.NXDebug("Path to Reuse Lib File: '" + tmp_path + "'");
                    }
                    else
                    {
                        tmp_path = GetReuseGroupDirPath();

                        if (!string.IsNullOrEmpty(tmp_path))
                        {
                            NXReuse.PathToReuseLibFile = tmp_path;
                            Log.NXDebug("Path to Reuse Lib File: '" + tmp_path + "'");
                        }
                        else NXReuse.PathToReuseLibFile = "";
                        

                    }
                }
            }
        }

        /// <summary>
        /// Searches only the startup subfolder of UGII_SITE_DIR for nx*_site.dpv. A path is
        /// returned only when exactly one file matches and CheckWritePermReuse returns 1 or
        /// alsoNotWritable is true. Two or more matches, or none, are logged as errors and give an
        /// empty string. The single | calls CheckWritePermReuse even when alsoNotWritable is true.
        /// </summary>
        public static string GetReuseSiteDirPath(bool alsoNotWritable = false)
        {
            string site_dir = NXInfo.GetVarFromNXInfoFile("UGII_SITE_DIR");
            string resultPath = "";

            if (!string.IsNullOrEmpty(site_dir) && Directory.Exists(site_dir))
            {
                string site_startup_dir = Path.Combine(site_dir, @"startup");
                string[] filelist = Directory.GetFiles(site_startup_dir, "nx*_site.dpv", SearchOption.TopDirectoryOnly);
                if (filelist.Length > 1)
                {
                    Log.NXError("More than one Reuse Lib File found in site dir '" + site_startup_dir + "'");
                }
                if (filelist.Length == 0)
                {
                    Log.NXError("No Reuse Lib File found in site dir '" + site_startup_dir + "'");
                }
                if (filelist.Length == 1)
                {
                    if (CheckFilePermissions.CheckWritePermReuse(filelist[0]) == 1 | alsoNotWritable)
                    {
                        resultPath = filelist[0];
                        Log.NXDebug("Path to Reuse Lib File: '" + resultPath + "'");
                    }
                }
            }
            else
            {
                Log.NXDebug("No Site Dir path found.");
            }

            return resultPath;
        }

        /// <summary>
        /// Works like GetReuseSiteDirPath, but on the startup subfolder of UGII_GROUP_DIR with the
        /// pattern nx*_group.dpv, under the same one-file and write rules.
        /// </summary>
        public static string GetReuseGroupDirPath(bool alsoNotWritable = false)
        {
            string group_dir = NXInfo.GetVarFromNXInfoFile("UGII_GROUP_DIR");
            string resultPath = "";

            if (!string.IsNullOrEmpty(group_dir) && Directory.Exists(group_dir))
            {
                string group_startup_dir = Path.Combine(group_dir, @"startup");
                string[] filelist = Directory.GetFiles(group_startup_dir, "nx*_group.dpv", SearchOption.TopDirectoryOnly);
                if (filelist.Length > 1)
                {
                    Log.NXError("More than one Reuse Lib File found in group dir '" + group_startup_dir + "'");
                }
                if (filelist.Length == 0)
                {
                    Log.NXError("No Reuse Lib File found in group dir '" + group_startup_dir + "'");
                }
                if (filelist.Length == 1)
                {
                    if (CheckFilePermissions.CheckWritePermReuse(filelist[0]) == 1 | alsoNotWritable)
                    {
                        resultPath = filelist[0];
                        Log.NXDebug("Path to Reuse Lib File: '" + resultPath + "'");
                    }
                }
            }
            else
            {
                Log.NXDebug("No Group Dir path found.");
            }

            return resultPath;
        }

        /// <summary>
        /// Collects labelled .dpv paths: Custom from NXRegistry, User from
        /// UGII_LOCAL_USER_DEFAULTS, then Site and Group. The first two are added only when the
        /// file exists and CheckWritePerm returns 1; the site and group lookups already apply their
        /// own write check. Each label is a distinct constant, so Add cannot hit a duplicate key,
        /// but one file can appear under two labels.
        /// </summary>
        public static Dictionary<string, string> GetWritableReuseFiles()
        {
            Dictionary<string, string> dpvDict = new Dictionary<string, string>();

            string UGII_LOCAL_USER_DEFAULTS = NXInfo.GetVarFromNXInfoFile("UGII_LOCAL_USER_DEFAULTS");
            string siteReuseFilePath = NXReuse.GetReuseSiteDirPath();
            string groupReuseFilePath = NXReuse.GetReuseGroupDirPath();
            string userReuseFilePath = NXRegistry.GetReuseLibFilePathFromRegistry();

            if (!string.IsNullOrEmpty(userReuseFilePath) && File.Exists(userReuseFilePath) && CheckFilePermissions.CheckWritePerm(userReuseFilePath) == 1)
                dpvDict.Add("Reuse Library [Custom]", userReuseFilePath);

            if (!string.IsNullOrEmpty(UGII_LOCAL_USER_DEFAULTS) && File.Exists(UGII_LOCAL_USER_DEFAULTS) && CheckFilePermissions.CheckWritePerm(UGII_LOCAL_USER_DEFAULTS) == 1)
                dpvDict.Add("Reuse Library [User]", UGII_LOCAL_USER_DEFAULTS);

            if (!string.IsNullOrEmpty(siteReuseFilePath))
                dpvDict.Add("Reuse Library [Site]", siteReuseFilePath);

            if (!string.IsNullOrEmpty(groupReuseFilePath))
                dpvDict.Add("Reuse Library [Group]", groupReuseFilePath);

            return dpvDict;
        }
    }
}
