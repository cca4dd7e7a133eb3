/*
 * Wraps a native SolidWorks frame together with an application ID and uses it to add menus, popup
 * items and popup icons. Wrap returns null instead of throwing when the object is not an IFrame.
 * After ReleaseComObjects has run, Data is null, so any later menu call has nothing to call into.
 */
using System.Runtime.InteropServices;
using SolidWorks.Interop.sldworks;

namespace Zenledex.Core.Wrapper
{
    /// <summary>
    /// Umgibt den nativen Rahmen von solidworks mit der IFrame-Schnittstelle.
    /// </summary>
    public class Frame
    {
        internal SolidWorks.Interop.sldworks.IFrame Data { get;  private set; }
        internal int AppID { get; private set; }
        /// <summary>
        /// The "as" cast yields null for both a null value and a non-frame object, so callers must
        /// check the result.
        /// </summary>
        public static Frame Wrap(object value, int appID)
        {
            var data = value as SolidWorks.Interop.sldworks.IFrame;
            if (data == null)
            {
                return null;
            }
            else
            {
                return new Frame(data, appID);
            }
        }

        public Frame(SolidWorks.Interop.sldworks.IFrame frame, int appID)
        {
            Data = frame;
            AppID = appID;
        }

        public void ReleaseComObjects()
        {
            // This releases the wrapper's reference to the COM object. Data is set to null
            // afterwards so the released object is not used again through this wrapper.
            Marshal.ReleaseComObject(Data);
            Data = null;
        }
        public void AddMenuPopupIcon(SolidWorks.Interop.swconst.swDocumentTypes_e Doctype, SolidWorks.Interop.swconst.swSelectType_e SelectedType, string HintString, string CallbackFunction, string CallbackUpdateFunction, object BitmapFilePath)
        {

            // The stored AppID is passed on every popup icon call, so all icons added through this
            // wrapper share the ID given at construction.
            Data.AddMenuPopupIcon3((int)Doctype, (int)SelectedType, HintString, AppID, CallbackFunction, CallbackUpdateFunction, "", BitmapFilePath);
        }

        public void AddBreaker()
        {
            Data.AddMenuItem2("Test", "", 1, "", "");
        }

        /// <summary>
        /// Wird im Addin zur erstellung eines Drop Down menüs benötigt.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="position"></param>
        public void AddMenu(string title, int position)
        {
            Data.AddMenu(title, position);
        }

        /// <summary>
        /// Wird im Addin zur erstellung von Seperatoren benötigt.
        /// </summary>
        /// <param name="Doctype"></param>
        /// <param name="SelectedType"></param>
        public void AddSeperator(SolidWorks.Interop.swconst.swDocumentTypes_e Doctype, SolidWorks.Interop.swconst.swSelectType_e SelectedType)
        {
            // A separator is created by passing null or 0 for every item argument, with only the
            // document type and selection type set.
            Data.AddMenuPopupItem2((int)Doctype, (int)SelectedType, null, null, null, 0, null);
        }

    }
}
