using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Zenledex.Core.GUI
{
    /// <summary>
    /// Base of the view-models: raises PropertyChanged for the property named.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
