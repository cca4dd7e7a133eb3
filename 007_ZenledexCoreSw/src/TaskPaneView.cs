using Zenledex.Core.Exceptions;
using Zenledex.Core.Sw.Internal;
using SolidWorks.Interop.sldworks;
using System;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace Zenledex.Core.Sw
{
	/// <summary>
	/// Represents an integration API object that describes a task pane view.
	/// </summary>
	public class TaskPaneView
	{
		internal TaskpaneView ApiTaskPaneView { get; }

		internal TaskPaneView(TaskpaneView apiTaskPaneView)
		{
			ApiTaskPaneView = apiTaskPaneView ?? throw new ArgumentNullException(nameof(apiTaskPaneView));
		}

		/// <summary>
		/// Connects a Windows Forms-based control to a task pane view.
		/// </summary>
		/// <param name="control">The user control.</param>
		public void AddControl(UserControl control)
		{
			if (control == default) { throw new ArgumentNullException(nameof(control)); }
			// The WPF control is hosted in an ElementHost so the task pane receives a native
			// window handle; the host's handle is created on first access.
			ElementHost elementHost = new ElementHost { Child = control };
			try
			{
				// The handle must go through the overload matching the process bitness; a 64-bit
				// handle truncated to Int32 would be wrong.
				if (Environment.Is64BitProcess)
				{
					if (ApiTaskPaneView.DisplayWindowFromHandlex64(elementHost.Handle.ToInt64()) == false)
					{
						throw new CadCallException(ApiTaskPaneView.GetFullMemberName(nameof(TaskpaneView.DisplayWindowFromHandlex64)));
					}
				}
				else
				{
					if (ApiTaskPaneView.DisplayWindowFromHandle(elementHost.Handle.ToInt32()) == false)
					{
						throw new CadCallException(ApiTaskPaneView.GetFullMemberName(nameof(TaskpaneView.DisplayWindowFromHandle)));
					}
				}
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Deletes the task pane view and all windows contained in it.
		/// </summary>
		public void Delete()
		{
			try
			{
				ApiTaskPaneView.DeleteView();
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}
	}
}
