/*
 * Holds a toolbar's title, the model types it applies to and a numeric id, checking them on
 * construction. Equality and hashing use only the id, so instances act as set or dictionary keys
 * by id.
 */
using Enums = Zenledex.Core.Enums;
using InternalStrings = Zenledex.Core.Sw.Resources.InternalStrings;
using System;
using System.Collections.Generic;

namespace Zenledex.Core.Sw.Internal {
    internal class ExistingToolbar : IEquatable<ExistingToolbar> {

#region Properties
        internal String Title { get; }

        internal ISet<Enums.ModelType> ModelTypes { get; }

        internal Int32 Id { get; }
#endregion // Properties

#region Constructors
        internal ExistingToolbar(String title, ISet<Enums.ModelType> modelTypes, Int32 id) {
            this.Title = title ?? throw new ArgumentNullException(nameof(title));
            this.ModelTypes = modelTypes ?? throw new ArgumentNullException(nameof(modelTypes));
            this.Id = id;

            // Each model type must be a defined enum member, so a value cast from an arbitrary
            // integer throws.
            foreach (var modelType in modelTypes) {
                if (!Enum.IsDefined(typeof(Enums.ModelType), modelType) && Enums.ModelType.PartDocument != modelType) {
                    throw new ArgumentException(InternalStrings.CollectionContainsInvalid);
                }
            }
        }
#endregion // Constructors

        /// <summary>
        /// Title and model types are ignored, so two toolbars with the same id compare equal; a
        /// null other gives false.
        /// </summary>
        public Boolean Equals(ExistingToolbar other) {
            return null != other && this.Id == other.Id;
        }

        public override Boolean Equals(Object obj) => this.Equals(obj as ExistingToolbar);

        public override Int32 GetHashCode() => this.Id.GetHashCode();
    } // class
}
