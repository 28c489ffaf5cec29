using System.Net.Sockets;

namespace ZBUSServer
{    
}
