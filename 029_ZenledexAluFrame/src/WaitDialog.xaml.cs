/*
 * Shows a wait window with an animated image while a caller-supplied function runs on a
 * BackgroundWorker. The work starts when the window has loaded, and it is started only once. When
 * the work finishes, the handler stores either the function's result or its exception and then
 * closes the window. Callers read Result or Error after that.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using WpfAnimatedGif;

namespace Zenledex.AluFrame
{
	public partial class WaitDialog : Window
	{
		private bool Running;
		private readonly Func<object> Task;

		public object Result { get; private set; }
		public Exception Error { get; private set; }

		public WaitDialog(string taskText, string dataFolder, Func<object> task)
		{
			this.Task = task;

			InitializeComponent();

			this.TaskLabel.Text = taskText;
			this.WaitLabel.Text = Strings.PleaseWait;
			var imagePath = Path.Combine(dataFolder, "Ladeanimation_Strahlen_0,1sek_ohne-hg.gif");
			// new Uri needs an absolute path here, so a relative dataFolder makes this constructor
			// throw.
			var uri = new Uri(imagePath);
			ImageBehavior.SetAnimatedSource(this.IconImage, new System.Windows.Media.Imaging.BitmapImage(uri));
			this.Loaded += this.OnLoaded;
		}

		public void SetWin32Owner(IntPtr ownerHandle)
		{
			var interopHelper = new WindowInteropHelper(this);
			interopHelper.Owner = ownerHandle;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Running blocks a second Loaded event from starting the task again.
			if (this.Running == true) return;
			BackgroundWorker worker = new BackgroundWorker();
			worker.WorkerReportsProgress		= false;
			worker.WorkerSupportsCancellation	= false;
			worker.DoWork						+= this.OnDoWork;
			worker.RunWorkerCompleted			+= this.OnWorkComplete;
			worker.RunWorkerAsync();
			this.Running = true;
		}

		/// <summary>
		/// Runs on the worker thread, so the task cannot use this window's WPF controls directly.
		/// </summary>
		private void OnDoWork(object sender, DoWorkEventArgs e) => e.Result = this.Task();

		private void OnWorkComplete(object sender, RunWorkerCompletedEventArgs e)
		{
			// An exception from the task arrives as e.Error and is stored instead of rethrown,
			// which leaves Result null.
			if (e.Error == null) this.Result = e.Result;
			else this.Error = e.Error;
			this.Close();
		}
	}
}
