/*
 * Identifies one beam catalogue profile by region, type, series and size, with value equality.
 * Both public constructors chain to the private one, which rejects null strings, then each sets
 * the type: from text by enum parsing, or from a BeamType checked against the defined values.
 * Equals compares the strings ordinally and the type by value, and GetHashCode combines the same
 * four fields.
 */
using System;

namespace Zenledex.Core.Common.Steel
{
    public class BeamId : IEquatable<BeamId>
    {
        public readonly string Region;
        public readonly BeamType Type;
        public readonly string Series;
        public readonly string Size;

        private BeamId(string region, string series, string size)
        {
            Region = region ?? throw new ArgumentNullException(nameof(region));
            Series = series ?? throw new ArgumentNullException(nameof(series));
            Size = size ?? throw new ArgumentNullException(nameof(size));
        }

        public BeamId(string region, string type, string series, string size) : this(region, series, size)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            // Parsing is case-sensitive, so "Rero" parses as an alias of RERO but "rero" throws.
            // Aliases parse to their base value.
            if (!Enum.TryParse(type, out Type))
            {
                throw new ArgumentException("The given type is not valid.");
            }
        }

        public BeamId(string region, BeamType type, string series, string size) : this(region, series, size)
        {
            if (!Enum.IsDefined(typeof(BeamType), type))
            {
                throw new ArgumentOutOfRangeException(nameof(type));
            }

            Type = type;
        }

        public bool Equals(BeamId other)
        {
            if (other == null)
            {
                return false;
            }

            // Aliases such as Flat and FL share one value, so IDs using either spelling compare
            // equal.
            return Region.Equals(other.Region, StringComparison.Ordinal) &&
                   Type == other.Type &&
                   Series.Equals(other.Series, StringComparison.Ordinal) &&
                   Size.Equals(other.Size, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            BeamId other = obj as BeamId;
            // A null or non-BeamId argument gives a null cast and so false.
            return Equals(other);
        }

        public override int GetHashCode()
        {
            return (((unchecked(16777619 * 524287) +
                      Region.GetHashCode()) * 524287 +
                     Type.GetHashCode()) * 524287 +
                    Series.GetHashCode()) * 524287 +
                   Size.GetHashCode();
        }
    }
}
