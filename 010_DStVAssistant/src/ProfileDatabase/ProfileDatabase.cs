using Zenledex.NumericalControl.DSTV.BeamHandling;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Reflection;
using DStVAssistant.Settings;

namespace DStVAssistant.ProfileDatabase
{
    /// <summary>
    /// Providing access to .sqlite database profiles.sqlite.
    /// </summary>
    public class ProfileDatabase
    {
        /// <summary>
        /// Path to profiles.sqlite.
        /// </summary>
        public const string DatabasePath = @"C:\ProgramData\Zenledex\DStV Assistant\profiles.sqlite";

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static ProfileDatabase Instance
        {
            // Lazily creates the shared instance on first access; the getter holds no lock, so two
            // threads reaching it first could each build one.
            get 
            {
                // The upgrade below runs only once, when the instance is first built, never on
                // later accesses or after the setter replaces it.
                if (instance == null)
                {
                    instance = new ProfileDatabase(DatabasePath);
                    if (instance.profileContext.newerStateExists)
                    {
                        // The context flags this only after it has just added the WeightPerMeter
                        // column, so an older file gets its weights filled in once.
                        instance.LiftToCurrentState();
                    }
                }
                return instance;
            }
            // Lets a test or caller swap in a database at another path; setting null makes the
            // next get rebuild from DatabasePath.
            set { instance = value; }
        }

        /// <summary>
        /// Underlying DBContext.
        /// </summary>
        private ProfileDatabaseContext profileContext;

        /// <summary>
        /// Internal filepath.
        /// </summary>
        private readonly string filePath;

        /// <summary>
        /// Stays null until the first get of Instance, or until the setter assigns it.
        /// </summary>
        private static ProfileDatabase? instance;

        /// <summary>
        /// Initialize database from file.
        /// Creates temporary db file if necessary.
        /// </summary>
        /// <param name="filePath">Path to *.sqlite file used for database.</param>
        public ProfileDatabase(string filePath)
        {
            this.filePath = filePath;
            this.LoadFromDatabase();
        }

        /// <summary>
        /// Initializes database at <see cref="DatabasePath"/> with blank database.
        /// </summary>
        public static void InitializeDatabase()
        {
            // An existing file is never overwritten, so user edits survive a restart; a fresh
            // install gets the blank database embedded in the assembly.
            if (!File.Exists(DatabasePath))
            {
                Stream rscStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DStVAssistant.ProfileDatabase.profiles.sqlite");
                // File.Create fails if the ProgramData folder does not exist yet; this code does
                // not create it.
                FileStream fileStream = File.Create(DatabasePath);
                rscStream.CopyTo(fileStream);

                fileStream.Close();
            }
        }

        /// <summary>
        /// Preloads underyling store from .sqlite database.
        /// </summary>
        private void LoadFromDatabase()
        {
            // Either way the old context is dropped, so pending unsaved changes are lost on
            // reload.
            if (this.profileContext == null)
            {
                this.profileContext = new ProfileDatabaseContext(this.filePath);
            }
            else
            {
                this.profileContext.Dispose();
                this.profileContext = new ProfileDatabaseContext(this.filePath);
            }
        }

        /// <summary>
        /// Merges the embedded reference database into the loaded file: known profiles only get
        /// their weight refreshed, unknown ones are appended, and user-added rows are left in
        /// place.
        /// </summary>
        private void LiftToCurrentState()
        {
            // The embedded resource cannot be opened by SQLite directly, so it is copied to a
            // temporary file first.
            string tempPath = Path.GetTempFileName();

            Stream rscStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DStVAssistant.ProfileDatabase.profiles.sqlite");
            FileStream fileStream = File.Create(tempPath);
            rscStream.CopyTo(fileStream);
            fileStream.Close();
            rscStream.Close();

            // Opening this context also runs the CREATE TABLE / column checks on the temporary
            // copy.
            ProfileDatabaseContext newDbContext = new ProfileDatabaseContext(tempPath);

            // Groups the existing rows by name, because one name can appear under several
            // standards or with differing dimensions.
            Dictionary<string, List<ProfileDatabaseEntry>> profileGroups = new Dictionary<string, List<ProfileDatabaseEntry>>();

            foreach (ProfileDatabaseEntry entry in this.profileContext.Profiles)
            {
                if (!profileGroups.ContainsKey(entry.Name))
                {
                    profileGroups[entry.Name] = new List<ProfileDatabaseEntry>() { entry };
                }
                else
                {
                    profileGroups[entry.Name].Add(entry);
                }
            }

            foreach (ProfileDatabaseEntry entry in newDbContext.Profiles)
            {
                ProfileDatabaseEntry? oldEntry = null;
                if (profileGroups.ContainsKey(entry.Name))
                {
                    // A name match alone is not enough; the dimensions must also agree within
                    // isProbablyEqual's 1e-6, otherwise the entry counts as new.
                    oldEntry = profileGroups[entry.Name]?.FirstOrDefault((oldEntry) => { return isProbablyEqual(oldEntry, entry); });
                }

                if (oldEntry != null)
                {
                    // Only the weight is copied, because the upgrade added that column with 0.0
                    // for every existing row.
                    oldEntry.WeightPerMeter = entry.WeightPerMeter;
                }
                else
                {
                    // Adding the entity from the other context attaches it here as a new row, and
                    // SQLite assigns it a new Id.
                    this.profileContext.Profiles.Add(entry);
                }
            }
            // Persists the merge immediately, so it is not lost even if the caller never calls
            // SaveDatabase.
            this.profileContext.SaveChanges();
            newDbContext.Dispose();
            newDbContext = null;
        }

