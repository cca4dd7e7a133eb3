using System;
using System.IO;


namespace Zenledex.FacadeLibrary.UI.Images
{
	/// <summary>
	/// Stellt die SVG-Icons als temporäre Dateien bereit.
	/// </summary>
	public static class SvgProvider
	{
		private static Uri info;
		private static Uri positivWidthOffset;
		private static Uri negativWidthOffset;
		private static Uri positivLengthOffset;
		private static Uri negativLengthOffset;
		private static Uri normalOffset;
		private static Uri deleteIcon;
		private static Uri refreshIcon;

		
		/// <summary>
		/// Pfad des Info-Icon
		/// </summary>
		public static Uri Info
		{
			get
			{
				// Lazy creation: the file is written on the first get only. Without locking, two
				// threads reading at once can each write a file, and the last assignment wins.
				if (info == null)
				{
					info = CreateTempFile(Properties.ImageResources.Info);
				}

				return info;
			}

			// Setting null makes the next get write a new temp file; any non-null Uri is returned
			// as is, unchecked.
			set => info = value;
		}




		/// <summary>
		/// Pfad des Refresh-Icon
		/// </summary>
		public static Uri RefreshIcon
		{
			get
			{
				if (refreshIcon == null)
				{
					refreshIcon = CreateTempFile(Properties.ImageResources.Refresh);
				}

				return refreshIcon;
			}

			set => refreshIcon = value;
		}


		/// <summary>
		/// Pfad des Delete-Icon
		/// </summary>
		public static Uri DeleteIcon
		{
			get
			{
				if (deleteIcon == null)
				{
					deleteIcon = CreateTempFile(Properties.ImageResources.DeleteIcon);
				}

				return deleteIcon;
			}

			set => deleteIcon = value;
		}

		/// <summary>
		/// Pfad des Negativen Längen Offset
		/// </summary>
		public static Uri NegativLengthOffset
		{
			get
			{
				if (negativLengthOffset == null)
				{
					negativLengthOffset = CreateTempFile(Properties.ImageResources.NegLengthOffset);
				}

				return negativLengthOffset;
			}

			set => negativLengthOffset = value;
		}

		/// <summary>
		/// Pfad des Positiven Längen Offset
		/// </summary>
		public static Uri PositivLengthOffset
		{
			get
			{
				if (positivLengthOffset == null)
				{
					positivLengthOffset = CreateTempFile(Properties.ImageResources.PosLengthOffset);
				}

				return positivLengthOffset;
			}

			set => positivLengthOffset = value;
		}

		/// <summary>
		/// Pfad des Negativen Breiten Offset
		/// </summary>
		public static Uri NegativWidthOffset
		{
			get
			{
				if (negativWidthOffset == null)
				{
					negativWidthOffset = CreateTempFile(Properties.ImageResources.NegWithOffset);
				}

				return negativWidthOffset;
			}

			set => negativWidthOffset = value;
		}

		/// <summary>
		/// Pfad des Positiven Breiten Offset
		/// </summary>
		public static Uri PositivWidthOffset
		{
			get
			{
				if (positivWidthOffset == null)
				{
					positivWidthOffset = CreateTempFile(Properties.ImageResources.PosWidthOffset);
				}

				return positivWidthOffset;
			}

			set => positivWidthOffset = value;
		}

		/// <summary>
		/// Pfad des Norrmalen Offset.
		/// Wird für Offsets von 0 verwendet.
		/// </summary>
		public static Uri NormalOffset
		{
			get
			{
				if (normalOffset == null)
				{
					// Used for offsets of exactly 0, per the summary.
					normalOffset = CreateTempFile(Properties.ImageResources.NormalOffset);
				}

				return normalOffset;
			}

			set => normalOffset = value;
		}



		/// <summary>
		/// Funktion erstellt aus einen Svg-String die temporäre svg-Datei, und gibt dem Pfad der erzeugten Datei zurück.
		/// </summary>
		/// <param name="Content">Svg-Datei als Zeichenfolge</param>
		/// <returns>Pfad der erzeugten temporären Datei</returns>
		private static Uri CreateTempFile(string Content)
		{
			try
			{
				// A fresh GUID name per call keeps icons from overwriting each other or files left
				// in the temp folder by earlier runs, so no existing file is ever reused.
				string filename = Guid.NewGuid().ToString()+".svg";
				filename = Path.Combine(Path.GetTempPath(), filename);

				// WriteAllText writes UTF-8 without a byte order mark and replaces any file of the
				// same name.
				File.WriteAllText(filename, Content);
				return new Uri(filename);
			}
			catch (Exception)
			{
				// Any failure (temp path not writable, disk full, invalid path) surfaces as
				// FileLoadException; the original exception is not passed on as the inner
				// exception.
				throw new FileLoadException("svg file not found/svg file not created.");
			}
		}
	}
}
