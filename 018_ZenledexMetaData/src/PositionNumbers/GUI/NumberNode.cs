/*
 * Builds the node for one position number, with one constructor per data shape. Each constructor
 * decides whether the number is in conflict and then adds component, assembly, structure, bolt or
 * category children. Set, clear and select pass straight to the children, so a new number reaches
 * every item under this one.
 */
using System.Collections.Generic;
using System.Linq;
using Zenledex.Part.Attributes;
using Zenledex.Core.Wrapper;
using VelriVan.Data;

namespace Zenledex.MetaData.PositionNumbers.GUI
{
    class NumberNode : TreeNode
    {

        /// <summary>
        /// A conflict means more than one group shares this number. The groups are flattened, and
        /// each ComponentNode receives the node's Conflict value.
        /// </summary>
        internal NumberNode(uint number, List<List<Component>> components) : base(string.Format("PosNr. {0}",number), components.Count > 1)
        {
            foreach (var item in components.SelectMany(list => list))
            {
                Children.Add(new ComponentNode(item, Conflict));
            }
        }

        /// <summary>
        /// Two or more assemblies under one number is a conflict, and each child gets the same
        /// flag.
        /// </summary>
        internal NumberNode(uint number, List<AssemblyDoc> assemblies) : base(string.Format("PosNr. {0}", number), assemblies.Count > 1)
        {
            foreach (var item in assemblies)
            {
                Children.Add(new AssemblyNode(item, assemblies.Count > 1));
            }
        }

        /// <summary>
        /// A conflict here means some category has more than one group. A child category is flagged
        /// when several categories share the number or it has several groups itself, for example
        /// two categories with one group each.
        /// </summary>
        internal NumberNode(uint number, Dictionary<string, List<List<Component>>> categories) : base(string.Format("PosNr. {0}", number), categories.Aggregate(false, (acc, next) => acc || next.Value.Count > 1))
        {
            foreach (var item in categories.Keys)
            {
                Children.Add(new CategoryNode(item, categories[item], categories.Count > 1 || categories[item].Count > 1));
            }
        }

        internal NumberNode(uint number, List<List<ConnectionAttribute>> connections) : base(string.Format("PosNr. {0}", number), connections.Count > 1)
        {
            // Connection groups are flattened into structure leaves that carry this node's
            // conflict flag.
            foreach (var item in connections.SelectMany(list => list))
            {
                Children.Add(new StructureNode(item, Conflict));
            }
        }

        internal NumberNode(uint number, Dictionary<string, List<List<ConnectionAttribute>>> categories) : base(string.Format("PosNr. {0}", number), categories.Aggregate(false, (acc,next) => acc || next.Value.Count > 1))
        {
            foreach (var item in categories.Keys)
            {
                // Each category's groups are flattened into one connection list, flagged only when
                // that category has more than one group.
                Children.Add(new CategoryNode(item, categories[item].SelectMany(list => list).ToList(), categories[item].Count > 1));
            }
        }

        internal NumberNode(uint number, List<BoltComponent> components) : base(string.Format("PosNr. {0}", number), components.Count > 1)
        {
            foreach (var item in components)
            {
                Children.Add(new BoltingNode(item, Conflict));
            }
        }

        /// <summary>
        /// Bolt categories under one number are never marked as conflicting, at this level or in
        /// their children.
        /// </summary>
        internal NumberNode(uint number, Dictionary<string, List<BoltComponent>> categories) : base(string.Format("PosNr. {0}", number), false)
        {
            foreach (var item in categories)
            {
                Children.Add(new CategoryNode(item.Key, categories[item.Key], false));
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
