/*
 * Wraps the service's template endpoints under api/misc/template/template as static calls through
 * the shared ServiceConnection.Client. Three readers stream a JSON sequence and yield its items,
 * one reads a single template by type and name, and the rest add, update and delete. Most failures
 * are logged and become an empty sequence, null, false or a completed task; UpdatePreset alone
 * rethrows. The iterator methods send nothing until the caller starts enumerating, and each new
 * enumeration sends the request again.
 */
using ProfileManager.Models.Misc.Template;
using ProfileManager.Service.Access.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace ProfileManager.Service.Access.Misc.Template
{
    public static class TemplateController
    {
        public static IEnumerable<string> GetTemplateNamesByType(string Type)
        {
            var error = false;
            Stream result = null;

            // The request sits in its own try because C# forbids yield return inside a try that
            // has a catch; fetching first and enumerating afterwards keeps the yields outside it.
            try
            {
                result = ServiceConnection.Client.GetStreamAsync($"api/misc/Template/Template/GetTemplateNamesByType/" + Type).Result;
            }
            catch (Exception e)
            {
                // Blocking on .Result wraps a failed request in an AggregateException, so this
                // catch sees that wrapper; GetStreamAsync reports a non-success status as an
                // HttpRequestException, which is wrapped the same way.
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + e.StackTrace, LogLevel.None);
                error = true;
            }

            // After a failure the caller gets an empty sequence, which it cannot tell apart from a
            // type that has no template names.
            if (result != null && !error)
            {
                foreach (var o in result.Deserialize<string>())
                {
                    yield return o;
                }
            }
        }
        /// <summary>
        /// Only the request is waited on synchronously; the body read is the awaited step. A 200
        /// yields the deserialized template, while any other status, NotFound included, logs a
        /// warning and returns null, as does an exception, so null covers both a missing template
        /// and a failed call.
        /// </summary>
        public static async Task<ProfileManager.Models.Misc.Template.Template> GetPresetByTypeAndName(string Type, string name)
        {
            try
            {
                var response = ServiceConnection.Client.GetAsync($"api/misc/Template/Template/GetTemplateByTypeAndName/" + Type + "/" + name).Result;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        return await response.Content.ReadAsAsync<ProfileManager.Models.Misc.Template.Template>();
                    case HttpStatusCode.NotFound:
                    default:
                        Log.Write("No facades found", LogLevel.Warning);
                        return null;
                }
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + e.StackTrace, LogLevel.None);
                return null;
            }
        }
        public static IEnumerable<ProfileManager.Models.Misc.Template.Template> GetTemplatesByType(string type)
        {
            Stream result = null;
            try
            {
                result = ServiceConnection.Client.GetStreamAsync($"api/misc/template/template/GetTemplatesByType/" + type).Result;
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + e.StackTrace, LogLevel.None);
            }
            // There is no error flag here; result staying null after a caught exception is what
            // skips the loop.
            if (result != null)
            {
                foreach (var o in result.Deserialize<ProfileManager.Models.Misc.Template.Template>())
                {
                    yield return o;
                }
            }
        }
        public static IEnumerable<ProfileManager.Models.Misc.Template.Template> GetDefaultTemplatesByType(string type)
        {
            Stream result = null; ;
            try
            {
                result = ServiceConnection.Client.GetStreamAsync($"api/misc/template/template/GetDefaultTemplatesByType/" + type).Result;
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + e.StackTrace, LogLevel.None);
            }
            if (result != null)
            {
                foreach (var o in result.Deserialize<ProfileManager.Models.Misc.Template.Template>())
                {
                    yield return o;
                }
            }
        }
        public static bool AddTemplate(ProfileManager.Models.Misc.Template.Template template)
        {
            try
            {
                var result = ServiceConnection.Client.PostAsJsonAsync($"api/misc/template/template/", template).Result;
                // Only an exact 200 counts as success; a 201 Created or 204 No Content from the
                // service returns false, just like a failure.
                if (result.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + e.StackTrace, LogLevel.None);
            }
            return false;
        }
        public static async Task UpdatePreset(ProfileManager.Models.Misc.Template.Template template)
        {
            try
            {
                var response = await ServiceConnection.Client.PutAsJsonAsync($"api/misc/template/template/PutTemplate/{template.ID}", template);
                // A non-success status throws, and exceptions are logged and rethrown, so the
                // caller learns when the update failed.
                switch (response.StatusCode)
                {
                    case HttpStatusCode.NoContent:
                        break;
                    // EnsureSuccessStatusCode throws only outside 200–299, so a 200 passes as
                    // quietly as the 204 above, while a 404 or 500 raises HttpRequestException
                    // into the catch.
                    default:
                        response.EnsureSuccessStatusCode();
                        break;
                }
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + e.StackTrace, LogLevel.None);
                throw;
            }
        }
        public static async Task DeleteTemplate(int id)
        {
            try
            {
                // The response is discarded, so the task completes normally whatever status the
                // service returns; only exceptions from sending are logged, and they are not
                // rethrown.
                _ = await ServiceConnection.Client.DeleteAsync($"api/misc/template/template/DeleteTemplate/{id}");
            }
            catch (Exception e)
            {
                Log.Write("Unknown exception", LogLevel.Error);
                Log.Write("Exception Message : " + e.Message, LogLevel.None);
                Log.Write("Expection Stack Trace : " + e.StackTrace, LogLevel.None);
            }
        }
        public static async Task DeleteTemplate(ProfileManager.Models.Misc.Template.Template template)
        {
            // Only the template's ID is used; it must hold a value, because .Value is read before
            // any request starts.
            await DeleteTemplate(template.ID.Value);
        }
    }
}
