using System;
using System.Windows;
using System.Windows.Interop;

namespace Zenledex.Core.GUI.Progress
{
    /// <summary>
    /// Interaction logic for AsyncProgressBar.xaml
    /// </summary>
    public partial class AsyncProgressBar : Window
    {
        /// <summary>
        /// Setting the owner through the native handle keeps the window tied to a host window that
        /// is not WPF, and lets CenterOwner use it.
        /// </summary>
        public AsyncProgressBar(IntPtr parentHandle)
        {
            InitializeComponent();
            this.ActionText.Text = Zenledex.Core.Resources.GeneralRes.progressText;
            var wndHelper = new WindowInteropHelper(this);
            wndHelper.Owner = parentHandle;
        }

        /// <summary>
        /// Sets the progress in the progress bar.
        /// This method is thread safe.
        /// </summary>
        /// <param name="percent">The progress in percent.</param>
        /// <returns>True if successfull.</returns>
        public bool SetProgress(double percent)
        {
            // Calls from other threads are marshalled to the window's own thread and wait for it
            // to finish.
            if (!this.Dispatcher.CheckAccess())
            {
                return (bool)this.Dispatcher.Invoke(new Func<double, bool>(this.SetProgress), percent);
            }

            // Values outside 0 to 100 are clamped, so a step count beyond the total shows as full.
            this.ProgressBarControl.Value = Numerics.CoreMath.Clamp(percent, 0, 100);
            return true;
        }

        /// <summary>
        /// Set the text that should be displayed to inform the user on the action that is being processed.
        /// Change of text is thread safe.
        /// </summary>
        /// <param name="text">Text to be displayed.</param>
        /// <returns>True if the operation succeeded.</returns>
        public bool SetActionText(string text)
        {
            // A null text is replaced with the default progress text before marshalling, so
            // callers can reset the text by passing null.
            if (text == null) text = Zenledex.Core.Resources.GeneralRes.progressText;
            if (!this.Dispatcher.CheckAccess())
            {
                return (bool)this.Dispatcher.Invoke(new Func<string, bool>(this.SetActionText), text);
            }

            this.ActionText.Text = text;
            return true;
        }

        /// <summary>
        /// Sets the approximated duration that should be displayed.
        /// </summary>
        /// <param name="timeSpan">The approximated remaining duration of the operation.</param>
        /// <returns>True if the operation succeeded.</returns>
        public bool SetApproximatedDuration(TimeSpan timeSpan)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                // The marshalled call passes a timeout of -1 ms, which means wait with no time
                // limit, before the argument.
                return (bool)this.Dispatcher.Invoke(new Func<TimeSpan,bool>(this.SetApproximatedDuration), TimeSpan.FromMilliseconds(-1),timeSpan);
            }

            // The format shows hours below one day only. For example 1 day 2 h 3 min 4 s shows as
            // 02:03:04.
            this.ApproximatedDurationText.Text = timeSpan.ToString(@"hh\:mm\:ss");
            return true;
        }
        
        /// <summary>
        /// Closes the window.
        /// This method is thread safe.
        /// </summary>
        public void CloseWindow()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action(this.CloseWindow));
                return;
            }

            // Closing from the window's own thread is required, which the Invoke above ensures.
            Close();
        }

        /// <summary>
        /// Sets the title of the progress bar window.
        /// This method is thread safe.
        /// </summary>
        /// <param name="title">The string that should be used as window title.</param>
        public void SetTitle(string title)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action<string>(this.SetTitle), title);
                return;
            }

            // The title is set on the window's own thread.
            Title = title;
        }
    }
}
