/*
 * Wraps a SolidWorks command tab box, letting callers add, remove and read its commands; failed
 * add or remove calls raise SolidworksException instead of returning false.
 */
using System;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Wrapper.CommandManagerClasses
{
    public class CommandTabBox
    {
        /// <summary>
        /// The wrapped object
        /// </summary>
        internal SolidWorks.Interop.sldworks.CommandTabBox Data { private set; get; }

        /// <summary>
        /// Wraps the specified object.
        /// </summary>
        /// <param name="value">object to wrap.</param>
        public static CommandTabBox Wrap(object value)
        {
            // Null or any non-box object wraps to null.
            if (!(value is SolidWorks.Interop.sldworks.CommandTabBox obj))
            {
                return null;
            }

            return new CommandTabBox
            {
                Data = obj
            };
        }

        #region Function AddCommands

        public void AddCommands(int[] commandIds, int[] textDisplayStyles)
        {
            // Each command id pairs with the display style at the same index, so unequal lengths
            // are rejected before the API is called; e.g. two ids with one style throws
            // ArgumentException.
            if (commandIds.Length != textDisplayStyles.Length)
            {
                throw new ArgumentException("Input arrays have to be the same length");
            }

            if (!Data.AddCommands(commandIds, textDisplayStyles))
            {
                throw new SolidworksException("Could not add command to CommandTabBox");
            }
        }

        #endregion

        #region Function RemoveCommands

        public void RemoveCommands(int[] commandIds)
        {
            // A false result from the API throws; the ids are passed through unchecked.
            if (!Data.RemoveCommands(commandIds))
            {
                throw new SolidworksException("Could not remove commands from CommandTabBox");
            }
        }

        #endregion

        #region Function GetCommands

        public void GetCommands(out int[] commandIDs, out int[] textDisplayStyles)
        {
            object commandIDsOut, textDisplayStylesOut;
            // The API hands back both arrays as object, so each is cast to int[] for the caller.
            Data.GetCommands(out commandIDsOut, out textDisplayStylesOut);
            commandIDs = (int[])commandIDsOut;
            textDisplayStyles = (int[])textDisplayStylesOut;
        }

        #endregion
    }
}
