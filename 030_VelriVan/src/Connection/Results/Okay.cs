using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VelriVan.Connection.Results
{
    /// <summary>
    ///     Represents a simple response for success or failure.
    /// </summary>
    internal class Okay
    {
        internal bool IsOkay { get; }

        internal Okay(IList<byte> response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // Any reply that is not exactly five bytes counts as failure.
            if (response.Count != 5) // ':OK' consists of five bytes
            {
                this.IsOkay = false;
                return;
            }

            // Only the first three bytes are compared, so the last two bytes are never checked.
            string s = Encoding.UTF8.GetString(response.Take(3).ToArray());
            this.IsOkay = s.StartsWith(":OK");
        }
    }
}
