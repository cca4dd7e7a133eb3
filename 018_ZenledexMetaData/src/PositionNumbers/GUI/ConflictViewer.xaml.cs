/*
 * Shows the position numbers of the active SolidWorks assembly as a tree and flags number
 * conflicts. UpdateConflicts builds a new Manager, has it assign numbers, and then CreateTree
 * refills the shared `tree` collection, either by number or by category depending on
 * `displayType`. After each rebuild the conflict filter is applied again. The context menu
 * handlers pass their work to the selected TreeNode, and most handlers clear the tree and send an
 * error report through the messenger when they fail. TreeNode is the abstract base class whose
 * recursive ChildConflict drives both the status icon and the filter.
 */
using Zenledex.Core;
using Zenledex.Core.Wrapper;
using Zenledex.Core.ErrorHandling;
using Zenledex.Part;
using Zenledex.Part.Attributes;
using Zenledex.Part.Beams;
using Zenledex.Part.Beams.Bent;
using Zenledex.Part.Equivalence;
using Zenledex.Part.NewBeam;
using Zenledex.Part.StdParts;
using Zenledex.Part.WCAs;
using Zenledex.MetaData.PositionNumbers.Resources;
using VelriVan.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Component = Zenledex.Core.Wrapper.Component;

namespace Zenledex.MetaData.PositionNumbers.GUI
{
    public partial class ConflictViewer : UserControl
    {
        /// <summary>
        /// Set only by UpdateConflicts, so the tree builders and the clear-all handler depend on
        /// UpdateConflicts having run at least once.
        /// </summary>
        private Manager newPosNumberManager;

        /// <summary>
        /// Bound as the TreeView's ItemsSource, so its default collection view holds both the
        /// Category grouping and the conflict filter.
        /// </summary>
        internal ObservableCollection<TreeNode> tree;

        /// <summary>
        /// Toggled by the filter button and applied again at the end of every CreateTree, so a
        /// rebuilt tree keeps the current filter state.
        /// </summary>
        private bool filter;

        private readonly Messenger messengerInstance;
        /// <summary>
        /// Maps a structure type name to the connection names listed for it. It is rebuilt on every
        /// UpdateConflicts call and handed to the static StructureNode.ignoreSets.
        /// </summary>
        internal Dictionary<string, HashSet<string>> ConnectionIgnoreSets;

        private Resources ResourceData
        {
            get;
        }

        /// <summary>
        /// Null when nothing is selected. The cast assumes every tree item is a TreeNode.
        /// </summary>
        private TreeNode SelectedItem
        {
            get
            {
                return (TreeNode)ConflictTreeView.SelectedItem;
            }
        }

        /// <summary>
        /// Starts in category view. ChangeModeButton_Click switches between the two modes.
        /// </summary>
        private DisplayType displayType = DisplayType.CategoryGroups;

        public ConflictViewer(Messenger messenger)
        {
            this.messengerInstance = messenger;
            this.ResourceData = new Resources();
            this.DataContext = this.ResourceData;
            InitializeComponent();
            tree = new ObservableCollection<TreeNode>();
            this.ConflictTreeView.ItemsSource = tree;
            // GetDefaultView returns the same view that FilterConflicts later fetches for this
            // collection, so grouping and filtering act on one view.
            var collectionView = (CollectionView)CollectionViewSource.GetDefaultView(this.ConflictTreeView.ItemsSource);
            PropertyGroupDescription groupDescription = new PropertyGroupDescription("Category");
            collectionView.GroupDescriptions.Add(groupDescription);
        }

        /// <summary>
        /// Returns without touching the tree when there is no active document or the active
        /// document is not an assembly. Otherwise it renumbers from scratch and rebuilds the
        /// display.
        /// </summary>
        public void UpdateConflicts()
        {
            if (Solidworks.ActiveDoc is null || !Solidworks.ActiveDoc.IsAssemblyDoc)
                return;
            AssemblyDoc doc = Solidworks.ActiveDoc.ToAssemblyDoc();
            // The ignore sets and the StructureEqData below list the same structure types and
            // connection names, so a change to one should normally be made to the other.
            ConnectionIgnoreSets = new Dictionary<string, HashSet<string>>
            {
                ["StraightStairsFlight"] = new HashSet<string>
                {
                    "MainLineComponent",
                    "SecondaryLineComponent"
                },
                ["Railing"] = new HashSet<string>
                {
                    "EdgeComponent",
                    "FaceComponent"
                },
            };
            // This is a static field, so the sets apply to every StructureNode, not just the ones
            // built for this control.
            StructureNode.ignoreSets = ConnectionIgnoreSets;
            StructureEqData eq1 = new StructureEqData("StraightStairsFlight", new string[]
            {
                "MainLineComponent",
                "SecondaryLineComponent",
            });
            StructureEqData eq2 = new StructureEqData("Railing", new string[]
            {
                "EdgeComponent",
                "FaceComponent",
            });
            // A new Manager is created on each call, so no numbering state carries over between
            // updates. AssignNumbers must finish before the tree reads the manager's group
            // dictionaries.
            this.newPosNumberManager = new Manager(doc, new StructureEqData[] { eq1, eq2 });
            newPosNumberManager.AssignNumbers();
            // The tree builders only append, so the old nodes must be removed first to avoid
            // duplicates.
            tree.Clear();
            CreateTree();
        }

