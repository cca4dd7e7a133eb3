/*
 * Holds the contour orientation chosen for the front, back, top and bottom views as a process-wide
 * singleton backed by the settings database. The instance is created on first access and loads all
 * four values in its constructor. LoadFromDatabase re-reads them, and SaveToDatabase writes them
 * back in one call as enum names.
 */
using System;
using System.Collections.Generic;

namespace DStVAssistant.Settings
{
	class ContourSettings : ISettings
	{
		/// <summary>
		/// Settable, so callers can swap the singleton, but new instances only come from the
		/// private constructor, which loads from the database.
		/// </summary>
		public static ContourSettings Instance { get; set; } = new ContourSettings();

		public ContourOrientation FrontViewContourOrientation { get; set; }
		public ContourOrientation BackViewContourOrientation { get; set; }
		public ContourOrientation TopViewContourOrientation { get; set; }

		public ContourOrientation BottomViewContourOrientation { get; set; }

		private ContourSettings()
		{
			LoadFromDatabase();
		}

		public void LoadFromDatabase()
		{
			FrontViewContourOrientation = ReadContourOrientationEntry("FrontViewContourOrientation");
			BackViewContourOrientation = ReadContourOrientationEntry("BackViewContourOrientation");
			TopViewContourOrientation = ReadContourOrientationEntry("TopViewContourOrientation");
			BottomViewContourOrientation = ReadContourOrientationEntry("BottomViewContourOrientation");
		}

		public void SaveToDatabase()
		{
			Database.SettingsDatabase.SetSettingsEntries(new Dictionary<string, string>
			{
				{ "FrontViewContourOrientation", FrontViewContourOrientation.ToString() },
				{ "BackViewContourOrientation", BackViewContourOrientation.ToString() },
				{ "TopViewContourOrientation", TopViewContourOrientation.ToString() },
				{ "BottomViewContourOrientation", BottomViewContourOrientation.ToString() },
			});
		}

		private static ContourOrientation ReadContourOrientationEntry(string name)
		{
			// A missing entry, or text that is neither a ContourOrientation name nor a number,
			// falls back to RightHanded; an empty settings database yields RightHanded for all
			// four views.
			if(!Enum.TryParse(Database.SettingsDatabase.GetSettingsEntry(name), out ContourOrientation contourOrientation))
			{
				return ContourOrientation.RightHanded;
			};

			return contourOrientation;
		}
	}
}
