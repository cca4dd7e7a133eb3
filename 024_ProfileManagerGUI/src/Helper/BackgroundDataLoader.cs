/*
 * Appends the items produced by a caller-supplied function to a collection given at construction,
 * skipping null items. Each Load overload forwards to the LoadWithWait overload with the same
 * function and arguments (zero to five of them), so the function runs and the items are added
 * synchronously on the calling thread. The target collection is shared by every call, so repeated
 * loads append to what is already there rather than replacing it. A separate list of dispatcher
 * operations is kept, which AbortPendingOperations aborts and empties.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;

namespace ProfileManager.GUI.Helper
{
    /// <summary>
    /// TargetType is the element type of the target collection, and every function passed in must
    /// return a sequence of it.
    /// </summary>
    public class BackgroundDataLoader<TargetType>
    {
        /// <summary>
        /// The collection that every load appends to. It is never cleared in this class, so
        /// emptying it before a reload is the caller's job.
        /// </summary>
        private Collection<TargetType> target;
        /// <summary>
        /// Operations handled by AbortPendingOperations. Entries stay in the list until that method
        /// clears it.
        /// </summary>
        private List<DispatcherOperation> DispatcherOperations = new List<DispatcherOperation>();

        public BackgroundDataLoader(Collection<TargetType> target)
        {
            this.target = target;
        }

        /// <summary>
        /// Aborts only the operations whose status is not Completed, then clears the whole list,
        /// completed entries included, so a later call starts from empty. When the list is empty,
        /// nothing happens.
        /// </summary>
        public void AbortPendingOperations()
        {
            if (DispatcherOperations.Count > 0)
            {
                foreach (var DO in DispatcherOperations.Where(DO => DO.Status != DispatcherOperationStatus.Completed))
                    DO.Abort();

                DispatcherOperations.Clear();
            }
        }

        /// <summary>
        /// Despite the name, this runs synchronously: it calls LoadWithWait directly, so the
        /// function's enumeration and every Add finish before this method returns.
        /// </summary>
        public void Load(System.Func<IEnumerable<TargetType>> func)
        {
            LoadWithWait(func);
        }

        /// <summary>
        /// The overloads with one to five arguments pass them to func in the same order, and their
        /// generic types are inferred from the delegate and arguments.
        /// </summary>
        public void Load<SearchParameter>(System.Func<SearchParameter, IEnumerable<TargetType>> func, SearchParameter searchParameter)
        {
            this.LoadWithWait(func, searchParameter);
        }

        public void Load<SearchParameter, SearchParameter2>(System.Func<SearchParameter, SearchParameter2, IEnumerable<TargetType>> func, SearchParameter searchParameter, SearchParameter2 searchParameter2)
        {
            this.LoadWithWait(func, searchParameter, searchParameter2);
        }

        public void Load<SearchParameter, SearchParameter2, SearchParameter3>(System.Func<SearchParameter, SearchParameter2, SearchParameter3, IEnumerable<TargetType>> func, SearchParameter searchParameter, SearchParameter2 searchParameter2, SearchParameter3 searchParameter3)
        {
            this.LoadWithWait(func, searchParameter, searchParameter2, searchParameter3);
        }

        public void Load<SearchParameter, SearchParameter2, SearchParameter3, SearchParameter4>(System.Func<SearchParameter, SearchParameter2, SearchParameter3, SearchParameter4, IEnumerable<TargetType>> func, SearchParameter searchParameter, SearchParameter2 searchParameter2, SearchParameter3 searchParameter3, SearchParameter4 searchParameter4)
        {
            this.LoadWithWait(func, searchParameter, searchParameter2, searchParameter3, searchParameter4);
        }

        public void Load<SearchParameter, SearchParameter2, SearchParameter3, SearchParameter4, SearchParameter5>(System.Func<SearchParameter, SearchParameter2, SearchParameter3, SearchParameter4, SearchParameter5, IEnumerable<TargetType>> func, SearchParameter searchParameter, SearchParameter2 searchParameter2, SearchParameter3 searchParameter3, SearchParameter4 searchParameter4, SearchParameter5 searchParameter5)
        {
            this.LoadWithWait(func, searchParameter, searchParameter2, searchParameter3, searchParameter4, searchParameter5);
        }

        /// <summary>
        /// Enumerates func() once and adds each non-null item in enumeration order, so duplicates
        /// are added again. A lazy sequence does its work during this loop. If it throws partway,
        /// the items already added stay in target. Example: a result of A, null, B adds A and B and
        /// raises target's count by two.
        /// </summary>
        public void LoadWithWait(System.Func<IEnumerable<TargetType>> func)
        {
            foreach (var x in func())
            {
                // Null entries are dropped, so nothing these methods add to target is ever null.
                if (x != null)
                    target.Add(x);
            }
        }

        /// <summary>
        /// Uses the same loop as the parameterless version, with searchParameter passed to func.
        /// The higher-arity versions below follow the same pattern.
        /// </summary>
        public void LoadWithWait<SearchParameter>(System.Func<SearchParameter, IEnumerable<TargetType>> func, SearchParameter searchParameter)
        {
            foreach (var x in func(searchParameter))
            {
                if (x != null)
                    target.Add(x);
            }
        }

        public void LoadWithWait<SearchParameter, SearchParameter2>(System.Func<SearchParameter, SearchParameter2, IEnumerable<TargetType>> func, SearchParameter searchParameter, SearchParameter2 searchParameter2)
        {
            foreach (var x in func(searchParameter, searchParameter2))
            {
                if (x != null)
                    target.Add(x);
            }
        }

        public void LoadWithWait<SearchParameter, SearchParameter2, SearchParameter3>(System.Func<SearchParameter, SearchParameter2, SearchParameter3, IEnumerable<TargetType>> func, SearchParameter searchParameter, SearchParameter2 searchParameter2, SearchParameter3 searchParameter3)
        {
            foreach (var x in func(searchParameter, searchParameter2, searchParameter3))
            {
                if (x != null)
                    target.Add(x);
            }
        }

        public void LoadWithWait<SearchParameter, SearchParameter2, SearchParameter3, SearchParameter4>(System.Func<SearchParameter, SearchParameter2, SearchParameter3, SearchParameter4, IEnumerable<TargetType>> func, SearchParameter searchParameter, SearchParameter2 searchParameter2, SearchParameter3 searchParameter3, SearchParameter4 searchParameter4)
        {
            foreach (var x in func(searchParameter, searchParameter2, searchParameter3, searchParameter4))
            {
                if (x != null)
                    target.Add(x);
            }
        }

        public void LoadWithWait<SearchParameter, SearchParameter2, SearchParameter3, SearchParameter4, SearchParameter5>(System.Func<SearchParameter, SearchParameter2, SearchParameter3, SearchParameter4, SearchParameter5, IEnumerable<TargetType>> func, SearchParameter searchParameter, SearchParameter2 searchParameter2, SearchParameter3 searchParameter3, SearchParameter4 searchParameter4, SearchParameter5 searchParameter5)
        {
            foreach (var x in func(searchParameter, searchParameter2, searchParameter3, searchParameter4, searchParameter5))
            {
                if (x != null)
                    target.Add(x);
            }
        }


    }
}
