using System.Collections.ObjectModel;

namespace Zenledex.Core.GUI
{
    /// <summary>
    /// Observable collection the view-models fill with ranges of items.
    /// </summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
    }
}
