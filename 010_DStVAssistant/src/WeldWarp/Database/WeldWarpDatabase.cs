/*
 * Gives static access to the weld warp table through one shared WeldWarpDatabaseContext, created
 * on first use and serving every call. Lookups go by the text ID. SetEntry inserts or updates a
 * single row, and SetEntries batches many rows into one save. ReadCSVFile validates a
 * separator-delimited file and loads it through SetEntries. Pending changes stay in the shared
 * context until SaveChanges runs, so a call with saveChanges false leaves them for a later save.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Controls;

namespace DStVAssistant.WeldWarp.Database
{
    public class WeldWarpDatabase
    { 
        /// <summary>
        /// Lives for the whole process and is not disposed here, so tracked entities and unsaved
        /// changes are shared by all callers.
        /// </summary>
        private static readonly WeldWarpDatabaseContext weldWarpContext; //initialize global context

        static WeldWarpDatabase()
        {
            weldWarpContext = new WeldWarpDatabaseContext();
        }
        /// <summary>
        /// Get entry from index
        /// </summary>
        /// <param name="index"></param>
        /// <returns>The desired entry or null, if the index could not be found</returns>
        public static WeldWarpDatabaseEntry GetEntry(string index)
        {
            // Find checks entities already tracked by the context before querying the file, so an
            // added but unsaved entry is found too.
            return weldWarpContext.WeldWarpEntries.Find(index);
        }

        public static List<WeldWarpDatabaseEntry> GetAllEntries()
        {
            return weldWarpContext.WeldWarpEntries.ToList();
        }

        /// <summary>
        /// Populates an entry with the parameters or adds an entry
        /// </summary>
        /// <param name="index"></param>
        /// <param name="factor"></param>
        /// <param name="description"></param>
        public static void SetEntry(string index, double factor, string description, string category, bool saveChanges = true)
        {
            // Upsert by ID: a missing entry is added and an existing tracked one is changed in
            // place. The entry constructor throws on a null index, description or category, but
            // the update branch accepts nulls.
            WeldWarpDatabaseEntry entry = weldWarpContext.WeldWarpEntries.Find(index);
            if (entry is null)
            {
                weldWarpContext.WeldWarpEntries.Add(new WeldWarpDatabaseEntry(index, factor, description, category));
            }
            else
            {
                entry.Factor = factor;
                entry.Description = description;
                entry.Category = category;
            }

            if(saveChanges)
            {
                weldWarpContext.SaveChanges();
            }
        }

        public static void SetEntries(Dictionary<string, (double factor, string description, string category)> values, bool saveChanges = true)
        {
            foreach (var kvp in values)
            {
                // Saving is suppressed per entry so all rows are written together by the single
                // SaveChanges below.
                SetEntry(kvp.Key, kvp.Value.factor, kvp.Value.description, kvp.Value.category, saveChanges: false);
            }
            if (saveChanges)
            {
                weldWarpContext.SaveChanges();
            }
        }

        public static void ReadCSVFile(string path, char separator)
        {
            if (path is null)
            {
				throw new ArgumentNullException(nameof(path));
            }
            if (!File.Exists(path))
            {
				throw new ArgumentException($"File does not exist: {path}", nameof(path));
            }
            if (!Path.GetExtension(path).Equals(".csv", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Incompatible file type", nameof(path));
            }
            // Every line must split into exactly four fields: ID, factor, description and
            // category. A blank line splits into one field and fails the check, while an empty
            // file passes and saves nothing.
            var contentSplit = File.ReadAllLines(path).Select((line) => line.Split(separator)).ToList();
            if (!(contentSplit.Aggregate(true, (acc, next) => acc && next.Length == 4)))
            {
                throw new ArgumentException("Parsing error", nameof(path));
            }
            try
            {
                // The factor is parsed with the invariant culture, so "1.5" reads as 1.5 in any
                // locale; the line "A;1.5;text;cat" with ';' yields key "A" and (1.5, "text",
                // "cat"). A duplicate ID or a bad number throws here and is rethrown as an
                // ArgumentException.
                var dict = 
                    contentSplit.ToDictionary(
                        entry => entry[0], 
                        entry => 
                            (factor: double.Parse(entry[1], CultureInfo.InvariantCulture),
                            description: entry[2],
                            category: entry[3]
                            ));
            
                WeldWarpDatabase.SetEntries(dict, false);
                weldWarpContext.SaveChanges();

            }
            catch(Exception e)
            {
                throw new ArgumentException("Could not save changes", e);
            }

        }
    }
}
