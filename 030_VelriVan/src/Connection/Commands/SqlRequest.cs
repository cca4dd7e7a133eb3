/*
 * Command that sends caller-supplied SQL text in a SQLSELECT request and parses the reply bytes
 * into a SqlResult.
 */
using System;
using System.Collections.Generic;
using VelriVan.Connection.Results;

namespace VelriVan.Connection.Commands
{
    internal class SqlRequest : Command
    {
        internal SqlResult Result { get; private set; }
        internal string SqlString { get; }

        internal SqlRequest(string sqlString)
        {
            // Only null is rejected; the text is not checked or altered before Serialize inserts
            // it.
            SqlString = sqlString ?? throw new ArgumentNullException("sqlString");
        }

        internal override string Serialize()
        {
            return $"SQLSELECT {SqlString}\r\n\r\n";
        }

        internal override void SetResult(IList<byte> response)
        {
            Result = new SqlResult(response);
        }
    }
}
