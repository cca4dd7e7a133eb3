/*
 * Holds the desired buttons and style for one flyout and, each time CallEnableMethod runs,
 * rebuilds the live flyout group from them when it is out of step, then returns the
 * caller-supplied enable result. AddItem only stores items; nothing reaches SolidWorks until
 * CallEnableMethod runs.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Wrapper.CommandManagerClasses
{
    public class FlyoutConfigData
    {
        private readonly CommandManager commandManager;
        private readonly Func<int> enableMethod;
        /// <summary>
        /// Ordered list of buttons; this order is the order they are added to the flyout.
        /// </summary>
        private readonly List<ButtonInfo> itemInfos;

        [PublicAPI]
        public int UserFlyoutId { get; }
        [PublicAPI]
        public swCommandFlyoutStyle_e Style { get; set; }

        public FlyoutConfigData(int userFlyoutId, CommandManager commandManager, Func<int> enableMethod, swCommandFlyoutStyle_e style = swCommandFlyoutStyle_e.swCommandFlyoutStyle_LastUsed)
        {
            UserFlyoutId = userFlyoutId;
            this.commandManager = commandManager;
            this.enableMethod = enableMethod;
            Style = style;
            itemInfos = new List<ButtonInfo>();
        }

        [PublicAPI]
        public void AddItem(string title, string hint, int imageListIndex, string callbackString, string callbackUpdateString = null)
        {
            itemInfos.Add(new ButtonInfo(title, hint, imageListIndex, callbackString, callbackUpdateString));
        }
        
        [PublicAPI]
        public void AddItem(ButtonInfo buttonInfo)
        {
            itemInfos.Add(buttonInfo);
        }

        [PublicAPI]
        public FlyoutGroup GetFlyoutGroup()
        {
            return commandManager.GetFlyoutGroup(UserFlyoutId);
        }

        [PublicAPI]
        public int CallEnableMethod()
        {
            // Expects the flyout group to exist, since the result is used without a null check.
            var flyoutGroup = commandManager.GetFlyoutGroup(UserFlyoutId);
            // A rebuild is triggered only by a differing button count or style, e.g. three stored
            // items against a group with zero buttons; a group with matching count and style keeps
            // its current buttons.
            if (flyoutGroup.ButtonCount != itemInfos.Count || flyoutGroup.FlyoutType != Style)
            {
                flyoutGroup.RemoveAllCommandItems();
                foreach (var buttonInfo in itemInfos)
                {
                    flyoutGroup.AddCommandItem(buttonInfo.Title, buttonInfo.Hint, buttonInfo.ImageListIndex, buttonInfo.CallbackString, buttonInfo.EnableCallbackString);
                }
                flyoutGroup.FlyoutType = Style;
            }
            return enableMethod(); // The function that lets the buttons appear enabled or disabled
        }
    }
}
