/*
 * Turns a row-shaped XML reply into a list of rows, each a dictionary from child element name to
 * that element's text. A "nil" reply gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace VelriVan.Connection.Results
{
    internal class SqlResult
    {
        internal List<Dictionary<string, string>> Result { get; }

        internal SqlResult(IList<byte> response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            XmlString xml = new XmlString(response);
            // On a "nil" reply Content is null and the result is empty.
            this.Result = xml.Content?.Elements("VAL").Select(ParseLine).ToList() ?? new List<Dictionary<string, string>>();
            return;

            Dictionary<string, string> ParseLine(XElement l)
            {
                // Only direct VAL children of the root are read. Two children with the same name
                // in one VAL make ToDictionary throw ArgumentException.
                return l.Elements().ToDictionary(e => e.Name.ToString(), m => m.Value);
            }
        }
    }
}
