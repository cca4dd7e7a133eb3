/*
 * Wraps a property-page button, keeping the typed COM object beside the generic control that the
 * base class holds, and adds no behaviour of its own.
 */
using SolidWorks.Interop.sldworks;
using System;

namespace Zenledex.Core.Sw.Pmps
{
    // Tutorial: http://help.solidworks.com/2016/english/api/sldworksapi/using_property_manager_pages_in_macros.htm

    public class Button : Control
    {
        internal PropertyManagerPageButton ApiButton { get; }

        /****************************************************************************/

        internal Button(PropertyManagerPageButton apiButton, int id)
            : base((PropertyManagerPageControl) apiButton, id)
        {
            ApiButton = apiButton ?? throw new ArgumentNullException(nameof(apiButton));
        }
    }
}
