/*
 * One weld warp row: a text ID, a numeric factor, and description and category texts.
 */
using System;

namespace DStVAssistant.WeldWarp.Database
{
    public class WeldWarpDatabaseEntry
    {
        public string ID { get; set; }
        public double Factor { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        /// <summary>
        /// Parameterless constructor that Entity Framework can use when materializing rows; all
        /// texts start empty rather than null.
        /// </summary>
        public WeldWarpDatabaseEntry()
        {
            ID = string.Empty;
            Factor = 0;
            Description = string.Empty;
            Category = string.Empty;
        }
        /// <summary>
        /// A null ID, description or category throws; any factor value is accepted.
        /// </summary>
        public WeldWarpDatabaseEntry(string index, double factor, string description, string category)
        {
            ID = index ?? throw new ArgumentNullException(nameof(index));
            Factor = factor;
            Description = description ?? throw new ArgumentNullException(nameof(description));
            Category = category ?? throw new ArgumentNullException(nameof(category));
        }
    }
}
