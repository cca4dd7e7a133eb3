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
            MouseMove += (sender, e) =>
            {
                if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                {
                    var data = new DataObject("View", this);
                    data.SetData("Model", DataContext);
                    DragDrop.DoDragDrop(this, data, DragDropEffects.Copy);
                }
            };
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
            MouseMove += (sender, e) =>
            {
                if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                {
                    var data = new DataObject("View", this);
                    data.SetData("Model", DataContext);
                    DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                }
            };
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
