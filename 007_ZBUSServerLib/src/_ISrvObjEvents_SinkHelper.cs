/*
 * Receives the server's callbacks through a managed implementation of the outgoing interface,
 * passes each one to a delegate, and declares the delegate types for the seven events. The event
 * provider creates one sink per subscription and sets its cookie and a single delegate. Each
 * instance therefore forwards one kind of callback and ignores the rest.
 */
using System.Runtime.InteropServices;
namespace ZBUSServerLib
{
    /// <summary>
    /// ClassInterface None exposes only the implemented interface to COM, and FHidden keeps the
    /// class from being shown when the type library is browsed.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None),
        TypeLibType (TypeLibTypeFlags.FHidden)]
    public sealed class _ISrvObjEvents_SinkHelper : _ISrvObjEvents
    {
        /// <summary>
        /// Cookie returned by Advise. It stays 0 until the provider stores it, and it is what
        /// Unadvise needs to drop this sink.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// Public fields that the provider writes right after Advise; a null field means this sink
        /// drops that callback.
        /// </summary>
        public _ISrvObjEvents_NewAddressEventHandler m_NewAddressDelegate;
        public _ISrvObjEvents_SystemErrorEventHandler m_SystemErrorDelegate;
        public _ISrvObjEvents_NewMessageEventHandler m_NewMessageDelegate;
        public _ISrvObjEvents_OwnDeviceOfflineEventHandler m_OwnDeviceOfflineDelegate;
        public _ISrvObjEvents_OwnDeviceOnlineEventHandler m_OwnDeviceOnlineDelegate;
        public _ISrvObjEvents_PutDequeEmptyEventHandler m_PutDequeEmptyDelegate;
        public _ISrvObjEvents_NetworkCheckFinishedEventHandler m_NetworkCheckFinishedDelegate;
        /// <summary>
        /// The arguments arrive in the interface's order, ownadr then type, and are passed on
        /// unchanged. With no delegate, the call returns without doing anything.
        /// </summary>
        public void NewAddress(byte a, byte b)
        {
            if (m_NewAddressDelegate != null)
            {
                m_NewAddressDelegate(a, b);
            }
        }
        public void SystemError(uint a)
        {
            if (m_SystemErrorDelegate != null)
            {
                m_SystemErrorDelegate(a);
            }
        }
        /// <summary>
        /// The data array is handed to the handler as received; no copy is made here.
        /// </summary>
        public void NewMessage(ulong a, byte b, byte[] c)
        {
            if (m_NewMessageDelegate != null)
            {
                m_NewMessageDelegate(a, b, c);
            }
        }
        public void OwnDeviceOffline(byte a)
        {
            if (m_OwnDeviceOfflineDelegate != null)
            {
                m_OwnDeviceOfflineDelegate(a);
            }
        }
        public void OwnDeviceOnline(byte a)
        {
            if (m_OwnDeviceOnlineDelegate != null)
            {
                m_OwnDeviceOnlineDelegate(a);
            }
        }
        public void PutDequeEmpty()
        {
            if (m_PutDequeEmptyDelegate != null)
            {
                m_PutDequeEmptyDelegate();
            }
        }
        public void NetworkCheckFinished()
        {
            if (m_NetworkCheckFinishedDelegate != null)
            {
                m_NetworkCheckFinishedDelegate();
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly creates sinks; every field starts cleared.
        /// </summary>
        internal _ISrvObjEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_NewAddressDelegate = null;
            m_SystemErrorDelegate = null;
            m_NewMessageDelegate = null;
            m_OwnDeviceOfflineDelegate = null;
            m_OwnDeviceOnlineDelegate = null;
            m_PutDequeEmptyDelegate = null;
            m_NetworkCheckFinishedDelegate = null;
        }

}



/// <summary>
/// ComVisible false keeps these delegate types out of what COM sees; only the provider and the sink
/// use them, on the managed side.
/// </summary>
[ComVisible (false)]
public delegate void _ISrvObjEvents_NewAddressEventHandler([In]  byte ownadr, [In]  byte type);
[ComVisible (false)]
public delegate void _ISrvObjEvents_SystemErrorEventHandler([In]  uint errcode);
[ComVisible (false)]
public delegate void _ISrvObjEvents_NewMessageEventHandler([In]  ulong fulladr, [In]  byte code, [In]  byte[] data);
[ComVisible (false)]
public delegate void _ISrvObjEvents_OwnDeviceOfflineEventHandler([In]  byte ownadr);
[ComVisible (false)]
public delegate void _ISrvObjEvents_OwnDeviceOnlineEventHandler([In]  byte ownadr);
[ComVisible (false)]
public delegate void _ISrvObjEvents_PutDequeEmptyEventHandler();
[ComVisible (false)]
public delegate void _ISrvObjEvents_NetworkCheckFinishedEventHandler();
}
