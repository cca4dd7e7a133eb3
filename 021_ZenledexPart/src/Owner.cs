using System;

namespace Zenledex.Part
{
    /// <summary>
    /// Describes which <see cref="IPlugin"/> owns a <see cref="Part.Part"/>
    /// </summary>
    public class Owner : IEquatable<Owner>
    {
        private string name;
        private string type;
        private string assemblyUid;

        /// <summary>
        /// Name of <see cref="IPlugin"/>
        /// </summary>
        public string Name
        {
            get => name;
            set => name = value ?? throw new ArgumentNullException(nameof(value));
        }

        /// <summary>
        /// Assembly qualified name of class that implements <see cref="IPlugin"/>
        /// </summary>
        public string Type
        {
            get => type;
            set => type = value ?? throw new ArgumentNullException(nameof(value));
        }

        /// <summary>
        /// Assembly unique identifier
        /// </summary>
        public string AssemblyUid
        {
            get => assemblyUid;
            set => assemblyUid = value ?? throw new ArgumentNullException(nameof(value));
        }


        /// <summary>
        /// All three values are required; a null argument throws before any field is assigned, so
        /// an Owner never holds a null field.
        /// </summary>
        public Owner(string name, string type, string assemblyUid)
        {
            this.name = name ?? throw new ArgumentNullException(nameof(name));
            this.type = type ?? throw new ArgumentNullException(nameof(type));
            this.assemblyUid = assemblyUid ?? throw new ArgumentNullException(nameof(assemblyUid));
        }

        public bool Equals(Owner other)
        {
            // Two owners are equal when name and assembly id match; the type string is not
            // compared.
            return other != null && other.name.Equals(name) && other.assemblyUid.Equals(assemblyUid);
        }

        public override bool Equals(object obj)
        {
            return obj is Owner owner && Equals(owner);;
        }

        public override int GetHashCode()
        {
            // Combines name and assembly id with XOR, matching the fields compared by Equals.
            return name.GetHashCode() ^ assemblyUid.GetHashCode();
        }
    }
}
