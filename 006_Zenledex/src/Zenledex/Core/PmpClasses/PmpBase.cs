/*
 * Base for a PropertyManager page. CreatePage must run first, because every public member except
 * the constructor works on the Page it assigns, and Page stays null until then. Tabs and groups
 * are then added through AddTab and AddGroup, and Show displays the page. Focus can be set right
 * away or, through a private event raised on a new thread, after a 100 ms pause.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using Zenledex.Core.ErrorHandling;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;

namespace Zenledex.Core.PmpClasses
{
	[ComVisible(true)]
	public class PmpBase : IBasicPmpHandle
	{

		#region Protected

		protected PropertyManagerPage2 Page { get; private set; }

		#endregion Protected

		#region Public

		public PmpBase()
		{
			// Subscribing in the constructor gives DelayedFocusEvent a handler before SetPageFocus
			// can raise it.
			DelayedFocusEvent += HandleDelayedFocusEvent;
		}

		public void CreatePage(string title, IPropertyManagerPage2Handler9 handler, bool pushpin = true, bool HandleKeystrokes = true)
		{
			// OK, Cancel and locked page are always set; pushpin and keystroke handling are added
			// only when requested.
			var options
				= (int)swPropertyManagerPageOptions_e.swPropertyManagerOptions_OkayButton |
				  (int)swPropertyManagerPageOptions_e.swPropertyManagerOptions_CancelButton |
				  (int)swPropertyManagerPageOptions_e.swPropertyManagerOptions_LockedPage |
				  (pushpin ? (int)swPropertyManagerPageOptions_e.swPropertyManagerOptions_PushpinButton : 0) |
				  (HandleKeystrokes ? (int)swPropertyManagerPageOptions_e.swPropertyManagerOptions_HandleKeystrokes : 0);
			CreatePage(title, handler, options);
		}

		public void CreatePage(string title, IPropertyManagerPage2Handler9 handler, int options)
		{
			if (handler == null)
				throw new ArgumentNullException(nameof(handler));
			// A handler that is not a public type is rejected before CreatePropertyManagerPage is
			// called.
			if (handler.GetType().IsNotPublic)
				throw new ArgumentException("Handler class has to be public.", nameof(handler));
			var result = 0;
			Page = Solidworks.SwApp.CreatePropertyManagerPage(title, options, handler, ref result);
			// Creation fails on either a non-okay status or a null page, and the message carries
			// the status, title and options.
			if (result != (int)swPropertyManagerPageStatus_e.swPropertyManagerPage_Okay || Page == null)
				throw new Exception(string.Format(CultureInfo.InvariantCulture, "Page not created. ({0})\n\ttitle = {1}\n\toptions = {2}", result, title, options));
		}

		public bool Pinned
		{
			get => Page.Pinned;
			set => Page.Pinned = value;
		}
		public string Title
		{
			get => Page.Title;
			set => Page.Title = value;
		}
		public virtual void Show()
		{
			// Show2 is called with 0 for its options, and a non-okay status becomes a
			// SolidworksException.
			int status = Page.Show2(0);
			if (status != (int)swPropertyManagerPageStatus_e.swPropertyManagerPage_Okay)
				throw new SolidworksException("Page could not be shown.");
		}
		public void Close(bool okay = false) => Page.Close(okay);

		#region Focus

		// event and handler are used for SetPageFocus
		private event EventHandler<DelayedFocusEventArgs> DelayedFocusEvent;
		private class DelayedFocusEventArgs : EventArgs
		{
			internal readonly int ControlId;
			internal DelayedFocusEventArgs(int controlId) => ControlId = controlId;
		}
		private void HandleDelayedFocusEvent(object sender, DelayedFocusEventArgs e)
		{
			// This runs on the thread started by SetPageFocus, so the sleep delays only that
			// thread and the caller returns at once.
			Thread.Sleep(100);
			this.Page.SetFocus(e.ControlId);
		}

		public void SetPageFocus(int id, bool afterActivation = false)
		{
			if (afterActivation)
				new Thread(() => DelayedFocusEvent.Invoke(this, new DelayedFocusEventArgs(id))).Start();
			else
				Page.SetFocus(id);
		}
		public int GetPageFocus() => Page.GetFocus();

		public void SetCursorToAdvance() => Page.SetCursor((int)swPropertyManagerPageCursors_e.swPropertyManagerPageCursors_Advance);
		public void SetCursorToOkay() => Page.SetCursor((int)swPropertyManagerPageCursors_e.swPropertyManagerPageCursors_Okay);

		#endregion Focus

		#endregion Public

		#region Controls

		public Tab AddTab(int id, string caption) => new Tab(Page, id, caption);
		public Group AddGroup(int id, string caption, bool hasCheckbox = false) => new Group(Page, id, caption, hasCheckbox);

		public void EnableBuiltinButton(swPropertyManagerPageButtons_e button, bool enable)
		{
			// Values outside the enum are rejected before they reach EnableButton.
			if (!Enum.IsDefined(typeof(swPropertyManagerPageButtons_e), button))
				throw new ArgumentOutOfRangeException(nameof(button));
			Page.EnableButton((int)button, enable);
		}
		/// <summary>
		/// Write-only shortcut for the Next button.
		/// </summary>
		public bool NextPageButtonEnalbed
		{
			set => EnableBuiltinButton(swPropertyManagerPageButtons_e.swPropertyManagerPageButton_Next, value);
		}
		public bool PreviousPageButtonEnabled
		{
			set => EnableBuiltinButton(swPropertyManagerPageButtons_e.swPropertyManagerPageButton_Back, value);
		}

		#endregion Controls

	}
}
