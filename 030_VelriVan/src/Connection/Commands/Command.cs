/*
 * Base for commands that serialize to request text and parse their reply bytes.
 */
using System.Collections.Generic;

namespace VelriVan.Connection.Commands
{
    internal abstract class Command
    {
        internal const string END = "\r\n\r\n";

        internal abstract string Serialize();
        internal abstract void SetResult(IList<byte> response);
    }
}
