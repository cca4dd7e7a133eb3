using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenledex.Alu;
using Zenledex.AluArchive.Resources;

namespace Zenledex.AluArchive.Internal
{
    /// <summary>
    /// Represents a single Alu-Catalog beam entry.
    /// </summary>
    internal class AluBeamTableEntry: IEquatable<AluBeamTableEntry>, IComparable<AluBeamTableEntry>
    {
        /// <summary>
        /// Gets the <see cref="AluBeamId"/> of the <see cref="AluBeamTableEntry"/>.
        /// </summary>
        internal AluBeamId Id { get; }

        /// <summary>
        /// Gets the <see cref="FileInfo"/> for the template <see cref="Part"/>.
        /// </summary>
        internal FileInfo TemplateFile { get; }

        /// <summary>
        /// Gets the section size (width, height) of the <see cref="AluBeamTableEntry"/>.
        /// </summary>
        internal (double, double) SectionSize { get; }

        /// <summary>
        /// Gets the <see cref="Property"/> <see cref="Dictionary{TKey, TValue}"/> of the 
        /// <see cref="AluBeamTableEntry"/>.
        /// </summary>
        internal Dictionary<string, string> Properties { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AluBeamTableEntry"/> class.
        /// </summary>
        internal AluBeamTableEntry(
            AluBeamId id,
            FileInfo templateFile,
            (double, double) sectionSize,
            Dictionary<string, string> properties)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            TemplateFile = templateFile ?? throw new ArgumentNullException(nameof(templateFile));
            SectionSize = sectionSize;
            Properties = properties ?? throw new ArgumentNullException(nameof(properties));

            // Only values need checking here, because a Dictionary never holds a null key.
            if (properties.Values.Any(p => p is null)) {
                throw new ArgumentException(InternalStrings.CollectionContainsNull, nameof(properties));
            }
            // Both sides must be at least 1e-6 after unit scaling, so zero and negative sizes
            // fail. ParseRow turns this exception into a FileFormatException.
            if (sectionSize.Item1 < 1e-6 || sectionSize.Item2 < 1e-6) {
                throw new ArgumentOutOfRangeException(nameof(sectionSize));
            }
        }

        /// <inheritdoc/>
        public bool Equals(AluBeamTableEntry? other) => other is not null && Id.Equals(other.Id);

        /// <inheritdoc/>
        public override bool Equals(object? obj) => Equals(obj as AluBeamTableEntry);

        /// <inheritdoc/>
        public override int GetHashCode() => Id.GetHashCode();

        /// <inheritdoc/>
        public int CompareTo(AluBeamTableEntry? other)
        {
            // A null entry sorts before every entry.
            if (other is null) {
                return 1;
            }
            else {
                return Id.CompareTo(other.Id);
            }
        }
    }
}
