using System.IO;
using System;

namespace Zenledex.Alu.Sqlite
{
    /// <summary>
    /// Additional info for database objects.
    /// </summary>
    public class BeamDatabaseInfo : ISqliteDatabaseInfo
    {
        /// <summary>
        /// Folder holding the database file; BeamDb also keeps template part files in its "Beams"
        /// subfolder.
        /// </summary>
        readonly DirectoryInfo folder;
        readonly DirectoryInfo scriptFolder;

        /// <summary>
        /// The target version for a new empty database.
        /// </summary>
        public int TargetVersion => 1;

        /// <summary>
        /// Filename of the database.
        /// </summary>
        public string DatabaseFilename => "alubeams.sqlite";

        /// <summary>
        /// Filename pattern for the script files.
        /// During database upgrade, a script file must be supplied for every version between the databases version and the target version
        /// </summary>
        public string ScriptFilenamePattern => "AluBeams{0}.sql";

        /// <summary>
        /// Name of key in settings table of the database.
        /// </summary>
        public string VersionKey => "AluBeamsVersion";

        /// <summary>
        /// Create an instance.
        /// </summary>
        /// <param name="folder">database folder</param>
        /// <param name="scriptFolder">upgrade script folder</param>
        /// <exception cref="ArgumentNullException"/>
        public BeamDatabaseInfo(DirectoryInfo folder, DirectoryInfo scriptFolder)
        {
            // Both folders are required; a null argument throws at construction instead of at
            // first use.
            this.folder = folder ?? throw new ArgumentNullException(nameof(folder));
            this.scriptFolder = scriptFolder ?? throw new ArgumentNullException(nameof(scriptFolder));
        }
        public DirectoryInfo GetFolder()
            => folder;

        public DirectoryInfo GetScriptFolder()
            => scriptFolder;
    }
}
