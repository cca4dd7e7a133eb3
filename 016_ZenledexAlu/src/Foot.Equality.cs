using System;

namespace Zenledex.Alu
{
    public partial class Foot
    {
        /// <summary>
        /// Two feet are equal when they have the same attribute name, compared ordinally, in the
        /// same assembly model.
        /// </summary>
        public bool Equals(IConnection? other) =>
            other is Foot foot &&
            string.Equals(this.attribute.GetName(), foot.attribute.GetName(), StringComparison.Ordinal) &&
            this.assembly.AssemblyModel.Equals(foot.assembly.AssemblyModel);

        public override bool Equals(object? obj) => this.Equals(obj as IConnection);

        public override int GetHashCode() =>
            unchecked((16777619 * 524287 + (this.attribute.GetName() ?? string.Empty).GetHashCode()) * 524287
                + this.assembly.AssemblyModel.GetHashCode());
    }
}