        /// <summary>
        /// Dispatches on displayType. The tree must already be empty, because both builders add
        /// nodes without clearing.
        /// </summary>
        private void CreateTree()
        {
            switch (displayType)
            {
                case DisplayType.NumberGroups:
                    CreateNumberTree();
                    break;
                case DisplayType.CategoryGroups:
                    CreateCategoryTree();
                    break;
            }
            TreeNode.FilterConflicts(tree, filter);
        }

        /// <summary>
        /// Makes one NumberNode for each key in the manager's component, connection and bolting
        /// dictionaries. The children are grouped by part type, or by connection Type for
        /// connections. The nodes are then sorted by number, so component keys {3, 1} and
        /// connection key {2} come out as 1, 2, 3. A number that occurs in two dictionaries
        /// produces two nodes, kept in component, connection, bolt order because OrderBy is stable.
        /// </summary>
        private void CreateNumberTree()
        {
            List<(uint, TreeNode)> treeList = new List<(uint, TreeNode)>();
            foreach (uint key in newPosNumberManager.componentGroupsByNumber.Keys)
            {
                var componentGroups = newPosNumberManager.componentGroupsByNumber[key];
                // Each component group is classified by its first component. First throws
                // InvalidOperationException on an empty group, so groups are expected to be
                // non-empty.
                var childNodes = componentGroups.GroupBy(groups => GetPartType(groups.First()))
                    .ToDictionary(group => group.Key, group => group.ToList());
                NumberNode node = new NumberNode(key, childNodes);
                treeList.Add((key, node));
            }
            foreach (uint key in newPosNumberManager.connectionGroupsByNumber.Keys)
            {
                var connectionGroups = newPosNumberManager.connectionGroupsByNumber[key];
                var childNodes = connectionGroups.GroupBy(groups => groups.First().Type)
                    .ToDictionary(group => group.Key, group => group.ToList());
                NumberNode node = new NumberNode(key, childNodes);
                treeList.Add((key, node));
            }
            foreach (uint key in newPosNumberManager.boltingNumberGroups.Keys)
            {
                var boltingGroups = newPosNumberManager.boltingNumberGroups[key];
                var childNodes = boltingGroups.GroupBy(comp => GetPartType(comp))
                    .ToDictionary(group => group.Key, group => group.ToList());
                NumberNode node = new NumberNode(key, childNodes);
                treeList.Add((key, node));
            }

            foreach ((uint, TreeNode) pair in treeList.OrderBy(pair => pair.Item1))
            {
                TreeNode node = pair.Item2;
                tree.Add(node);
            }
        }

