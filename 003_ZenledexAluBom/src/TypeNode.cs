/*
 * Top-level tree node labelled with fixed text, such as "Beams" or "Parts", over the
 * position-number nodes of that kind. It never reports a conflict and ignores highlighting and
 * number changes.
 */
using System;
using System.Collections.Generic;
using Zenledex.PosNo;

namespace Zenledex.AluBom
{
    public class TypeNode : PosNoTreeNode
    {
        private readonly string type;

        internal TypeNode(string type, string iconFolder, IEnumerable<PosNoTreeNode> children) : base(iconFolder, children)
        {
            // A null label throws. The label is shown as-is as the node text.
            this.type = type ?? throw new ArgumentNullException(nameof(type));
        }

        protected override string GetText()
        {
            return type;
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

        protected override void SetNodePosNo(uint posNo)
        {

        }
    }
}
