/*
 * Wraps the SolidWorks command manager so callers can create, look up and remove command groups,
 * command tabs and flyout groups, turning the API's error codes and false results into
 * SolidworksException. Each result is passed back through the matching Wrap method, which yields
 * null when the API returns no object of the expected type. ReleaseComObjects releases the wrapped
 * object and clears it, so it has to be the last call on an instance.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Wrapper.CommandManagerClasses
{
    public class CommandManager
    {
        /// <summary>
        /// The wrapped data
        /// </summary>
        internal SolidWorks.Interop.sldworks.CommandManager Data { private set; get; }

        /// <summary>
        /// Wraps the specified object.
        /// </summary>
        /// <param name="value">object to wrap.</param>
        public static CommandManager Wrap(object value)
        {
            // Anything that is not the interop command manager, null included, gives null rather
            // than an exception.
            if (!(value is SolidWorks.Interop.sldworks.CommandManager obj))
            {
                return null;
            }

            return new CommandManager
            {
                Data = obj
            };
        }

        #region Function ReleaseComObjects

        /// <summary>
        /// Release COM objects to prevent memory leaks
        /// </summary>
        public void ReleaseComObjects()
        {
            // After this the wrapper holds null, so any later member call on it fails.
            Marshal.ReleaseComObject(Data);
            Data = null;
        }

        #endregion

        #region Function CreateCommandGroup

        public CommandGroup CreateCommandGroup(int userGroupId, string title, string hint, bool ignorePrevious)
        {
            // mainIconList is passed by ref and receives the error code from CreateCommandGroup2;
            // its starting value is the swMenuItem flag.
            var mainIconList = (int) swCommandItemType_e.swMenuItem;
            var commandGroup = Data.CreateCommandGroup2(userGroupId, title, 
                title,
                hint, -1, ignorePrevious, ref mainIconList);

            // Any code other than swAddCmdGroupSuccess is formatted with the invariant culture
            // into the exception message.
            if (mainIconList != (int) swAddCmdGroupErrors_e.swAddCmdGroupSuccess)
            {
                throw new SolidworksException(
                    string.Format(CommandRes.CreateGroupFailed,
                        mainIconList.ToString(CultureInfo.InvariantCulture)));
            }

            return CommandGroup.Wrap(commandGroup);
        }

        #endregion

        #region Function GetCommandGroup

        /// <summary>
        /// Get SolidWorks Group with the given ID. 
        /// If there is no SolidWorks Command Group with the id, just take the first one that exists.
        /// </summary>
        /// <param name="userGroupId"></param>
        /// <returns></returns>
        public CommandGroup GetCommandGroup(int userGroupId)
        {
            var commandGroup = Data.GetCommandGroup(userGroupId);
            // Falls back to the first existing group; when there is none, Wrap(null) makes the
            // result null.
            if (commandGroup == null)
            {
                ICommandGroup[] groups = Data.GetGroups();
                if (groups.Length > 0)
                {
                    return CommandGroup.Wrap(groups[0]);
                }
            }

            return CommandGroup.Wrap(commandGroup);
        }

        #endregion

        #region Function RemoveCommandGroup

        /// <summary>
        /// Remove command group by user id
        /// </summary>
        public void RemoveCommandGroup(int userGroupId, bool runtimeOnly)
        {
            // Only the success code passes; every other return value throws.
            if (Data.RemoveCommandGroup2(userGroupId, runtimeOnly) !=
                (int)swRemoveCmdGroupError_e.swRemoveCmdGroup_Success)
            {
                throw new SolidworksException(CommandRes.RemoveGroupFailed);
            }
        }

        #endregion

        #region Function AddCommandTab

        public CommandTab AddCommandTab(swDocumentTypes_e documentType, string tabName)
        {
            // The document type enum is passed as its integer value.
            return CommandTab.Wrap(Data.AddCommandTab((int)documentType, tabName));
        }

        #endregion

        #region Function GetCommandTab

        public CommandTab GetCommandTab(swDocumentTypes_e documentType, string tabName)
        {
            // Returns null when the API yields no tab for that document type and name.
            return CommandTab.Wrap(Data.GetCommandTab((int)documentType, tabName));
        }

        #endregion

        #region Function RemoveCommandTab

        public void RemoveCommandTab(CommandTab commandTab)
        {
            // commandTab must be non-null, since its Data is read before the call.
            if (!Data.RemoveCommandTab(commandTab.Data))
            {
                throw new SolidworksException(CommandRes.RemoveTabFailed);
            }
        }

        #endregion

        #region Function CreateFlyoutGroup

        public FlyoutGroup CreateFlyoutGroup(int userFlyoutId, string title, string hint, string[] mainIconList, string[] iconList, string callbackFunction, string updateCallbackFunction)
        {
            // title is passed for two successive arguments; a failed creation surfaces as null
            // from Wrap, not as an exception.
            return FlyoutGroup.Wrap(Data.CreateFlyoutGroup2(userFlyoutId, 
                title, title, hint, mainIconList, iconList, callbackFunction, updateCallbackFunction));
        }


        #endregion

        #region Function GetFlyoutGroup

        public FlyoutGroup GetFlyoutGroup(int userFlyoutId)
        {
            return FlyoutGroup.Wrap(Data.GetFlyoutGroup(userFlyoutId));
        }

        #endregion

        #region Function RemoveFlyoutGroup
        
        public void RemoveFlyoutGroup(int userFlyoutId)
        {
            // Unlike CreateFlyoutGroup, a failed removal throws.
            if (!Data.RemoveFlyoutGroup(userFlyoutId))
            {
                throw new SolidworksException(CommandRes.RemoveFlyoutGroupFailed);
            }
        }

        #endregion

        #region Function GetGroupDataFromRegistry

        /// <returns>If true, MainIconList and IconList are in registry. Else, you have to set it up yourself.</returns>
        public bool GetGroupDataFromRegistry(int userGroupId, out int[] userIds)
        {
            object userIdsOut;
            // The API returns the ids as an object, which is cast to int[]; the bool result is
            // passed back unchanged.
            var result = Data.GetGroupDataFromRegistry(userGroupId, out userIdsOut);
            userIds = (int[])userIdsOut;
            return result;
        }

        #endregion
        
        #region Helper

        static public bool EqualGroupIds(int[] idsFromRegistry, IEnumerable<int> addinIds)
        {
            // Ids are compared as sets, so order and duplicates do not matter, and -1 entries from
            // the registry are dropped first: registry {3, -1, 5, 3} against add-in ids {5, 3}
            // gives {3, 5} on both sides and returns true.
            var groupIds = new HashSet<int>(idsFromRegistry);
            groupIds.Remove(-1);
            return groupIds.SetEquals(addinIds);
        }

        #endregion
    }
}
