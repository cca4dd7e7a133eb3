/*
 * Message formats SetCommFormat can request; it sends the upper-cased member name.
 */
namespace VelriVan.Enums
{
    internal enum CommFormat
    {
        Xml,
        Lisp
    }
}
