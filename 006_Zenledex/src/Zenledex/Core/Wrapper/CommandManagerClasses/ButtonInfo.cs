/*
 * Immutable description of one flyout button: a null title or hint becomes an empty string, a
 * negative image index is raised to 0 (e.g. -2 gives 0), and both callback strings are kept as
 * given, null included.
 */
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Wrapper.CommandManagerClasses
{
    public class ButtonInfo
    {
        public string Title { get; }
        public string Hint { get; }
        public int ImageListIndex { get; }
        public string CallbackString { get; }
        public string EnableCallbackString { get; }
        
        public ButtonInfo(string title, string hint, int imageListIndex, string callbackString, string enableCallbackString)
        {
            Title = title ?? "";
            Hint = hint ?? "";
            ImageListIndex = System.Math.Max(imageListIndex, 0);
            CallbackString = callbackString;
            EnableCallbackString = enableCallbackString;
        }
    }
}
