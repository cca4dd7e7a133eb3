/*
 * Middle-level tree node labelled with a position number. Its children are the entity nodes
 * sharing that number. It never reports a conflict itself, and highlighting and number changes on
 * it do nothing.
 */
using System.Collections.Generic;
using Zenledex.PosNo;

namespace Zenledex.AluBom
{
    public class PosNoNode : PosNoTreeNode
    {
        private readonly uint posNo;

        internal PosNoNode(uint posNo, string iconFolder, IEnumerable<PosNoTreeNode> children) : base(iconFolder, children)
        {
            this.posNo = posNo;
        }

        protected override string GetText()
        {
            return posNo.ToString();
        }

        protected override bool HasConflict()
        {
            return false;
        }

        protected override void HighlightNode()
        {

        }

        protected override void RemoveNodeHighlight()
        {

        }

        /// <summary>
        /// Numbers are changed through the entity nodes below, not through this grouping node.
        /// </summary>
        protected override void SetNodePosNo(uint posNo)
        {

        }
    }
}