        /// <summary>
        /// Retrieves all entries within the underlying database.
        /// </summary>
        public List<ProfileDatabaseEntry> GetAllEntries()
        {
            return this.profileContext.Profiles.ToList<ProfileDatabaseEntry>();
        }

        /// <summary>
        /// Looks for profiles matching the properties of <paramref name="unfinishedEntry"/> within the tolerance
        /// <paramref name="tolerance"/> and gives a list of entries sorted by increasing distance to 
        /// <paramref name="unfinishedEntry"/> in <paramref name="queryResult"/>.
        /// </summary>
        /// <param name="unfinishedEntry">Reference profile entry.</param>
        /// <param name="queryResult">List of matching profiles.</param>
        /// <param name="tolerance">Maximum offset of properties of matching profile to reference profile.</param>
        /// <returns>False if no matching profiles are found or this function failed.</returns>
        public bool TryGetMatchingProfiles(ProfileDatabaseEntry unfinishedEntry, out List<ProfileDatabaseEntry> queryResult, double tolerance)
        {
            queryResult = new List<ProfileDatabaseEntry>();
            // Include loads the type's profiles in the same query, so the filtering below runs in
            // memory on that list.
            TypeEntry? type = profileContext.Types.Include(t => t.Profiles)
                                  .FirstOrDefault(entry => entry.BeamType == unfinishedEntry.BeamType);
            if (type == null)
                return false;

            // Every dimension must differ by strictly less than tolerance, so tolerance 0 matches
            // nothing; results are sorted by the sum of the absolute differences. Example: with
            // tolerance 1, offsets 0.5, 0.2, 0, 0.1 give distance 0.8.
            queryResult = type.Profiles.Where(entry => entry.Standard.Equals(unfinishedEntry.Standard))
                                        .Where(entry => Math.Abs(entry.Height - unfinishedEntry.Height) < tolerance
                                        && Math.Abs(entry.Width - unfinishedEntry.Width) < tolerance
                                        && Math.Abs(entry.FlangeThickness - unfinishedEntry.FlangeThickness) < tolerance
                                        && Math.Abs(entry.WebThickness - unfinishedEntry.WebThickness) < tolerance)
                                        .OrderBy(entry => Math.Abs(entry.Height - unfinishedEntry.Height)
                                                        + Math.Abs(entry.Width - unfinishedEntry.Width)
                                                        + Math.Abs(entry.FlangeThickness - unfinishedEntry.FlangeThickness)
                                                        + Math.Abs(entry.WebThickness - unfinishedEntry.WebThickness)
                                        ).ToList();

            if (!queryResult.Any())
                return false;

            return true;
        }

        /// <summary>
        /// Looks for profiles matching the properties specified within the tolerance
        /// <paramref name="tolerance"/> and gives a list of entries sorted by increasing distance to 
        /// specified profile in <paramref name="queryResult"/>.
        /// </summary>
        /// <param name="beamType">Type of specified profile.</param>
        /// <param name="standard">Standard of specified profile.</param>
        /// <param name="height">Height of specified profile.</param>
        /// <param name="width">Width of specified profile.</param>
        /// <param name="flangeThickness">Flange thickness of specified profile.</param>
        /// <param name="webThickness">Web thickness of specified profile.</param>
        /// <param name="queryResult">List of matching profiles.</param>
        /// <param name="tolerance">Maximum offset of properties of matching profile to specified profile.</param>
        /// <returns>False if no matching profiles are found or this function failed.</returns>
        public bool TryGetMatchingProfiles(NcBeamType beamType, string standard, double height, double width,
            double flangeThickness, double webThickness, out List<ProfileDatabaseEntry> queryResult, double tolerance)
        {
            ProfileDatabaseEntry unfinishedEntry = new ProfileDatabaseEntry
            {
                BeamType = beamType,
                Standard = standard,
                Height = height,
                Width = width,
                FlangeThickness = flangeThickness,
                WebThickness = webThickness
            };
            return this.TryGetMatchingProfiles(unfinishedEntry, out queryResult, tolerance);
        }

