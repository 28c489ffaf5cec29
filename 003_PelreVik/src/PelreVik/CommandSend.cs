/*
 * Holds one queued command for a device exchange: send, receive and wait codes, the A1/A0 address
 * bytes, a repeat counter, the state to report, and a payload buffer. Every property getter and
 * setter locks the instance. The constructors and InitCopy set fields while holding the same lock.
 * Monitor locks are re-entrant, so property calls inside those blocks do not deadlock. ClearStatus
 * hands back a finished state and returns the slot to idle values. Compare and CompareIO match an
 * incoming reply against the stored codes, addresses and payload.
 */
using System;

namespace PelreVik
{
    public class CommandSend
    {
        /// <summary>
        /// Copy constructor. The new object starts with no buffer, so InitCopy allocates one of
        /// exactly the source's KolByte length.
        /// </summary>
        public CommandSend(CommandSend init)
        {
            InitCopy(init);
        }
        private bool owner; // true - con false - ph
        public bool Owner
        {
            get
            {
                bool ret = false;
                lock (this)
                {
                    ret = owner;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    owner = value;
                }
            }
        }
        private bool send_adr; //  говорит о том, что А0 и А1 надо отсылать
        public bool Send_adr
        {
            get
            {
                bool ret = false;
                lock (this)
                {
                    ret = send_adr;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    send_adr = value;
                }
            }
        }
        private byte numberInList;
        public byte NumberInList
        {
            get
            {
                byte ret = 0;
                lock (this)
                {
                    ret = numberInList;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    numberInList = value;
                }

            }
        }
        private byte kodSend; // продублиован для сортировки
        public byte KodSend
        {
            get
            {
                byte ret = 0;
                lock (this)
                {
                    ret = kodSend;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    kodSend = value;
                }

            }
        }
        private byte kodReceive; // продублиован для сортировки
        public byte KodReceive
        {
            get
            {
                byte ret = 0;
                lock (this)
                {
                    ret = kodReceive;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    kodReceive = value;
                }
            }
        }
        private byte kol_repeat;
        public byte Kol_repeat
        {
            get
            {
                byte ret = 0;
                lock (this)
                {
                    ret = kol_repeat;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    kol_repeat = value;
                }
            }
        }
        private byte kodWait;
        public byte KodWait
        {
            get
            {
                byte ret = 0;
                lock (this)
                {
                    ret = kodWait;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    kodWait = value;
                }

            }
        }

