// Stand-in for the MaterialDesignThemes (Material Design in XAML) controls that 024_ProfileManagerGUI
// uses; the package is not served here. Only the members the GUI calls, as plain WPF controls.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    public enum PackIconKind { Close, ContentSave, Delete, DeleteForever, Folder, Pencil }

    /// <summary>An icon of the given kind, shown as its name.</summary>
    public class PackIcon : ContentControl
    {
        /// <summary>
        /// This stub shows the kind as its name in text, where the library's PackIcon draws the
        /// kind's vector glyph.
        /// </summary>
        public static readonly DependencyProperty KindProperty = DependencyProperty.Register(nameof(Kind), typeof(PackIconKind), typeof(PackIcon),
            new PropertyMetadata(PackIconKind.Close, (d, e) => ((PackIcon)d).Content = e.NewValue.ToString()));
        public PackIconKind Kind { get => (PackIconKind)GetValue(KindProperty); set => SetValue(KindProperty, value); }
    }

    /// <summary>
    /// Hosts dialogs by identifier: Show puts the content over the host's own content until Close is called for that identifier.
    /// </summary>
    public class DialogHost : ContentControl
    {
        private static readonly Dictionary<object, DialogHost> hosts = new Dictionary<object, DialogHost>();
        private TaskCompletionSource<object> pending;
        private object hostedContent;

        public static readonly DependencyProperty IdentifierProperty = DependencyProperty.Register(nameof(Identifier), typeof(object), typeof(DialogHost),
            new PropertyMetadata(null, (d, e) => { if (e.NewValue != null) hosts[e.NewValue] = (DialogHost)d; }));
        public object Identifier { get => GetValue(IdentifierProperty); set => SetValue(IdentifierProperty, value); }

        public bool IsOpen => pending != null;

        public static Task<object> Show(object content, object dialogIdentifier)
        {
            if (!hosts.TryGetValue(dialogIdentifier, out var host))
                throw new InvalidOperationException($"No DialogHost with the identifier \"{dialogIdentifier}\".");
            if (host.IsOpen)
                throw new InvalidOperationException("DialogHost is already open.");
            host.pending = new TaskCompletionSource<object>();
            host.hostedContent = host.Content;
            // The dialog replaces the host's own content until Close puts it back, whereas the
            // library shows it in an overlay above that content.
            host.Content = content;
            return host.pending.Task;
        }

        public static void Close(object dialogIdentifier) => Close(dialogIdentifier, null);

        public static void Close(object dialogIdentifier, object parameter)
        {
            if (!hosts.TryGetValue(dialogIdentifier, out var host) || !host.IsOpen)
                throw new InvalidOperationException("DialogHost is not open.");
            var pending = host.pending;
            host.pending = null;
            host.Content = host.hostedContent;
            pending.SetResult(parameter);
        }
    }

    /// <summary>Messages waiting to be shown by a Snackbar.</summary>
    public class SnackbarMessageQueue
    {
        public List<(object Content, TimeSpan? Duration)> Messages { get; } = new List<(object, TimeSpan?)>();

        public void Clear() => Messages.Clear();

        public void Enqueue(object content, object actionContent, Action<object> actionHandler, object actionArgument, bool promote, bool neverConsiderToBeDuplicate, TimeSpan? durationOverride = null)
        {
            // Any equal message still in the list is dropped, and nothing here ever takes messages
            // off the list; the library drops only duplicates queued within a short time.
            if (!neverConsiderToBeDuplicate && Messages.Exists(M => Equals(M.Content, content)))
                return;
            if (promote)
                Messages.Insert(0, (content, durationOverride));
            else
                Messages.Add((content, durationOverride));
        }
    }

    /// <summary>Shows the first queued message.</summary>
    public class Snackbar : ContentControl
    {
        /// <summary>
        /// Nothing here reads the queue, so no message is shown; the library's Snackbar shows
        /// queued messages one after another.
        /// </summary>
        public static readonly DependencyProperty MessageQueueProperty = DependencyProperty.Register(nameof(MessageQueue), typeof(SnackbarMessageQueue), typeof(Snackbar));
        public SnackbarMessageQueue MessageQueue { get => (SnackbarMessageQueue)GetValue(MessageQueueProperty); set => SetValue(MessageQueueProperty, value); }
    }

    /// <summary>{materialDesign:MessageQueue}: a new message queue.</summary>
    public class MessageQueueExtension : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider) => new SnackbarMessageQueue();
    }

    /// <summary>Progress shown on a button, as attached properties.</summary>
    public static class ButtonProgressAssist
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached("Value", typeof(double), typeof(ButtonProgressAssist), new PropertyMetadata(0.0));
        public static double GetValue(DependencyObject element) => (double)element.GetValue(ValueProperty);
        public static void SetValue(DependencyObject element, double value) => element.SetValue(ValueProperty, value);

        public static readonly DependencyProperty IsIndeterminateProperty = DependencyProperty.RegisterAttached("IsIndeterminate", typeof(bool), typeof(ButtonProgressAssist), new PropertyMetadata(false));
        public static bool GetIsIndeterminate(DependencyObject element) => (bool)element.GetValue(IsIndeterminateProperty);
        public static void SetIsIndeterminate(DependencyObject element, bool value) => element.SetValue(IsIndeterminateProperty, value);

        public static readonly DependencyProperty IsIndicatorVisibleProperty = DependencyProperty.RegisterAttached("IsIndicatorVisible", typeof(bool), typeof(ButtonProgressAssist), new PropertyMetadata(false));
        public static bool GetIsIndicatorVisible(DependencyObject element) => (bool)element.GetValue(IsIndicatorVisibleProperty);
        public static void SetIsIndicatorVisible(DependencyObject element, bool value) => element.SetValue(IsIndicatorVisibleProperty, value);
    }
}
