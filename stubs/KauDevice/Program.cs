// KauDevice: a stand-in for a KAU (the controller of an addressable loop) at the other end of UniLib's UniClient,
// for running 001/004 (and the tests) with no KAU attached. It speaks the KAU side of UniLib's protocol (Common.Messages):
// frames "KAU number, code, data…, CRC-8 (1-Wire)", on a pseudo-terminal linked as COM<n> in the working directory,
// where Mono opens "COM<n>" (start the program there with stubs/ZbusDevice's ioctlshim.so preloaded, see README).
// It answers only what the program asks, from what it was given or holds: the state-change poll from a buffer of
// changes, the buffer count, pages of its device database, an addressed device's state bytes, the line controller's state.
//   mono KauDevice.exe --com N [--kau 1] [--id 1234] [--ver 1] [--dev ADR:TYPE:ID[,…]]   (hex)
// Console commands (hex): "kau S0 S1" KAU state bits, "kl B" line-controller state, "state ADR B1 [B2 B3]" a device's
// state, "lost ADR" / "back ADR" a device's connection; each change is buffered for the poll. "quit" ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace KauDevice
{
    /// <summary>What the KAU holds, and its answer to each request.</summary>
    public class Kau
    {
        public const int RecordsPerPage = 4;
        public readonly byte Number;
        public byte[] State = { 0x01, 0x03 };           // "БД ОК", "Работа АЛ1", "Работа АЛ2"
        public byte[] ID;
        public byte Version;
        public byte KL = 0x15;                          // КЛ: "Работа АЛ1", "Работа АЛ2", "Норма"
        public readonly List<byte[]> Db = new List<byte[]>();                       // records: adr, type, ID low, ID up, 0, CRC
        public readonly Dictionary<byte, byte[]> DevStates = new Dictionary<byte, byte[]>();
        public readonly Queue<byte[]> Changes = new Queue<byte[]>();                // answers to the poll

        public Kau(byte number, byte[] id, byte version) { Number = number; ID = id; Version = version; }

        public static byte Crc(IEnumerable<byte> data)
        {
            byte crc = 0;
            foreach (var d in data)
            {
                crc ^= d;
                for (int i = 0; i < 8; i++) crc = (byte)((crc & 1) != 0 ? (crc >> 1) ^ 0x8C : crc >> 1);
            }
            return crc;
        }

        public void AddDevice(byte adr, byte type, byte idLow, byte idUp)
        {
            var rec = new List<byte> { adr, type, idLow, idUp, 0 };
            rec.Add(Crc(rec));
            lock (this) { Db.Add(rec.ToArray()); DevStates[adr] = new byte[] { 0xFF, 0xFF, 0xFF }; }
        }

        public void SetKauState(byte s0, byte s1)
        {
            lock (this) { State = new[] { s0, s1 }; Changes.Enqueue(new byte[] { 0x21, s0, s1, ID[0], ID[1], Version }); }
        }

        public void SetDevState(byte adr, byte[] state)
        {
            lock (this) { DevStates[adr] = state; Changes.Enqueue(new byte[] { 0x25, adr }.Concat(state).ToArray()); }
        }

        public void SetConnection(byte adr, bool online)
        {
            lock (this) Changes.Enqueue(new byte[] { (byte)(online ? 0x23 : 0x22), adr });
        }

        /// <summary>The answer (code and data) to a request frame's code and data, or null.</summary>
        public byte[] Answer(byte code, byte[] data)
        {
            lock (this)
                switch (code)
                {
                    case 0x10: return Changes.Count > 0 ? Changes.Dequeue() : new byte[] { 0x20 };   // изменение состояния
                    case 0x14: return new[] { (byte)0x13, (byte)Changes.Count };                    // сообщений в буфере
                    case 0x05:                                                                        // страница БД
                        if (data.Length < 1) return null;
                        var page = Db.Skip(data[0] * RecordsPerPage).Take(RecordsPerPage).SelectMany(r => r);
                        bool last = (data[0] + 1) * RecordsPerPage >= Db.Count;
                        return new[] { (byte)(last ? 0x42 : 0x41) }.Concat(page).ToArray();
                    case 0x24:                                                                        // данные для АУ
                        if (data.Length < 2) return null;
                        byte[] st;
                        if (!DevStates.TryGetValue(data[0], out st)) return new byte[] { 0x22, data[0] };
                        return new byte[] { 0x25, data[0] }.Concat(st.Take(data[1] >> 4)).ToArray();
                    case 0x26:                                                                        // статус КЛ
                        return data.Length > 0 && data[0] == 0x80 ? new byte[] { 0x24, KL } : null;
                }
            return null;
        }

        /// <summary>A whole frame to this KAU (number, code, data, CRC) in, the answer frame out, or null.</summary>
        public byte[] Handle(List<byte> frame)
        {
            if (frame[0] != Number) return null;
            var a = Answer(frame[1], frame.Skip(2).Take(frame.Count - 3).ToArray());
            if (a == null) return null;
            var r = new List<byte> { Number };
            r.AddRange(a);
            r.Add(Crc(r));
            return r.ToArray();
        }
    }

    /// <summary>The KAU on a pseudo-terminal linked as COM&lt;n&gt; in the working directory.</summary>
    public class Port : IDisposable
    {
        readonly int master, keep;
        readonly string link;
        volatile bool stopped;

        public Port(Kau kau, int n)
        {
            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                throw new InvalidOperationException("no pseudo-terminal");
            string slave = Marshal.PtrToStringAnsi(ptsname(master));
            keep = open_(slave, O_RDWR | O_NOCTTY);     // held open: the master reads on while the port is closed
            var t = new byte[256];
            tcgetattr(keep, t);
            cfmakeraw(t);
            tcsetattr(keep, 0, t);
            link = "COM" + n;
            unlink(link);
            symlink(slave, link);
            new Thread(() => Serve(kau)) { IsBackground = true }.Start();
        }

        void Serve(Kau kau)
        {
            var frame = new List<byte>();
            var buf = new byte[256];
            int n;
            while (!stopped && (n = (int)read(master, buf, (IntPtr)buf.Length)) > 0)
                for (int i = 0; i < n; i++)
                {
                    frame.Add(buf[i]);
                    if (frame.Count < 3 || Kau.Crc(frame) != 0) { if (frame.Count > 300) frame.Clear(); continue; }
                    var r = kau.Handle(frame);
                    frame.Clear();
                    if (r != null) write(master, r, (IntPtr)r.Length);
                }
        }

        public void Dispose()
        {
            stopped = true;
            unlink(link);
            close(keep);
            close(master);
        }

        const int O_RDWR = 2, O_NOCTTY = 0x100;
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
        static byte H(string s) { return byte.Parse(s, NumberStyles.HexNumber); }

        static void Main(string[] args)
        {
            var opt = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2) opt[args[i]] = args[i + 1];
            string v;
            var id = opt.TryGetValue("--id", out v) ? v.PadLeft(4, '0') : "0001";
            var kau = new Kau(opt.TryGetValue("--kau", out v) ? H(v) : (byte)1, new[] { H(id.Substring(2)), H(id.Substring(0, 2)) },
                opt.TryGetValue("--ver", out v) ? H(v) : (byte)1);
            if (opt.TryGetValue("--dev", out v))
                foreach (var d in v.Split(',').Select(s => s.Split(':')))
                {
                    var did = d[2].PadLeft(4, '0');
                    kau.AddDevice(H(d[0]), H(d[1]), H(did.Substring(2)), H(did.Substring(0, 2)));
                }
            using (new Port(kau, int.Parse(opt["--com"])))
            {
                Console.WriteLine("KAU {0:X2} on COM{1}", kau.Number, opt["--com"]);
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    var w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (w.Length < 2) continue;
                    byte[] b;
                    try { b = w.Skip(1).Select(H).ToArray(); }
                    catch (FormatException) { Console.WriteLine("? hex bytes expected"); continue; }
                    switch (w[0])
                    {
                        case "kau": if (b.Length > 1) kau.SetKauState(b[0], b[1]); break;
                        case "kl": lock (kau) kau.KL = b[0]; break;
                        case "state": if (b.Length > 1) kau.SetDevState(b[0], b.Skip(1).ToArray()); break;
                        case "lost": kau.SetConnection(b[0], false); break;
                        case "back": kau.SetConnection(b[0], true); break;
                    }
                }
            }
        }
    }
}
