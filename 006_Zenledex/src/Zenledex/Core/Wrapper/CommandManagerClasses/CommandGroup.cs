using System;
using JetBrains.Annotations;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using swCommandItemType_e = SolidWorks.Interop.swconst.swCommandItemType_e;

namespace Zenledex.Core.Wrapper.CommandManagerClasses
{
    /// <summary>
    /// Thin wrapper over the SolidWorks command group; every member forwards to Data, so Data must
    /// be set, which only Wrap does.
    /// </summary>
    public class CommandGroup
    {
        /// <summary>
        /// The wrapped component
        /// </summary>
        internal SolidWorks.Interop.sldworks.CommandGroup Data { private set; get; }

        /// <summary>
        /// Gets the raw object.
        /// </summary>
        /// <value>The raw.</value>
        [NotNull]
        public SolidWorks.Interop.sldworks.CommandGroup Raw => Data;

        /// <summary>
        /// Wraps the specified object.
        /// </summary>
        /// <param name="value">object to wrap.</param>
        public static CommandGroup Wrap(object value)
        {
            // Anything that is not a SolidWorks command group, including null, yields null rather
            // than an exception.
            if (!(value is SolidWorks.Interop.sldworks.CommandGroup obj))
            {
                return null;
            }

            return new CommandGroup
            {
                Data = obj
            };
        }

        #region property SmallIconList

        public string SmallIconList => Data.SmallIconList;

        #endregion

        #region indexer this[commandIndex]

        [Obsolete("Use the more descriptive CommandId function")]
        public int this[int commandIndex] => Data[commandIndex];

        #endregion

        #region property HasToolbar

        public bool HasToolbar
        {
            get => Data.HasToolbar;
            set => Data.HasToolbar = value;
        }

        #endregion

        #region property HasMenu

        public bool HasMenu
        {
            get => Data.HasMenu;
            set => Data.HasMenu = value;
        }

        #endregion

        #region property IconList

        public string[] IconList
        {
            get
            {
                var iconList = Data.IconList;
                return iconList;
            }
            set => Data.IconList = value;
        }

        #endregion

        #region property MainIconList

        public string[] MainIconList
        {
            get
            {
                var mainIconList = Data.MainIconList;
                return mainIconList;
            }
            set => Data.MainIconList = value;
        }

        #endregion

        #region property NumberOfGroupItems

        public int NumberOfGroupItems => Data.NumberOfGroupItems;

        #endregion
        #region property ToolbarId

        public int ToolbarId => Data.ToolbarId;

        #endregion

        #region MenuOptions

        /// <summary>
        /// Bit flags passed to every AddCommandItem and AddSpacer call, so by default items show on
        /// both the menu and the toolbar. Set it before adding items; it does not change items
        /// already added.
        /// </summary>
        public int MenuOptions { get; set; } = (int) swCommandItemType_e.swMenuItem | (int) swCommandItemType_e.swToolbarItem;

        #endregion

        #region Function AddCommandItem

        /// <param name="callbackFunction">The function string that is called when the command is clicked</param>
        /// <param name="enableMethod">Name of the enable method that returns if the callbackFunction is grayed out</param>
        public int AddCommandItem(string title, string hint, int imageListIndex, string callbackFunction, string enableMethod, int commandItemId)
        {
            // Title is used for both the name and the tooltip, and -1 is passed as the position
            // argument.
            return Data.AddCommandItem2(title, -1, hint, title, imageListIndex, callbackFunction, enableMethod, commandItemId, MenuOptions);
        }

        #endregion

        #region Function AddSpacer

        public int AddSpacer()
        {
            // Uses the same -1 position and MenuOptions as AddCommandItem, so spacers land on the
            // same surfaces as the items.
            return Data.AddSpacer2(-1, MenuOptions);
        }

        #endregion

        #region Function Activate

        /// <summary>
        /// This method will throw an exception in case of an error
        /// </summary>
        public void Activate()
        {
            // SolidWorks reports failure as false; this turns it into a SolidworksException so
            // callers cannot ignore it.
            if (!Data.Activate())
            {
                throw new SolidworksException(CommandRes.ActivateCommandGroupFailed);
            }
        }

        #endregion

        #region Function CommandId

        /// <summary>
        /// Get command id of the command with the given index
        /// </summary>
        /// <param name="index">The index of the command</param>
        /// <returns>ID of command at the given index</returns>
        public int CommandId(int index)
        {
            // Same lookup as the obsolete indexer: the index is the position of the item in the
            // group, not its command id.
            return Data[index];
        }

        #endregion
    }
}
