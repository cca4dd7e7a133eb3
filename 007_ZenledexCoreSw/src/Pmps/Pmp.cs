/*
 * Abstract base for a property page. A subclass fills in Build and GetHandler, while the library
 * assigns ApiPmp and Handler through their internal setters. All the concrete methods dereference
 * ApiPmp, so adding groups or tabs and calls for focus, cursor, buttons or Show only work once
 * ApiPmp has been set. Show runs the handler's BeforeShow first and then displays the page,
 * turning a non-success status into CadCallException with a readable message. As in the control
 * wrappers, ExternalException becomes CadInteropException, and a false or null API result becomes
 * CadCallException.
 */
using Zenledex.Core.Exceptions;
using Zenledex.Core.Sw.Internal;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.Runtime.InteropServices;

namespace Zenledex.Core.Sw.Pmps
{
    // Tutorial: http://help.solidworks.com/2016/english/api/sldworksapi/using_property_manager_pages_in_macros.htm

    public abstract class Pmp
    {
        /// <summary>
        /// The constructor does not set this, so it is null until assigned from within the library.
        /// </summary>
        internal PropertyManagerPage2 ApiPmp { get; set; }

        /// <summary>
        /// Optional: Show checks it for null before calling BeforeShow.
        /// </summary>
        internal HandlerImplementation Handler { get; set; }

        /****************************************************************************/

        internal SwInstance SwInstance { get; private set; }
        public string Title { get; private set; }
        public bool HasPin { get; private set; }
        public bool HandleKeyboardInput { get; private set; }

        /****************************************************************************/

        protected Pmp(string title, bool hasPin, bool handleKeyboardInput, SwInstance swInstance)
        {
            // Title and SwInstance must be non-null; the two flags are stored as given.
            Title = title ?? throw new ArgumentNullException(nameof(title));
            HasPin = hasPin;
            HandleKeyboardInput = handleKeyboardInput;
            SwInstance = swInstance ?? throw new ArgumentNullException(nameof(swInstance));
        }

        /****************************************************************************/

        public Group AddGroup(string title, int id)
        {
            if (title == null)
                throw new ArgumentNullException(nameof(title));

            // Groups start visible and expanded, with the flags combined bitwise into one int.
            var options = swAddGroupBoxOptions_e.swGroupBoxOptions_Visible
                          | swAddGroupBoxOptions_e.swGroupBoxOptions_Expanded;

            try
            {
                // A null return counts as a failed call.
                PropertyManagerPageGroup apiGroup = ApiPmp.AddGroupBox(id, title, (int) options);
                if (apiGroup == null)
                    throw new CadCallException(Functions.GetFullMemberName(ApiPmp, "AddGroupBox"));

                // Unlike a tab, the group also receives SwInstance along with the COM object and
                // id.
                return new Group(apiGroup, id, SwInstance);
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public Tab AddTab(string title, int id)
        {
            if (title == null)
                throw new ArgumentNullException(nameof(title));

            try
            {
                // No tab icon is passed (null), and the options value is 0.
                var apiTab = ApiPmp.AddTab(id, title, null, 0);
                if (apiTab == null)
                    throw new CadCallException(Functions.GetFullMemberName(ApiPmp, "AddTab"));

                return new Tab(apiTab, id);
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /****************************************************************************/

        public void SetCursorState(CursorState cursorState)
        {
            // Only named CursorState values are passed on; an int cast to any other value throws
            // before COM is called.
            if (!Enum.IsDefined(typeof (CursorState), cursorState))
                throw new ArgumentOutOfRangeException(nameof(cursorState));

            try
            {
                ApiPmp.SetCursor((int) cursorState);
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public int GetFocus()
        {
            try
            {
                // Returns the id of the focused control, as the API reports it.
                return ApiPmp.GetFocus();
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void SetFocus(int id)
        {
            try
            {
                if (!ApiPmp.SetFocus(id))
                    throw new CadCallException(Functions.GetFullMemberName(ApiPmp, "SetFocus"));
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /****************************************************************************/

        public void Show()
        {
            // BeforeShow runs before Show2, so an exception thrown from it stops the page from
            // being shown.
            if (Handler != null)
                Handler.BeforeShow();

            try
            {
                // The argument 0 passes no options to Show2.
                var result = (swPropertyManagerPageStatus_e) ApiPmp.Show2(0);
                if (result != swPropertyManagerPageStatus_e.swPropertyManagerPageStatus_Succeeded)
                {
                    var message = Functions.GetPmpErrorMessage(result);
                    throw new CadCallException(Functions.GetFullMemberName(ApiPmp, "Show2"), message);
                }
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void SetButtonState(BuiltInButton builtInButton, bool enable)
        {
            // None is rejected along with undefined values.
            if (!Enum.IsDefined(typeof (BuiltInButton), builtInButton) || builtInButton == BuiltInButton.None)
                throw new ArgumentOutOfRangeException(nameof(builtInButton));

            try
            {
                if (!ApiPmp.EnableButton((int) builtInButton, enable))
                    throw new CadCallException(Functions.GetFullMemberName(ApiPmp, "EnableButton"));
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /****************************************************************************/

        public abstract void Build();

        /// <summary>
        /// Returns the Handler subclass for this page; like Build, it is only declared here and
        /// never called in this class.
        /// </summary>
        public abstract Handler GetHandler();
    }
}
