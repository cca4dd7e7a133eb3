/*
 * Tree node for a sub-assembly. Setting a number writes it as that assembly's own
 * AssemblyPosNumber, and selecting adds each of its components to the selection.
 */
using static Zenledex.Core.Solidworks;
using Zenledex.Core.Wrapper;
using Zenledex.MetaData.PositionNumbers.Attributes;

namespace Zenledex.MetaData.PositionNumbers.GUI
{
    class AssemblyNode : TreeNode
    {
        internal AssemblyDoc Assembly { get; set; }

        internal AssemblyNode(AssemblyDoc assembly, bool conflict) : base(assembly.GetTitle(), conflict)
        {
            Assembly = assembly;
        }

        internal override void SetPosNumber(uint number)
        {
            var att = new AssemblyPosNrAttribute(Assembly);
            att.AssemblyPosNumber = number;
        }

        internal override void SelectEntities()
        {
            foreach (Component comp in Assembly.GetComponents(false))
            {
                // The true argument appends, so all components end up selected together; 512 is
                // passed as given.
                SelectionManager.SelectComponent(comp.GetSelectByIDString(), true, 512);
            }
        }

        internal override void ClearPosNumber()
        {
            SetPosNumber(0);
        }
    }
}