        /// <summary>
        /// Looks for profiles matching the properties specified within the tolerance
        /// <paramref name="tolerance"/> and gives a list of entries sorted by increasing distance to 
        /// specified profile in <paramref name="queryResult"/>.
        /// Standards are iterated by priority as specified by <see cref="DatabaseSettings.ProfileStandards"/>.
        /// </summary>
        /// <param name="beamType">Type of specified profile.</param>
        /// <param name="height">Height of specified profile.</param>
        /// <param name="width">Width of specified profile.</param>
        /// <param name="flangeThickness">Flange thickness of specified profile.</param>
        /// <param name="webThickness">Web thickness of specified profile.</param>
        /// <param name="queryResult">List of matching profiles.</param>
        /// <param name="tolerance">Maximum offset of properties of matching profile to specified profile.</param>
        /// <returns>False if no matching profiles are found or this function failed.</returns>
        public bool TryGetMatchingProfiles(NcBeamType beamType, double height, double width,
            double flangeThickness, double webThickness, out List<ProfileDatabaseEntry> queryResult, double tolerance) 
        {
            // Only enabled standards (Item2) are tried, in ascending priority (Item3); the first
            // standard that yields any match wins, and later standards are never consulted even if
            // they hold closer profiles.
            foreach(string standard in DatabaseSettings.Instance.ProfileStandards.Where(standard => standard.Item2).OrderBy(standard => standard.Item3).Select(standard => standard.Item1))
            {
                if(this.TryGetMatchingProfiles(beamType, standard, height, width, flangeThickness, webThickness, out queryResult, tolerance))
                    return true;
            }
                
            // Also reached when no standard is enabled.
            queryResult = new List<ProfileDatabaseEntry>();
            return false;
        }

        /// <summary>
        /// Get list of profile standards within database.
        /// </summary>
        /// <returns>List of complete profile standard names.</returns>
        public List<string> GetProfileStandards()
        {
            // Distinct standard names as stored; their order is whatever the database returns.
            return this.profileContext.Profiles.GroupBy(profile => profile.Standard).Select(group => group.Key).ToList();
        }

        /// <summary>
        /// Adds a new entry.
        /// </summary>
        /// <param name="profile">Entry to be added.</param>
        public void AddEntry(ProfileDatabaseEntry profile)
        {
            // Find checks tracked entities first, so a type added earlier in the same unsaved
            // batch is reused rather than added twice.
            TypeEntry type = this.profileContext.Types.Find(profile.BeamType);
            // Create new type entry if necessary
            if (type == null)
            {
                type = new TypeEntry();
                type.BeamType = profile.BeamType;
                this.profileContext.Types.Add(type);
            }
            // Links both sides of the relation so the in-memory graph agrees with BeamType before
            // saving.
            type.Profiles.Add(profile);
            profile.TypeEntry = type;
            this.profileContext.Profiles.Add(profile);
        }

        /// <summary>
        /// Removes an entry by its associated id.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <returns>True if successful, false if not.</returns>
        public bool RemoveEntry(int id)
        {
            // Nothing is deleted from the file until SaveDatabase.
            ProfileDatabaseEntry entry = this.profileContext.Profiles.Find(id);
            if (entry != null)
            {
                // Assumes a type row exists for the entry's BeamType; otherwise Find returns null
                // and this throws.
                this.profileContext.Types.Find(entry.BeamType).Profiles.Remove(entry);
                this.profileContext.Profiles.Remove(entry);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Saves current state of the profile database. 
        /// </summary>
        /// <remarks>
        /// This function must be called before destroying the object in order to not loose any changes made.
        /// Changes are not persistent before you call this.
        /// </remarks>
        public void SaveDatabase()
        {
            this.profileContext.SaveChanges();
        }

        /// <summary>
        /// Resets all changes made.
        /// </summary>
        public void ResetDatabase()
        {
            // Deactivate context. Context automatically rolls back if this happens
            this.profileContext = new ProfileDatabaseContext(this.filePath);
        }

       /// <summary>
       /// Compares only the four dimensions; name, standard and type are ignored, so callers must
       /// pre-filter by them.
       /// </summary>
       internal static bool isProbablyEqual(ProfileDatabaseEntry entry1, ProfileDatabaseEntry entry2)
        {
            // Epsilon chosen for taking angle rounding into account
            return Math.Abs(entry1.FlangeThickness - entry2.FlangeThickness) < 0.000001 &&
                        Math.Abs(entry1.WebThickness - entry2.WebThickness) < 0.000001 &&
                        Math.Abs(entry1.Height - entry2.Height) < 0.000001 &&
                        Math.Abs(entry1.Width - entry2.Width) < 0.000001;
        }
    }
}
