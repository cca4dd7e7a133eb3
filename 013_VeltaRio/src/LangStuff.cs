/*
 * Reads localized texts and language metadata from an SQLite file at the relative path
 * locale/Inst.sqlite. Each language is a table named after its code, with "index", "controlname"
 * and "text" columns, while the "vars" table holds named values that do not depend on the
 * language. Language holds the selected code in lower case and picks the table for both GetText
 * overloads. Every lookup opens its own connection and reads the first matching row, turning
 * literal "\n\r" sequences into Environment.NewLine. It returns an empty string when nothing
 * matches or a database error occurs. ReadLangTxt lists the language tables by their native names.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using VeltaRio;

using static VeltaRio.VeltaRio;
namespace VeltaRio {
    /// <summary> Sprachen aus separater SQLite-Datei abrufen. </summary>
    public static class LangStuff {

        /// <summary>
        /// This path is relative, so it is resolved against the process's current working
        /// directory, which is not necessarily the executable's folder.
        /// </summary>
        const string sqLiteFile = "locale/Inst.sqlite";

        static string systemLang;

        /// <summary>
        /// This is the default language until Language is set, and it names the table both GetText
        /// overloads read.
        /// </summary>
        static string language = "de";

        /// <summary> Sprache auf die umgestellt werden soll. Nur die ersten 2 Zeichen des ISO Formats. BSP: "en" wird benutzt um englische Texte anzuzeigen. </summary>
        public static string Language {
            get {
                return language.ToLower(CultureInfo.InvariantCulture);
            }
            set {
                // ToLower on a null value throws NullReferenceException, so Language never holds
                // null. Setting an empty string makes every lookup return null.
                language = value.ToLower(CultureInfo.InvariantCulture);
            }
        }

        /// <summary> Dateipfad der Sprachdatei generieren. </summary>
        private static string SQLiteLanguagefile => sqLiteFile;

        /// <summary> Gebietsschema des Systems ermitteln. </summary>
        public static string SystemLang {
            get {
                // CurrentUICulture is read on every access, so a culture change on the current
                // thread shows up at once; a German UI yields "de".
                CultureInfo ci = CultureInfo.CurrentUICulture; // Systemsprache abrufen
                systemLang = ci.TwoLetterISOLanguageName; // Systemsprache in Variable schreiben
                return systemLang; // Sprache zurückgeben
            }
        }

        /// <summary> Name der verwendeten Sprache ermitteln. </summary>
        public static string InstallerLanguage {
            get {
                // new CultureInfo throws CultureNotFoundException for a code .NET does not know.
                // For "de" this returns "german".
                CultureInfo ci = new CultureInfo(Language);
                return ci.EnglishName.ToLower(CultureInfo.InvariantCulture);
            }
        }

        /// <summary> Eine Variable aus der Sprachdatei auslesen. Die Variablen befinden sich immer in der Tabelle 'vars'. </summary>
        /// <param name="varName"> Name der Variable die gesucht wird. </param>
        /// <returns> Gibt den Wert zurück, falls gefunden. </returns>
        public static string GetVarValue(string varName) {
            // An empty Language returns null without touching the file, which is distinct from the
            // empty string returned for a missing row.
            if (!string.IsNullOrEmpty(Language)) {
                if (File.Exists(SQLiteLanguagefile)) {
                    try {
                        // The variable name is bound as a parameter. The "vars" table does not
                        // depend on Language, which only has to be non-empty here.
                        string query = "SELECT value FROM vars WHERE \"varname\" = @varName";

                        using (var cnn = new SQLiteConnection("Data Source=" + SQLiteLanguagefile + ";")) {
                            cnn.Open();
                            var m_dbConnection = cnn;
                            SQLiteCommand cmd = new SQLiteCommand(query, m_dbConnection);
                            cmd.Parameters.AddWithValue("@varName", varName);
                            SQLiteDataReader reader = cmd.ExecuteReader();

                            if (reader.HasRows) {
                                reader.Read();
                                // If several rows share the name, only the first one read is used.
                                string value = reader.GetString(0).ToString(CultureInfo.InvariantCulture);
                                return value.Replace("\\n\\r", Environment.NewLine);
                            }

                            return "";
                        }
                    } catch (Exception e) {
                        Log.Debug(e);
                        return "";
                    }
                }

                // Unlike query errors, a missing file is not caught here and propagates to the
                // caller.
                throw new FileNotFoundException("Language SQLite File not found.");
            }

            return null;
        }

        /// <summary> Den Text einer bestimmten Zeile auslesen. </summary>
        /// <param name="number"> Entspricht der Zeilennummer. </param>
        /// <returns> Gibt den Inhalt einer bestimmte Zeile zurück. </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3")]
        public static string GetText(int number) {
            if (!string.IsNullOrEmpty(Language)) {
                if (File.Exists(SQLiteLanguagefile)) {
                    try {
                        // The table name comes from Language, with any embedded double quotes
                        // doubled so it remains one quoted identifier. number is an int and is
                        // appended directly. For example, Language "en" and number 5 give SELECT
                        // text FROM "en" WHERE "index" = 5.
                        string query = "SELECT text FROM \"" + Language.Replace("\"", "\"\"") + "\" WHERE \"index\" = " + number;

                        using (var cnn = new SQLiteConnection("Data Source=" + SQLiteLanguagefile + ";")) {
                            cnn.Open();
                            var m_dbConnection = cnn;
                            SQLiteCommand cmd = new SQLiteCommand(query, m_dbConnection);
                            SQLiteDataReader reader = cmd.ExecuteReader();

                            if (reader.HasRows) {
                                reader.Read();
                                string value = reader.GetString(0).ToString(CultureInfo.InvariantCulture);
                                return value.Replace("\\n\\r", Environment.NewLine);
                            }

                            return "";
                        }
                    } catch (Exception e) {
                        Log.Debug(e);
                        return "";
                    }
                }

                throw new FileNotFoundException("Language SQLite File not found.");
            }

            Log.Error("GetText : Variable 'language' leer, oder nicht gesetzt.");
            return null;
        }

        /// <summary> Sucht brutalst einen String aus der Sprachdatei. </summary>
        /// <param name="controlName"> Inhalt der gesucht wird. </param>
        /// <returns> Text der gesuchten Zeile. </returns>
        public static string GetText(string controlName) {
            if (!string.IsNullOrEmpty(Language)) {
                if (File.Exists(SQLiteLanguagefile)) {
                    try {
                        // Table selection is the same as in the numeric overload, but the control
                        // name is bound as a parameter.
                        string query = "SELECT text FROM \"" + Language.Replace("\"", "\"\"") + "\" WHERE \"controlname\" = @controlName";

                        using (var cnn = new SQLiteConnection("Data Source=" + SQLiteLanguagefile + ";")) {
                            cnn.Open();
                            var m_dbConnection = cnn;
                            SQLiteCommand cmd = new SQLiteCommand(query, m_dbConnection);
                            cmd.Parameters.AddWithValue("@controlName", controlName);
                            SQLiteDataReader reader = cmd.ExecuteReader();

                            if (reader.HasRows && reader.Read()) {
                                // A NULL or non-text cell makes item null, which yields
                                // string.Empty.
                                var item = reader.GetValue(0) as string;
                                return item?.Replace("\\n\\r", Environment.NewLine) ?? string.Empty;
                            }

                            return "";
                        }
                    } catch (Exception e) {
                        Log.Debug(e);
                        return "";
                    }
                }

                throw new FileNotFoundException("Language SQLite File not found.");
            }

            Log.Error("GetText : Variable 'language' leer, oder nicht gesetzt.");
            return null;
        }

        /// <summary> Liest die verfügbaren Sprachen aus der Sprachdatei aus. Rückgabe anhand des Namens der Sprachen in der jeweiligen Sprache selbst. Beispiel: Deutsch = Deutsch / English = English / Español = Español. </summary>
        public static List<string> ReadLangTxt() {
            var languageList = new List<string>();
            if (File.Exists(SQLiteLanguagefile)) {

                try {
                    using (var cnn = new SQLiteConnection("Data Source=" + SQLiteLanguagefile + ";")) {
                        cnn.Open();
                        var m_dbConnection = cnn;
                        // Every table name except "vars" is treated as a culture code, and names
                        // arrive sorted alphabetically.
                        SQLiteCommand cmd = new SQLiteCommand("SELECT tbl_name FROM sqlite_master ORDER BY tbl_name;", m_dbConnection);
                        SQLiteDataReader reader = cmd.ExecuteReader();
                        string tbl_name = "";
                        while (reader.HasRows) {
                            if (reader.Read()) {
                                try {
                                    tbl_name = reader.GetString(0).ToString(CultureInfo.InvariantCulture);

                                    if (!string.IsNullOrEmpty(tbl_name) && !tbl_name.Equals("vars")) {
                                        // A table name that is not a valid culture throws here,
                                        // and the inner catch logs it and skips that table, so one
                                        // bad name does not end the listing. For example, "en"
                                        // adds "English" and "de" adds "Deutsch".
                                        CultureInfo ci = new CultureInfo(tbl_name);
                                        languageList.Add(ci.NativeName);
                                    }
                                } catch (Exception e) {
                                    Log.Debug(e);
                                }
                            }
                        }
                    }

                    // ReadLangTxt returns at least one entry on every path, using a German notice
                    // when no language was found.
                    if (languageList.Count == 0)
                        languageList.Add("Keine verfügbaren Sprachen gefunden.");

                    return languageList;
                } catch (Exception e) {
                    Log.Error(e);
                    languageList.Add("Keine verfügbaren Sprachen gefunden.");
                    return languageList;
                }
            }

            // A missing file is logged and reported through the list instead of being thrown,
            // unlike the lookup methods.
            Log.Error("Language SQLite File not found.");
            languageList.Add("Keine Sprachdatei gefunden.");
            return languageList;
        }
    }
}
