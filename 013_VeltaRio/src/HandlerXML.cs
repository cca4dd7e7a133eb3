/*
 * Fetches a server reply by id: the id fills the configured uploader base URL plus
 * "/anfragen/{0}.xml", the text is read through the system proxy, and a POST then asks the server
 * to delete that reply.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;

namespace VeltaRio {
	internal static class HandlerXML {
		private static readonly string XMLFile = HandlerPOST.Setting("AutoUploaderServer", "http://autouploader.example") + "/anfragen/{0}.xml";
		public static string XML { get; set; } = XMLFile;

		public static string GetXMLContent(string id) {
			var stream = XMLOpenRead(string.Format(CultureInfo.InvariantCulture, XMLFile, id));
			string allText;
			using (var reader = new StreamReader(stream)) {
				allText = reader.ReadToEnd();
			}
			DeleteXMLFile(id);
			return allText;
		}

		public static Stream XMLOpenRead(string xmlFile) {
			Stream stream = null;
			using (var client = new WebClient { Proxy = WebRequest.GetSystemWebProxy() }) {
				stream = client.OpenRead(xmlFile);
			}
			return stream;
		}

		public static void DeleteXMLFile(string id) {
			var postData = new Dictionary<string, string> { { "deletexml", "" }, { "id", id } };
			var threadReloadMotd = System.Threading.Tasks.Task.Run(async () => { await HandlerPOST.RunPostInst(postData); });
			// Waits at most three seconds, and the result of the delete request is never checked,
			// so the text read earlier is returned either way.
			threadReloadMotd.Wait(3000);
		}
	}
}
