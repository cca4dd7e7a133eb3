using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using DStVAssistant.ProfileDatabase.GUI.Views;
using DStVAssistant.Settings.ViewModels;

namespace DStVAssistant.Settings.Views
{
    /// <summary>
    /// The filter page: a check box per filter, the custom property's name and value.
    /// </summary>
    public class FilterSettingsView : UserControl
    {
        public FilterSettingsView()
        {
            var panel = new StackPanel();
            foreach (var name in new[] { nameof(FilterSettingsViewModel.FilterAllaRel), nameof(FilterSettingsViewModel.FilterByBOMExclusion), nameof(FilterSettingsViewModel.FilterSheetMetal),
                nameof(FilterSettingsViewModel.FilterWeldmentParts), nameof(FilterSettingsViewModel.FilterCustomProperty) })
            {
                var box = new CheckBox { Content = name };
                box.SetBinding(ToggleButton.IsCheckedProperty, new Binding(name));
                panel.Children.Add(box);
            }
            foreach (var name in new[] { nameof(FilterSettingsViewModel.CustomProperty), nameof(FilterSettingsViewModel.CustomPropertyValue) })
                AddTextBox(panel, name);
            Content = panel;
        }

        /// <summary>
        /// Adds the property's name and a text box bound to the property to the panel.
        /// </summary>
        internal static void AddTextBox(Panel panel, string name)
        {
            panel.Children.Add(new TextBlock { Text = name });
            var box = new TextBox();
            box.SetBinding(TextBox.TextProperty, new Binding(name));
            panel.Children.Add(box);
        }
    }

    /// <summary>
    /// A page of choices: one combo box per property, its items from the choices shown through the converter.
    /// </summary>
    public class ChoicesSettingsView : UserControl
    {
        protected ChoicesSettingsView(string choices, IValueConverter converter, params string[] properties)
        {
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding { Converter = converter });
            var template = new DataTemplate { VisualTree = text };
            var panel = new StackPanel();
            foreach (var name in properties)
            {
                panel.Children.Add(new TextBlock { Text = name });
                var box = new ComboBox { ItemTemplate = template };
                box.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(choices));
                box.SetBinding(Selector.SelectedItemProperty, new Binding(name));
                panel.Children.Add(box);
            }
            Content = panel;
        }
    }

    /// <summary>
    /// The contour page: the orientation of each view.
    /// </summary>
    public class ContourSettingsView : ChoicesSettingsView
    {
        public ContourSettingsView() : base(nameof(ContourSettingsViewModel.OrientationContent), new ContourOrientationToStringConverter(), nameof(ContourSettingsViewModel.FrontOrientation),
            nameof(ContourSettingsViewModel.BackOrientation), nameof(ContourSettingsViewModel.TopOrientation), nameof(ContourSettingsViewModel.BottomOrientation))
        {
        }
    }

    /// <summary>
    /// The dimension reference page: the reference of each view.
    /// </summary>
    public class DimensionReferenceSettingsView : ChoicesSettingsView
    {
        public DimensionReferenceSettingsView() : base(nameof(DimensionReferenceSettingsViewModel.ReferenceContent), new DimensionReferenceToStringConverter(), nameof(DimensionReferenceSettingsViewModel.FrontReference),
            nameof(DimensionReferenceSettingsViewModel.BackReference), nameof(DimensionReferenceSettingsViewModel.TopReference), nameof(DimensionReferenceSettingsViewModel.BottomReference))
        {
        }
    }

    /// <summary>
    /// The database page: the profile standards with up, down, activate and edit, and the search tolerance; the buttons pass this control as parameter.
    /// </summary>
    public class DatabaseSettingsView : UserControl
    {
        public DatabaseSettingsView()
        {
            var grid = new DataGrid { IsReadOnly = true };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(DatabaseSettingsViewModel.Standards)));
            grid.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(DatabaseSettingsViewModel.Selected)));
            var panel = new StackPanel { Children = { grid } };
            foreach (var (caption, command) in new[] { ("Up", nameof(DatabaseSettingsViewModel.UpButtonCommand)), ("Down", nameof(DatabaseSettingsViewModel.DownButtonCommand)),
                ("Activate", nameof(DatabaseSettingsViewModel.ActivateButtonCommand)), ("Edit", nameof(DatabaseSettingsViewModel.EditButtonCommand)) })
                panel.Children.Add(ProfileDatabaseManagerView.CommandButton(caption, command, this));
            FilterSettingsView.AddTextBox(panel, nameof(DatabaseSettingsViewModel.Tolerance));
            Content = panel;
        }
    }
}
