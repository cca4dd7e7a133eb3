/*
 * Wraps a SolidWorks command tab and adds boxes to it; the AddCommandTabBoxFilled overloads narrow
 * down to one that creates a new box and fills it with command ids and display styles.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Wrapper.CommandManagerClasses
{
    public class CommandTab
    {
        /// <summary>
        /// The wrapped component
        /// </summary>
        internal SolidWorks.Interop.sldworks.CommandTab Data { private set; get; }

        /// <summary>
        /// Wraps the specified object.
        /// </summary>
        /// <param name="value">object to wrap.</param>
        [CanBeNull]
        public static CommandTab Wrap(object value)
        {
            // Returns null for null or for any object that is not the interop command tab.
            if (!(value is SolidWorks.Interop.sldworks.CommandTab obj))
            {
                return null;
            }

            return new CommandTab
            {
                Data = obj
            };
        }

        #region Function AddCommandTabBox Old

        [Obsolete("Use AddCommandTabBox instead")]
        public SolidWorks.Interop.sldworks.CommandTabBox AddCommandTabBoxOld()
        {
            // Returns the raw interop box; AddCommandTabBox wraps the same call.
            return Data.AddCommandTabBox();
        }

        #endregion

        #region Function AddCommandTabBox

        public CommandTabBox AddCommandTabBox()
        {
            return CommandTabBox.Wrap(Data.AddCommandTabBox());
        }

        #endregion

        #region Function AddCommandTabBox Filled

        public void AddCommandTabBoxFilled(int[] commandIds, int[] displayStyles)
        {
            // Each call adds a fresh box; the commands are not merged into an existing one.
            var commandTabBox = AddCommandTabBox();
            commandTabBox.AddCommands(commandIds, displayStyles);
        }

        #endregion

        #region Function AddCommandTabBox Filled


        public void AddCommandTabBoxFilled(int[] commandIds, TextDisplay[] textDisplays)
        {
            // Each TextDisplay value is unboxed to int so the integer overload can pass it on.
            var displayStyles = textDisplays.Cast<int>().ToArray();
            AddCommandTabBoxFilled(commandIds, displayStyles);
        }

        #endregion


        #region Function AddCommandTabBox Filled


        public void AddCommandTabBoxFilled(int commandId, TextDisplay textDisplay)
        {
            // A single command becomes one-element arrays, giving a box with exactly one command.
            AddCommandTabBoxFilled(new[]{commandId}, new[]{textDisplay});
        }

        #endregion

    }
}
