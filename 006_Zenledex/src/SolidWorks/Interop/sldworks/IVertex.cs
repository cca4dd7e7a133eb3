/*
 * Declares a COM interface for querying a vertex. Each method is called through its DispId and
 * returns a VARIANT marshaled to object, which callers must cast.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.sldworks
{
    [ComImport()]
    [Guid("83A33D63-27C5-11CE-BFD4-00400513BB57")]
    [TypeIdentifier]
    public interface IVertex
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetPoint();

        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetEdges();

        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetAdjacentFaces();
    }
}
