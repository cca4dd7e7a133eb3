/*
 * Tree node for one connection. Its children are the connection's components and standard parts,
 * skipping nulls and any keys listed for the connection's type. Its own number is stored in the
 * active assembly's attribute under the connection name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Part.Attributes;
using Zenledex.MetaData.PositionNumbers.Attributes;
using static Zenledex.Core.Solidworks;

namespace Zenledex.MetaData.PositionNumbers.GUI
{
    class StructureNode : TreeNode
    {
        internal ConnectionAttribute Connection { get; set; }

        internal StructureNode(ConnectionAttribute connection, bool conflict) : base(connection.Name, conflict)
        {
            Connection = connection;
            // Types with no ignore set use an empty set, so every non-null entry is shown.
            var ignoreSet = ignoreSets.ContainsKey(Connection.Type) ? ignoreSets[Connection.Type] : new HashSet<string>();
            foreach (var connComp in Connection.Components.Where(pair => !ignoreSet.Contains(pair.Key) && pair.Value != null).Select(pair => pair.Value))
            {
                // Child component nodes are never flagged as conflicting, whatever the
                // connection's flag.
                Children.Add(new ComponentNode(connComp, false));
            }
            foreach (var std in Connection.StandardParts.Where(pair => !ignoreSet.Contains(pair.Key) && pair.Value != null).Select(pair => pair.Value))
            {
                Children.Add(new ComponentNode(std, false));
            }
        }

        internal override void SetPosNumber(uint number)
        {
            // Only the connection-name entry is written, and the child components keep their own
            // numbers.
            var att = new AssemblyPosNrAttribute(ActiveAssembly);
            att[Connection.Name] = number;
        }

        internal override void SelectEntities()
        {
            // Selects each listed component and standard part, which leaves ignored and null
            // entries unselected.
            foreach (TreeNode node in Children)
            {
                node.SelectEntities();
            }
        }

        internal override void ClearPosNumber()
        {
            SetPosNumber(0);
        }

        /// <summary>
        /// Shared by every StructureNode, keyed by connection type and holding component keys to
        /// leave out of the tree.
        /// </summary>
        internal static Dictionary<string, HashSet<string>> ignoreSets = new Dictionary<string, HashSet<string>>();
    }
}
