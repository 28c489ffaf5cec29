// ZbusDevice: a stand-in for the ZBUS bus devices of a PH / Зевс panel, for running the program (and the tests)
// with no panel attached. It serves the bus on 127.0.0.1 over TCP (006 connects to it) and UDP (it replies to the
// master's local port), and on a serial port: a pseudo-terminal linked as COM<n> in the working directory, which is
// where Mono opens "COM<n>" (start the program there, with ioctlshim.so preloaded, see README); while it serves the
// port, "COM<n>" stands in the registry's list of serial ports (HKLM\HARDWARE\DEVICEMAP\SERIALCOMM), as on Windows.
//   mono ZbusDevice.exe --adr 5[,6…] [--tcp P] [--udp P:L] [--com N] [--type 21-01-07] [--sn 01-05] [--password 123456]
//     [--users Инсталлятор:123456,Администратор:654321] (the users every device holds at the start)
//     [--reserve 31[,…]] (the devices that start as the reserve panel of their pair, as after the command 0x19)
// Console commands: "event <adr> <code> [data…]" (hex) raises an event of the device's own,
// "off <adr>" / "on <adr>" stops / resumes its answers, "quit".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;

namespace ZbusDevice
{
    /// <summary>The bus served over TCP, UDP and a pseudo-terminal.</summary>
    public class Server
    {
        public readonly Bus Bus;
        readonly List<IDisposable> open = new List<IDisposable>();
        volatile bool stopped;

        public Server(Bus bus) { Bus = bus; }

        /// <summary>Listens on 127.0.0.1:port; every client gets the replies to its frames.</summary>
        public void StartTcp(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            open.Add(new Closer(listener.Stop));
            Run(() =>
            {
                while (!stopped)
                {
                    var client = listener.AcceptTcpClient();
                    lock (open) open.Add(client);
                    Run(() =>
                    {
                        var s = client.GetStream();
                        Serve(s.Read, (b) => s.Write(b, 0, b.Length));
                    });
                }
            });
        }

        /// <summary>Takes frames on 127.0.0.1:port and sends the replies to 127.0.0.1:replyPort.</summary>
        public void StartUdp(int port, int replyPort)
        {
            var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            open.Add(udp);
            var to = new IPEndPoint(IPAddress.Loopback, replyPort);
            var reader = new FrameReader();
            Run(() =>
            {
                while (!stopped)
                {
                    IPEndPoint from = null;
                    var d = udp.Receive(ref from);
                    foreach (var f in reader.Feed(d, d.Length))
                    {
                        var r = Bus.Handle(f);
                        if (r != null) udp.Send(r, r.Length, to);
                    }
                }
            });
        }

        /// <summary>A pseudo-terminal linked as COM&lt;n&gt; in the working directory, listed as a serial port while it is served.</summary>
        public void StartCom(int n)
        {
            int master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                throw new InvalidOperationException("no pseudo-terminal");
            string slave = Marshal.PtrToStringAnsi(ptsname(master));
            int keep = open_(slave, O_RDWR | O_NOCTTY);     // held open: the master reads on while the port is closed
            var t = new byte[256];
            tcgetattr(keep, t);
            cfmakeraw(t);
            tcsetattr(keep, 0, t);
            string link = "COM" + n;
            unlink(link);
            symlink(slave, link);
            SerialList(@"\Device\ZbusDevice" + n, link);
            open.Add(new Closer(() => { SerialList(@"\Device\ZbusDevice" + n, null); unlink(link); close(keep); close(master); }));
            Console.WriteLine("{0} -> {1}", link, slave);
            Run(() => Serve((b, o, c) => (int)read(master, b, (IntPtr)c), (b) => write(master, b, (IntPtr)b.Length)));
        }

