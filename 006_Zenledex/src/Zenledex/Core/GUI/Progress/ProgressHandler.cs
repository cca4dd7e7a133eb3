using System;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using Zenledex.Core.Wrapper;
using log4net;

namespace Zenledex.Core.GUI.Progress {
    /// <summary>
    /// Runs a progress window on its own STA thread with a Dispatcher loop and updates the
    /// remaining time from a timer.
    /// </summary>
    public class ProgressHandler {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private AsyncProgressBar progressBar;
        private readonly ManualResetEvent progressBarCreated = new ManualResetEvent(false);
        private Thread progressThread;
        private Timer timerThread;

        private readonly double numberOfSteps;
        private double currentStep;

        private readonly IntPtr parentHandle;
        private readonly string title;

        /// <summary>
        /// Gets the timespan that has been passed since this class has been instantiated.
        /// </summary>
        private TimeSpan timePassed {
            get { return DateTime.UtcNow.Subtract(this.startedAtTime); }
        }

        /// <summary>
        /// Gets the percentage finished that has been recorded.
        /// </summary>
        private double percentFinished {
            // For example 3 of 12 steps gives 25. With zero steps, the result is NaN or infinity.
            get { return currentStep / this.numberOfSteps * 100; }
        }

        private DateTime startedAtTime;

        /// <summary>
        /// Initializes the progress handler.
        /// </summary>
        /// <param name="parentHandle">Parent window handle to inform windows manager.</param>
        /// <param name="title">Title of the progress window.</param>
        /// <param name="steps">The number of steps the operation has.</param>
        public ProgressHandler(IntPtr parentHandle, string title, int steps) {
            this.parentHandle = parentHandle;
            this.title = title;
            this.numberOfSteps = steps;
            this.currentStep = 0;
        }

        /// <summary>
        /// Starts the thread that handles the progress bar.
        /// </summary>
        public void StartThread() {
            // The start time is taken here rather than in the constructor, so the estimate counts
            // only time since the window was started.
            this.startedAtTime = DateTime.UtcNow;
            this.progressThread = new Thread(Run);
            this.progressThread.Name = "ProgressHandler";
            // WPF windows need an STA thread.
            this.progressThread.SetApartmentState(ApartmentState.STA);
            this.progressThread.IsBackground = true; // does not keep the process alive
            this.progressThread.Start();
            // StepFinished and the timer use progressBar, which Run sets on the new thread. This
            // waits until it has been assigned.
            this.progressBarCreated.WaitOne(); // wait for initialization
            // The first tick comes after 100 ms, and later ticks every 500 ms.
            this.timerThread = new Timer(TimerEvent,null,100,500);
        }

        private void Run() {
            this.progressBar = new AsyncProgressBar(this.parentHandle);
            // Exceptions on the window's thread are shown and logged rather than ending the
            // process. A ThreadAbortException from Close is left unhandled.
            this.progressBar.Dispatcher.UnhandledException += (sender, args) => {
                if (args.Exception is ThreadAbortException) {
                    return;
                }
                args.Handled = true;
                MessageBox.Show(args.Exception.Message, "Error", MessageBoxButton.OK);
                log.Error(args.Exception);
            };
            this.progressBar.SetTitle(this.title);
            this.progressBarCreated.Set();
            try {
                this.progressBar.Show();
                // Keeps this thread running the message loop until it is aborted or the dispatcher
                // is shut down.
                Dispatcher.Run();
            } catch (Exception) {
                return;
            }
        }

        /// <summary>
        /// Tell the progress handler that a step has been finished.
        /// </summary>
        public void StepFinished() {
            // The counter is updated by the calling thread without a lock, so steps should be
            // reported from a single thread.
            this.currentStep++;
            this.progressBar.SetProgress(this.percentFinished);
        }

        /// <summary>
        /// Tell the progress handler that a number of steps have been finished.
        /// </summary>
        /// <param name="quantity">The number of steps to add.</param>
        public void StepFinished(int quantity)
        {
            this.currentStep+= quantity;
            this.progressBar.SetProgress(this.percentFinished);
        }

        /// <summary>
        /// Tell the progress handler that a step has been finished.
        /// </summary>
        /// <param name="nextAction">The general text to be displayed for the next action.
        /// </param>
        public void StepFinished(string nextAction) {
            StepFinished();
            this.progressBar.SetActionText(nextAction);
        }



        /// <summary>
        /// Sets the progress to the specified percent.
        /// </summary>
        /// <param name="percent">The value to set the progress bar to.</param>
        public void SetProgress(int percent) {
            // This sets the bar only. currentStep, and so the time estimate, stay unchanged.
            this.progressBar.SetProgress(percent);
        }

        /// <summary>
        /// Sets the text to be displayed for the current action.
        /// </summary>
        /// <param name="text">The text to be displayed for the current action.</param>
        public void SetActionText(string text) {
            this.progressBar.SetActionText(text);
        }

        /// <summary>
        /// Close the progress handler.
        /// </summary>
        public void Close()
        {
            // The timer is stopped first so that no tick touches the window after it is closed.
            this.timerThread.Dispose();
            this.progressBar.CloseWindow();

            // Aborting ends Dispatcher.Run, because closing the window alone does not stop the
            // loop.
            this.progressThread.Abort();
        }

        /// <summary>
        /// Update the approximated duration on an action
        /// </summary>
        /// <param name="stateInfo"></param>
        public void TimerEvent(object stateInfo)
        {
            this.progressBar.SetApproximatedDuration(this.GetTimeRemaining());
        }

        /// <summary>
        /// Approximates the remaining duration of the operation.
        /// </summary>
        /// <returns>The approximated remaining duration.</returns>
        private TimeSpan GetTimeRemaining()
        {
            // Below 1 percent, the whole-number percentage is 0. This would divide by zero, so an
            // unknown time is returned.
            if ((long)this.percentFinished == 0)
                return TimeSpan.MaxValue;

            TimeSpan timeRemaining;
            try
            {
                TimeSpan duration = this.timePassed;
                // Elapsed time per whole percent, times the percent left. For example 30 s at 25
                // percent gives 1.2 s times 75, which is 90 s.
                timeRemaining = new TimeSpan(duration.Ticks / (long)this.percentFinished * (long)(100 - this.percentFinished));
            }
            catch (DivideByZeroException)
            {
                timeRemaining = TimeSpan.MaxValue;
            }

            return timeRemaining;
        }
    }
}
