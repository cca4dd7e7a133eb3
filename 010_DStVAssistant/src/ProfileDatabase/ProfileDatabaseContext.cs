/*
 * Opens a SQLite file through Entity Framework, creates the TypeEntries and ProfileDatabaseEntries
 * tables if they are missing, and upgrades a file that lacks the WeightPerMeter column. When it
 * adds that column, it sets newerStateExists so the caller can refill the weights. The model keys
 * TypeEntry on BeamType and ProfileDatabaseEntry on Id.
 */
using Zenledex.Database;
using Zenledex.NcCosting.Database;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using System.Data.Entity;
using System.Data.SQLite;

namespace DStVAssistant.ProfileDatabase
{
    /// <summary>
    /// DbContext representation of .sqlite database of profiles.
    /// </summary>
    [DbConfigurationType(typeof(SQLiteDbConfiguration))]
    public class ProfileDatabaseContext : DbContext
    {
        /// <summary>
        /// Set only by AdjustDbConfiguration; ProfileDatabase.Instance reads it to decide whether
        /// to merge weights from the embedded database.
        /// </summary>
        internal bool newerStateExists = false;

        /// <summary>
        /// Runs once per type before any context is built, so every instance uses the SQLite
        /// provider configuration.
        /// </summary>
        static ProfileDatabaseContext()
        {
            DbConfiguration.SetConfiguration(new SQLiteDbConfiguration());
        }

        /// <summary>
        /// Create new database context.
        /// </summary>
        /// <param name="filePath">Database to be loaded from/to.</param>
        public ProfileDatabaseContext(string filePath)
            : base(new SQLiteConnection() { ConnectionString = new SQLiteConnectionStringBuilder() { DataSource = filePath }.ConnectionString }, contextOwnsConnection: true) 
        {
            // IF NOT EXISTS lets a new empty file receive the schema while an existing file keeps
            // its tables and rows.
            this.Database.ExecuteSqlCommand("CREATE TABLE IF NOT EXISTS TypeEntries(BeamType INTEGER,PRIMARY KEY(BeamType))");
            this.Database.ExecuteSqlCommand("CREATE TABLE IF NOT EXISTS ProfileDatabaseEntries(Id INTEGER,Name  TEXT,Standard  TEXT,BeamType INTEGER,Height  REAL,Width  REAL,FlangeThickness  REAL,WebThickness  REAL,WeightPerMeter  REAL,FOREIGN KEY(BeamType) REFERENCES TypeEntries(BeamType),PRIMARY KEY(Id))");

            this.Database.Connection.Open();
            // Zero matching schema rows means the file predates the weight column.
            if (this.Database.Connection.GetSchema("Columns").Select("COLUMN_NAME = 'WeightPerMeter' AND TABLE_NAME='ProfileDatabaseEntries'").Length == 0)
            {
                this.AdjustDbConfiguration();
            }
            this.Database.Connection.Close();
        }

        /// <summary>
        /// Database of beam types.
        /// </summary>
        public DbSet<TypeEntry> Types { get; set; }

        /// <summary>
        /// Database of profiles.
        /// </summary>
        public DbSet<ProfileDatabaseEntry> Profiles { get; set; }

        private void AdjustDbConfiguration()
        {
            // NOT NULL needs a default, so existing rows get a weight of 0.0.
            this.Database.ExecuteSqlCommand("ALTER TABLE ProfileDatabaseEntries ADD WeightPerMeter REAL NOT NULL DEFAULT '0.0'");
            this.newerStateExists = true;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // One TypeEntry per beam type; AddEntry and RemoveEntry rely on Find(BeamType) here.
            modelBuilder.Entity<TypeEntry>().HasKey(entry => entry.BeamType);
            modelBuilder.Entity<ProfileDatabaseEntry>().HasKey(entry => entry.Id);
        }
    }
}
