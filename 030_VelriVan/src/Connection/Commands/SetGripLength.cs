/*
 * Sends a CALCLEN command with a grip length and the path of an existing XML file, and parses the
 * reply into an XmlString. The constructor checks the extension first, then file existence, then
 * the length, so a bad path is reported before a bad length.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using VelriVan.Connection.Results;

namespace VelriVan.Connection.Commands
{
    internal class SetGripLength : Command
    {
        internal XmlString Result { get; private set; }
        internal string InitPath { get; private set; }
        internal double GripLength { get; }

        internal SetGripLength(string initPath, double gripLength)
        {
            // The comparison is case-insensitive through ToUpper, so "part.xml" passes as well as
            // "PART.XML".
            if (Path.GetExtension(initPath).ToUpper() != ".XML")
            {
                throw new System.ArgumentException("The initial file must be an XML document.");
            }

            if (!File.Exists(initPath))
            {
                throw new FileNotFoundException("The given file does not exist.", initPath);
            }

            this.InitPath = initPath;

            if (gripLength <= 0)
            {
                throw new System.ArgumentOutOfRangeException(nameof(gripLength));
            }

            this.GripLength = gripLength;
        }

        internal override string Serialize()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            // Metres become millimetres here: a grip length of 0.025 is sent as CALCLEN 25
            // followed by the quoted path.
            double mm = this.GripLength * 1000;
            return "CALCLEN " + mm.ToString(c) + " \"" + this.InitPath + "\"" + END;
        }

        internal override void SetResult(IList<byte> response)
        {
            this.Result = new XmlString(response);
        }
    }
}
