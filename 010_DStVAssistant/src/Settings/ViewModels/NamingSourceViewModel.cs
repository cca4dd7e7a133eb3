/*
 * Supplies the palette of naming tokens, one per TokenType value, each created fresh when the view
 * model is constructed.
 */
using System.Collections.ObjectModel;

namespace DStVAssistant.Settings.ViewModels
{
    public class NamingSourceViewModel
    {
        public ObservableCollection<SourceNameTokenViewModel> TokenSource
        {
            get;
            set;
        }

        public NamingSourceViewModel()
        {
            TokenSource = new ObservableCollection<SourceNameTokenViewModel>(SourceNameTokenViewModel.GetEmptyTokens());
        }
    }
}
