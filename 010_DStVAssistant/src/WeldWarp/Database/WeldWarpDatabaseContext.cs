/*
 * Entity Framework context over a SQLite file at a fixed ProgramData path. It exposes the weld
 * warp rows keyed by their text ID.
 */
using Zenledex.NcCosting.Database;
using System.Data.Entity;
using System.Data.SQLite;

namespace DStVAssistant.WeldWarp.Database
{
    [DbConfigurationType(typeof(SQLiteDbConfiguration))]
    public class WeldWarpDatabaseContext : DbContext
    {
        static WeldWarpDatabaseContext()
        {
            // Registers the SQLite provider configuration once per process, before any context is
            // built.
            DbConfiguration.SetConfiguration(new SQLiteDbConfiguration());
        }

        /// <summary>
        /// Because contextOwnsConnection is true, disposing the context also disposes the SQLite
        /// connection.
        /// </summary>
        public WeldWarpDatabaseContext() : base(
            new SQLiteConnection()
            {
                ConnectionString = new SQLiteConnectionStringBuilder()
                {
                    DataSource = @"C:\ProgramData\Zenledex\DStV Assistant\weldwarp.sqlite",
                }.ConnectionString
            }, contextOwnsConnection: true)
        {
            // Runs on every construction, and IF NOT EXISTS makes it harmless once the table
            // exists. The table name matches the Entity Framework default, the pluralized entity
            // type name.
            Database.ExecuteSqlCommand(
                "CREATE TABLE IF NOT EXISTS WeldWarpDatabaseEntries(ID  TEXT,Factor  REAL,Description   TEXT,Category   TEXT,PRIMARY KEY(ID))");
        }
        public DbSet<WeldWarpDatabaseEntry> WeldWarpEntries { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<WeldWarpDatabaseEntry>().HasKey(entry => entry.ID);
        }
    }
}
