/*
 * Labelled group node holding either ComponentNode or StructureNode children, which all receive
 * the group's conflict flag. Setting, clearing and selecting are passed to every child, so one
 * call numbers the whole group.
 */
using System.Collections.Generic;
using Zenledex.Part.Attributes;
using Zenledex.Core.Wrapper;

namespace Zenledex.MetaData.PositionNumbers.GUI
{
    class EqualityNode : TreeNode
    {
        /// <summary>
        /// Each component leaf is marked with the group's flag, so the whole group shows as
        /// conflicting together.
        /// </summary>
        internal EqualityNode(string header, List<Component> components, bool conflict) : base(header, conflict) 
        {
            foreach (var item in components)
            {
                Children.Add(new ComponentNode(item, conflict));
            }
        }

        internal EqualityNode(string header, List<ConnectionAttribute> connections, bool conflict) : base(header, conflict)
        {
            foreach (var item in connections)
            {
                Children.Add(new StructureNode(item, conflict));
            }
        }

        internal override void SetPosNumber(uint number)
        {
            foreach (var child in Children)
            {
                child.SetPosNumber(number);
            }
        }

        internal override void SelectEntities()
        {
            foreach (var child in Children)
            {
                child.SelectEntities();
            }
        }

        internal override void ClearPosNumber()
        {
            SetPosNumber(0);
        }
    }
}
