
namespace DStVAssistant.Settings.ViewModels
{
    /// <summary>
    /// Interface for a settings sub menu whose data can be saved to the database.
    /// </summary>
    public interface ISubMenuViewModel
    {
        /// <summary>
        /// Method that will save the data to the database.
        /// </summary>
        void SaveToDatabase();
    }
}
