/*
 * Fetches the result XML file named by a request id from the update server, then asks the server
 * to delete it. Callers first post a request carrying that id through HandlerPOST, then call
 * GetXMLContent to read the generated file.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace CheckForUpdate
{
    static class HandlerXML
    {
        private static readonly string XMLFile = Program.Server + "/anfragenupdatecheck/{0}.xml";

        public static string GetXMLContent(string id)
        {
            string xml;
            using (var reader = new StreamReader(XMLOpenRead(string.Format(XMLFile, id))))
            {
                xml = reader.ReadToEnd();
            }
            DeleteXMLFile(id);
            return xml;
        }

        public static Stream XMLOpenRead(string xmlFile)
        {
            Stream result = null;
            using (WebClient client = new WebClient {Credentials = new NetworkCredential("updateuser", Program.Pwd), Proxy = WebRequest.GetSystemWebProxy()})
            {
                // The caller owns the returned stream and disposes it through its StreamReader.
                result = client.OpenRead(xmlFile);
            }
            return result;
        }

        public static void DeleteXMLFile(string id)
        {
            var postData = new Dictionary<string, string>()
            {
                { "deletexml", "" },
                { "id", id }
            };
            // Waits at most 500 ms for the delete post; the content has already been read, so a
            // slow delete does not hold back the result.
            Task.Run(async () => await HandlerPOST.RunPostXML(postData).ConfigureAwait(false)).Wait(500);
        }
    }
}