        /// <summary>
        /// Makes one CategoryNode for the assembly groups, then one for each part type among
        /// component numbers, one for each connection Type, and one for each bolt part type. Each
        /// node receives the number-to-groups dictionary for its category. All nodes are sorted by
        /// header string, so the assembly node is sorted in with the rest rather than staying
        /// first.
        /// </summary>
        private void CreateCategoryTree()
        {
            List<(string, TreeNode)> treeList = new List<(string, TreeNode)>();
            // A whole number is put in a category by the type of the first component of its first
            // group, so the remaining components under that number are not checked.
            IEnumerable<IGrouping<string, KeyValuePair<uint, List<List<Component>>>>> compCategoryGroups = newPosNumberManager.componentGroupsByNumber
                .GroupBy(groups => GetPartType(groups.Value.First().First()));

            CategoryNode assemblyNode = new CategoryNode(PosNumRes.AssemblyIdentifier, newPosNumberManager.assemblyGroupsByNumber);
            treeList.Add((PosNumRes.AssemblyIdentifier, assemblyNode));

            foreach (IGrouping<string, KeyValuePair<uint, List<List<Component>>>> additionGroup in compCategoryGroups)
            {
                CategoryNode categoryNode = new CategoryNode(additionGroup.Key,
                    additionGroup.ToDictionary(pair => pair.Key, pair => pair.Value));
                treeList.Add((additionGroup.Key, categoryNode));
            }

            // Connection categories use the raw Type string. If that string equals a part
            // identifier, a second category node with the same header is created rather than
            // merged.
            IEnumerable<IGrouping<string, KeyValuePair<uint, List<List<ConnectionAttribute>>>>> connCategoryGroups = newPosNumberManager.connectionGroupsByNumber
                .GroupBy(groups => groups.Value.First().First().Type);

            foreach (IGrouping<string, KeyValuePair<uint, List<List<ConnectionAttribute>>>> additionGroup in connCategoryGroups)
            {
                CategoryNode categoryNode = new CategoryNode(additionGroup.Key,
                    additionGroup.ToDictionary(pair => pair.Key, pair => pair.Value));
                treeList.Add((additionGroup.Key, categoryNode));
            }

            IEnumerable<IGrouping<string, KeyValuePair<uint, List<BoltComponent>>>> boltingCategoryGroups = newPosNumberManager.boltingNumberGroups
                .GroupBy(groups => GetPartType(groups.Value.First()));

            foreach (IGrouping<string, KeyValuePair<uint, List<BoltComponent>>> additionGroup in boltingCategoryGroups)
            {
                CategoryNode categoryNode = new CategoryNode(additionGroup.Key, additionGroup.ToDictionary(pair => pair.Key, pair => pair.Value));
                treeList.Add((additionGroup.Key, categoryNode));
            }

            foreach ((string, TreeNode) pair in treeList.OrderBy(pair => pair.Item1))
            {
                TreeNode node = pair.Item2;
                tree.Add(node);
            }
        }

        /// <summary>
        /// The selection is cleared first so that only the entities of the newly chosen node end up
        /// selected. A failure here is only logged as a warning, and the tree is kept.
        /// </summary>
        private void ConflictTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            SelectionManager.ClearSelection();
            try
            {
                if (ConflictTreeView.SelectedItem != null)
                    ((TreeNode)ConflictTreeView.SelectedItem).SelectEntities();
            }
            catch (Exception exc)
            {
                LogService.Warn("Error processing Event: " + exc.Message, $"{nameof(ConflictTreeView_SelectedItemChanged)}");
            }
        }

