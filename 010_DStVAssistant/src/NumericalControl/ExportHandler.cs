using Zenledex.NumericalControl.DSTV.Document;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using log4net;
using System;
using System.IO;

namespace DStVAssistant.NumericalControl
{
	public class ExportHandler
	{
		private static readonly ILog log = LogManager.GetLogger("ExportHandler");
		private MetaData metaData;

		public ExportHandler(MetaData metaData)
		{
			this.metaData = metaData;
		}

		/// <summary>
		/// Exportiert den übergegeben NC-Datei in ein Verzeichnis
		/// </summary>
		/// <param name="document">NC-Datei, die geschrieben werden soll</param>
		/// <param name="directory">Pfad als Zeichenkette, zu der die NC-Datei geschrieben werden soll</param>
		/// <param name="fileName">Dateiname, der zu schreibenden Datei.</param>
		/// <returns>
		/// true, falls erfolgreich; 
		/// false, falls IOException auftritt.</returns>
		public bool ExportNCDocument(NcDocument document, string directory, string fileName)
		{
			if (document is null) throw new ArgumentNullException(nameof(document));
			// A missing directory throws instead of returning false.
			if (!Directory.Exists(directory)) throw new IOException($"Directory does not exist: {directory}");

			// ".nc" is added unless the name already ends with it in any case: "beam" becomes
			// "beam.nc", while "beam.NC" stays as it is.
			var fullPath = Path.Combine(
				directory,
				fileName.EndsWith(".nc", StringComparison.OrdinalIgnoreCase) ? fileName : fileName + ".nc");
			
			// Only an IOException becomes false; other write errors propagate. An existing file is
			// overwritten.
			try
			{
				File.WriteAllText(fullPath, document.ToString());
			}
			catch (IOException e)
			{
				log.Error("Could not write NC-File.", e);
				return false;
			}

			return true;
		}
	}
}
