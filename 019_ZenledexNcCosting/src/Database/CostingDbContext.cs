/*
 * Keeps machines, their tools and setup rules in a SQLite file through Entity Framework 6, with
 * the configuration attribute selecting the SQLite provider. The static constructor switches off
 * the EF initializer, so the schema comes only from the CREATE TABLE statements each new context
 * runs. OpenConnection builds a connection from DatabasePath, which the context owns and disposes.
 * DatabasePath is read on every construction, so a change to it affects only contexts made
 * afterwards.
 */
using Zenledex.NcCosting.Machines;
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.SQLite;
using System.IO;

namespace Zenledex.NcCosting.Database
{
    /// <summary>
    /// The machines, their tools and setup rules, kept in a SQLite file. The tables are created here when missing.
    /// </summary>
    [DbConfigurationType(typeof(SQLiteDbConfiguration))]
    public class CostingDbContext : DbContext
    {
        /// <summary>
        /// The database file; by default beside the other databases of the DStV Assistant.
        /// </summary>
        public static string DatabasePath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zenledex", "DStV Assistant", "costing.sqlite");

        static CostingDbContext()
        {
            // With a null initializer, EF neither creates nor checks the database.
            System.Data.Entity.Database.SetInitializer<CostingDbContext>(null);
        }

        public CostingDbContext()
            : base(OpenConnection(), contextOwnsConnection: true)
        {
            // Runs on every construction; IF NOT EXISTS makes repeats harmless but leaves existing
            // tables as they are, so added columns would not appear.
            Database.ExecuteSqlCommand("CREATE TABLE IF NOT EXISTS Machines(MachineId INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT)");
            Database.ExecuteSqlCommand("CREATE TABLE IF NOT EXISTS Tools(ToolId INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, ProcessingStepType INTEGER NOT NULL, DomainType INTEGER NOT NULL, " +
                "LowerLimit REAL NOT NULL, UpperLimit REAL NOT NULL, FactorDomain INTEGER NOT NULL, TimeDomain INTEGER NOT NULL, CostingFactor REAL NOT NULL, TimeFactor REAL NOT NULL, " +
                "Machine_MachineId INTEGER REFERENCES Machines(MachineId))");
            Database.ExecuteSqlCommand("CREATE TABLE IF NOT EXISTS SetupRules(SetupRuleId INTEGER PRIMARY KEY AUTOINCREMENT, RuleType INTEGER NOT NULL, RuleValue REAL NOT NULL, " +
                "Cost REAL NOT NULL, Time REAL NOT NULL, Machine_MachineId INTEGER REFERENCES Machines(MachineId))");
        }

        public DbSet<Machine> Machines { get; set; }
        public DbSet<Tool> Tools { get; set; }
        public DbSet<SetupRule> SetupRules { get; set; }

        private static DbConnection OpenConnection()
        {
            // GetFullPath resolves a relative path against the current directory; CreateDirectory
            // does nothing when the folder exists.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(DatabasePath)));
            // The connection is not opened here; SQLite creates the file on first open if it is
            // missing.
            return new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = DatabasePath }.ConnectionString);
        }
    }
}
