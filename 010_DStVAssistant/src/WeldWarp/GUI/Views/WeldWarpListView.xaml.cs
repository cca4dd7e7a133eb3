/*
 * WPF list control that shows weld warp entries grouped by profile category, with ReReadDatabase
 * to refresh them and GetChosenFactor to read the selected factor.
 */
using DStVAssistant.WeldWarp.GUI.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DStVAssistant.WeldWarp.GUI.Views
{
    /// <summary>
    /// Interaction logic for WeldWarpListView.xaml
    /// </summary>
    public partial class WeldWarpListView : UserControl
    {
        private WeldWarpListViewModel viewModel { get; set; }
        public WeldWarpListView()
        {
            viewModel = new WeldWarpListViewModel();
            // DataContext is set before InitializeComponent so the XAML bindings find the view
            // model as they load.
            DataContext = viewModel;
            InitializeComponent();

            // Must follow InitializeComponent, which creates LstView. Grouping is set on the
            // default view of its source, and it survives refreshes because ReReadDatabase refills
            // the same collection.
            var collectionView = (CollectionView)CollectionViewSource.GetDefaultView(LstView.ItemsSource);
            var groupDescription = new PropertyGroupDescription("ProfileCategory");
            collectionView.GroupDescriptions.Add(groupDescription);
        }

        public void ReReadDatabase()
        {
            viewModel.ReReadDatabase();
        }

        public double? GetChosenFactor()
        {
            // Returns null when nothing is selected.
            return viewModel.CurrentSelection?.WeldWarpFactor;
        }
    }
}
