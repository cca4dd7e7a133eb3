/*
 * Command that asks the peer to switch to XML or Lisp messages, validating the enum before it
 * builds a COMMLANG request.
 */
using System;
using System.Collections.Generic;
using VelriVan.Connection.Results;
using VelriVan.Enums;

namespace VelriVan.Connection.Commands
{
    internal class SetCommFormat : Command
    {
        internal Okay Result { get; private set; }
        internal CommFormat CommFormat { get; }

        internal SetCommFormat(CommFormat commFormat)
        {
            // Rejects integers cast to CommFormat that match no member, so Serialize never writes
            // a numeric name.
            if (!Enum.IsDefined(typeof(CommFormat), commFormat))
                throw new ArgumentOutOfRangeException("commFormat");

            CommFormat = commFormat;
        }

        internal override string Serialize()
        {
            // Xml becomes "COMMLANG XML" and Lisp becomes "COMMLANG LISP".
            return $"COMMLANG {CommFormat.ToString().ToUpper()}\r\n\r\n";
        }

        internal override void SetResult(IList<byte> response)
        {
            Result = new Okay(response);
        }
    }
}
