using System;
using Zenledex.Core.ModelObjects;

namespace Zenledex.Alu
{
    /// <summary>
    /// Thrown if a specific assembly was not found in an assembly.
    /// </summary>
    public class AssemblyNotFoundException : Exception
    {
        /// <summary>
        /// The guid that wasn't found.
        /// </summary>
        public Guid Guid { get; }

        /// <summary>
        /// Create a new instance.
        /// </summary>
        /// <param name="guid"></param>
        public AssemblyNotFoundException(Guid guid) :
            base(InternalStrings.AssemblyNotFound)
        {
            Guid = guid;
        }

        /// <summary>
        /// Returns an appropriate detail message.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The GUID is always present because it is a value type, so unlike the beam case there
            // is no fallback branch.
            var extraString = string.Format(
                InternalStrings.AssemblyNotFoundWithGuid, Guid);
            // Same layout as the beam exception: type name, message, then the stack trace.
            return string.Format("{0}: {1}\n{2}",
                typeof(AssemblyNotFoundException),
                extraString,
                StackTrace);
        }
    }
}
