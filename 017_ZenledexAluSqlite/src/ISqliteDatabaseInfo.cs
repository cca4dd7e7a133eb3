/*
 * Exposes a database's integer target version, three name strings and two folders for implementers
 * to supply.
 */
using System.IO;

namespace Zenledex.Alu.Sqlite
{
	public interface ISqliteDatabaseInfo
	{
		int TargetVersion { get; }
		string DatabaseFilename { get; }
		string ScriptFilenamePattern { get; }
		string VersionKey { get; }
		DirectoryInfo GetFolder();
		DirectoryInfo GetScriptFolder();
	}

}
