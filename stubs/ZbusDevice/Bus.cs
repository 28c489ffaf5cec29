// Stand-in for the bus devices of a PH / Зевс panel on ZBUS (the devices that ZBUSServer.SrvObjClass polls):
// the device side of the wire protocol (AA-framed requests with 88-escaping, MACK, ZONEACK, the CCRC checksum of 006)
// and, per device, only what the program's own commands ask for, kept in memory: its own events, repeated until
// MACK; type and serial number; configuration pages as written, the erase before a write and the reset after it;
// users (page 1, page 2, deletion by password; the password list); a journal of the events it sent; a login refused until the right 6-character password (none needed where no password is set), and logout.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZBUSServer;

namespace ZbusDevice
{
    /// <summary>One device on the bus: what it holds between requests.</summary>
    public class Device
    {
        public readonly byte Adr;
        public bool Online = true;                      // false: it does not answer at all
        public readonly Queue<byte[]> Events = new Queue<byte[]>();   // own messages: code, A1, A0, data…; the head repeats until MACK
        public bool EventSent;                          // the head event went out and waits for MACK
        public bool ZonePending;                        // a zone broadcast came: ZONEACK on the next reply
        public bool LoggedIn, ConfigMode;
        public bool Reserve;                            // works as the reserve mate of a panel (not in the main mode)
        public readonly Dictionary<int, byte[]> ConfigPages = new Dictionary<int, byte[]>();  // key A1<<8|A0
        public readonly List<byte[]> Users = new List<byte[]>();      // 61 bytes: name 14, password 6, access, groups
        public readonly List<byte[]> Journal = new List<byte[]>();   // 18-byte records, index 1..Count

        public Device(byte adr) { Adr = adr; }
    }

    /// <summary>The devices behind one connection and the frames they exchange with the master.</summary>
    public class Bus
    {
        // command and notice codes (003's ZBUS.COMMANDS / ZBUS.NOTICES)
        const byte CMD_POLL = 0x00, CMD_GET_CONFIG_PAGE = 0x01, CMD_LOG_PAGE = 0x08, CMD_GET_TYPE = 0x0A,
            CMD_GET_SN = 0x0D, CMD_LOG_POS = 0x10, CMD_LOGIN = 0x15, CMD_LOGOUT = 0x16, CMD_GET_USER_PAGE = 0x17,
            CMD_SET_USER_PAGE = 0x18, CMD_SET_CONFIG_PAGE = 0x81, CMD_CONFIG_MODE = 0x8C, CMD_RESET_FULL = 0xD0,
            CMD_STATE_READ_ADDRESS = 0x0E, CMD_CHANGE_RESERVE_MODE = 0x19;
        const byte EVENT_CONFIG_ERASED = 0x40, ERROR_BAD_COMMAND = 0xA1, ERROR_LOGIN = 0xA4, ERROR_BAD_ADDRESS = 0xA5,
            ERROR_UNDER_PRIVILIGIES = 0xA7, STATE_CONFIG_PAGE = 0xB2, STATE_LOG_PAGE = 0xB4, STATE_LOG = 0xB7,
            STATE_USER_PAGE = 0xB8, STATE_TYPE = 0xBB, STATE_SERIAL_NUMBER = 0xBC, EVENT_RESET = 0xC0,
            EVENT_CONFIG_MODE_SET = 0xCC, EVENT_USER_LOGIN = 0xEF, EVENT_USER_LOGOUT = 0xF0,
            STATE_ADDRESS = 0xB1, EVENT_RESERVE_MODE_CHANGED = 0x41;

        readonly Dictionary<byte, Device> devices = new Dictionary<byte, Device>();
        readonly byte[] type, serial, password;

        public Bus(byte[] type, byte[] serial, string password)
        {
            this.type = type;
            this.serial = serial;
            this.password = Encoding.GetEncoding(1251).GetBytes(password);
        }

