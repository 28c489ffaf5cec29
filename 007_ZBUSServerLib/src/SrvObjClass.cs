/*
 * Imports the COM class that implements the server interface and raises the server's callbacks as
 * .NET events. Its methods are extern with InternalCall and carry the same DispIds as the
 * interface, so the runtime forwards each call to the COM object and no managed body runs.
 * ComSourceInterfaces names _ISrvObjEvents as the source interface, and the string ends in two
 * null characters as that attribute's list format requires.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ZBUSServerLib
{
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("9DBB7DAD-282A-4FAF-80D6-B6E83E0C2C7E"), ComSourceInterfaces("ZBUSServerLib._ISrvObjEvents\0\0"), TypeLibType((short)2)]
    public class SrvObjClass : ISrvObj, SrvObj, _ISrvObjEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Start([In] byte port);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void Stop();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern void Send([In] byte abonent, [In] ulong fulladr, [In] byte code, [In] byte[] data);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern void AddDevice([In] byte ownadr);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern void RemoveDevice([In] byte ownadr);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern void CheckNetwork();
        /// <summary>
        /// The seven events are extern as well, so adding or removing a handler has no managed body
        /// here and is handled by the runtime's COM event support.
        /// </summary>
        public virtual extern event _ISrvObjEvents_NewAddressEventHandler NewAddress;
        public virtual extern event _ISrvObjEvents_SystemErrorEventHandler SystemError;
        public virtual extern event _ISrvObjEvents_NewMessageEventHandler NewMessage;
        public virtual extern event _ISrvObjEvents_OwnDeviceOfflineEventHandler OwnDeviceOffline;
        public virtual extern event _ISrvObjEvents_OwnDeviceOnlineEventHandler OwnDeviceOnline;
        public virtual extern event _ISrvObjEvents_PutDequeEmptyEventHandler PutDequeEmpty;
        public virtual extern event _ISrvObjEvents_NetworkCheckFinishedEventHandler NetworkCheckFinished;
    }
}