        /// <summary>
        /// Starts as UNKNOWN. ClearStatus checks this value to decide whether it may report the raw
        /// state during a wait.
        /// </summary>
        private ZBUS_NOTICES_OWN stateOwn;  
        public ZBUS_NOTICES_OWN StateOwn
        {
            get
            {
                ZBUS_NOTICES_OWN ret = ZBUS_NOTICES_OWN.UNKNOWN;
                lock (this)
                {
                    ret = stateOwn;
                }
                    return ret;
            }
            set
            {
                lock (this)
                {
                    stateOwn = value;
                }

            }
        }
        // состояние для отправки в домен 
        private PH_DRV_STATE_CONF_SIZE state;
        public PH_DRV_STATE_CONF_SIZE State
        {
            get
            {
                PH_DRV_STATE_CONF_SIZE ret = default(PH_DRV_STATE_CONF_SIZE);
                lock (this)
                {
                    ret = state;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    state = value;
                }
            }
        }
        private byte a1;
        public byte A1
        {
            get
            {
                byte ret = 0;
                lock (this)
                {
                    ret = a1;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    a1 = value;
                }

            }
        }
        private byte a0;
        public byte A0
        {
            get
            {
                byte ret = 0;
                lock (this)
                {
                    ret = a0;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    a0 = value;
                }

            }
        }
        private byte kolByte;
        public byte KolByte
        {
            get
            {
                byte ret = 0;
                lock (this)
                {
                    ret = kolByte;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    kolByte = value;
                }

            }
        }
        /// <summary>
        /// The buffer can be longer than the meaningful payload. KolByte says how many leading
        /// bytes count.
        /// </summary>
        private byte[] data;
        public byte[] Data
        {
            get
            {
                // Returns a new copy of at most KolByte bytes, clipped to the buffer length, or
                // null when there is no buffer. Changing the copy does not touch the stored
                // payload.
                int len = 0;
                byte[] ret = null;
                lock (this)
                {
                    if (data != null)
                    {
                        len = (kolByte <= data.Length ? kolByte : data.Length);
                        ret = new byte[len];
                        Array.Copy(data, ret, len);
                    }
                }
                return ret;
            }
            set
            {
                // Allocates a 32-byte buffer for values of up to 32 bytes. For a longer value it
                // allocates an exact-size buffer when one already exists. It then copies the value
                // and sets KolByte to its length. The byte cast keeps only the low 8 bits, so a
                // 300-byte value records KolByte 44.
                int len = value.Length;
                if (data == null || len <= 32)
                {
                    data = new byte[32];
                }
                else
                {
                    data = new byte[len];
                }
                lock (this)
                {
                    Array.Copy(value, data, len);
                    kolByte = (byte)len;
                }

            }
        }
        /// <summary>
        /// Builds a pending command. The 32-byte payload is filled with full, and KolByte is set to
        /// kol independently of the buffer. Addresses and the repeat count start at 0, and Send_adr
        /// starts true. Example: kol 4 and full 0xFF make Data return four 0xFF bytes.
        /// </summary>
        public CommandSend(bool p_owner, PH_DRV_STATE_CONF_SIZE p_state, byte p_Send, byte p_Receive, byte p_Wait, byte kol,byte full)
        {
            lock (this)
            {
                data = new byte[32];
                KolByte = kol;
                state = p_state;
                send_adr = true;
                KodSend = p_Send;
                KodReceive = p_Receive;
                KodWait = p_Wait;
                stateOwn = ZBUS_NOTICES_OWN.UNKNOWN;
                owner = p_owner;
                kol_repeat = 0;
                A0 = 0;
                A1 = 0;
                for (byte i = 0; i < 32; i++)
                {
                    data[i] = full;
                }
            }
        }
        //только копирует данные копируемый объект чужой
        public void InitCopy(CommandSend target)
        {
            lock (this)
            {
                // Some of target's fields are read directly. Others are read through its
                // properties, each taking target's lock in turn. Only this instance's lock is held
                // throughout.
                owner = target.owner;
                send_adr = target.send_adr;
                KolByte = target.KolByte;
                state = target.state;
                numberInList = target.NumberInList;
                stateOwn = target.stateOwn;
                KodSend = target.KodSend;
                KodReceive = target.KodReceive;
                Kol_repeat = target.Kol_repeat;
                KodWait = target.KodWait;
                A0 = target.A0;
                A1 = target.A1;
                // The buffer is resized to exactly KolByte, unlike the 32 bytes a fresh command
                // gets. Target's buffer must hold at least KolByte bytes.
                if (data == null || data.Length != KolByte)
                {
                    data = new byte[KolByte];
                }
                for (byte i = 0; i < KolByte; i++)
                {
                    data[i] = target.data[i];
                }
            }
        }
        /// <summary>
        /// p_A1 is matched against KodSend and p_A0 against KodReceive, not against the A1/A0
        /// fields. Only then is the payload compared, passing the whole internal buffer rather than
        /// the KolByte-limited copy from Data.
        /// </summary>
        public bool Compare(byte p_A1, byte p_A0, byte[] p_date)
        {
            if (p_A1 != KodSend || p_A0 != KodReceive)
            {
                return false;
            }
            return ZBUS.StaticFunction.CompareBytearrays(p_date, data, 0);
        }
        /// <summary>
        /// Stricter than Compare: send code, receive code and both address bytes must all match
        /// before the payload is checked.
        /// </summary>
        public bool CompareIO(byte p_S, byte p_R,byte p_A0, byte p_A1, byte[] p_date)
        {
            if (p_A1 != A1 || p_S != KodSend || p_A0 != A0 || p_R != KodReceive)
            {
                return false;
            }
            return ZBUS.StaticFunction.CompareBytearrays(p_date, data, 0);
        }
        /// <summary>
        /// While the state is S_WAIT or S_ERROR_ANSWER, nothing is cleared. The result is then
        /// S_WAIT, or the stored state when StateOwn is UNKNOWN. Any other state is returned and
        /// the command is reset: state becomes S_UNKNOWN, codes, counters and addresses become 0,
        /// Owner false and Send_adr true. The buffer is zeroed in place with its length kept, and
        /// NumberInList is left as is. Example: S_ERROR_ANSWER with a known StateOwn returns S_WAIT
        /// and keeps every field.
        /// </summary>
        public PH_DRV_STATE_CONF_SIZE ClearStatus(BaseDevice dev)
        {
            PH_DRV_STATE_CONF_SIZE ret = PH_DRV_STATE_CONF_SIZE.S_WAIT;
            if (stateOwn == ZBUS_NOTICES_OWN.UNKNOWN)
            {
                lock (this)
                {
                    ret = state;
                }
            }
            if (state != PH_DRV_STATE_CONF_SIZE.S_WAIT && state != PH_DRV_STATE_CONF_SIZE.S_ERROR_ANSWER)
            {
                lock (this)
                {
                    ret = state;
                    state = PH_DRV_STATE_CONF_SIZE.S_UNKNOWN;
                    stateOwn = ZBUS_NOTICES_OWN.UNKNOWN;
                    KolByte = 0;
                    KodReceive = 0;
                    KodSend = 0;
                    KodWait = 0;
                    Kol_repeat = 0;
                    owner = false;
                    send_adr = true;
                    A0 = 0;
                    A1 = 0;
                    if (data != null)
                    {
                        for (byte i = 0; i < data.Length; i++)
                        {
                            data[i] = 0x0000;
                        }
                    }

                }
            }
            return ret;
        }
    }
}
