/*
 * A base class for nodes in a bindable tree. Each node raises PropertyChanged for selection and
 * expansion changes, and picks a red, yellow or green icon path from its own conflict state and
 * that of its descendants. It also pushes highlight, unhighlight and number-setting calls down its
 * whole subtree. Subclasses supply per-node behavior through the abstract hooks, while this base
 * handles the recursion into Children.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;

namespace Zenledex.PosNo
{
    public abstract class PosNoTreeNode : INotifyPropertyChanged
    {
        private const string RedIconFileName = "light_red.png";
        private const string YellowIconFileName = "light_yellow.png";
        private const string GreenIconFileName = "light_green.png";

        private readonly string iconFolder;
        private bool isSelected;
        private bool isExpanded;

        public ObservableCollection<PosNoTreeNode> Children { get; }

        /// <summary>
        /// Red wins over yellow, so a conflicting node shows red even if descendants conflict too;
        /// yellow means only some descendant conflicts. The path is rebuilt on every read, and this
        /// class raises no change notification for it.
        /// </summary>
        public string IconPath
        {
            get
            {
                if (HasConflict())
                    return Path.Combine(iconFolder, RedIconFileName);
                else if (ChildrenHaveConflict())
                    return Path.Combine(iconFolder, YellowIconFileName);
                else
                    return Path.Combine(iconFolder, GreenIconFileName);
            }
        }
        public string Text => GetText();

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // Assigning the current value is ignored, so bound views get no redundant events.
                if (value != isSelected)
                {
                    isSelected = value;
                    NotifyPropertyChanged(nameof(IsSelected));
                }
            }
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (value != isExpanded)
                {
                    isExpanded = value;
                    NotifyPropertyChanged(nameof(IsExpanded));
                }
            }
        }

        protected PosNoTreeNode(string iconFolder, IEnumerable<PosNoTreeNode> children)
        {
            this.iconFolder = iconFolder ?? throw new ArgumentNullException(nameof(iconFolder));
            // Only characters invalid in a path are rejected; whether the folder or icon files
            // exist is not checked.
            if (iconFolder.IndexOfAny(Path.GetInvalidPathChars()) != -1)
            {
                throw new ArgumentException("The folder path contains invalid characters.", nameof(iconFolder));
            }
            if (children == null)
            {
                throw new ArgumentNullException(nameof(children));
            }
            // The items are copied into a new collection, so later changes to the passed sequence
            // do not reach Children.
            Children = new ObservableCollection<PosNoTreeNode>(children);
        }

        /// <summary>
        /// Depth-first search that returns at the first conflicting descendant; a node with no
        /// children yields false.
        /// </summary>
        private bool ChildrenHaveConflict()
        {
            foreach (var child in Children)
                if (child.HasConflict() || child.ChildrenHaveConflict())
                    return true;

            return false;
        }

        /// <summary>
        /// Preorder: this node is handled before its children, and the same order holds for
        /// RemoveHighlight.
        /// </summary>
        public void Highlight()
        {
            HighlightNode();
            foreach (var child in Children)
                child.Highlight();
        }

        public void RemoveHighlight()
        {
            RemoveNodeHighlight();
            foreach (var child in Children)
                child.RemoveHighlight();
        }

        /// <summary>
        /// One number goes to this node and every descendant, parent first.
        /// </summary>
        public void SetPosNo(uint posNo)
        {
            SetNodePosNo(posNo);
            foreach (var child in Children)
                child.SetPosNo(posNo);
        }

        protected abstract void SetNodePosNo(uint posNo);
        protected abstract void HighlightNode();
        protected abstract void RemoveNodeHighlight();
        protected abstract bool HasConflict();
        protected abstract string GetText();

        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