        /// <summary>Enters (or, with null, takes out) a port in the list of serial ports where Windows' serial driver lists them
        /// and the program reads them: Mono's registry. Stand-ins started together take turns, each reading the list afresh.</summary>
        static void SerialList(string name, string port)
        {
            int turn = open_(typeof(Server).Assembly.Location, 0);
            flock(turn, LOCK_EX);
            using (var ports = Registry.LocalMachine.CreateSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
                if (port != null) ports.SetValue(name, port); else ports.DeleteValue(name, false);
            close(turn);
        }

        void Serve(Func<byte[], int, int, int> rd, Action<byte[]> wr)
        {
            var reader = new FrameReader();
            var buf = new byte[512];
            int n;
            while (!stopped && (n = rd(buf, 0, buf.Length)) > 0)
                foreach (var f in reader.Feed(buf, n))
                {
                    var r = Bus.Handle(f);
                    if (r != null) wr(r);
                }
        }

        static void Run(Action a)
        {
            new Thread(() => { try { a(); } catch (Exception) { } }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            stopped = true;
            lock (open) foreach (var o in open) o.Dispose();
        }

        class Closer : IDisposable
        {
            readonly Action a;
            public Closer(Action a) { this.a = a; }
            public void Dispose() { a(); }
        }

        const int O_RDWR = 2, O_NOCTTY = 0x100, LOCK_EX = 2;
        [DllImport("libc")] static extern int flock(int fd, int operation);
        [DllImport("libc")] static extern int posix_openpt(int flags);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc", EntryPoint = "open")] static extern int open_(string path, int flags);
        [DllImport("libc")] static extern int close(int fd);
        [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] static extern int tcsetattr(int fd, int when, byte[] termios);
        [DllImport("libc")] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern int symlink(string target, string link);
        [DllImport("libc")] static extern int unlink(string path);
    }

    static class Program
    {
        static byte[] Hex(string s)
        {
            return s.Split(new[] { '-', ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => byte.Parse(x, NumberStyles.HexNumber)).ToArray();
        }

        static int Main(string[] args)
        {
            var opt = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2) opt[args[i]] = args[i + 1];
            if (!opt.ContainsKey("--adr"))
            {
                Console.Error.WriteLine("usage: ZbusDevice --adr 5[,6…] [--tcp P] [--udp P:L] [--com N] [--type 21-01-07] [--sn 01-05] [--password 123456]");
                return 1;
            }
            string v;
            var bus = new Bus(Hex(opt.TryGetValue("--type", out v) ? v : "00"), Hex(opt.TryGetValue("--sn", out v) ? v : "00"),
                opt.TryGetValue("--password", out v) ? v : "000000");
            foreach (var a in opt["--adr"].Split(','))
            {
                bus.Add(byte.Parse(a));
                foreach (var u in (opt.TryGetValue("--users", out v) ? v : "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var page = new byte[32];
                    var enc = System.Text.Encoding.GetEncoding(1251);
                    enc.GetBytes(u.Split(':')[0]).CopyTo(page, 0);
                    enc.GetBytes(u.Split(':')[1]).CopyTo(page, 14);
                    bus.SetUser(bus[byte.Parse(a)], 1, page);
                }
            }
            foreach (var a in (opt.TryGetValue("--reserve", out v) ? v : "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                bus[byte.Parse(a)].Reserve = true;
            var srv = new Server(bus);
            if (opt.TryGetValue("--tcp", out v)) srv.StartTcp(int.Parse(v));
            if (opt.TryGetValue("--udp", out v)) srv.StartUdp(int.Parse(v.Split(':')[0]), int.Parse(v.Split(':')[1]));
            if (opt.TryGetValue("--com", out v)) srv.StartCom(int.Parse(v));
            Console.CancelKeyPress += delegate { srv.Stop(); };     // Ctrl+C ends it as "quit" does
            Console.WriteLine("ZbusDevice: devices {0} ready", opt["--adr"]);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    if (w.Length >= 3 && w[0] == "event")
                        bus.RaiseEvent(byte.Parse(w[1]), Hex(w[2])[0], Hex(string.Join(" ", w.Skip(3))));
                    else if (w.Length == 2 && (w[0] == "off" || w[0] == "on"))
                        bus.SetOnline(byte.Parse(w[1]), w[0] == "on");
                    else if (w.Length == 1 && w[0] == "quit")
                        break;
                    else if (w.Length > 0)
                        Console.WriteLine("? event <adr> <code> [data…] | off <adr> | on <adr> | quit");
                }
                catch (Exception e) { Console.WriteLine(e.Message); }
            }
            if (line == null) Thread.Sleep(Timeout.Infinite);   // started with no console: serve until killed
            srv.Stop();
            return 0;
        }
    }
}
