/*
 * Tree node for a single component, storing its number either on the component or, for standard
 * parts, in the active assembly's attribute.
 */
using static Zenledex.Core.Solidworks;
using Zenledex.Core.Wrapper;
using Zenledex.Part.StdParts;
using Zenledex.MetaData.PositionNumbers.Attributes;

namespace Zenledex.MetaData.PositionNumbers.GUI
{
    class ComponentNode : TreeNode
    {
        internal Component Component { get; set; }

        internal ComponentNode(Component component, bool conflict) : base(component.ShortName, conflict) 
        {
            Component = component;

        }

        internal override void SetPosNumber(uint number)
        {
            // Standard parts are keyed by their model document's title, so all instances of the
            // same part share one entry. Other components carry their own PosNrAttribute.
            if (StandardPartUtility.CheckIsStdPart(Component))
            {
                new AssemblyPosNrAttribute(ActiveAssembly)[Component.GetModelDoc().GetTitle()] = number;
            }
            else
            {
                var att = new PosNrAttribute(Component);
                att.PosNumber = number;
            }
        }

        internal override void SelectEntities()
        {
            // Appends this component to the current selection without clearing earlier ones.
            SelectionManager.SelectComponent(Component.GetSelectByIDString(), true, 512);
        }

        internal override void ClearPosNumber()
        {
            SetPosNumber(0);
        }
    }
}
