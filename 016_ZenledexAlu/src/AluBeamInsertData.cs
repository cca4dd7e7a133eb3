using Zenledex.Core.ModelObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Alu
{
    /// <summary>
    /// Informations required for inserting Aluflex beams into
    /// the CAD system.
    /// </summary>
    public class AluBeamInsertData
    {
        /// <summary>
        /// The assembly in which the beam should be inserted.
        /// </summary>
        private IComponent subAssembly;

        /// <summary>
        /// The set of movements from the Aluflex template relative
        /// to a coordinate system aligned with the main axis and the
        /// coordinate system's origin in the center of the connected
        /// surface beam/cross axis.
        /// </summary>
        private IList<IParallelMovement> parallelMovements;

        /// <summary>
        /// The id of the beam to be inserted.
        /// </summary>
        private AluBeamId aluBeamId;

        /// <summary>
        /// The database to search with.
        /// </summary>
        private IBeamDb database;

        /// <summary>
        /// The list is stored as given, not copied, so later changes by the caller, including added
        /// nulls, pass through unchecked.
        /// </summary>
        public IList<IParallelMovement> ParallelMovements {
            get => parallelMovements;
            set {
                if (value == null) {
                    throw new ArgumentNullException(nameof(value));
                }

                // Elements are checked after the null check on the list itself, so a null list
                // raises ArgumentNullException, not ArgumentException.
                if (value.Any(m => m == null)) {
                    throw new ArgumentException(InternalStrings.CollectionElementNull);
                }

                parallelMovements = value;
            }
        }

        public AluBeamId AluBeamId {
            get => aluBeamId;
            // A rejected value leaves the previous id in place, because the throw happens before
            // assignment.
            set => aluBeamId = value ?? throw new ArgumentNullException(nameof(value));
        }

        public IBeamDb Database {
            get => database;
            set => database = value ?? throw new ArgumentNullException(nameof(value));
        }

        /// <summary>
        /// If true, no actual components are inserted to Creo, for testing
        /// purposes.
        /// </summary>
        public bool MakeVirtual { get; set; }

        /// <summary>
        /// Create a new instance.
        /// </summary>
        /// <param name="aluBeamId"></param>
        /// <param name="database"></param>
        /// <param name="parallelMovements"></param>
        /// <exception cref="ArgumentNullException">
        /// Any argument was null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// An element of <paramref name="parallelMovements"/> was null.
        /// </exception>
        public AluBeamInsertData(AluBeamId aluBeamId, IBeamDb database,
            IList<IParallelMovement> parallelMovements)
        {
            if (aluBeamId == null) {
                throw new ArgumentNullException(nameof(aluBeamId));
            }

            if (database == null) {
                throw new ArgumentNullException(nameof(database));
            }

            if (parallelMovements == null) {
                throw new ArgumentNullException(nameof(parallelMovements));
            }

            // An empty list passes; only null elements are rejected.
            if (parallelMovements.Any(m => m == null)) {
                throw new ArgumentException(
                    InternalStrings.CollectionElementNull);
            }

            // Fields are assigned only after every check has passed, so a failed construction
            // never leaves a partial object.
            this.aluBeamId = aluBeamId;
            this.database = database;
            this.parallelMovements = parallelMovements;
        }

        /// <summary>
        /// Get the sub-assembly in which the beam should be inserted.
        /// </summary>
        /// <returns></returns>
        public IComponent GetSubAssembly() => subAssembly;

        /// <summary>
        /// Set the sub-assembly in which the beam should be inserted.
        /// </summary>
        /// <param name="subAssembly">May be null if the beam should be placed
        /// in the top-level assembly.</param>
        /// <exception cref="ArgumentException">
        /// The component is not an assembly.
        /// </exception>
        public void SetSubAssembly(IComponent subAssembly)
        {
            // Null means assembly root
            if (subAssembly != null)
            {
                // Only non-null components are checked; the model type must be Assembly, and on
                // failure the stored sub-assembly keeps its old value.
                if (subAssembly.GetModel().GetModelType()
                    != Core.Enums.ModelType.Assembly)
                {
                    throw new ArgumentException(InternalStrings.ComponentNoAssembly);
                }
            }

            this.subAssembly = subAssembly;
        }
    }
}
