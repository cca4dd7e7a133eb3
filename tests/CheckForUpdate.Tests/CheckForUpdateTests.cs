/*
 * Runs the CheckForUpdate program as a separate process against a local update server. The class
 * fixture builds the folder layout once, writes a config that points both URLs at the server,
 * serves the releases from releases.txt, and is shared by every test in the class. Each test runs
 * the program once with arguments and checks its console output or the answer file it writes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace CheckForUpdate.Tests
{
    /// <summary>The program's folder laid out as it expects (../libs/*.mmdb, a config pointing at the stand-in server).</summary>
    public sealed class UpdateCheckSetup : IDisposable
    {
        /// <summary>
        /// The folder holding the program and its config. Tests run the program from here and read
        /// answer files from here.
        /// </summary>
        public readonly string Bin;
        private readonly string root = Path.Combine(Path.GetTempPath(), "checkforupdate-" + Guid.NewGuid().ToString("N"));
        private readonly UpdateServer.UpdateServer server;

        public UpdateCheckSetup()
        {
            // The program and its library go into bin, and the database goes into a libs folder
            // beside bin, which is bin's ../libs.
            var here = AppDomain.CurrentDomain.BaseDirectory;
            Bin = Directory.CreateDirectory(Path.Combine(root, "bin")).FullName;
            Directory.CreateDirectory(Path.Combine(root, "libs"));
            foreach (var file in new[] { "CheckForUpdate.exe", "MaxMind.Db.dll" })
                File.Copy(Path.Combine(here, file), Path.Combine(Bin, file));
            File.Copy(Path.Combine(here, "dbip-country-lite-2018-10.mmdb"), Path.Combine(root, "libs", "dbip-country-lite-2018-10.mmdb"));

            // Binding to port 0 makes the OS pick a free port, which is read and released so that
            // the server can use it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The update server URL and the check-ip URL both point at the same local port.
            File.WriteAllText(Path.Combine(Bin, "CheckForUpdate.exe.config"),
                $"<configuration><appSettings><add key=\"UpdateServer\" value=\"http://127.0.0.1:{port}\" />" +
                $"<add key=\"CheckIpUrl\" value=\"http://127.0.0.1:{port}/checkip\" /></appSettings></configuration>");

            server = new UpdateServer.UpdateServer(port);
            server.AddCheckForUpdateRoutes(UpdateServer.Release.Read(File.ReadAllLines(Path.Combine(here, "releases.txt"))));
            server.Start();
        }

        /// <summary>Runs the program with closed standard input, as a process started by another program.</summary>
        public string Run(string arguments)
        {
            // On Mono the program is started through the mono executable, with the program's name
            // as the first argument.
            var mono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(mono ? "mono" : Path.Combine(Bin, "CheckForUpdate.exe"), (mono ? "CheckForUpdate.exe " : "") + arguments)
            {
                WorkingDirectory = Bin, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true, CreateNoWindow = true
            };
            using (var process = Process.Start(start))
            {
                // Standard input is closed at once, so the program never waits for input.
                process.StandardInput.Close();
                // Reading starts before the wait, so a full output pipe cannot block the program
                // while the test waits for it to end.
                var output = process.StandardOutput.ReadToEndAsync();
                // The program must end within 60 seconds.
                Assert.True(process.WaitForExit(60000), "CheckForUpdate did not end");
                // Carriage returns are removed so the output compares the same on Windows and
                // Mono.
                return output.Result.Replace("\r", "").Trim();
            }
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(root, true);
        }
    }

    /// <summary>
    /// xUnit builds one UpdateCheckSetup for the whole class and passes it to every test instance.
    /// </summary>
    public class CheckForUpdateTests : IClassFixture<UpdateCheckSetup>
    {
        private readonly UpdateCheckSetup setup;

        public CheckForUpdateTests(UpdateCheckSetup setup) => this.setup = setup;

        [Theory]
        [InlineData("/version=2020 /currentsspversion=2.0.0", "TRUE 2.1.0")]               // as 010 asks it: a newer release
        [InlineData("/version=2020 /currentsspversion=2.1.0", "FALSE")]                    // as 010 asks it: up to date
        [InlineData("/version=2017 /currentsspversion=1.8.0", "TRUE 1.9.0")]               // only releases for that year; the client's country matches
        [InlineData("/version=2030 /currentsspversion=1.8.0", "FALSE")]                    // no release for that year
        [InlineData("/version=2020 /currentsspversion=2.1.0 /showbetas", "TRUE 2.2.0b")]   // betas only on request
        [InlineData("/version=2020 /currentsspversion=2.2.0 /showbetas", "FALSE")]         // a beta is older than its release
        public void AnswersOnTheConsoleWithTheNewestReleaseForTheClient(string arguments, string expected)
        {
            // Every case asks about the solidworks program and prints the answer on the console.
            Assert.Equal(expected, setup.Run("/program=solidworks " + arguments + " /console"));
        }

        [Theory]
        [InlineData("1.4.0", "TRUE")]
        [InlineData("1.5.0", "FALSE")]
        public void WritesTheAnswerFile(string current, string newer)
        {
            // Each version gets its own file name, so the two cases do not overwrite each other's
            // answers.
            var file = "nx-" + current + ".txt";
            setup.Run($"/program=nx /version=1953 /currentsspversion={current} /file={file}");
            // The file holds one key=value line for each of the program, its version, the client's
            // country and continent, the current version, the newest version and whether a newer
            // one exists.
            Assert.Equal(new[] { "Program=nx", "ProgramVersion=1953", "ClientCountry=germany", "ClientContinent=europe", "CurrentSSPVersion=" + current,
                "NewestVersionForClient=1.5.0", "NewerVersionAvailable=" + newer }, File.ReadAllLines(Path.Combine(setup.Bin, file)));
        }

        [Theory]
        [InlineData("/program=nx /version=1953 /file=kept.txt /overwrite=false")]
        [InlineData("/overwrite=false /program=nx /version=1953 /file=kept.txt")]   // the flag before other arguments
        public void KeepsAFilledAnswerFileUnlessToldToOverwrite(string arguments)
        {
            // The answer file already has content before the run.
            File.WriteAllText(Path.Combine(setup.Bin, "kept.txt"), "old");
            var output = setup.Run(arguments);
            // The refusal is reported as console output that starts with "ERROR:", and the file
            // keeps its old content.
            Assert.StartsWith("ERROR:", output);
            Assert.Equal("old", File.ReadAllText(Path.Combine(setup.Bin, "kept.txt")));
        }

        [Fact]
        public void PrintsItsUsageWithoutArguments()
        {
            // Run with no arguments, the program prints a usage text that names the /program=
            // argument.
            Assert.Contains("'/program='", setup.Run(""));
        }
    }
}
