/*
 * Sends a TESTCODESET command carrying one non-ASCII character and stores the reply as an Okay,
 * which is true only for a five-byte reply starting with ":OK".
 */
using System.Collections.Generic;
using VelriVan.Connection.Results;

namespace VelriVan.Connection.Commands
{
    internal class SetEncoding : Command
    {
        internal Okay Result { get; private set; }

        internal override string Serialize()
        {
            return "TESTCODESET ä" + END;
        }

        internal override void SetResult(IList<byte> response)
        {
            this.Result = new Okay(response);
        }
    }
}
