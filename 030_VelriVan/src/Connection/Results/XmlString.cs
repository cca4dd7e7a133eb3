/*
 * Decodes a reply as UTF-8 and parses it into an XElement, leaving Content null when the text
 * starts with "nil".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using VelriVan.Properties;

namespace VelriVan.Connection.Results
{
    internal class XmlString
    {
        internal XElement Content { get; }

        internal XmlString(IList<byte> response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            string s = Encoding.UTF8.GetString(response.ToArray());
            if (s.StartsWith("nil"))
            {
                return;
            }

            try
            {
                // Attempt to parse.
                this.Content = XElement.Parse(s);
            }
            catch (Exception ex)
            {
                // Any parse failure is rethrown as a BoltServiceException whose message includes
                // the raw reply in quotes, and the parser error is kept as the inner exception.
                throw new BoltServiceException(Resources.BoltServiceExceptionXmlResult + " \"" + s + "\"", ex);
            }
        }
    }
}
