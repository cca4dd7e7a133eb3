/*
 * Gives one add-in access to the SolidWorks application frame for adding menus, context-menu
 * items, breakers and separators. The constructor builds a Frame from the application's frame and
 * the add-in ID, and the other methods hand their arguments on to that Frame unchanged.
 */
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.sldworks;

namespace Zenledex.Core.Wrapper.CommandManagerClasses
{
    public class ContextMenu
    {
        public Frame Frame { get; private set; }
        private readonly SldWorks SldWorks;
        private readonly int AddinID;
        public ContextMenu(SldWorks sldWorks, int addinID)
        {
            SldWorks = sldWorks;
            AddinID = addinID;
            // Frame is created here and is never null afterwards, so the menu methods below can
            // use it directly.
            Frame = new Frame(SldWorks.Frame(), AddinID);
        }
        public void ReleaseComObjects()
        {
            // Call this once the menus are no longer needed so that the Frame can release its COM
            // objects.
            Frame?.ReleaseComObjects();
        }
        public void AddItemToContextMenu(swDocumentTypes_e documentType, swSelectType_e selectionType, string hint, 
            string callback, string callbackUpdate, string[] iconList)
        {
            Frame.AddMenuPopupIcon(documentType, selectionType, hint, callback, callbackUpdate, iconList);
        }
        public void AddMenu(string title, int position)
        {
            Frame.AddMenu(title, position);
        }
        public void AddBreaker()
        {
            Frame.AddBreaker();
        }
        public void AddSeperator(swDocumentTypes_e Doctype, swSelectType_e SelectedType)
        {
            Frame.AddSeperator(Doctype, SelectedType);
        }
    }
}
