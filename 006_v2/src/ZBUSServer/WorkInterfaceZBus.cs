/*
 * Bus server contract: start, stop, add or remove device addresses, send coded data to an abonent
 * and check the network, with results reported through events for messages, new addresses, device
 * online and offline, errors and an empty queue.
 */
using System;

namespace ZBUSServer
{
    public interface WorkInterfaceZBus
    {
        event EventHandler<NewAddressEventArgs> NewAddress;
        event EventHandler<NewMessageEventArgs> NewMessage;
        event EventHandler<OwnDeviceEventArgs> OwnDeviceOffline;
        event EventHandler<OwnDeviceEventArgs> OwnDeviceOnline;
        event EventHandler PutDequeEmpty;
        event EventHandler<SystemErrorEventArgs> SystemError;

        int Start(byte port);
        int Start();
        uint Stop();
        int AddDevice(byte adr);
        int RemoveDevice(byte adr);
        uint Send(byte abonent, ulong address, byte code, byte[] data);
        void CheckNetwork();
    }
}
