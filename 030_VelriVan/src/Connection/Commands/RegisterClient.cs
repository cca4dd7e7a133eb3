/*
 * Command that sends the connection id in a REGCLIENT request and wraps the reply bytes in an Okay
 * result.
 */
using System.Collections.Generic;
using VelriVan.Connection.Results;

namespace VelriVan.Connection.Commands
{
    internal class RegisterClient : Command
    {
        internal Okay Result { get; private set; }
        internal int ConnectionId { get; }

        internal RegisterClient(int connectionId)
        {
            ConnectionId = connectionId;
        }

        internal override string Serialize()
        {
            // Id 7 gives "REGCLIENT 7" followed by the same blank-line terminator as END.
            return $"REGCLIENT {ConnectionId}\r\n\r\n";
        }

        internal override void SetResult(IList<byte> response)
        {
            Result = new Okay(response);
        }
    }
}
