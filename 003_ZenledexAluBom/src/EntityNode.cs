/*
 * Leaf node of the position-number tree that stands for one beam or part. Text, highlighting and
 * number changes are passed on to the wrapped entity. The conflict flag is fixed when the node is
 * built, so it reflects the conflict state at tree-building time.
 */
using System;
using Zenledex.PosNo;

namespace Zenledex.AluBom
{
    public class EntityNode : PosNoTreeNode
    {
        private readonly IAluPosNoTreeEntity entity;
        private readonly bool hasConflict;

        /// <summary>
        /// Built with an empty child array, so an entity node never has children. A null entity
        /// throws.
        /// </summary>
        internal EntityNode(IAluPosNoTreeEntity entity, bool hasConflict, string iconFolder) : base(iconFolder, Array.Empty<PosNoTreeNode>())
        {
            this.entity = entity ?? throw new ArgumentNullException(nameof(entity));
            this.hasConflict = hasConflict;
        }

        protected override string GetText()
        {
            return entity.GetName();
        }

        protected override bool HasConflict()
        {
            return hasConflict;
        }

        protected override void HighlightNode()
        {
            entity.Highlight();
        }

        protected override void RemoveNodeHighlight()
        {
            entity.RemoveHighlight();
        }

        protected override void SetNodePosNo(uint posNo)
        {
            entity.SetPosNumber(posNo);
        }
    }
}
