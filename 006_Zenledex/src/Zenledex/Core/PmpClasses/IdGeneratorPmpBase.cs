/*
 * Creates and drives a property manager page. CreatePage must run first, because Page stays null
 * until then and every other member goes through it. The page owns an IdGenerator, either a new
 * one starting at 1 or one supplied by the caller, and hands that same instance to each tab and
 * group so every control on the page gets a distinct id. Failed native calls are turned into a
 * SolidworksException instead of being returned as status codes.
 */
using System;
using System.Runtime.InteropServices;
using Zenledex.Core.ErrorHandling;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;

namespace Zenledex.Core.PmpClasses
{
    [ComVisible(true)]
    public class IdGeneratorPmpBase : IBasicPmpHandle
    {
        public IdGeneratorPmpBase()
        {
            IdGenerator = new IdGenerator();
        }

        public IdGeneratorPmpBase(IdGenerator idGenerator)
        {
            IdGenerator = idGenerator;
        }

        public IdGenerator IdGenerator { get; }

        protected PropertyManagerPage2 Page { get; private set; }

        public void CreatePage(string title, IPropertyManagerPage2Handler9 handler, bool pushpin = true)
        {
            // The OK, Cancel and locked-page options are always set, and pushpin adds the pushpin
            // button on top of them.
            int options = (int)(swPropertyManagerPageOptions_e.swPropertyManagerOptions_OkayButton |
                           swPropertyManagerPageOptions_e.swPropertyManagerOptions_CancelButton |
                           swPropertyManagerPageOptions_e.swPropertyManagerOptions_LockedPage);
            if (pushpin)
                options |= (int)swPropertyManagerPageOptions_e.swPropertyManagerOptions_PushpinButton;
            CreatePage(title, handler, options);
        }
        
        public void CreatePage(string title, IPropertyManagerPage2Handler9 handler, int options)
        {
            // if this condition is not met we will have an exception in the IPropertyManagerPage2Handler9  method OnClose() (VirtualPmpAssistant.cs) that doesn't seem to pass up the stack of the running command.
            if (handler.GetType().IsNotPublic)
                throw new InvalidOperationException("Handler class has to be public.");

            // CreatePropertyManagerPage reports problems through this ref value; any non-zero
            // value makes the method throw, even if a page object came back.
            int errors = 0;
#pragma warning disable CS0618 // CreatePropertyManagerPage is marked by SolidWorks as being deprecated. But that is not true.
            Page = Solidworks.SwApp.CreatePropertyManagerPage(title, options, handler, ref errors);
#pragma warning restore CS0618 // CreatePropertyManagerPage is marked by SolidWorks as being deprecated. But that is not true.
            if (errors != 0)
                throw new SolidworksException("Page not created.");
        }

        public bool Pinned { get => Page.Pinned; set => Page.Pinned = value; }

        public string Title { get => Page.Title; set => Page.Title = value; }

        public virtual void Show()
        {
            // Show2 is called with no options, and any status other than Okay throws.
            if (Page.Show2(0) != (int)swPropertyManagerPageStatus_e.swPropertyManagerPageStatus_Okay)
                throw new SolidworksException("Page could not be shown.");
        }

        public void Close(bool okay = false)
        {
            // The okay flag is forwarded to the native close, and the default closes the page as
            // cancelled.
            Page.Close(okay);
        }

        public void SetPageFocus(int id)
        {
            // This throws instead of returning false when the id cannot take focus.
            if (!Page.SetFocus(id))
                throw new SolidworksException("Focus could not be set.");
        }

        public void SetPageFocus(IPmpId pmpId)
        {
            // This overload lets callers pass a control or group wrapper instead of its raw id.
            SetPageFocus(pmpId.Id);
        }

        public void SetCursorToAdvance()
        {
            Page.SetCursor((int)swPropertyManagerPageCursors_e.swPropertyManagerPageCursors_Advance);
        }

        public void SetCursorToOkay()
        {
            Page.SetCursor((int)swPropertyManagerPageCursors_e.swPropertyManagerPageCursors_Okay);
        }

        public void EnableButton(swPropertyManagerPageButtons_e button, bool enable)
        {
            if (!Page.EnableButton((int)button, enable))
                throw new SolidworksException("Enable button failed.");
        }

        public Tab AddTab(string caption)
        {
            // A tab takes one id from the shared generator, so tab ids and control ids never
            // overlap.
            return new Tab(Page, IdGenerator.GetId(), caption);
        }

        public IdGeneratorGroup AddGroup(string caption, bool hasCheckbox = false)
        {
            // The page's own generator is passed on so the group's controls continue the same
            // numbering.
            return new IdGeneratorGroup(Page, IdGenerator, caption, hasCheckbox);
        }
    }
}
