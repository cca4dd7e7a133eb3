/*
 * Streams the template identifier type names from the service and yields them lazily; a failed
 * request is logged and produces an empty sequence.
 */
using ProfileManager.Models.Misc.Template;
using ProfileManager.Service.Access.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace ProfileManager.Service.Access.Misc.Template
{
    public static class TemplateIdentifierController
    {
        public static IEnumerable<string> GetTypeNames()
        {
            // The fetch stays in a try apart from the loop because yield return cannot sit inside
            // a try that has a catch.
            Stream result = null; ;
            try
            {
                result = ServiceConnection.Client.GetStreamAsync($"api/misc/template/templateidentifier/GetTemplateIdentifierTypes").Result;
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + e.StackTrace, LogLevel.None);
            }
            if (result != null)
            {
                foreach (var o in result.Deserialize<string>())
                {
                    yield return o;
                }
            }
        }
    }
}
