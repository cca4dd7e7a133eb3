/*
 * Builds the profile database manager and the profile entry dialog in code, with no markup. Both
 * views bind to view-model properties by name through the inherited DataContext. Their buttons
 * bind to view-model commands and pass the view itself as the command parameter, so each command
 * receives the view it came from.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DStVAssistant.ProfileDatabase.GUI.ViewModels;
using System.Windows.Controls.Primitives;

namespace DStVAssistant.ProfileDatabase.GUI.Views
{
    /// <summary>
    /// The profile table with its add, edit, remove, save and cancel buttons; the buttons pass this control as parameter.
    /// </summary>
    public class ProfileDatabaseManagerView : UserControl
    {
        public ProfileDatabaseManagerView()
        {
            // Cells cannot be edited in place; changes have to go through the commands.
            var grid = new DataGrid { IsReadOnly = true };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ProfileDatabaseManagerViewModel.ProfileEntries)));
            // Two-way, so a row click writes SelectedEntry back, and setting SelectedEntry in the
            // view model selects the row.
            grid.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(ProfileDatabaseManagerViewModel.SelectedEntry)) { Mode = BindingMode.TwoWay });
            var buttons = new StackPanel { Orientation = Orientation.Horizontal };
            // Each caption is paired with its command property name, and the list order sets the
            // buttons' left-to-right order.
            foreach (var (caption, command) in new[] { ("Add", nameof(ProfileDatabaseManagerViewModel.AddButtonCommand)), ("Edit", nameof(ProfileDatabaseManagerViewModel.EditButtonCommand)),
                ("Remove", nameof(ProfileDatabaseManagerViewModel.RemoveButtonCommand)), ("Save", nameof(ProfileDatabaseManagerViewModel.SaveButtonCommand)), ("Cancel", nameof(ProfileDatabaseManagerViewModel.CancelButtonCommand)) })
                buttons.Children.Add(CommandButton(caption, command, this));
            var panel = new DockPanel();
            // The buttons are docked at the bottom and added before the grid, because by default a
            // DockPanel gives its last child the remaining space.
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(grid);
            Content = panel;
        }

        internal static Button CommandButton(string caption, string command, object parameter)
        {
            var button = new Button { Content = caption, CommandParameter = parameter };
            // The path is resolved against the inherited DataContext, so the button has a command
            // only while that context exposes a property of this name.
            button.SetBinding(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, new Binding(command));
            return button;
        }
    }

    /// <summary>
    /// Edits one profile entry; OK and Cancel pass this window as parameter.
    /// </summary>
    public class ProfileEntryDialogView : Window
    {
        public ProfileEntryDialogView()
        {
            Title = "Profile";
            // The window sizes itself to fit its fields.
            SizeToContent = SizeToContent.WidthAndHeight;
            var fields = new StackPanel();
            var types = new ComboBox();
            types.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ProfileEntryDialogViewModel.ProfileTypes)));
            // SelectedItem on a Selector binds two-way by default, so the chosen type is written
            // to BeamType.
            types.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(ProfileEntryDialogViewModel.BeamType)));
            fields.Children.Add(types);
            // Seven text fields, each a caption showing the property name followed by a box bound
            // to that property.
            foreach (var name in new[] { nameof(ProfileEntryDialogViewModel.Standard), nameof(ProfileEntryDialogViewModel.Name), nameof(ProfileEntryDialogViewModel.Height),
                nameof(ProfileEntryDialogViewModel.Width), nameof(ProfileEntryDialogViewModel.FlangeThickness), nameof(ProfileEntryDialogViewModel.WebThickness), nameof(ProfileEntryDialogViewModel.WeightPerMeter) })
            {
                fields.Children.Add(new TextBlock { Text = name });
                var box = new TextBox();
                // PropertyChanged updates the view model on every keystroke, instead of on loss of
                // focus as a TextBox does by default.
                box.SetBinding(TextBox.TextProperty, new Binding(name) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                fields.Children.Add(box);
            }
            fields.Children.Add(ProfileDatabaseManagerView.CommandButton("OK", nameof(ProfileEntryDialogViewModel.OkButtonCommand), this));
            fields.Children.Add(ProfileDatabaseManagerView.CommandButton("Cancel", nameof(ProfileEntryDialogViewModel.CancelButtonCommand), this));
            Content = fields;
        }
    }
}
