/*
 * Declares two COM interfaces of the host application, each under its fixed GUID. Through ISwAddin
 * the host connects an add-in, passing its application object and a cookie, and later disconnects
 * it; ISwPEManager receives a class factory. TypeIdentifier makes them embedded, equivalent types
 * that match the host's interfaces by GUID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swpublished
{

    [ComImport(), Guid("DA306A0D-EAC5-4406-8610-B1DA805D9270"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
    public interface ISwAddin
    {

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool ConnectToSW([MarshalAs(UnmanagedType.IDispatch), In] object ThisSW, [In] int Cookie);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool DisconnectFromSW();
    }

    [ComImport, Guid("BD338499-242A-4413-9193-5EB618C2DFAD")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISwPEManager
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void IdentifyToSW([MarshalAs(UnmanagedType.IDispatch), In] object ClassFactory);
    }
}
