/*
 * Stores and retrieves user input, keyed by context, control and precondition, in an SQLite file.
 * The constructor checks both paths and places the database under a fixed file name inside the
 * given directory. The two methods reject nulls and hand off to AluSqliteBase. Nothing is opened
 * when the object is built, so the database is first opened, and its scripts applied, on the first
 * save or load.
 */
using System;
using System.IO;
using System.Linq;


namespace Zenledex.Alu.Sqlite
{
	public class AluSource
	{
		private readonly AluSqliteBase database;

		private const string DbFileName = "aluframe.sqlite";

		public AluSource(string path, string scriptDirectory)
		{
			if (path == null)
				throw new ArgumentNullException(nameof(path));
			if (scriptDirectory == null)
				throw new ArgumentNullException(nameof(scriptDirectory));

			// Both strings are checked against each invalid character in turn, so the first bad
			// character found decides which error is thrown.
			foreach (char c in Path.GetInvalidPathChars())
			{
				if (path.Contains(c))
					throw new ArgumentException(Errors.InvalidDbPath);
				if (scriptDirectory.Contains(c))
					throw new ArgumentException(Errors.InvalidScriptPath);
			}

			// The caller supplies only a directory, so "data" becomes "data" joined with
			// "aluframe.sqlite" using the platform's separator.
			string dbFile = Path.Combine(path, DbFileName);
			this.database = new AluSqliteBase(dbFile, scriptDirectory);
		}

		public void SaveUserInput(string context,
			string control,
			string precondition,
			string value)
		{
			if (context == null)
				throw new ArgumentNullException(nameof(context));
			if (control == null)
				throw new ArgumentNullException(nameof(control));
			if (precondition == null)
				throw new ArgumentNullException(nameof(precondition));
			if (value == null)
				throw new ArgumentNullException(nameof(value));

			this.database.SaveUserInput(context, control, precondition, value);
		}

		public string LoadUserInput(string context,
			string control,
			string precondition)
		{
			if (context == null)
				throw new ArgumentNullException(nameof(context));
			if (control == null)
				throw new ArgumentNullException(nameof(control));
			if (precondition == null)
				throw new ArgumentNullException(nameof(precondition));

			return this.database.LoadUserInput(context, control, precondition);
		}
	}
}
