/*
 * Wraps a host task pane view so that Windows Forms or WPF content can be shown in it and toolbar
 * buttons can run .NET actions. BuildTaskPaneView creates the wrapper and subscribes its private
 * click handler to the host's toolbar button event. AddCustomButton registers a host button and
 * stores its action under a locally counted index, and the click handler looks that index up. The
 * display methods pass a native window handle to the host, choosing the 32-bit or 64-bit host call
 * by process bitness.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Zenledex.Core.ErrorHandling;
using SldTaskpaneView = SolidWorks.Interop.sldworks.TaskpaneView;


namespace Zenledex.Core.Wrapper.TaskPane
{
    public sealed class TaskPaneView
    {
        internal SldTaskpaneView SwTaskpaneView { get; private set; }

        /// <summary>
        /// Wraps a host task pane view; its toolbar button clicks run the actions added with AddCustomButton.
        /// </summary>
        public static TaskPaneView BuildTaskPaneView(SldTaskpaneView swTaskpaneView)
        {
            var view = new TaskPaneView { SwTaskpaneView = swTaskpaneView };
            // The handler is hooked up here, so each view built through this factory dispatches
            // clicks to its own button dictionary from the start.
            swTaskpaneView.TaskPaneToolbarButtonClicked += view.ToolbarButtonClicked;
            return view;
        }

        public bool DeleteView()
        {
            return SwTaskpaneView.DeleteView();
        }

        public bool AddWindowsFormsControl(Control winFormControl)
        {
            // In a 32-bit process the handle fits in an Int32 and goes to the 32-bit host call; in
            // a 64-bit process the full Int64 goes to the x64 variant. Reading Handle forces the
            // control's window to be created if it does not exist yet.
            if (!System.Environment.Is64BitProcess)
            {
                var pointerResult = SwTaskpaneView.DisplayWindowFromHandle(winFormControl.Handle.ToInt32());
                return pointerResult;
            }

            return SwTaskpaneView.DisplayWindowFromHandlex64(winFormControl.Handle.ToInt64());
        }

        public bool AddControl(System.Windows.Controls.UserControl wpfControl)
        {
            // ElementHost wraps the WPF control in a Windows Forms control, which provides the
            // native window handle the host needs; Dock Fill makes it take the whole pane.
            ElementHost host = new ElementHost()
            {
                AutoSize = true,
                Dock = DockStyle.Fill,
                Child = wpfControl
            };
            if (!System.Environment.Is64BitProcess)
            {
                var pointerResult = SwTaskpaneView.DisplayWindowFromHandle(host.Handle.ToInt32());
                return pointerResult;
            }
            return SwTaskpaneView.DisplayWindowFromHandlex64(host.Handle.ToInt64());
        }

        public object GetControl()
        {
            return SwTaskpaneView.GetControl();
        }

        public bool AddControl(System.Windows.Controls.Control wpfControl)
        {
            // This overload does the same as the UserControl overload but accepts any WPF Control.
            ElementHost host = new ElementHost()
            {
                AutoSize = true,
                Dock = DockStyle.Fill,
                Child = wpfControl
            };
            if (!System.Environment.Is64BitProcess)
            {
                var pointerResult = SwTaskpaneView.DisplayWindowFromHandle(host.Handle.ToInt32());
                return pointerResult;
            }
            return SwTaskpaneView.DisplayWindowFromHandlex64(host.Handle.ToInt64());
        }
        /// <summary>
        /// Starts at -1 so the pre-increment in AddCustomButton gives the first button index 0,
        /// then 1, 2 and so on in call order.
        /// </summary>
        private int buttonIndex = -1;

        public int AddCustomButton(string tooltip, Action action, params string[] imageList)
        {
            // If the host rejects the button, the exception is thrown before the counter moves, so
            // a failed call uses up no index.
            if (!SwTaskpaneView.AddCustomButton2(imageList, tooltip)) throw new SolidworksException("AddCustomButton2 failed on Taskpane");
            buttonEventIndex[++buttonIndex] = action;
            return buttonIndex;
        }

        private readonly Dictionary<int, Action> buttonEventIndex = new Dictionary<int, Action>();

        public void ShowView()
        {
            if (!SwTaskpaneView.ShowView())
                throw new SolidworksException("Show View failed on Taskpane");
        }

        public void HideView()
        {
            if (!SwTaskpaneView.HideView())
                throw new SolidworksException("Hide View failed on Taskpane");
        }

        /// <summary>
        /// Runs the action registered for the clicked toolbar button
        /// </summary>
        /// <param name="index">The index of the clicked button</param>
        private int ToolbarButtonClicked(int index)
        {
            // A missing index makes the dictionary indexer throw KeyNotFoundException. The action
            // runs synchronously on the host's event call.
            buttonEventIndex[index]();
            return 1;
        }
    }
}
