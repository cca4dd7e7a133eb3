using JetBrains.Annotations;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Wrapper.CommandManagerClasses
{
    /// <summary>
    /// Wraps a SolidWorks flyout button; items can be cleared and added again while it is in use.
    /// </summary>
    public class FlyoutGroup
    {
        /// <summary>
        /// The wrapped component
        /// </summary>
        internal SolidWorks.Interop.sldworks.FlyoutGroup Data { private set; get; }

        /// <summary>
        /// Wraps the specified object.
        /// </summary>
        /// <param name="value">object to wrap.</param>
        [CanBeNull]
        public static FlyoutGroup Wrap(object value)
        {
            if (!(value is SolidWorks.Interop.sldworks.FlyoutGroup obj))
            {
                return null;
            }

            return new FlyoutGroup
            {
                Data = obj
            };
        }

        #region property FlyoutType
        public swCommandFlyoutStyle_e FlyoutType {
            // The style is stored as an int in SolidWorks and cast to and from the enum here.
            get => (swCommandFlyoutStyle_e) Data.FlyoutType;
            set => Data.FlyoutType =  (int) value;
        }
        #endregion
        #region property CmdId

        public int CmdId => Data.CmdID;

        #endregion

        #region property ButtonCount

        public int ButtonCount => Data.ButtonCount;

        #endregion

        #region Function RemoveCommandItem

        public void RemoveAllCommandItems()
        {
            Data.RemoveAllCommandItems();
        }

        #endregion

        #region ![ ] Function AddCommandItem

        /// <param name="callback">
        /// This is the string that specifies the function called when a click event occurs for a item on a flyout group.
        /// </param>
        /// <param name="updateCallback">
        /// This is a string that specifies the function called to determine the enable or disable state of each item on the flyout group. 
        /// If this parameter is NULL the buttons in the flyout group remain in their current state
        /// </param>
        public int AddCommandItem(string name, string hint, int imgListIndex, string callback, string updateCallback = null)
        {
            // Returns the value from SolidWorks unchanged. The index refers to this flyout's own
            // icon list.
            return Data.AddCommandItem(name, hint, imgListIndex, callback, updateCallback);
        }

        #endregion
        
    }
}
