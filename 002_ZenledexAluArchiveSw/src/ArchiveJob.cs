/*
 * Lets a user pick an aluminum beam archive folder, loads it into the beam and section databases,
 * and logs what failed. Run shows a folder dialog, builds an AluArchive from the chosen folder,
 * and has it populate both databases using the held SwInstance. It then writes two failure logs
 * that share one timestamp into logDir. The four constructor dependencies are the only state and
 * are reused by every run. Cancelling the dialog ends the run before anything is created or
 * written.
 */
using Zenledex.Alu;
using Zenledex.Core.Sw;
using Zenledex.Sections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using static System.Environment;

namespace Zenledex.AluArchive.Sw
{
	public class ArchiveJob
	{
		private readonly DirectoryInfo logDir;
		private readonly SwInstance swInstance;
		private readonly IDatabase sectionDb;
		private readonly IBeamDb beamDb;

		/// <summary>
		/// Every dependency is required; a null argument throws ArgumentNullException naming that
		/// parameter.
		/// </summary>
		public ArchiveJob(IBeamDb beamDb, IDatabase sectionDb, SwInstance swInstance, DirectoryInfo logDir)
		{
			this.beamDb = beamDb ?? throw new System.ArgumentNullException(nameof(beamDb));
			this.sectionDb = sectionDb ?? throw new System.ArgumentNullException(nameof(sectionDb));
			this.swInstance = swInstance ?? throw new System.ArgumentNullException(nameof(swInstance));
			this.logDir = logDir ?? throw new System.ArgumentNullException(nameof(logDir));
		}

		/// <summary>
		/// Returns null when the dialog closes with anything other than OK, and Run treats that as
		/// a cancel.
		/// </summary>
		private DirectoryInfo AskDirectory()
		{
			FolderBrowserDialog folderDialog = new FolderBrowserDialog()
			{
				Description = "Select the aluminum beam archive folder.",
				RootFolder = SpecialFolder.Desktop,
				SelectedPath = GetFolderPath(SpecialFolder.Personal),
				ShowNewFolderButton = false,
			};

			if (folderDialog.ShowDialog() != DialogResult.OK)
			{
				return null;
			}

			return new DirectoryInfo(folderDialog.SelectedPath);
		}

		public void Run()
		{
			DirectoryInfo libraryFolder = AskDirectory();
			if (libraryFolder == null)
			{
				return;
			}

			AluArchive aluArchive = new AluArchive(libraryFolder);
			// One stamp is taken per run and used in both log names. The colons in the sortable
			// format become dashes because Windows file names cannot contain colons.
			string dateTimeStr = System.DateTime.Now.ToString("s", CultureInfo.InvariantCulture).Replace(':', '-');

			// Does nothing if the folder already exists.
			Directory.CreateDirectory(logDir.FullName);

			aluArchive.PopulateDb(beamDb, sectionDb, swInstance);
			LogTables(dateTimeStr, aluArchive.TableFiles);
			LogEntries(dateTimeStr, aluArchive.TemplateFiles);
		}

		/// <summary>
		/// Writes only failed entries, each as file, beam id and message, then a blank line.
		/// FileMode.Create overwrites a log with the same name, and a run with no failures still
		/// leaves an empty file.
		/// </summary>
		private void LogEntries(string dateTimeStr, IEnumerable<TemplateStatus> entries)
		{
			string fileName = string.Format("{0} Templates.log", dateTimeStr);

			using (StreamWriter sw = new StreamWriter(new FileStream(Path.Combine(logDir.FullName, fileName), FileMode.Create)))
			{
				foreach (TemplateStatus templateStatus in entries)
				{
					if (!templateStatus.Success)
					{
						sw.WriteLine(templateStatus.File);
						sw.WriteLine(templateStatus.BeamId.ToString());
						sw.WriteLine(templateStatus.Message);
						sw.WriteLine();
					}
				}
			}
		}

		/// <summary>
		/// Uses the same layout and overwrite rule as the templates log, but without a beam id.
		/// </summary>
		private void LogTables(string dateTimeStr, IEnumerable<TableStatus> tables)
		{
			string fileName = string.Format("{0} Tables.log", dateTimeStr);

			using (StreamWriter sw = new StreamWriter(new FileStream(Path.Combine(logDir.FullName, fileName), FileMode.Create)))
			{
				foreach (TableStatus tableStatus in tables)
				{
					if (!tableStatus.Success)
					{
						sw.WriteLine(tableStatus.File);
						sw.WriteLine(tableStatus.Message);
						sw.WriteLine();
					}
				}
			}
		}
	}
}