        /// <summary>
        /// On failure the tree is cleared, so no partly built or outdated tree stays on screen next
        /// to the error report.
        /// </summary>
        private void UpdateConflictsButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateConflicts();
            }
            catch (Exception exception)
            {
                tree.Clear();
                messengerInstance.SendErrorReport(string.Format(PosNumRes.ErrorMessage, exception.Message));
            }
        }

        private void FilterButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Keeps the checkbox in step with the toggled flag, then applies the filter to the
                // existing nodes without rebuilding them.
                filter = !filter;
                this.FilterCheckBox.IsChecked = filter;
                TreeNode.FilterConflicts(tree, filter);
            }
            catch (Exception exception)
            {
                tree.Clear();
                messengerInstance.SendErrorReport(string.Format(PosNumRes.ErrorMessage, exception.Message));
            }
        }

        private void TreeContextMenu_Opened(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The tree is not rebuilt afterwards, so its nodes and icons show the old numbers until
        /// UpdateConflicts runs again.
        /// </summary>
        private void ClearAllMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                newPosNumberManager.ClearAllNumbers();
            }
            catch (Exception exception)
            {
                tree.Clear();
                messengerInstance.SendErrorReport(string.Format(PosNumRes.ErrorMessage, exception.Message));
            }
        }

        private void ClearPosNumberMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectedItem.ClearPosNumber();
            }
            catch (Exception exception)
            {
                tree.Clear();
                messengerInstance.SendErrorReport(string.Format(PosNumRes.ErrorMessage, exception.Message));
            }
        }

        private void ChooseNewMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                NumberDialog dialog = new NumberDialog();
                dialog.SetSolidworksAsOwner();
                if (dialog.ShowDialog() == true)
                {
                    // Convert.ToUInt32 throws OverflowException for negative values or values
                    // above uint.MaxValue. That exception ends in the catch below, and the number
                    // is not set.
                    uint number = Convert.ToUInt32(dialog.inputValue.Value);
                    SelectedItem.SetPosNumber(number);
                }
            }
            catch (Exception exception)
            {
                tree.Clear();
                messengerInstance.SendErrorReport(string.Format(PosNumRes.ErrorMessage, exception.Message));
            }
        }

        /// <summary>
        /// The first matching test wins, so the order decides the category. For example, a
        /// component that is a beam and also has the facade feature is reported as a beam. Standard
        /// parts use the name of their standard part type, and anything unmatched is reported as
        /// external.
        /// </summary>
        private static string GetPartType(Component component)
        {
            if (Beam.CheckIsBeam(component))
                return PosNumRes.BeamIdentifier;
            else if (BentBeam.CheckIsBentBeam(component))
                return PosNumRes.BeamIdentifier;
            else if (BeamUtility.IsNewBentBeam(component))
                return PosNumRes.BeamIdentifier;
            else if (component.GetFeatureByName("KLFacade") != null)
                return PosNumRes.FacadeIdentifier;
            else if (Plate.CheckIsPlate(component))
                return PosNumRes.PlateIdentifier;
            else if (component.IsWca())
                return PosNumRes.WCAIdentifier;
            else if (StandardPartUtility.CheckIsStdPart(component))
                return StandardPartUtility.GetStdPartType(component).ToString();

            return PosNumRes.ExternalIdentifier;
        }

        /// <summary>
        /// Type tests are checked in order, and any other BoltComponent is reported as unknown.
        /// </summary>
        private static string GetPartType(BoltComponent component)
        {
            if (component is Screw)
                return PosNumRes.ScrewIdentifier;
            else if (component is Washer)
                return PosNumRes.WasherIdentifier;
            else if (component is Nut)
                return PosNumRes.NutIdentifier;

            return PosNumRes.UnknownIdentifier;
        }

        private void ChangeModeButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Adding one modulo 2 cycles 0 → 1 → 0 between the two enum values, so a third
                // DisplayType would need a larger modulus.
                displayType = (DisplayType)(((int)displayType + 1) % 2);
                tree.Clear();
                CreateTree();
            }
            catch (Exception exception)
            {
                tree.Clear();
                messengerInstance.SendErrorReport(string.Format(PosNumRes.ErrorMessage, exception.Message));
            }
        }

        private enum DisplayType
        {
            NumberGroups = 0,
            CategoryGroups = 1,
        }
    }

    /// <summary>
    /// Abstract base for the tree's nodes. Subclasses decide what selecting, clearing or setting a
    /// position number does for their entities.
    /// </summary>
    internal abstract class TreeNode
    {
        public string Header
        {
            get;
            set;
        }

        public string ImageSource
        {
            // Red when this node itself conflicts, yellow when only a descendant conflicts, and
            // green when nothing in its subtree conflicts.
            get { return Path.Combine(PosNumberSettings.IconPath, ChildConflict ? (Conflict ? "light_red.png" : "light_yellow.png") : "light_green.png"); }
        }

        internal bool Conflict
        {
            get;
            set;
        }
        /// <summary>
        /// True when this node or any descendant conflicts, checked recursively. Once the
        /// accumulator is true, `||` skips the remaining recursive calls, although Aggregate still
        /// walks the rest of the list.
        /// </summary>
        internal bool ChildConflict
        {
            get
            {
                if (Conflict)
                    return true;
                else
                    return Children.Aggregate(false, (acc, next) => acc || next.ChildConflict);
            }
        }

        public ObservableCollection<TreeNode> Children
        {
            get;
            set;
        } = new ObservableCollection<TreeNode>();

        internal abstract void SetPosNumber(uint number);

        internal TreeNode(string header, bool conflict)
        {
            this.Header = header;
            this.Conflict = conflict;
            Children = new ObservableCollection<TreeNode>();
        }

        /// <summary>
        /// Works depth-first: the children's views are filtered before this level. With the filter
        /// on, a node stays visible if anything in its subtree conflicts, so the parents of
        /// conflicting nodes remain visible. With it off, a pass-all predicate shows every node.
        /// </summary>
        internal static void FilterConflicts(ObservableCollection<TreeNode> collection, bool useFilter)
        {
            foreach (TreeNode node in collection)
            {
                FilterConflicts(node.Children, useFilter);
            }

            ICollectionView view = CollectionViewSource.GetDefaultView(collection);
            if (useFilter)
                view.Filter = obj => ((TreeNode)obj).ChildConflict;
            else
                view.Filter = _ => true;
        }

        internal abstract void SelectEntities();
        internal abstract void ClearPosNumber();
    }
}
