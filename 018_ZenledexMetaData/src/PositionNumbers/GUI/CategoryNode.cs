/*
 * Builds the category level of the position-number tree, with one constructor per data shape.
 * Grouped data keyed by number becomes NumberNode children in ascending order, plain groups become
 * EqualityNode children, and plain lists become StructureNode or BoltingNode leaves. Set, clear
 * and select walk down to those leaves, which do the actual writing.
 */
using System.Collections.Generic;
using System.Linq;
using Zenledex.Part.Attributes;
using Zenledex.MetaData.PositionNumbers.Attributes;
using Zenledex.Core.Wrapper;
using VelriVan.Data;

namespace Zenledex.MetaData.PositionNumbers.GUI
{
    class CategoryNode : TreeNode
    {
        /// <summary>
        /// Flags a conflict when any number maps to more than one group: {1: [g1], 2: [g1, g2]} is
        /// a conflict because number 2 has two groups.
        /// </summary>
        internal CategoryNode(string category, Dictionary<uint, List<List<Component>>> componentGroupsByNumber) : base(category, componentGroupsByNumber.Aggregate(false, (acc, next) => acc || next.Value.Count > 1))
        {
            foreach (var key in componentGroupsByNumber.Keys.OrderBy(key => key))
            {
                Children.Add(new NumberNode(key, componentGroupsByNumber[key]));
            }
        }

        internal CategoryNode(string category, Dictionary<uint, List<AssemblyDoc>> assembliesByPosNr) : base(category, assembliesByPosNr.Aggregate(false, (acc, next) => acc || next.Value.Count > 1))
        {
            foreach (var key in assembliesByPosNr.Keys.OrderBy(key => key))
            {
                Children.Add(new NumberNode(key, assembliesByPosNr[key]));
            }
        }

        /// <summary>
        /// Groups get headers numbered from 1, such as "category 1" and "category 2". Each group is
        /// flagged when there are two or more groups or when the caller passed a conflict.
        /// </summary>
        internal CategoryNode(string category, List<List<Component>> componentGroups, bool conflict) : base(category, conflict)
        {
            int i = 1;
            foreach (var list in componentGroups)
            {
                Children.Add(new EqualityNode(string.Format("{0} {1}", category, i++), list, componentGroups.Count > 1 || conflict));
            }
        }

        /// <summary>
        /// Same rule for connections: a number shared by two or more connection groups marks the
        /// category as conflicting.
        /// </summary>
        internal CategoryNode(string category, Dictionary<uint, List<List<ConnectionAttribute>>> connectionGroupsByNumber) : base(category, connectionGroupsByNumber.Aggregate(false, (acc, next) => acc || next.Value.Count > 1))
        {
            foreach (var key in connectionGroupsByNumber.Keys.OrderBy(key => key))
            {
                Children.Add(new NumberNode(key, connectionGroupsByNumber[key]));
            }
        }

        /// <summary>
        /// Every connection leaf inherits the caller's conflict flag unchanged.
        /// </summary>
        internal CategoryNode(string category, List<ConnectionAttribute> connections, bool conflict) : base(category, conflict)
        {
            foreach (var item in connections)
            {
                Children.Add(new StructureNode(item, conflict));
            }
        }

        /// <summary>
        /// Bolts are not grouped, so a conflict means two or more bolt components under one number.
        /// </summary>
        internal CategoryNode(string category, Dictionary<uint, List<BoltComponent>> componentGroupsByNumber) : base(category, componentGroupsByNumber.Aggregate(false, (acc, next) => acc || next.Value.Count > 1))
        {
            foreach (var key in componentGroupsByNumber.Keys.OrderBy(key => key))
            {
                Children.Add(new NumberNode(key, componentGroupsByNumber[key]));
            }
        }

        internal CategoryNode(string category, List<BoltComponent> components, bool conflict) : base(category, conflict)
        {
            foreach (var item in components)
            {
                Children.Add(new BoltingNode(item, conflict));
            }
        }

        internal override void SetPosNumber(uint number)
        {
            // Clearing goes through here with 0, so clearing a category resets every leaf below
            // it.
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
