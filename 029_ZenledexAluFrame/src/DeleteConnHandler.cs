/*
 * Lets the user pick one profile beam, lists the connections found at it, highlights the
 * connections chosen in that list, and deletes the highlighted ones when the page executes. The
 * connections array is indexed by list position, highlighted holds the chosen indices, and
 * highlightStack records the order in which highlights were applied. A submitted beam is stored in
 * newSelectedBeam and becomes selectedBeam on the following list-changed event, where it is made
 * transparent. Making a beam transparent or opaque changes the model selection, so
 * blockSelectionHandler suppresses the selection callbacks meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenledex.Alu;
using Zenledex.Core.Sw;
using Zenledex.Core.Sw.Pmps;
using Zenledex.Core.ModelObjects;

namespace Zenledex.AluFrame
{
    internal class DeleteConnHandler : Handler
    {
        private readonly DeleteConnPmp pmp;
        private readonly Addin addin;

        // Tools
        private AluAssembly assembly;

        // Lists of connections
        private IConnection[] connections;
        // A set of the indices of all highlighted connections in connections
        private HashSet<int> highlighted;
        // Prevent selection changed events from firing
        private bool blockSelectionHandler;
        /// <summary>
        /// newSelectedBeam is set on submission and consumed by the next list-changed event.
        /// selectedBeam is the beam currently shown transparent, and it is made opaque again when
        /// replaced or on close.
        /// </summary>
        private IComponent newSelectedBeam;
        private IComponent selectedBeam;
        /// <summary>
        /// Holds highlight indices in the order applied, with the most recent on top, so removals
        /// unwind from the top.
        /// </summary>
        private Stack<int> highlightStack;

        internal DeleteConnHandler(DeleteConnPmp pmp, Addin addin)
        {
            this.pmp = pmp ?? throw new ArgumentNullException(nameof(pmp));
            this.addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }
        /// <summary>
        /// Hides the list of the connections that were found at the selected beam, sets the Okay button state and initializes the assembly field.
        /// </summary>
        /// <seealso cref="Handler.AfterActivation(bool)"/>
        public override void AfterActivation(bool wasPinned)
        {
            // The list stays hidden until a beam is submitted, and Okay starts disabled because
            // highlighted is still null.
            pmp.ConnListGroup.SetVisible(false);
            SetOkay();
            highlightStack = new Stack<int>();
            assembly = new AluAssembly((Core.IAssemblyModel)addin.SldWorks.GetActiveModel());
        }

        /// <summary>
        /// If <paramref name="id"/> is <c>DeleteConnPmp.SelectBeamId</c>, finds all connections involving the given beam in <paramref name="selection"/> and displays a list of their names.
        /// </summary>
        /// <seealso cref="Handler.OnSubmitSelection(int, ModelObject)"/>
        public override bool OnSubmitSelection(int id, ModelObject selection)
        {
            // Selections in other boxes are accepted without processing, and so are selections
            // made by this handler itself while the flag is set.
            if (id != DeleteConnPmp.SelectBeamId || blockSelectionHandler)
                return true;
            var comp = (Component)selection;
            try
            {
                var beam = new AluBeam(comp, addin.BeamDb);
                newSelectedBeam = comp;
                // The previous beam's highlights are removed before the arrays are replaced,
                // because highlightStack indexes into the old array.
                if (connections != null)
                    ClearHighlights();
                var conns = new List<IConnection>();
                bool displayedWarning = false;
                foreach (IConnection c in beam.GetConnections(assembly, addin.JointDb))
                {
                    // Null entries are left out of the list, and the warning appears at most once
                    // per submission however many nulls occur.
                    if (c != null)
                        conns.Add(c);
                    else if (!displayedWarning)
                    {
                        addin.SldWorks.ShowWarningMessage(Strings.ConnectionsOutsideContextMessage);
                        displayedWarning = true;
                    }
                }
                connections = conns.ToArray();
                // A newly submitted beam starts with nothing highlighted, and list index i refers
                // to connections[i].
                highlighted = new HashSet<int>();
                pmp.ConnList.SetItems(connections.Select(c => c.GetName()).ToList());
                pmp.ConnListGroup.SetVisible(true);
                return true;
            }
            catch (ArgumentException)
            {
                // An ArgumentException from the AluBeam constructor rejects the selection with an
                // error tooltip.
                pmp.SelectBeam.ShowBubbleTooltip(Strings.InvalidSelection, Strings.ComponentNotProfileOrRoot, addin.ErrorBitmapFile);
                return false;
            }
        }

        /// <summary>
        /// Handles <c>DeleteConnPmp.SelectBeamId</c> with <c>SwComponent</c>s.
        /// </summary>
        /// <seealso cref="Handler.OnSelectionboxListChanged(int, int)"/>
        public override void OnSelectionboxListChanged(int id, int count)
        {
            if (id != DeleteConnPmp.SelectBeamId || blockSelectionHandler)
                return;
            // The previous beam is made opaque first, whether the box was emptied or a new beam
            // replaced it.
            if (selectedBeam != null)
            {
                SetOpaque(selectedBeam);
                selectedBeam = null;
            }
            if (count == 0)
            {
                if (connections != null)
                {
                    ClearHighlights();
                    connections = null;
                    highlighted = null;
                }
                pmp.ConnList.Clear();
                pmp.ConnListGroup.SetVisible(false);
            }
            else
            {
                // A non-empty box follows an accepted submission, so the beam stored by
                // OnSubmitSelection becomes the transparent selected beam.
                SetTransparent(newSelectedBeam);
                selectedBeam = newSelectedBeam;
                newSelectedBeam = null;
            }
            assembly.AssemblyModel.QuickRebuild();
            SetOkay();
        }

        /// <summary>
        /// Removes all highlights.
        /// </summary>
        /// <seealso cref="Handler.BeforeClose(bool)"/>
        public override void BeforeClose(bool willExecute)
        {
            // Highlights and transparency are undone on every close, but the rebuild runs only
            // when the page will not execute.
            if (connections != null)
                ClearHighlights();
            pmp.ConnList.Clear();
            if (selectedBeam != null)
            {
                SetOpaque(selectedBeam);
                selectedBeam = null;
            }
            if (!willExecute)
                assembly.AssemblyModel.QuickRebuild();
        }
        /// <summary>
        /// Deletes all <c>IConnection</c>s that are currently highlighted.
        /// </summary>
        /// <seealso cref="Handler.Execute(bool)"/>
        public override void Execute(bool isPinned)
        {
            var conns = new HashSet<IConnection>();
            // SetOkay enables Okay only when highlighted is non-empty, and each index maps back to
            // its connection by list position.
            foreach (int index in highlighted)
                conns.Add(connections[index]);
            assembly.DeleteConnections(conns, addin.JointDb);
        }

        /// <summary>
        /// Clears <c>connections</c>, <c>highlighted</c> and <c>assembly</c> fields.
        /// </summary>
        /// <seealso cref="Handler.AfterClose"/>
        public override void AfterClose()
        {
            connections = null;
            highlighted = null;
            highlightStack = null;
            assembly = null;
        }
        /// <summary>
        /// Either selects or deselects all highlighted/unhighlighted connections depending on the selection box <paramref name="id"/>.
        /// </summary>
        /// <seealso cref="Handler.OnListboxSelectionChanged(int)"/>
        public override void OnListboxSelectionChanged(int id)
        {
            if (id != DeleteConnPmp.ConnListId)
                return;
            var selectedItems = pmp.ConnList.GetSelectedItems();
            // Find items that were removed from highlighted
            var removed = new HashSet<int>();
            // For example, highlighted {0, 2} and list selection {2, 3} give removed {0}: 0 is
            // unhighlighted, then 3 is highlighted, leaving {2, 3}.
            foreach (int pos in highlighted)
            {
                if (!selectedItems.Contains(pos))
                    removed.Add(pos);
            }
            // Remove indices
            RemoveHighlights(removed); 
            foreach (int pos in removed)
                highlighted.Remove(pos);
            // Find items that are newly selected
            foreach (int pos in selectedItems)
            {
                if (!highlighted.Contains(pos))
                {
                    AddHighlight(pos);
                    highlighted.Add(pos);
                }
            }
            // A quick rebuild and a graphics refresh show the changed highlights, and Okay is
            // re-evaluated for the new count.
            var doc = assembly.AssemblyModel;
            doc.QuickRebuild();
            doc.RefreshGraphics();
            SetOkay();
        }

        private void AddHighlight(int index)
        {
            connections[index].Highlight(Color.FromKnownColor(KnownColor.Red));
            highlightStack.Push(index);
        }
        private void RemoveHighlights(ISet<int> indices)
        {
            // Every highlight is popped and removed, then the kept ones are reapplied in their
            // original order. For example, stack [0, 2, 3] with 3 on top and removal {2}: 3 and
            // then 0 go onto reversed, then 0 and 3 are reapplied, leaving [0, 3].
            Stack<int> reversed = new Stack<int>();
            while (highlightStack.Count != 0)
            {
                int top = highlightStack.Pop();
                connections[top].RemoveHighlight();
                if (!indices.Contains(top))
                    reversed.Push(top);
            }
            while (reversed.Count != 0)
            {
                int item = reversed.Pop();
                AddHighlight(item);
            }
        }
        /// <summary>
        /// Removes every highlight from the most recent backwards and leaves the stack empty.
        /// </summary>
        private void ClearHighlights()
        {
            while (highlightStack.Count != 0)
            {
                int index = highlightStack.Pop();
                connections[index].RemoveHighlight();
            }
        }
        private void SetOkay()
        {
            bool enabled = highlighted != null && highlighted.Count != 0;
            pmp.SetButtonState(BuiltInButton.Okay, enabled);
        }
        private void SetTransparent(IComponent component)
        {
            // The flag is raised around the selection change so the selection callbacks ignore the
            // events it causes.
            blockSelectionHandler = true;
            component.SetTransparent(true);
            var doc = assembly.AssemblyModel;
            doc.Select(new HashSet<INamedObject>() { component }, 1, append: false);
            blockSelectionHandler = false;
        }
        private void SetOpaque(IComponent component)
        {
            blockSelectionHandler = true;
            component.SetTransparent(false);
            assembly.AssemblyModel.ClearSelections();
            blockSelectionHandler = false;
        }
    }
}