        public Device this[byte adr] { get { lock (this) return devices[adr]; } }

        public void Add(byte adr) { lock (this) devices[adr] = new Device(adr); }

        /// <summary>Queues an event of the device's own; it goes out on the next polls until MACK.</summary>
        public void RaiseEvent(byte adr, byte code, byte[] data)
        {
            lock (this)
            {
                devices[adr].Events.Enqueue(new[] { code, (byte)0, (byte)0 }.Concat(data).ToArray());
            }
        }

        public void SetOnline(byte adr, bool online) { lock (this) devices[adr].Online = online; }

        /// <summary>A whole unstuffed master frame (ctrl … c2, without AA); returns the stuffed reply or null.</summary>
        public byte[] Handle(byte[] f)
        {
            lock (this)
            {
                if (f.Length < 5 || f[1] != f.Length) return null;
                var crc = new CCRC(f, 0, (byte)(f.Length - 2));
                if (crc.get_highCRC() != f[f.Length - 2] || crc.get_lowCRC() != f[f.Length - 1]) return null;
                int kind = f[0] & 3;
                bool mack = (f[0] & 0x80) != 0;
                if (kind == 2)
                {   // zone broadcast: no answer, every device confirms it on its next reply
                    foreach (var d in devices.Values) d.ZonePending = true;
                    return null;
                }
                int at = kind == 1 ? 3 : 5;             // index of the code
                if (f.Length < at + 3) return null;
                byte a1 = kind == 1 ? (byte)0 : f[3], a0 = kind == 1 ? (byte)0 : f[4];
                byte[] data = new byte[0];
                int rest = f.Length - 2 - (at + 1);     // [n][data…][tail…]
                if (rest > 0)
                {
                    if (rest != 1 + f[at + 1]) return null;     // higher-level address tails: no such device here
                    data = new byte[f[at + 1]];
                    Array.Copy(f, at + 2, data, 0, data.Length);
                }
                Device dev;
                if (!devices.TryGetValue(f[2], out dev) || !dev.Online) return null;
                if (mack && dev.EventSent)
                {
                    dev.Events.Dequeue();
                    dev.EventSent = false;
                }
                byte code = f[at];
                byte[] reply;
                if (code == CMD_POLL)
                {
                    if (dev.Events.Count > 0)
                    {
                        var ev = dev.Events.Peek();
                        if (!dev.EventSent && (ev[0] & 0xF0) != 0xB0) Record(dev, ev[0], ev[1], ev[2]);   // states are no events
                        dev.EventSent = true;
                        reply = Reply(dev, ev[0], ev.Skip(3).ToArray(), ev[1], ev[2]);
                    }
                    else
                        reply = Reply(dev, 0, null, 0, 0);
                }
                else
                    reply = Command(dev, code, a1, a0, data);
                dev.ZonePending = false;
                return Stuff(reply);
            }
        }

