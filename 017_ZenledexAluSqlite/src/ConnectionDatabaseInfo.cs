using Zenledex.Alu.Sqlite;
using System;
using System.IO;

namespace Zenledex.Alu.Sqlite
{
    /// <summary>
    /// Encapsulates the needed database information.
    /// </summary>
    public class ConnectionDatabaseInfo : ISqliteDatabaseInfo
    {
        /// <summary>
        /// Path to the database file.
        /// </summary>
        readonly DirectoryInfo folder;
        /// <summary>
        /// Path to the script folder.
        /// </summary>
        readonly DirectoryInfo scriptFolder;

        /// <summary>
        /// The target version of the database schema.
        /// </summary>
        public int TargetVersion => 3;

        /// <summary>
        /// The name of the database file.
        /// </summary>
        public string DatabaseFilename => "aluconnections.sqlite";

        /// <summary>
        /// The pattern for files that contain upgrade scripts.
        /// </summary>
        public string ScriptFilenamePattern => "AluConnection{0}.sql";

        /// <summary>
        /// The meta info key under which the database version is stored.
        /// </summary>
        public string VersionKey => "AluConnectionsVersion";

        /// <summary>
        /// Creates a new database info.
        /// </summary>
        /// <param name="folder">Path to the database file.</param>
        /// <param name="scriptFolder">Path to the SQL scripts.</param>
        /// <exception cref="ArgumentNullException">Folder is null.</exception>
        /// <exception cref="ArgumentNullException">Script folder is null.</exception>
        public ConnectionDatabaseInfo(DirectoryInfo folder, DirectoryInfo scriptFolder)
        {
            // A null folder is rejected here, so GetFolder never returns null; the database file
            // is located by combining this folder with DatabaseFilename.
            this.folder = folder ?? throw new ArgumentNullException(nameof(folder));
            // Upgrade scripts are looked up in this folder by formatting ScriptFilenamePattern, so
            // version 3 maps to "AluConnection3.sql".
            this.scriptFolder = scriptFolder ?? throw new ArgumentNullException(nameof(scriptFolder));
        }

        /// <summary>
        /// Retrieves the folder.
        /// </summary>
        public DirectoryInfo GetFolder()
        {
            // The same instance passed to the constructor is returned, so callers share it and any
            // Refresh on it is visible to all.
            return folder;
        }

        /// <summary>
        /// Retrieves the script folder.
        /// </summary>
        public DirectoryInfo GetScriptFolder()
        {
            // Never null, since the constructor rejects a null script folder.
            return scriptFolder;
        }
    }
}
