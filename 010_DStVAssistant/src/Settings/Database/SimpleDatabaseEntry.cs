/*
 * One named text setting, stored as a name/value row with the name as primary key.
 */
namespace DStVAssistant.Settings.Database
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class SimpleDatabaseEntry
    {
        [Key]
        public string Name { get; set; }
        public string Value { get; set; }

        public SimpleDatabaseEntry()
        {
            this.Name = "";
            this.Value = "";
        }
        /// <summary>
        /// There are no null checks; both values are stored as given.
        /// </summary>
        public SimpleDatabaseEntry(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }
    }
}