        byte[] Command(Device dev, byte code, byte a1, byte a0, byte[] data)
        {
            int page = a1 << 8 | a0;
            byte[] held;
            switch (code)
            {
                case CMD_GET_TYPE:
                    return Reply(dev, STATE_TYPE, type, a1, a0);
                case CMD_GET_SN:
                    return Reply(dev, STATE_SERIAL_NUMBER, serial, a1, a0);
                case CMD_CONFIG_MODE:
                    dev.ConfigMode = true;
                    return Event(dev, EVENT_CONFIG_MODE_SET, a1, a0);
                case CMD_SET_CONFIG_PAGE:
                    if (data.Length > 0)
                    {
                        dev.ConfigPages[page] = data;
                        return Reply(dev, 0, null, 0, 0);
                    }
                    if (!dev.LoggedIn && password.Length > 0)   // a device with no password set needs no login
                        return Reply(dev, ERROR_UNDER_PRIVILIGIES, null, a1, a0);
                    dev.ConfigPages.Clear();            // the erase that begins a write
                    return Event(dev, EVENT_CONFIG_ERASED, a1, a0);
                case CMD_GET_CONFIG_PAGE:
                    dev.ConfigPages.TryGetValue(page, out held);
                    return Reply(dev, STATE_CONFIG_PAGE, held, a1, a0);
                case CMD_SET_USER_PAGE:                 // A1 = 1: page 1 of a user, 2: its page 2, 3: delete by password
                    SetUser(dev, a1, data);
                    return Reply(dev, 0, null, 0, 0);
                case CMD_GET_USER_PAGE:
                    if (a1 == 3)                        // the passwords, 6 bytes each, 0 ends the list
                        return Reply(dev, STATE_USER_PAGE, dev.Users.SelectMany(u => u.Skip(14).Take(6)).Concat(new byte[1]).ToArray(), a1, a0);
                    held = dev.Users.FirstOrDefault(u => u.Skip(14).Take(6).SequenceEqual(data));
                    if (held == null)
                        return Reply(dev, STATE_USER_PAGE, null, a1, a0);
                    dev.Events.Enqueue(new byte[] { STATE_USER_PAGE, 2, 0 }.Concat(held.Skip(32)).ToArray());   // page 2 follows
                    return Reply(dev, STATE_USER_PAGE, held.Take(32).ToArray(), 1, 0);
                case CMD_LOG_POS:
                    return Reply(dev, STATE_LOG, BitConverter.GetBytes((ushort)dev.Journal.Count), a1, a0);
                case CMD_LOG_PAGE:
                    int index = data.Length >= 2 ? BitConverter.ToUInt16(data, 0) : 0;
                    if (index < 1)
                        return Reply(dev, ERROR_BAD_ADDRESS, null, a1, a0);
                    return Reply(dev, STATE_LOG_PAGE, index <= dev.Journal.Count ? dev.Journal[index - 1] : Enumerable.Repeat((byte)0xFF, 18).ToArray(), a1, a0);   // a page not written yet is blank (erased: 0xFF)
                case CMD_LOGIN:
                    if (password.Length != 6 || !data.SequenceEqual(password))
                        return Reply(dev, ERROR_LOGIN, null, a1, a0);
                    dev.LoggedIn = true;
                    return Event(dev, EVENT_USER_LOGIN, a1, a0);
                case CMD_LOGOUT:
                    dev.LoggedIn = false;
                    return Event(dev, EVENT_USER_LOGOUT, a1, a0);
                case CMD_STATE_READ_ADDRESS:            // [2] internal fault, [3] 1: main mode, [4] link to the mate lost
                    return Reply(dev, STATE_ADDRESS, new byte[] { 0, 0, 0, (byte)(dev.Reserve ? 0 : 1), 0 }, a1, a0);
                case CMD_CHANGE_RESERVE_MODE:           // main <-> reserve; [0] 1: now in the main mode
                    dev.Reserve = !dev.Reserve;
                    Record(dev, EVENT_RESERVE_MODE_CHANGED, a1, a0);
                    return Reply(dev, EVENT_RESERVE_MODE_CHANGED, new byte[] { (byte)(dev.Reserve ? 0 : 1) }, a1, a0);
                case CMD_RESET_FULL:                    // the reset that ends a write: the device restarts
                    dev.LoggedIn = false;
                    dev.ConfigMode = false;
                    return Event(dev, EVENT_RESET, a1, a0);
                default:
                    return Reply(dev, ERROR_BAD_COMMAND, new[] { code }, a1, a0);
            }
        }

