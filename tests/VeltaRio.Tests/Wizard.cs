using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace VeltaRio.Tests
{
    /// <summary>
    /// The wizard's surroundings: its folder as current directory, the .NET release it checks for in
    /// the registry, and the update server stand-in, which the settings of the wizard point at.
    /// </summary>
    public sealed class WizardFixture : IDisposable
    {
        private const int Port = 18413;
        /// <summary>The folder the stand-in serves its packages from (downloads/{program}/{version}/{file}).</summary>
        public static readonly string Packages = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "packages");
        private readonly UpdateServer.UpdateServer server;

        public WizardFixture()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // the program's settings (VeltaRio.exe.config beside it) point at the stand-in started here
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VeltaRio.exe.config"),
                $"<configuration><appSettings><add key=\"UploaderServer\" value=\"http://127.0.0.1:{Port}\" />" +
                $"<add key=\"AutoUploaderServer\" value=\"http://127.0.0.1:{Port}\" /><add key=\"CheckIpUrl\" value=\"http://127.0.0.1:{Port}/checkip\" /></appSettings></configuration>");
            using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
                key.SetValue("Release", 528040, RegistryValueKind.DWord);
            var releases = UpdateServer.Release.Read(File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "releases.txt")));
            server = new UpdateServer.UpdateServer(Port);
            server.AddCheckForUpdateRoutes(releases);
            server.AddVeltaRioRoutes(releases, Port, Packages);
            server.Start();
        }

        public void Dispose() => server.Dispose();
    }

    [CollectionDefinition("Wizard")]
    public sealed class WizardCollection : ICollectionFixture<WizardFixture>
    {
    }

    /// <summary>Opens the wizard as a user does and reaches into it as its own code does.</summary>
    internal static class Wizard
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Starts the wizard with the given command line and shows its first page.</summary>
        public static VeltaRioFrm Open(params string[] args)
        {
            var form = new VeltaRioFrm(args);
            typeof(VeltaRioFrm).Assembly.GetType("VeltaRio.VeltaRio").GetField("KLForm").SetValue(null, form);
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Get<T>(this VeltaRioFrm form, string field) => (T)typeof(VeltaRioFrm).GetField(field, Members).GetValue(form);

        public static void Set(this VeltaRioFrm form, string field, object value) => typeof(VeltaRioFrm).GetField(field, Members).SetValue(form, value);

        public static object Call(this VeltaRioFrm form, string method, params object[] args)
        {
            try
            {
                return typeof(VeltaRioFrm).GetMethods(Members).Single(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(form, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>A click on a button: its Click handler as the designer wired it.</summary>
        public static void Press(this VeltaRioFrm form, string button) => form.Get<Button>(button).PerformClick();

        public static string Page(this VeltaRioFrm form) => form.Get<TabControl>("installTabCtrl").SelectedTab.Name;

        public static void GoTo(this VeltaRioFrm form, string page) =>
            form.Get<TabControl>("installTabCtrl").SelectedTab = form.Get<TabPage>(page);

        /// <summary>Lets the wizard run (an install goes on after its click) until the condition holds.</summary>
        public static void WaitFor(Func<bool> done)
        {
            for (DateTime until = DateTime.Now.AddSeconds(30); !done() && DateTime.Now < until; System.Threading.Thread.Sleep(10))
                Application.DoEvents();
        }
    }

    /// <summary>
    /// Answers the message boxes the wizard shows while an action runs (they are modal) and keeps
    /// their texts.
    /// </summary>
    internal sealed class MessageBoxes : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 100 };

        public List<string> Shown { get; } = new List<string>();

        public MessageBoxes(DialogResult answer = DialogResult.No)
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    var text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(box) as string;
                    Shown.Add(text ?? box.Text);
                    box.DialogResult = answer;
                    box.Close();
                }
            };
            timer.Start();
        }

        public void Dispose() => timer.Dispose();
    }
}
