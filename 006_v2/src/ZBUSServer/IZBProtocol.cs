/*
 * Transport contract: open a connection, send raw bytes, read asynchronously, collect received
 * bytes and close, with port checks by number or IP address.
 */
using System.Net;

namespace ZBUSServer
{
    public interface IZBProtocol
    {
        void SetAbortFlag(bool flag);
        string GetDopName(PortPropertie pr);
        bool isPortExist(int port);
        bool isPortExist(System.Net.IPAddress address);
        bool ISOpen();
        uint ClosePort();
        int CreateOpenConnection();
        int AsyncRead();
        int LowSend(byte[] buf, bool inLog, bool DoReset);
        void GetErrorAnsver();
        byte[] AllReceived();
    }
}
