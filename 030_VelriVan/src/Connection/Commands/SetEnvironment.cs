/*
 * Sends the session settings in one SETENVIRONMENT command: a fixed millimetre unit, the
 * upper-case language name and four quoted paths. The reply is stored as an Okay. The constructor
 * stores its arguments without checking them.
 */
using System.Collections.Generic;
using System.Globalization;
using VelriVan.Connection.Results;
using VelriVan.Enums;

namespace VelriVan.Connection.Commands
{
    internal class SetEnvironment : Command
    {
        internal Okay Result { get; private set; }
        internal string Unit { get; } = "MM";
        internal Language Language { get; }
        internal string LangFile { get; }
        internal string IconFolder { get; }
        internal string ReturnFolder { get; }
        internal string DbFile { get; }

        public SetEnvironment(Language language, string langFile, string iconFolder, string returnFolder, 
            string dbFile)
        {
            this.Language = language;
            this.LangFile = langFile;
            this.IconFolder = iconFolder;
            this.ReturnFolder = returnFolder;
            this.DbFile = dbFile;
        }

        internal override string Serialize()
        {
            // String.Format writes a null path as an empty string, so a missing path is sent as a
            // pair of empty quotes. Quoting keeps a path that contains spaces as one field.
            return string.Format(
                CultureInfo.InvariantCulture,
                "SETENVIRONMENT {0} {1} \"{2}\" \"{3}\" \"{4}\" \"{5}\"{6}",
                this.Unit, this.Language.ToString().ToUpper(), this.LangFile, this.IconFolder, this.ReturnFolder,
                this.DbFile, END);
        }

        internal override void SetResult(IList<byte> response)
        {
            this.Result = new Okay(response);
        }
    }
}
