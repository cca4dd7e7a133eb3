/*
 * Tree node for a bolt component, whose number lives in the active assembly's attribute rather
 * than on the component.
 */
using Zenledex.MetaData.PositionNumbers.Attributes;
using static Zenledex.Core.Solidworks;
using VelriVan.Data;

namespace Zenledex.MetaData.PositionNumbers.GUI
{
    class BoltingNode : TreeNode
    {
        internal BoltComponent Component { get; set; }

        internal BoltingNode(BoltComponent component, bool conflict) : base(component.Description, conflict)
        {
            Component = component;
        }

        internal override void SetPosNumber(uint number)
        {
            // The entry is keyed by the component's LibrayId, so bolts with the same ID share one
            // number.
            var att = new AssemblyPosNrAttribute(ActiveAssembly);
            att[Component.LibrayId] = number;
        }

        internal override void SelectEntities()
        {
        }

        internal override void ClearPosNumber()
        {
            SetPosNumber(0);
        }
    }
}
