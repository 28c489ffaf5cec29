using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using ZBUSServer;
using ZbusDevice;

namespace Olimp.Tests
{
    /// <summary>006's ZBUS master (SrvObjClass) against the stand-in bus devices of stubs/ZbusDevice.</summary>
    public class ZbusServerTests : IDisposable
    {
        const byte Adr = 5;
        readonly Bus bus = new Bus(new byte[] { 0x21, 1, 7 }, new byte[] { 1, 5 }, "123456");
        readonly Server device;
        readonly List<string> events = new List<string>();
        readonly string logDir = Path.Combine(Path.GetTempPath(), "zbus-tests-" + Guid.NewGuid().ToString("N")) + "/";
        SrvObjClass srv;

        public ZbusServerTests()
        {
            bus.Add(Adr);
            device = new Server(bus);
            Directory.CreateDirectory(logDir);
        }

        public void Dispose()
        {
            if (srv != null) { srv.Stop(); srv.CloseSrvObj(); }
            device.Stop();
            try { Directory.Delete(logDir, true); } catch (Exception) { }
        }

        internal static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        SrvObjClass Create(ConnectType type, int port, int localPort = 0)
        {
            var p = new PortPropertie { CType = type, IPName = "127.0.0.1", PortName = port, PortReadTimeout = 100, MaxOfflinePollings = 3 };
            if (localPort != 0) p.PortLocalName = localPort;
            srv = new SrvObjClass(logDir, p);
            srv.SystemError += (s, e) => Add(string.Format("SystemError {0:x} {1}", e.ErrorCode, e.ErrorCodeDop));
            srv.NewMessage += (s, e) => Add(string.Format("NewMessage {0:x} {1:x2} {2}", e.Fulladr, e.Code, BitConverter.ToString(e.data)));
            srv.OwnDeviceOnline += (s, e) => Add("Online " + e.OwnAdr);
            srv.OwnDeviceOffline += (s, e) => Add("Offline " + e.OwnAdr);
            return srv;
        }

        void Add(string e) { lock (events) { events.Add(e); Monitor.PulseAll(events); } }

        int Count(string e) { lock (events) return events.Count(x => x == e); }

        void WaitFor(string e) { WaitFor(e, x => x == e); }

        void WaitFor(string what, Func<string, bool> match)
        {
            var end = DateTime.Now.AddSeconds(10);
            lock (events)
            {
                while (!events.Any(match) && DateTime.Now < end)
                    Monitor.Wait(events, 100);
                Assert.True(events.Any(match), "no " + what + " in: " + string.Join("; ", events));
            }
        }

        void StartedWithDevice()
        {
            Assert.Equal(0, srv.Start());
            WaitFor("SystemError 0 0");
            Assert.Equal(0, srv.AddDevice(Adr));
            WaitFor("Online 5");
        }

        [Fact]
        public void Tcp_PollsDeviceAnswersCommandsNoticesOfflineAndStops()
        {
            int port = FreePort();
            device.StartTcp(port);
            Create(ConnectType.TCP, port);
            StartedWithDevice();

            Assert.Equal(0u, srv.Send(1, (ulong)Adr << 16, 0x0A, null));
            WaitFor("NewMessage 50000 bb 21-01-07");

            bus.SetOnline(Adr, false);
            WaitFor("Offline 5");
            bus.SetOnline(Adr, true);
            WaitFor("Online 5");

            Assert.Equal(0, srv.RemoveDevice(Adr));
            Assert.Equal(0, srv.GetDeviceCount());
            Assert.Equal(0u, srv.Stop());
        }

        [Fact]
        public void ReplyWithBadChecksum_IsNoAnswer_TheCommandIsSentAgain()
        {
            int port = FreePort();
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>        // the bus, whose first reply to the command comes with its checksum broken
            {
                try
                {
                    var s = listener.AcceptTcpClient().GetStream();
                    var reader = new FrameReader();
                    var buf = new byte[512];
                    bool broken = false;
                    for (int n; (n = s.Read(buf, 0, buf.Length)) > 0; )
                        foreach (var f in reader.Feed(buf, n))
                        {
                            var r = bus.Handle(f);
                            if (r == null) continue;
                            if (f[f.Length - 3] == 0x0A && !broken) { broken = true; r[r.Length - 1] ^= 1; }
                            s.Write(r, 0, r.Length);
                        }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            Create(ConnectType.TCP, port);
            StartedWithDevice();
            listener.Stop();

            srv.Send(1, (ulong)Adr << 16, 0x0A, null);
            WaitFor("NewMessage 50000 bb 21-01-07");
        }

        [Fact]
        public void Udp_PollsDeviceAndAnswersCommands()
        {
            int port = FreePort(), local = FreePort();
            device.StartUdp(port, local);
            Create(ConnectType.UDP, port, local);
            StartedWithDevice();

            srv.Send(1, (ulong)Adr << 16, 0x0D, null);
            WaitFor("NewMessage 50000 bc 01-05");
        }

        [Fact]
        public void Start_WhereNothingListens_ReportsStartFailure()
        {
            Create(ConnectType.TCP, FreePort());

            Assert.NotEqual(0, srv.Start());
            WaitFor("START_FAIL", x => x.StartsWith("SystemError ") && x.EndsWith(" 40"));
            Assert.Equal(0u, srv.Send(1, (ulong)Adr << 16, 0x0A, null));
        }

        [Fact]
        public void Frames_EscapeAaAnd88_AndCarryTheSubAddressBothWays()
        {
            int port = FreePort();
            device.StartTcp(port);
            Create(ConnectType.TCP, port);
            StartedWithDevice();

            ulong page = ((ulong)Adr << 16) + 0x0102;
            srv.Send(1, page, 0x81, new byte[] { 0xAA, 0x88, 0x03 });
            srv.Send(1, page, 0x01, null);
            WaitFor("NewMessage 50102 b2 AA-88-03");
        }

        [Fact]
        public void OwnEvent_IsDeliveredOnce_ThenAcknowledgedWithMack()
        {
            int port = FreePort();
            device.StartTcp(port);
            Create(ConnectType.TCP, port);
            StartedWithDevice();

            bus.RaiseEvent(Adr, 0xF1, new byte[] { 3 });
            WaitFor("NewMessage 50000 f1 03");
            Thread.Sleep(300);
            Assert.Equal(1, Count("NewMessage 50000 f1 03"));
            Assert.Empty(bus[Adr].Events);
        }

        [Fact]
        public void Send_ToAddressNotAdded_OrWithBadAbonent_IsRefused()
        {
            int port = FreePort();
            device.StartTcp(port);
            Create(ConnectType.TCP, port);
            StartedWithDevice();

            Assert.Equal(PHConst.E_INVALIDARG, srv.Send(3, (ulong)Adr << 16, 0x0A, null));
            srv.Send(1, 6UL << 16, 0x0A, null);
            WaitFor("NewMessage 60000 a5 0A-00-00-00-00-00-00-00-00-00-00-00");
        }
    }
}