        /// <summary>Users as the program writes them: page 1 (name, password, access, groups) replaces the user with
        /// that password or adds one, page 2 (the rest of the groups) completes it, a password alone deletes its user.</summary>
        public void SetUser(Device dev, byte page, byte[] data)
        {
            var pwd = (page == 1 ? data.Skip(14) : data).Take(6).ToArray();
            int i = dev.Users.FindIndex(u => u.Skip(14).Take(6).SequenceEqual(pwd));
            if (page == 3 || page == 1)
            {
                if (i >= 0) dev.Users.RemoveAt(i);
                if (page == 1) dev.Users.Add(data.Concat(new byte[61]).Take(61).ToArray());
            }
            else if (page == 2 && dev.Users.Count > 0)
                Array.Copy(data, 0, dev.Users[dev.Users.Count - 1], 32, Math.Min(data.Length, 29));
        }

        /// <summary>An answer that is an event of the device: it goes into its journal too.</summary>
        byte[] Event(Device dev, byte code, byte a1, byte a0)
        {
            Record(dev, code, a1, a0);
            return Reply(dev, code, null, a1, a0);
        }

        /// <summary>Journal record: index, notice, device type, address, time and date (as 003's journal reader takes them).</summary>
        void Record(Device dev, byte code, byte a1, byte a0)
        {
            var r = new byte[18];
            var now = DateTime.Now;
            BitConverter.GetBytes((ushort)(dev.Journal.Count + 1)).CopyTo(r, 0);
            r[2] = code;
            r[3] = type[0];
            r[7] = dev.Adr; r[8] = a1; r[9] = a0;
            r[12] = (byte)now.Hour; r[13] = (byte)now.Minute; r[14] = (byte)now.Second;
            r[15] = (byte)now.Day; r[16] = (byte)now.Month; r[17] = (byte)(now.Year % 100);
            dev.Journal.Add(r);
        }

        /// <summary>Reply body: plain [ctrl][len][code]([n][data]) or, for a sub-address, transport
        /// [ctrl|1][len][A2][A1][A0][code]([n][data]); then the checksum.</summary>
        byte[] Reply(Device dev, byte code, byte[] data, byte a1, byte a0)
        {
            var b = new List<byte>();
            bool transport = (a1 | a0) != 0;
            b.Add((byte)((transport ? 1 : 0) | (dev.ZonePending ? 0x80 : 0)));
            b.Add(0);
            if (transport) { b.Add(dev.Adr); b.Add(a1); b.Add(a0); }
            b.Add(code);
            if (data != null && data.Length > 0) { b.Add((byte)data.Length); b.AddRange(data); }
            b[1] = (byte)(b.Count + 2);
            var body = b.ToArray();
            var crc = new CCRC(body, 0, (byte)body.Length);
            b.Add(crc.get_highCRC());
            b.Add(crc.get_lowCRC());
            return b.ToArray();
        }

        /// <summary>88-escaping of every byte: AA → 88 22, 88 → 88 00.</summary>
        public static byte[] Stuff(byte[] body)
        {
            var o = new List<byte>();
            foreach (var x in body)
            {
                if (x == 0xAA) { o.Add(0x88); o.Add(0x22); }
                else if (x == 0x88) { o.Add(0x88); o.Add(0x00); }
                else o.Add(x);
            }
            return o.ToArray();
        }
    }

    /// <summary>Cuts the master's byte stream into unstuffed frames (AA starts one, len ends it).</summary>
    public class FrameReader
    {
        List<byte> frame;
        bool escape;

        public IEnumerable<byte[]> Feed(byte[] buf, int count)
        {
            for (int i = 0; i < count; i++)
            {
                byte x = buf[i];
                if (x == 0xAA) { frame = new List<byte>(); escape = false; continue; }
                if (frame == null) continue;
                if (escape)
                {
                    escape = false;
                    if (x == 0x22) x = 0xAA;
                    else if (x == 0x00) x = 0x88;
                    else { frame = null; continue; }
                }
                else if (x == 0x88) { escape = true; continue; }
                frame.Add(x);
                if (frame.Count >= 2 && frame.Count == frame[1])
                {
                    yield return frame.ToArray();
                    frame = null;
                }
            }
        }
    }
}
