using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DStVAssistant.Settings.ViewModels;

namespace DStVAssistant.Settings.Views
{
    /// <summary>
    /// The naming page: the token source beside the target name.
    /// </summary>
    public class NamingSettingsView : UserControl
    {
        public NamingSettingsView()
        {
            var panel = new DockPanel();
            var source = new NamingSourceView();
            DockPanel.SetDock(source, Dock.Left);
            panel.Children.Add(source);
            var target = new NamingTargetView();
            target.SetBinding(DataContextProperty, new Binding(nameof(NamingSettingsViewModel.TargetViewModel)));
            panel.Children.Add(target);
            Content = panel;
        }
    }

    /// <summary>
    /// One token of the source list; dragging it carries the view under "View" and its model under "Model".
    /// </summary>
    public class SourceNameTokenView : UserControl
    {
        public SourceNameTokenView()
        {
            var text = new TextBlock();
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(SourceNameTokenViewModel.TokenType)) { Converter = new TokenTypeToStringConverter() });
            Content = text;
            MouseMove += (sender, e) => DragOnPress(this, e, DragDropEffects.Copy);
        }

        /// <summary>
        /// Starts dragging the token while the left button is down: the view under "View", its model under "Model".
        /// </summary>
        internal static void DragOnPress(UserControl view, System.Windows.Input.MouseEventArgs e, DragDropEffects effects)
        {
            if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                return;
            var data = new DataObject("View", view);
            data.SetData("Model", view.DataContext);
            DragDrop.DoDragDrop(view, data, effects);
        }
    }

    /// <summary>
    /// One token of the target name; dragging it carries the view under "View" and its model under "Model".
    /// </summary>
    public class TargetNameTokenView : UserControl
    {
        public TargetNameTokenView()
        {
            var text = new TextBlock();
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(TargetNameTokenViewModel.Value)));
            Content = text;
            MouseMove += (sender, e) => SourceNameTokenView.DragOnPress(this, e, DragDropEffects.Move);
        }
    }

    /// <summary>
    /// Asks for one text value; Value holds it after OK.
    /// </summary>
    public class SimpleValueDialogView : Window
    {
        private readonly SimpleValueDialogViewModel viewModel;

        public SimpleValueDialogView(string message)
        {
            viewModel = new SimpleValueDialogViewModel(message);
            DataContext = viewModel;
            Title = "DStV Assistant";
            SizeToContent = SizeToContent.WidthAndHeight;
            var input = new TextBox { MinWidth = 250 };
            input.SetBinding(TextBox.TextProperty, new Binding(nameof(SimpleValueDialogViewModel.Value)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            var ok = new Button { Content = "OK", IsDefault = true };
            ok.Click += (sender, e) => DialogResult = true;
            var cancel = new Button { Content = "Cancel", IsCancel = true };
            Content = new StackPanel { Children = { new TextBlock { Text = message }, input, ok, cancel } };
        }

        public string Value => viewModel.Value;
    }
}
