/*
 * Binds its controls to a PartyData object through itself as the data context, and notifies the
 * binding when SetData replaces that object.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Zenledex.MetaData.ProjectManagement.Data;

namespace Zenledex.MetaData.ProjectManagement.GUI
{
    /// <summary>
    /// Shows and edits the name and address of a party.
    /// </summary>
    public partial class PartyDataViewer : UserControl, INotifyPropertyChanged
    {
        public PartyData Data { get; private set; } = new PartyData();

        public event PropertyChangedEventHandler PropertyChanged;

        public PartyDataViewer()
        {
            DataContext = this;
            InitializeComponent();
        }

        public void SetData(PartyData newData)
        {
            // Null becomes an empty party; raising the event makes the bindings switch to the new
            // instance.
            Data = newData ?? new PartyData();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Data)));
        }
    }
}
