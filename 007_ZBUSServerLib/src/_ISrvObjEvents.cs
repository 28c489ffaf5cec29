/*
 * Declares the outgoing callback interface the COM server calls to report to its client, with
 * seven void methods bound to DispIds 1 to 7. The sink helper implements it and forwards each call
 * to a delegate, and the event provider registers such sinks at the server's connection point.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ZBUSServerLib
{
    [ComImport, TypeLibType((short)0x1000), Guid("3E4AE210-9DDD-49E5-A959-2FF50D9C1248"), InterfaceType((short)2)]
    public interface _ISrvObjEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void NewAddress([In] byte ownadr, [In] byte type);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void SystemError([In] uint errcode);
        /// <summary>
        /// Carries the same fulladr, code and data triple that Send passes out, here in the
        /// incoming direction.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void NewMessage([In] ulong fulladr, [In] byte code, [In] byte[] data);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void OwnDeviceOffline([In] byte ownadr);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void OwnDeviceOnline([In] byte ownadr);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void PutDequeEmpty();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        void NetworkCheckFinished();
    }
}
