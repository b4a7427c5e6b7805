/*
 * Declares managed views of the COM sequential-stream and stream interfaces, so .NET code can
 * read, write, seek and query a native stream through its vtable. Declaration order is slot order,
 * so members must not be reordered, inserted or removed.
 */
using System;
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// The Guid is what a cast of a COM object to this interface asks for. InterfaceIsIUnknown puts
    /// the first declared method right after the three IUnknown slots.
    /// </summary>
    [ComVisible(false), ComImport, Guid("0c733a30-2a1c-11ce-ade5-00aa0044773d"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISequentialStream
    {
        /// <summary>
        /// With PreserveSig on a void method the native HRESULT is dropped, so a failing call
        /// raises no exception. pcbRead and pcbWritten are the only result the caller sees.
        /// </summary>
        [PreserveSig]
        void RemoteRead([Out] out byte pv, uint cb, out uint pcbRead);

        [PreserveSig]
        void RemoteWrite([In] ref byte pv, uint cb, out uint pcbWritten);
    }

    [ComVisible(false), ComImport, Guid("0000000c-0000-0000-C000-000000000046"),
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStream : ISequentialStream
    {
        /// <summary>
        /// COM interop does not place inherited members in the vtable, so the two base methods are
        /// redeclared with new to fill the slots ahead of RemoteSeek. Dropping them would shift
        /// every later call onto the wrong slot.
        /// </summary>
        [PreserveSig]
        new void RemoteRead([Out] out byte pv, uint cb, out uint pcbRead);

        [PreserveSig]
        new void RemoteWrite([In] ref byte pv, uint cb, out uint pcbWritten);

        [PreserveSig]
        void RemoteSeek([In] _LARGE_INTEGER dlibMove, uint dwOrigin, out _ULARGE_INTEGER plibNewPosition);

        [PreserveSig]
        void SetSize([In] _ULARGE_INTEGER libNewSize);

        [PreserveSig]
        void RemoteCopyTo(
            [In, MarshalAs(UnmanagedType.Interface)] object pstm,
            [In] _ULARGE_INTEGER cb,
            out _ULARGE_INTEGER pcbRead,
            out _ULARGE_INTEGER pcbWritten);

        [PreserveSig]
        void Commit(uint grfCommitFlags);

        [PreserveSig]
        void Revert();

        [PreserveSig]
        void LockRegion([In] _ULARGE_INTEGER libOffset, [In] _ULARGE_INTEGER cb, uint dwLockType);

        [PreserveSig]
        void UnlockRegion([In] _ULARGE_INTEGER libOffset, [In] _ULARGE_INTEGER cb, uint dwLockType);

        [PreserveSig]
        void Stat(
            [Out, MarshalAs(UnmanagedType.LPStruct)]
            out tagSTATSTG pstatstg,
            uint grfStatFlag);

        [PreserveSig]
        void Clone([Out, MarshalAs(UnmanagedType.Interface)] out object ppstm);
    }
}
