/*
 * Builds a MAKE_SET request from a standard ID, diameter key, thread, grip length, language and
 * language file, and checks the arguments in the constructor. Once SetResult receives the raw
 * bytes, it parses the reply into an XmlString. Serialize writes the grip length multiplied by
 * 1000 with invariant formatting, so the stored value is taken to be in metres and sent in
 * millimetres.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using VelriVan.Connection.Results;
using VelriVan.Enums;

namespace VelriVan.Connection.Commands
{
    internal class GetStandardSet : Command
    {
        internal XmlString Result { get; private set; }
        internal string KlId { get; }
        internal DiameterKey DiameterKey { get; }
        internal string Thread { get; }
        internal double GripLength { get; }
        internal string Unit { get; } = "MM";
        internal Language Language { get; }
        internal string LangFile { get; }

        internal GetStandardSet(string klId, DiameterKey diameterKey, string thread, double gripLength, 
            Language language, string langFile)
        {
            this.KlId = klId ?? throw new ArgumentNullException(nameof(klId));
            this.Thread = thread ?? throw new ArgumentNullException(nameof(thread));
            // A zero, negative or NaN grip length is replaced by 0.05 rather than rejected, and
            // Serialize sends that value as 50.
            this.GripLength = gripLength > 0d ? gripLength : 0.05d;

            // Enum.IsDefined rejects values cast from integers outside the enum, so the name
            // written by Serialize is a declared member.
            if (!Enum.IsDefined(typeof(DiameterKey), diameterKey))
            {
                throw new ArgumentOutOfRangeException(nameof(diameterKey));
            }

            this.DiameterKey = diameterKey;

            if (!Enum.IsDefined(typeof(Language), language))
            {
                throw new ArgumentOutOfRangeException(nameof(language));
            }

            this.Language = language;

            // File.Exists also returns false for a null or empty path, so those paths end in
            // FileNotFoundException too.
            if (!File.Exists(langFile))
            {
                throw new FileNotFoundException("The given language file does not exist.", langFile);
            }

            this.LangFile = langFile;
        }

        internal override string Serialize()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            double mm = this.GripLength * 1000;
            // Fields are separated by spaces; the path is quoted so spaces survive.
            return "MAKE_SET " + this.KlId + " " + this.DiameterKey + " " + this.Thread + " " 
                   + mm.ToString(c) + " " + this.Unit + " " + this.Language.ToString().ToUpper() + " \"" 
                   + this.LangFile + "\"" + END;
        }

        internal override void SetResult(IList<byte> response)
        {
            this.Result = new XmlString(response);
        }
    }
}
