// Stand-in support: the embedded interop copies carry [TypeIdentifier]; inside SolidWorks.Interop.* this attribute binds here,
// so the types compiled into this stand-in stay ordinary types that referencing projects can see.
using System;

namespace SolidWorks.Interop
{
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute() { }
        public TypeIdentifierAttribute(string scope, string identifier) { }
    }
}
