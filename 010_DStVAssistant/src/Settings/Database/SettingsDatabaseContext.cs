/*
 * An Entity Framework context over a SQLite file at a fixed path under the machine-wide program
 * data folder, with one set for each kind of stored setting. Every new instance opens its own
 * connection and creates any missing table by raw SQL. Those table and column names must match
 * what the model maps the three entity types to.
 */
namespace DStVAssistant.Settings.Database
{
    using System;
    using System.IO;
    using Zenledex.NcCosting.Database;
    using System.Data.Entity;
    using System.Data.SQLite;

    [DbConfigurationType(typeof(SQLiteDbConfiguration))]
    public class SettingsDatabaseContext : DbContext
    {
        public DbSet<SimpleDatabaseEntry> SimpleSettings { get; set; }
        public DbSet<NamingItemDatabaseEntry> NamingSettings { get; set; }
        public DbSet<ProfileStandardEntry> ProfileStandardSettings { get; set; }

        /// <summary>
        /// Registers the SQLite provider configuration before any instance is built.
        /// </summary>
        static SettingsDatabaseContext()
        {
            DbConfiguration.SetConfiguration(new SQLiteDbConfiguration());
        }
        /// <summary>
        /// Passing true hands ownership of the connection to the context, which disposes it along
        /// with itself.
        /// </summary>
        public SettingsDatabaseContext()
            : base(new SQLiteConnection
                {
                    ConnectionString = new SQLiteConnectionStringBuilder
                    {
                        DataSource = "C:\\ProgramData\\Zenledex\\DStV Assistant\\settings.sqlite"
                    }.ConnectionString
                }, true)
        {
            // Table names follow the framework's default plural naming of the entity types, so
            // renaming a type needs its table renamed too.
            Database.ExecuteSqlCommand(@"CREATE TABLE IF NOT EXISTS NamingItemDatabaseEntries(
                    ID	INTEGER,
                    ItemType	INTEGER,
                    Value	TEXT,
                    PRIMARY KEY(ID)
                );");
            Database.ExecuteSqlCommand(@"CREATE TABLE IF NOT EXISTS SimpleDatabaseEntries(
                    Name	TEXT,
                    Value	TEXT,
                    PRIMARY KEY(Name)
                );");
            Database.ExecuteSqlCommand(@"CREATE TABLE IF NOT EXISTS ProfileStandardEntries(
                    Name	TEXT,
                    Activated	INTEGER,
                    StandardOrder	INTEGER,
                    PRIMARY KEY(Name)
                );");
        }
    
        /// <summary>
        /// Keys are declared here as well as by the attributes, and both agree.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<SimpleDatabaseEntry>().HasKey(entry => entry.Name);
            modelBuilder.Entity<NamingItemDatabaseEntry>().HasKey(entry => entry.ID);
            modelBuilder.Entity<ProfileStandardEntry>().HasKey(entry => entry.Name);
        }

        /// <summary>
        /// Builds a "Filename =" string pointing at settings.sqlite in the program data folder; the
        /// constructor sets its data source directly instead.
        /// </summary>
        private static string GetConnectionString()
        {
            var path = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                //foldername
                "Zenledex",
                "DStV Assistant");
            string connectionString = "Filename =" + Path.Combine(path, "settings.sqlite");

            return connectionString;
        }
    }
}
