/*
 * Drives the BOM export page. On activation it looks in a data folder for .xml BOM configurations
 * and .xlsx Excel templates and fills the two combo boxes with them. It restores the user's last
 * choices and proposes an output file name next to the active assembly that does not clash with an
 * existing file. Combo box, text box and browse events update the selected indices and the output
 * path, and each change re-checks whether OK may be enabled. Execute builds position numbers for
 * the assembly, exports the BOM and stores the choices for next time. AfterClose resets all state
 * so the next activation starts fresh.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Zenledex.AluBom;
using Zenledex.Core;
using Zenledex.Core.Sw;
using Zenledex.Core.Sw.Pmps;
using Zenledex.Types.Equivalence.Sw;

using NativeWindow = System.Windows.Forms.NativeWindow;

namespace Zenledex.AluFrame {
	public class ExportBomHandler : Handler {
		private readonly ExportBomPmp pmp;
		private readonly Addin addin;

		private IAssemblyModel model;

		private string assemblyFolder;
		private string assemblyFileBaseName;
		/// <summary>
		/// Either a bare file name, meaning a file in assemblyFolder, or a rooted path; Execute and
		/// the browse dialog resolve it the same way.
		/// </summary>
		private string outputFile;

		private string bomDataFolder;
		private string[] bomFiles;
		private string[] templateFiles;
		/// <summary>
		/// Indices into the sorted bomFiles and templateFiles arrays; null means no file was found,
		/// which keeps OK disabled.
		/// </summary>
		private int? selectedBomFile;
		private int? selectedTemplateFile;

		internal ExportBomHandler(ExportBomPmp pmp, Addin addin) {
			this.pmp = pmp ?? throw new ArgumentNullException(nameof(pmp));
			this.addin = addin ?? throw new ArgumentNullException(nameof(addin));
		}

		public override void AfterActivation(bool wasPinned) {
			// Do some preparations before PMP execution.

			// Get the active assembly.
			model = (IAssemblyModel)addin.SldWorks.GetActiveModel();

			// Get list of data files in bomConfigsFolder.
			bool templatesLocal = addin.Settings.UseBomTemplateFolder && addin.Settings.BomTemplateFolder != null;
			// The configured folder is used only when the setting is on and a folder is set;
			// otherwise the BOM subfolder of the add-in data folder is used, e.g. data folder D
			// gives D\BOM.
			bomDataFolder = templatesLocal ? addin.Settings.BomTemplateFolder.FullName : Path.Combine(addin.DataFolder.FullName, "BOM");
			if (Directory.Exists(bomDataFolder)) {
				// Names are sorted and stripped of their extension, so combo index i is
				// bomFiles[i], and Execute adds ".xml" back.
				bomFiles = Directory.GetFiles(bomDataFolder, "*.xml", SearchOption.TopDirectoryOnly).Select(f => Path.GetFileName(f)) // Get filenames.
					.Select(n => Path.GetFileNameWithoutExtension(n)) // Remove extensions.
					.OrderBy(n => n).ToArray();

				if (bomFiles.Length > 0) {
					pmp.BomFileBox.SetItems(bomFiles);

					string userselectedBomTemplate = addin.AluDatabase.LoadUserInput(nameof(ExportBomPmp), "BomTemplate", string.Empty);
					if (userselectedBomTemplate != null) {
						// The comparison ignores case, so a stored "Standard" selects "standard";
						// the first match wins.
						for (int i = 0; i != bomFiles.Length; i++) {
							if (bomFiles[i].Equals(userselectedBomTemplate, StringComparison.OrdinalIgnoreCase)) {
								selectedBomFile = i;
								break;
							}
						}
					}
					// When no stored name matches, the first entry in sorted order is selected.
					if (selectedBomFile == null)
						selectedBomFile = 0;

					pmp.BomFileBox.SetCurrentSelection(selectedBomFile.Value);
				}

				templateFiles = Directory.GetFiles(bomDataFolder, "*.xlsx", SearchOption.TopDirectoryOnly).Select(f => Path.GetFileName(f)) // Get filenames.
					.Select(n => Path.GetFileNameWithoutExtension(n)) // Remove extensions.
					.OrderBy(n => n).ToArray();

				if (templateFiles.Length > 0) {
					pmp.XlTemplateBox.SetItems(templateFiles);


					string userselectedExcelTemplate = addin.AluDatabase.LoadUserInput(nameof(ExportBomPmp), "ExcelTemplate", string.Empty);
					if (userselectedExcelTemplate != null) {
						for (int i = 0; i != templateFiles.Length; i++) {
							if (templateFiles[i].Equals(userselectedExcelTemplate, StringComparison.OrdinalIgnoreCase)) {
								selectedTemplateFile = i;
								break;
							}
						}
					}
					if (selectedTemplateFile == null)
						selectedTemplateFile = 0;

					pmp.XlTemplateBox.SetCurrentSelection(selectedTemplateFile.Value);
				}
			}

			FileInfo assemblyPath = model.GetPath();
			assemblyFolder = assemblyPath.DirectoryName;
			assemblyFileBaseName = Path.GetFileNameWithoutExtension(assemblyPath.Name);
			
			// For an assembly Frame.sldasm this gives "Frame.xlsx", or "Frame-1.xlsx" if that file
			// already exists; it is a bare name relative to the assembly folder.
			outputFile = GetUniqueFileName(assemblyFileBaseName, ".xlsx", assemblyFolder);
			pmp.OutputFileText.SetText(outputFile);

			// If the data folder does not exist, neither index is set and OK stays disabled.
			SetCompleteStatus();
		}

		public override void Execute(bool isPinned) {
			var posNumbers = new AluPosNumbers(model, new SwAluAssemblyEqDetection(), addin.BeamDb);

			string bomFileName = $"{bomFiles[selectedBomFile.Value]}.xml";
			string templateFileName = $"{templateFiles[selectedTemplateFile.Value]}.xlsx";

			string templatePath = Path.Combine(bomDataFolder, bomFileName);
			string excelPath = Path.Combine(bomDataFolder, templateFileName);
			// A bare file name is written into the assembly folder.
			string exportPath = Path.IsPathRooted(outputFile) ? outputFile : Path.Combine(assemblyFolder, outputFile);

			// The .xml configuration path goes first and the .xlsx template second. The choices
			// are saved only after Export returns, so if Export throws, the previously stored
			// choices remain.
			new AluAssemblyBom(posNumbers).Export(templatePath, excelPath, exportPath);

			// Save user data.
			addin.AluDatabase.SaveUserInput(nameof(ExportBomPmp), "BomTemplate", string.Empty, bomFiles[selectedBomFile.Value]);
			addin.AluDatabase.SaveUserInput(nameof(ExportBomPmp), "ExcelTemplate", string.Empty, templateFiles[selectedTemplateFile.Value]);
		}

		public override void AfterClose() {
			// Close PMP.
			assemblyFolder = null;
			assemblyFileBaseName = null;
			outputFile = null;

			bomDataFolder = null;

			bomFiles = null;
			templateFiles = null;
			selectedBomFile = null;
			selectedTemplateFile = null;

			model = null;
		}

		public override void OnComboboxSelectionChanged(int id, int item) {
			switch (id) {
				case ExportBomPmp.BomFileBoxId:
					if (bomFiles.Length > 0) {
						// The combo item index maps directly into the sorted array filled in
						// AfterActivation.
						selectedBomFile = item;
						SetCompleteStatus();
					}
					break;

				case ExportBomPmp.XlTemplateBoxId:
					if (templateFiles.Length > 0) {
						selectedTemplateFile = item;
						SetCompleteStatus();
					}
					break;

				default:
					break;
			}
		}

		public override void OnTextboxChanged(int id, string text) {
			if (id == ExportBomPmp.OutputFileTextId) {
				// The typed text is stored as is, relative or rooted, and validated only through
				// SetCompleteStatus.
				outputFile = text;
				SetCompleteStatus();
			}
		}

		public override void OnButtonPress(int id) {
			// With a valid path, its file name is reused, with ".xlsx" appended if missing:
			// "report" becomes "report.xlsx", while "a.XLSX" is kept. Otherwise a unique name is
			// proposed in initFolder.
			string GetInitFileName(bool outputFilePathValid, string initFolder) {
				if (outputFilePathValid) {
					string initFileName = Path.GetFileName(outputFile);
					if (!Path.GetExtension(initFileName).Equals(".xlsx", StringComparison.OrdinalIgnoreCase)) {
						return $"{initFileName}.xlsx";
					} else {
						return initFileName;
					}
				} else {
					return GetUniqueFileName(assemblyFileBaseName, ".xlsx", initFolder);
				}
			}

			if (id == ExportBomPmp.BrowseButtonId) {
				bool outputFilePathValid = IsPathValid(outputFile);
				// The dialog opens in the folder of a rooted output path; relative or invalid
				// paths fall back to the assembly folder.
				string initFolder = outputFilePathValid && Path.IsPathRooted(outputFile) ? Path.GetDirectoryName(outputFile) : assemblyFolder;
				string fileName = GetInitFileName(outputFilePathValid, initFolder);

				var dlg = new SaveFileDialog() {
					AddExtension = true,
					DefaultExt = "xlsx",
					FileName = fileName,
					Filter = "Microsoft Excel files (*.xlsx)|*.xlsx",
					FilterIndex = 0,
					InitialDirectory = initFolder,
					OverwritePrompt = true,
					ValidateNames = true
				};

				NativeWindow win = new NativeWindow();
				// Wrapping the main window handle makes it the owner of the dialog, so the dialog
				// is modal to it.
				win.AssignHandle(addin.SldWorks.GetWindowHandle());

				if (dlg.ShowDialog(win) == DialogResult.OK) {
					string selectedFilePath = dlg.FileName;
					string selectedFolder = Path.GetDirectoryName(selectedFilePath);
					// A file chosen in the assembly folder is kept as a bare name and any other as
					// a full path, e.g. a file in another folder keeps its whole path in the text
					// box.
					outputFile = selectedFolder.Equals(assemblyFolder, StringComparison.OrdinalIgnoreCase) ? Path.GetFileName(selectedFilePath) : selectedFilePath;
					pmp.OutputFileText.SetText(outputFile);
					SetCompleteStatus();
				}
			}
		}

		// Private methods.
		private bool IsPathValid(string path) {	
			// Rooted paths need only valid path characters. Relative paths must also be valid file
			// names, so "sub\out.xlsx" is rejected because the separator is an invalid file name
			// character, while "out.xlsx" passes.
			if (string.IsNullOrWhiteSpace(path)) {
				return false;
			} else {
				char[] invalidPathChars = Path.GetInvalidPathChars();
				if (path.IndexOfAny(invalidPathChars) == -1) {
					// Then check if the path is relative.
					if (Path.IsPathRooted(path)) {
						return true;
					} else {
						char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
						return path.IndexOfAny(invalidFileNameChars) == -1;
					}
				} else {
					return false;
				}
			}
		}

		private void SetCompleteStatus() {
			// OK is enabled only when both files are chosen and the output path passes
			// IsPathValid.
			bool complete = selectedBomFile != null && selectedTemplateFile != null && IsPathValid(outputFile);
			pmp.SetButtonState(BuiltInButton.OK, complete);
		}

		/// <summary>
		/// Tries the plain name, then appends -1, -2 and so on until no such file exists in folder.
		/// It returns the file name only, e.g. with Frame.xlsx and Frame-1.xlsx present the result
		/// is "Frame-2.xlsx".
		/// </summary>
		private string GetUniqueFileName(string baseFileName, string extension, string folder) {
			string testFileName = $"{baseFileName}{extension}";
			string testPath = Path.Combine(folder, testFileName);
			int counter = 1;
			while (File.Exists(testPath)) {
				testFileName = $"{baseFileName}-{counter.ToString()}{extension}";
				testPath = Path.Combine(folder, testFileName);
				counter++;
			}

			return testFileName;
		}
    }
}
