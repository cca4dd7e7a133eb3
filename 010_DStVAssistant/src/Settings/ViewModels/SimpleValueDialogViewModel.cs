/*
 * Backs a prompt dialog. Message is fixed at construction, and Value stays null until it is set.
 */
namespace DStVAssistant.Settings.ViewModels
{
    public class SimpleValueDialogViewModel
    {
        public string Value 
        { 
            get; 
            set; 
        }

        public string Message
        {
            get;
            set;
        }

        public SimpleValueDialogViewModel(string message)
        {
            Message = message;
        }
    }
}
