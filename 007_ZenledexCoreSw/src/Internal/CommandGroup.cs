/*
 * Wraps a host command group and fills it from a toolbar description. Build adds each group's
 * items in order with a spacer between groups, records each item's Id against the index
 * AddCommandItem2 returns, then activates the group. GetCommandId reads that map, so it only finds
 * items added by an earlier Build. COM ExternalExceptions are rethrown as CadInteropException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zenledex.Core.Exceptions;
using Zenledex.Core.Sw.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw.Internal
{
    internal class CommandGroup
    {
        internal SolidWorks.Interop.sldworks.CommandGroup ApiCommandGroup { get; }
        /// <summary>
        /// Keys are ToolbarItem Ids and values are the indexes AddCommandItem2 returned; a repeated
        /// Id overwrites its earlier entry, so the last one added wins.
        /// </summary>
        private readonly Dictionary<int, int> idToIndex = new Dictionary<int, int>();

        internal CommandGroup(SolidWorks.Interop.sldworks.CommandGroup apiCommandGroup) {
            ApiCommandGroup = apiCommandGroup ?? throw new ArgumentNullException(nameof(apiCommandGroup));
        }

        internal void Build(Toolbar toolbar) {
            if (toolbar == null)
                throw new ArgumentNullException(nameof(toolbar));

            // The same combined flag value is passed for spacers and items, so each is added as
            // both a menu item and a toolbar item.
            const swCommandItemType_e spacerType = swCommandItemType_e.swMenuItem | swCommandItemType_e.swToolbarItem;
            bool first = true;

            try {
                foreach (var group in toolbar.Items) {
                    // A spacer is added before every group except the first, so three groups get
                    // two spacers, and an empty group still gets one.
                    if (!first)
                        ApiCommandGroup.AddSpacer2(-1, (int)spacerType);
                    else
                        first = false;

                    foreach (var item in group)
                        idToIndex[item.Id] = ApiCommandGroup.AddCommandItem2(item.Caption, -1, item.Tooltip, item.Caption,
                            item.IconIndex, item.CallbackMethod, item.EnableMethod, item.Id, (int)spacerType);
                }

                // A false result from Activate becomes a CadCallException naming that member.
                if (!ApiCommandGroup.Activate())
                    throw new CadCallException(ApiCommandGroup.GetFullMemberName("Activate"));
            }
            catch (ExternalException exc) {
                throw new CadInteropException(exc);
            }
        }

        /// <summary>
        /// An item that Build never added throws ArgumentException; otherwise the stored index
        /// selects the entry in the host's CommandID property.
        /// </summary>
        internal int GetCommandId(ToolbarItem item) {
            if (!idToIndex.TryGetValue(item.Id, out var index))
                throw new ArgumentException(InternalStrings.ToolbarItemNotFound);

            try {
                return ApiCommandGroup.CommandID[index];
            }
            catch (ExternalException exc) {
                throw new CadInteropException(exc);
            }
        }
    }
}
