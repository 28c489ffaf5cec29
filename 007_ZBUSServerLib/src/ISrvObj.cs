/*
 * Declares the COM interface a client uses to drive the server object. It has six methods bound to
 * DispIds 1 to 6, which take only one-byte, ulong and byte-array inputs and return nothing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ZBUSServerLib
{
    [ComImport, Guid("4E01F2B8-A6E5-45A3-A560-B2DDFA94B2BC"), TypeLibType((short)0x10C0)]
    public interface ISrvObj
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void Start([In] byte port);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Stop();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void Send([In] byte abonent, [In] ulong fulladr, [In] byte code, [In] byte[] data);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void AddDevice([In] byte ownadr);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void RemoveDevice([In] byte ownadr);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void CheckNetwork();
    }
}
