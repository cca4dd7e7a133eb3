namespace DStVAssistant.Settings
{
    /// <summary>
    /// Interface that defines the ability to load settings from and save them to the database.
    /// </summary>
    public interface ISettings
    {
        /// <summary>
        /// Method that loads this from the database.
        /// </summary>
        void LoadFromDatabase();

        /// <summary>
        /// Method that saves this to the database.
        /// </summary>
        void SaveToDatabase();
    }
}
