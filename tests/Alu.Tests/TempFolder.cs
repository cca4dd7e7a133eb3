using System;
using System.IO;

namespace Alu.Tests
{
    /// <summary>
    /// A fresh folder per test, removed afterwards; Scripts is the folder of the SQL scripts, beside the binaries.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        public DirectoryInfo Dir { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "alu-tests-" + Guid.NewGuid().ToString("N")));

        public static DirectoryInfo Scripts => new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);

        public string FilePath(string name) => Path.Combine(Dir.FullName, name);

        public void Dispose()
        {
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            try { Dir.Delete(true); } catch (IOException) { }
        }
    }
}
