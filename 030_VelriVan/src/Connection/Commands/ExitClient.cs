/*
 * Builds the EXIT command for one connection ID and treats the reply as needing no parsing: a null
 * response raises an exception and any other response is accepted without being stored.
 */
using System;
using System.Collections.Generic;

namespace VelriVan.Connection.Commands
{
    internal class ExitClient : Command
    {
        internal int ConnectionId { get; }

        internal ExitClient(int connectionId)
        {
            this.ConnectionId = connectionId;
        }

        internal override string Serialize()
        {
            return "EXIT " + this.ConnectionId + END;
        }

        internal override void SetResult(IList<byte> response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(ConnectionId));
            }
        }
    }
}
