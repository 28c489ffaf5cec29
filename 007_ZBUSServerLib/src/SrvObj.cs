using System.Runtime.InteropServices;

namespace ZBUSServerLib
{
    // the coclass interface of SrvObjClass: its methods and its events
    [ComImport, Guid("4E01F2B8-A6E5-45A3-A560-B2DDFA94B2BC"), CoClass(typeof(SrvObjClass))]
    public interface SrvObj : ISrvObj, _ISrvObjEvents_Event
    {
    }

    // the events of _ISrvObjEvents as .NET events
    [ComVisible(false), ComEventInterface(typeof(_ISrvObjEvents), typeof(_ISrvObjEvents_EventProvider)), TypeLibType((short)0x10)]
    public interface _ISrvObjEvents_Event
    {
        event _ISrvObjEvents_NewAddressEventHandler NewAddress;
        event _ISrvObjEvents_SystemErrorEventHandler SystemError;
        event _ISrvObjEvents_NewMessageEventHandler NewMessage;
        event _ISrvObjEvents_OwnDeviceOfflineEventHandler OwnDeviceOffline;
        event _ISrvObjEvents_OwnDeviceOnlineEventHandler OwnDeviceOnline;
        event _ISrvObjEvents_PutDequeEmptyEventHandler PutDequeEmpty;
        event _ISrvObjEvents_NetworkCheckFinishedEventHandler NetworkCheckFinished;
    }
}
