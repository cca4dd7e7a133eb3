// Does the host's part for an add-in on the SolidWorks stand-in, as SolidWorks does at start and on a click:
// AddinHost <add-in assembly> <add-in class> [document to open] [callback ...]
// A document argument is a file path (opened as the active document); a callback is "Method" or "Method(argument)",
// run only when its command item's enable method, where it has one, answers non-zero (SolidWorks offers no click otherwise).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;

namespace AddinHost
{
    public static class Program
    {
        /// <summary>
        /// Returns 2 for a short command line and 1 when any callback's invocation threw; otherwise
        /// 0.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: AddinHost <add-in assembly> <add-in class> [document] [callback ...]");
                return 2;
            }
            string assemblyPath = Path.GetFullPath(args[0]);
            // Must come before the add-in assembly is loaded and its types are read, because the
            // handler it adds answers requests for the WPF assemblies.
            WpfTypesForMono.Register(assemblyPath);
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                // Dependencies are looked up by simple name beside the add-in: a request for "X,
                // Version=..." tries X.dll in that folder, and null lets the request fail or pass
                // to other handlers.
                string candidate = Path.Combine(Path.GetDirectoryName(assemblyPath), new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(candidate) ? Assembly.LoadFrom(candidate) : null;
            };
            // With throwOnError true, a wrong class name fails here instead of handing null to
            // Activator.
            Type addinType = Assembly.LoadFrom(assemblyPath).GetType(args[1], true);
            var addin = (ISwAddin)Activator.CreateInstance(addinType);

            var app = new SldWorksClass();
            // An add-in that also implements ISwPEManager gets a class factory before ConnectToSW
            // is called.
            if (addin is ISwPEManager partner)
                partner.IdentifyToSW(new SwPEClassFactoryClass());
            const int cookie = 1;
            Console.WriteLine($"ConnectToSW: {addin.ConnectToSW(app, cookie)}");

            int first = 2;
            // Only the third argument is tried as a document, and only when it names an existing
            // file; otherwise it is taken as the first callback.
            if (args.Length > first && File.Exists(args[first]))
            {
                int errors = 0, warnings = 0;
                string extension = Path.GetExtension(args[first]).ToLowerInvariant();
                // The type is chosen by extension, ignoring case: .sldasm opens as an assembly,
                // .slddrw as a drawing, and anything else as a part.
                var type = extension == ".sldasm" ? swDocumentTypes_e.swDocASSEMBLY : extension == ".slddrw" ? swDocumentTypes_e.swDocDRAWING : swDocumentTypes_e.swDocPART;
                app.OpenDoc6(Path.GetFullPath(args[first]), (int)type, 0, string.Empty, ref errors, ref warnings);
                Console.WriteLine($"Opened {args[first]}: error {errors}");
                // Moves past the document, so the callback loop starts after it.
                first++;
            }

            foreach (var group in app.CommandManager.Groups)
            {
                Console.WriteLine($"Command group {group.UserId} \"{group.Title}\" ({group.Items.Count} items):");
                foreach (var item in group.Items)
                {
                    if (item.Name == null)
                        continue;
                    // The enable method is called only when the item has one; its raw answer is
                    // printed, or nothing when there is none.
                    object enabled = item.EnableMethod == null ? null : app.CallAddinCallback(item.EnableMethod);
                    Console.WriteLine($"  {item.Name}: {item.Callback}, {item.EnableMethod} = {enabled}");
                }
            }
            foreach (var tab in app.CommandManager.Tabs)
                Console.WriteLine($"Command tab \"{tab.Name}\"");

            int result = 0;
            for (int i = first; i < args.Length; i++)
            {
                try
                {
                    // Group items are searched before flyout items, and the first match's enable
                    // method is used. A callback with no matching item gives null and runs
                    // unconditionally.
                    string enable = app.CommandManager.Groups.SelectMany(g => g.Items).Where(item => item.Callback == args[i]).Select(item => item.EnableMethod)
                        .Concat(app.CommandManager.Flyouts.SelectMany(f => f.Items).Where(item => item.Callback == args[i]).Select(item => item.EnableMethod))
                        .FirstOrDefault();
                    // Convert.ToInt32 accepts any numeric answer, and a null answer also converts
                    // to 0, so it counts as disabled.
                    if (!string.IsNullOrEmpty(enable) && Convert.ToInt32(app.CallAddinCallback(enable)) == 0)
                    {
                        Console.WriteLine($"{args[i]}: disabled ({enable} = 0), not run");
                        continue;
                    }
                    // A callback that returns null is reported as done.
                    Console.WriteLine($"{args[i]}: {app.CallAddinCallback(args[i]) ?? "done"}");
                }
                catch (TargetInvocationException e)
                {
                    // Only invocation failures are caught. The callback's own exception is
                    // printed, the next callback still runs, and the exit code becomes 1.
                    Console.WriteLine($"{args[i]} failed: {e.InnerException}");
                    result = 1;
                }
            }
            // Host messages and captured message-box texts are printed only after all callbacks
            // have run.
            foreach (string message in app.Messages.Concat(WpfTypesForMono.Messages))
                Console.WriteLine($"Message: {message}");
            try
            {
                Console.WriteLine($"DisconnectFromSW: {addin.DisconnectFromSW()}");
            }
            catch (ArgumentException e)
            {
                // Marshal.ReleaseComObject refuses the stand-in's plain host objects.
                Console.WriteLine($"DisconnectFromSW failed: {e.Message}");
            }
            // Counted after disconnecting, to show how many command groups remain registered.
            Console.WriteLine($"Command groups left: {app.CommandManager.Groups.Count}");
            return result;
        }
    }
}
