/*
 * Code-behind for a WPF user control that loads its XAML layout and exposes a replaceable
 * observable list of package entries.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Zenledex.FacadeLibrary.Facade.WpfControl
{
  public partial class PackageManagerWpf : UserControl
  {
    private ObservableCollection<PackageEntry> packageList = new ObservableCollection<PackageEntry>();
    /// <summary>
    /// Assigning replaces the collection object itself, so code holding the previous instance no
    /// longer sees this control's list.
    /// </summary>
    public ObservableCollection<PackageEntry> PackageList { get => packageList; set => packageList = value; }

    public PackageManagerWpf()
    {
      InitializeComponent();
    }
  }
}
