/*
 * Holds the state of one Z-BUS device identified by its 64-bit address: its type, version, online
 * and programming states, error data, configuration buffers and six state journals, plus helpers
 * that build its display texts and write IP bytes into a configuration image. Most properties read
 * or write their field while holding Monitor on the instance itself, so threads see whole values,
 * and any code that locks the device object also blocks them. The address constructor starts
 * everything empty or unknown. InitCopy gives a new object copied states but shares collections,
 * lock objects and journals with its source. Setting DevType to a type that GetString.isPoType
 * accepts is what creates the journals.
 */
namespace PelreVik
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Timers;
    using ZBUS;
    /// <summary>
    /// Базовое устройство. Все остальные создются на ее основе
    /// </summary>
    public partial class BaseDevice
    {
        #region Переменные

        /// <summary>
        /// Строковый идентификатор прибора, технологическая версия
        /// </summary>
        public const string PH_MASTER_ID_STRING = "PH_PANEL_MASTER";

        /// <summary>
        /// Строковый идентификатор прибора, базовая версия
        /// </summary>
        public const string PH_MATE_ID_STRING = "PH_PANEL_MATE";

        #region Строковые константы

        /// <summary>
        /// Дефолтная скорость
        /// </summary>
        private const UInt32 default_rate = 19200;      // если новые свойства не определены, будут проинициализированы вот этими значениями

        /// <summary>
        /// Fixed labels for parity choices, interface modes, port names and master or slave roles,
        /// written here as the text to be shown.
        /// </summary>
        private const string change_parity0 = "Не задан";
        private const string default_parity = "Чет";
        private const string change_parity = "Нечет";
        private const string error_parity = "Отключен";
        private const string change_parity4 = "Всегда 0";
        private const string change_parity5 = "Всегда 1";
        private const string rejim_0 = "с ретранслятором";
        private const string rejim_1 = "без ретранслятора";
        private const string rejim_2 = "со схемой защитного смещения";
        private const string md_port3 = "Порт3";
        private const string md_port2 = "Порт2";
        private const string default_mode = "Slave";    // если новые свойства не определены, будут проинициализированы вот этими значениями

        private const string default_modeN = "Master";
        #endregion


        /// <summary>
        /// Расширенный адрес прибора. Каждый прибор в Z-BUS имеет свой уникальный адрес.
        /// </summary>
        private UInt64 fullAddress;

        /// <summary>
        /// Параметр, позволяющий определить модель и типоразмер прибора
        /// </summary>
        private ZBUS.DEVICES typDev;

        /// <summary>
        /// Параметр, определяющий состояние устройства в смысле ''в деле' / 'снят'
        /// </summary>
        private StateDev statDev;

        /// <summary>
        /// Параметр, определяющий состояние в отношении к программированию устройства.
        /// </summary>
        private StateProg statProg;

        /// <summary>
        /// Параметр, определяющий состояние в отношении к программированию устройства.
        /// </summary>
        private StateProg statWriteProg;

		/// <summary>
		/// обработанное устройством сообщение - в случае, если за отведенное время ответ
		/// не пришел, следует послать Trans_error
		/// </summary>
		private ZBUS_NOTICES_OWN statOwn;

        /// <summary>
        /// Last notice code recorded for the device. When InitCopy finds it is not UNKNOWN, the
        /// copy's WaitReceivTimer is started straight away.
        /// </summary>
        private ZBUS_NOTICES kod_received;

        /// <summary>
        /// Only read and written through IsConfigMode, which holds the instance lock. The
        /// constructor sets it to false through that property as well.
        /// </summary>
        private bool isConfigMode;

        /// <summary>
        /// Структура версия
        /// </summary>
        public VersijaPR ver;

        /// <summary>
        /// Three 20-byte blocks, all zeroed by the address constructor. IdentifConfGet hands out a
        /// block by index. InitCopy shares the outer array, so a copy sees every change made to the
        /// source's blocks.
        /// </summary>
        private Byte[][] identifConf;

        // запись в блоке
        // General Settings
        /// <summary>
        /// Хранит округлненные формированные данные с учетом стартового смещения
        /// </summary>
        private SortedList<Int32, SizeConf> writeConfSelectSize;

        /// <summary>
        /// One of four separate lock objects made by the address constructor. InitCopy passes the
        /// same instances to copies, so a copy and its source both lock on one object whenever they
        /// use it.
        /// </summary>
        private Object lockWriteConfSelectList;

        // карта памяти чтение инициализационного конфига с устройства
        // General Settings
        private SortedList<UInt32, Byte[]> initConfSize;

        /// <summary>
        /// Created once per original device and passed on to copies by reference in InitCopy.
        /// </summary>
        private Object lockInitConfList;

        // карта памяти чтение конфига описания устройства с устройства
        // General Settings
        private SortedDictionary<UInt32, SizeConf> SizeOpisKonf;

        /// <summary>
        /// Created with the other lock objects and shared with copies by InitCopy.
        /// </summary>
        private Object lockList;

        // карта памяти чтение программного конфига с устройства
        // General Settings
        private SortedList<UInt32, Byte[]> readConfSize;

        /// <summary>
        /// Starts empty. InitCopy shares the same list instance, so entries added through either
        /// object show up in both.
        /// </summary>
        private SortedList<UInt32, Byte[]> errorVerifiConfSize;

        /// <summary>
        /// Shared with copies through InitCopy, like the list instances it sits next to.
        /// </summary>
        private Object lockReadList;

        /// <summary>
        /// True after the address constructor. InitCopy copies the source's value.
        /// </summary>
        private bool existinFile;

        /// <summary>
        /// One-shot timer (AutoReset false) that calls WaitReceivTimerElapsed once per start. The
        /// address constructor gives it 1000 ms and leaves it stopped. InitCopy makes a new 30000
        /// ms timer instead of sharing this one.
        /// </summary>
        public System.Timers.Timer WaitReceivTimer;

        /// <summary>
        /// Журнал
        /// </summary>
        private ActiveStateJur mJur;

        /// <summary>
        /// Like the other journals, null until the DevType setter creates it or a setter assigns
        /// it. Callers must expect null for device types that GetString.isPoType rejects.
        /// </summary>
        private ActiveStateJur fJur;

        private ActiveStateJur maskJur;

        private ActiveStateJur abJur;

        private ActiveStateJur commonJur;

        private ActiveStateJur automaticJur;

        /// <summary>
        /// кол-во дополнительных участков
        /// </summary>
        private Byte kolDopBT;

        /// <summary>
        /// Starts at 0. It is read and written only through Mod_Ver, under the instance lock.
        /// </summary>
        private Byte mod_Ver;

        /// <summary>
        /// Starts at 0. It is read and written through CountError under the instance lock, and
        /// InitCopy copies its value.
        /// </summary>
        private UInt32 countError;

        /// <summary>
        /// Starts as UNKNOWN. SetErrType writes it together with receivedType, and GetErrType reads
        /// it back.
        /// </summary>
        private PH_DRV_DEVICE_TYP_ERROR errType;

        /// <summary>
        /// Written only in SetErrType, in the same locked step as errType, so the two always match.
        /// </summary>
        private Byte receivedType;

        /// <summary>
        /// Never assigned by either constructor path, so it stays false until set.
        /// ErrorInterfaceParam reads it without taking the lock.
        /// </summary>
        private bool error_interface_param;

        /// <summary>
        /// Neither BR nor the port, IP, mask and gateway fields below are set by either constructor
        /// path, so they start as null or 0.
        /// </summary>
        private Byte[][] BR;

        private UInt16 PortDown;

        private Byte[] IPAdressDown;

        private Byte[] MaskaDown;

        private Byte[] ShlusDown;

        /// <summary>
        /// Five entries, each created by the address constructor. InitCopy shares the same array
        /// with the copy, so the copy does not get its own entries.
        /// </summary>
        public IndexBegForAdaperRW[] uartOpis;

        /// <summary>
        /// список дочерних устройств одного прибора
        /// </summary>
        private SortedList<UInt64, List<ChildrnDeviceFind>> testPoChildrt = new SortedList<UInt64, List<ChildrnDeviceFind>>();

        /// <summary>
        /// список дочерних устройств одного прибора
        /// </summary>
        private Object lockTestPoChildrt = new Object();
        #endregion

        #region 
        private string listAdrForerror_interface_param = "";

        /// <summary>
        /// The address is the only input. Versions, counters and error state start at zero or
        /// UNKNOWN, the device is NOT_DEFINED and not yet read or written, every list is empty, the
        /// journals are null and the reply timer is created but stopped.
        /// </summary>
        public BaseDevice(UInt64 _fullAddress)
        {
            iD = 0;
            ver = new VersijaPR();
            uartOpis = new IndexBegForAdaperRW[5];
            // Fills all five slots so code that indexes uartOpis never meets a null entry.
            for (int k = 0; k < 5; k++)
            {
                uartOpis[k] = new IndexBegForAdaperRW();
            }
            ver.VersijaPrefix = 0;
            ver.Versija = 0;
            mod_Ver = 0;
            countError = 0;
            errType = PH_DRV_DEVICE_TYP_ERROR.UNKNOWN;
            typDev = DEVICES.UNKNOWN;
            fullAddress = _fullAddress;

            statDev = StateDev.NOT_DEFINED;
            statProg = StateProg.NOT_READED;
            statOwn = ZBUS_NOTICES_OWN.UNKNOWN;
            statWriteProg = StateProg.NOT_WRITED;
            writeConfSelectSize = new SortedList<int, SizeConf>();
            SizeOpisKonf = new SortedDictionary<UInt32, SizeConf>();

            lockList = new Object();
            lockInitConfList = new Object();
            lockReadList = new Object();
            lockWriteConfSelectList = new Object();
            readConfSize = new SortedList<UInt32, Byte[]>();
            initConfSize = new SortedList<UInt32, Byte[]>();
            errorVerifiConfSize = new SortedList<uint, byte[]>();
            mJur = null;
            fJur = null;
            existinFile = true;
            kod_received = ZBUS_NOTICES.UNKNOWN;
            maskJur = null;
            abJur = null;
            commonJur = null;
            automaticJur = null;
            IsConfigMode = false;
            identifConf = new Byte[3][];
            // Byte counters are enough because the loop limits are 3 and 20. The explicit zero
            // writes repeat what new Byte[20] already gives.
            for (Byte i = 0; i < 3; i++)
            {
                identifConf[i] = new Byte[20];
                for (Byte j = 0; j < 20; j++)
                {
                    identifConf[i][j] = 0;
                }
            }
            // The handler is attached before the timer is enabled, and AutoReset false means each
            // start causes exactly one Elapsed call.
            WaitReceivTimer = new System.Timers.Timer(1000);
            WaitReceivTimer.Elapsed += new ElapsedEventHandler(WaitReceivTimerElapsed);
            WaitReceivTimer.AutoReset = false;
            WaitReceivTimer.Enabled = false;
        }

        /// <summary>
        /// Builds a device that shares its source's internal state. The work is done in InitCopy.
        /// </summary>
        public BaseDevice(BaseDevice source)
        {
            InitCopy(source);
        }

        /// <summary>
        /// Copies scalar states by value and a new VersijaPR holding the version numbers, but
        /// shares every collection, lock object, journal, identifConf and uartOpis instance by
        /// reference, so changes through one object show in the other. Fields it does not assign,
        /// such as kolDopBT, receivedType, error_interface_param and the network fields, keep their
        /// default values in a new copy, or their earlier values when called on an existing object.
        /// The source's fields are read directly, without locking the source, except IsConfigMode.
        /// </summary>
        public void InitCopy(BaseDevice source)
        {
            iD = source.iD;
            ver = new VersijaPR();
            // A null source version gives 0.0, which the FormingTextForNode method leaves out of
            // the label.
            if (source.ver == null)
            {
                ver.VersijaPrefix = 0;
                ver.Versija = 0;
            }
            else
            {
                ver.VersijaPrefix = source.ver.VersijaPrefix;
                ver.Versija = source.ver.Versija;
            }
            countError = source.countError;
            // Repeats the same copy when the source version exists. The values it writes are
            // identical to those set just above.
            if (source.ver != null)
            {
                ver.VersijaPrefix = source.ver.VersijaPrefix;
                ver.Versija = source.ver.Versija;
            }
            uartOpis = source.uartOpis;

            existinFile = source.existinFile;
            typDev = source.typDev;
            mod_Ver = source.mod_Ver;
            fullAddress = source.fullAddress;

            statDev = source.statDev;
            statProg = source.statProg;
            statWriteProg = source.statWriteProg;
            statOwn = source.statOwn;
            errType = source.errType;

            writeConfSelectSize = source.writeConfSelectSize;
            errorVerifiConfSize = source.errorVerifiConfSize;
            SizeOpisKonf = source.SizeOpisKonf;
            lockList = source.lockList;
            readConfSize = source.readConfSize;
            initConfSize = source.initConfSize;

            lockInitConfList = source.lockInitConfList;

            mJur = source.mJur;
            fJur = source.fJur;
            maskJur = source.maskJur;
            abJur = source.abJur;
            commonJur = source.commonJur;
            automaticJur = source.automaticJur;

            identifConf = source.identifConf;
            testPoChildrt = source.testPoChildrt;
            lockWriteConfSelectList = source.lockWriteConfSelectList;
            lockReadList = source.lockReadList;

            IsConfigMode = source.IsConfigMode;

            kod_received = source.kod_received;
            // Each copy gets its own 30000 ms one-shot timer wired to this object's
            // WaitReceivTimerElapsed, so the source's timer keeps serving the source only.
            WaitReceivTimer = new System.Timers.Timer(30000);
            WaitReceivTimer.Elapsed += new ElapsedEventHandler(WaitReceivTimerElapsed);
            WaitReceivTimer.AutoReset = false;
            // A pending notice code on the source (anything other than UNKNOWN) starts the copy's
            // timer at once. Otherwise the timer stays stopped.
            if (kod_received != ZBUS_NOTICES.UNKNOWN)
            {
                WaitReceivTimer.Enabled = true;
            }
            else
            {
                WaitReceivTimer.Enabled = false;
            }

        }

        /// <summary>
        /// Unlike the other properties, this getter reads its field without the instance lock.
        /// </summary>
        public bool ErrorInterfaceParam
        {
            get { return error_interface_param; }
        }

        /// <summary>
        /// Each read and write holds Monitor on this. The lockTaken flag makes the finally block
        /// call Exit only when Enter really took the lock, so an exception thrown inside Enter
        /// cannot cause a stray Exit.
        /// </summary>
        public UInt32 CountError
        {
            get
            {
                bool lockTaken = false;
                UInt32 o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = countError;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    countError = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same locking pattern as CountError, around a single byte.
        /// </summary>
        public Byte Mod_Ver
        {
            get
            {
                bool lockTaken = false;
                Byte o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = mod_Ver;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    mod_Ver = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Locked on this like the other properties. The constructor and InitCopy also write it
        /// through this setter.
        /// </summary>
        public bool IsConfigMode
        {
            get
            {
                bool lockTaken = false;
                bool o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = isConfigMode;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    isConfigMode = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Writes the error type and the received type byte in one locked step, so a reader holding
        /// the same lock never sees one updated without the other.
        /// </summary>
        public void SetErrType(PH_DRV_DEVICE_TYP_ERROR err, Byte recT)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                errType = err;
                receivedType = recT;
            }
            finally
            {
                if (lockTaken) Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Returns only the error type. The stored received type byte has no getter in this class.
        /// </summary>
        public PH_DRV_DEVICE_TYP_ERROR GetErrType()
        {
            bool lockTaken = false;
            PH_DRV_DEVICE_TYP_ERROR o;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                o = errType;
            }
            finally
            {
                if (lockTaken) Monitor.Exit(this);
            }
            return o;
        }

        /// <summary>
        /// Locks on this for each access. The FormingText methods read fullAddress directly,
        /// without this lock.
        /// </summary>
        public UInt64 FullAdress
        {
            get
            {
                bool lockTaken = false;
                UInt64 o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = fullAddress;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    fullAddress = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }


        /// <summary>
        /// Внутренний идентификатор устройства (порядковый номер в списке)
        /// </summary>
        private UInt32 iD;

        /// <summary>
        /// Locked access to the internal sequence number. The address constructor sets it to 0, and
        /// InitCopy copies the source's value.
        /// </summary>
        public UInt32 ID
        {
            get
            {
                bool lockTaken = false;
                UInt32 o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = iD;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    iD = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        public bool ExistinFile
        {
            get
            {
                bool lockTaken = false;
                bool o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = existinFile;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    existinFile = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Writing a value here does not start or stop WaitReceivTimer. Only InitCopy reads this
        /// code to decide whether a new copy's timer starts.
        /// </summary>
        public ZBUS_NOTICES Kod_received
        {
            get
            {
                bool lockTaken = false;
                ZBUS_NOTICES o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = kod_received;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    kod_received = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The setter holds the instance lock while it stores the type and, if needed, creates
        /// journals.
        /// </summary>
        public ZBUS.DEVICES DevType
        {
            get
            {
                bool lockTaken = false;
                ZBUS.DEVICES o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = typDev;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    typDev = value;
                    // When GetString.isPoType accepts the new type, each of the six journals that
                    // is still null gets a new ActiveStateJur of its kind. Existing journals,
                    // including shared ones from InitCopy, are kept. Changing to a type that is
                    // not accepted never clears journals that already exist.
                    if (GetString.isPoType(typDev))
                    {
                        if (maskJur == null)
                        {
                            maskJur = new ActiveStateJur(Type_Active_Jurnal.Mask);
                        }
                        if (fJur == null)
                        {
                            fJur = new ActiveStateJur(Type_Active_Jurnal.Fire);
                        }
                        if (abJur == null)
                        {
                            abJur = new ActiveStateJur(Type_Active_Jurnal.Avtomatic);
                        }
                        if (mJur == null)
                        {
                            mJur = new ActiveStateJur(Type_Active_Jurnal.Moult);
                        }
                        if (commonJur == null)
                        {
                            commonJur = new ActiveStateJur(Type_Active_Jurnal.Common);
                        }

                        if (automaticJur == null)
                        {
                            automaticJur = new ActiveStateJur(Type_Active_Jurnal.AutomaticAll);
                        }

                    }
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Параметр, определяющий состояние устройства в смысле 'в деле' / 'снят'
        /// </summary>
        public StateDev StatDev
        {
            get
            {
                bool lockTaken = false;
                StateDev o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = statDev;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    statDev = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Параметр, определяющий состояние в отношении к программированию устройства.
        /// </summary>
        public StateProg StatProg
        {
            get
            {
                bool lockTaken = false;
                StateProg o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = statProg;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    statProg = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Параметр, определяющий состояние в отношении к программированию устройства.
        /// </summary>
        public StateProg StatWriteProg
        {
            get
            {
                bool lockTaken = false;
                StateProg o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = statWriteProg;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    statWriteProg = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        /// <summary>
		/// обработанное устройством сообщение - в случае, если за отведенное время ответ
		/// не пришел, следует послать Trans_error
		/// </summary>
		public ZBUS_NOTICES_OWN StatOwn
        {
            get
            {
                bool lockTaken = false;
                ZBUS_NOTICES_OWN o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = statOwn;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    statOwn = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Like the other journal properties, it returns the shared reference, which may be null.
        /// Assigning here replaces only this object's field, and a copy made earlier keeps the old
        /// journal.
        /// </summary>
        public ActiveStateJur AbJur
        {
            get
            {
                bool lockTaken = false;
                ActiveStateJur o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = abJur;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    abJur = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        public ActiveStateJur MaskJurr
        {
            get
            {
                bool lockTaken = false;
                ActiveStateJur o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = maskJur;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    maskJur = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        public ActiveStateJur FJur
        {
            get
            {
                bool lockTaken = false;
                ActiveStateJur o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = fJur;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    fJur = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        public ActiveStateJur MJur
        {
            get
            {
                bool lockTaken = false;
                ActiveStateJur o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = mJur;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    mJur = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        public ActiveStateJur AutomaticJur
        {
            get
            {
                bool lockTaken = false;
                ActiveStateJur o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = automaticJur;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    automaticJur = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        public ActiveStateJur CommonJur
        {
            get
            {
                bool lockTaken = false;
                ActiveStateJur o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = commonJur;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    commonJur = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Locked access. Neither constructor path sets the field, so it reads 0 until assigned.
        /// </summary>
        public Byte KolDopBT
        {
            get
            {
                bool lockTaken = false;
                Byte o;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    o = kolDopBT;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
                return o;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    kolDopBT = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(this);
                }
            }
        }

        

        /// <summary>
        /// (Версия структуры)
        /// </summary>
        public Byte[] IdentifConfGet(Byte i)
        {
            bool lockTaken = false;
            Byte[] o;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                o = identifConf[i];
            }
            finally
            {
                if (lockTaken) Monitor.Exit(this);
            }
            return o;
        }
        #endregion

        #region Методы
        /// <summary>
        /// Builds a label of the form "address : type", adding the adapter address in front only
        /// when one is given (non-zero) and it names something other than this adapter itself.
        /// Example: for adapter address 5 and a device of adapter type whose own address is 5, no
        /// prefix is added. A device behind that adapter gets "5: " first.
        /// </summary>
        public String FormingTextForProgress(UInt64 AdapterAddress)
        {
            StringBuilder strbuf = new StringBuilder();

            if (AdapterAddress > 0)
            {
                if (AdapterAddress != fullAddress || !GetString.isAdapterType(typDev))
                {
                    strbuf.AppendFormat("{0}: ", AdapterAddress);
                }
            }
            strbuf.AppendFormat("{0} : {1}", ZBUS.ZBUSBase.GetAddressString(fullAddress), ZBUS.ZBUSBase.GetTypeStringByCode(DevType));

            return strbuf.ToString();
        }// FormingTextForProgress(UInt64 AdapterAddress)


        /// <summary>
        /// Uses the same prefix rule as FormingTextForProgress, then always adds the
        /// write-programming state in brackets, and adds the device state only when it is OFFLINE,
        /// MASKED or FAULED.
        /// </summary>
        public String FormingTextForWriteNode(UInt64 AdapterAddress)
        {
            StringBuilder strbuf = new StringBuilder();

            if (AdapterAddress > 0)
            {
                if (AdapterAddress != fullAddress || !GetString.isAdapterType(typDev))
                {
                    strbuf.AppendFormat("{0}: ", AdapterAddress);
                }
            }
            strbuf.AppendFormat("{0} : {1}", ZBUS.ZBUSBase.GetAddressString(fullAddress), ZBUS.ZBUSBase.GetTypeStringByCode(DevType));

            strbuf.AppendFormat(" [ {0} ]", GetString.GetStringByStateWriteProg(StatWriteProg));

            if (StatDev == StateDev.OFFLINE || StatDev == StateDev.MASKED || StatDev == StateDev.FAULED)
            {
                strbuf.AppendFormat(" [ {0} ]", GetString.GetStringByStateDev(StatDev));
            }

            return strbuf.ToString();
        }// FormingTextForWriteNode(UInt64 AdapterAddress)

        /// <summary>
        /// Uses the same prefix rule, then adds the version and, for OFFLINE, MASKED or FAULED
        /// devices, the state.
        /// </summary>
        public String FormingTextForNode(UInt64 AdapterAddress)
        {
            StringBuilder strbuf = new StringBuilder();

            if (AdapterAddress > 0)
            {
                if (AdapterAddress != fullAddress || !GetString.isAdapterType(typDev))
                {
                    strbuf.AppendFormat("{0}: ", AdapterAddress);
                }
            }

            strbuf.AppendFormat("{0} : {1}", ZBUS.ZBUSBase.GetAddressString(fullAddress), ZBUS.ZBUSBase.GetTypeStringByCode(DevType));

            // Version 0.0 adds nothing. A zero prefix with a non-zero number gives " [?.?]".
            // Otherwise the label gets both parts, for example prefix 2 and number 15 give "
            // [2.15]".
            if (ver != null)
            {
                if (ver.Versija != 0 || ver.VersijaPrefix != 0)
                {
                    if (ver.VersijaPrefix == 0)
                    {
                        strbuf.AppendFormat(" [?.?]");
                    }
                    else
                    {
                        strbuf.AppendFormat(" [{0}.{1}]", ver.VersijaPrefix, ver.Versija);
                    }
                }

            }
            if (StatDev == StateDev.OFFLINE || StatDev == StateDev.MASKED || StatDev == StateDev.FAULED)
            {
                strbuf.AppendFormat(" [ {0} ]", GetString.GetStringByStateDev(StatDev));
            }
            return strbuf.ToString();
        }

        /// <summary>
        /// Leaves all formatting to GetString.FormingNameForNode, giving it the adapter address,
        /// this device's address and its type.
        /// </summary>
        public String FormingNameForNode(UInt64 AdapterAddress)
        {
            string name = GetString.FormingNameForNode(AdapterAddress, fullAddress, DevType);
            return name;
        } // FormingNameForNode(UInt64 AdapterAddress)



        // добавление сервисных устройств в список устройств для последующей инициализации
        // если устройство еще не определено, передаем его, если есть данные по устройству
        // передаем массив: по альтернативному адресу и по сервисному
        private void AddSeviceInInitSortList(CfgDataSet.devicesRow[] devrows, List<CfgDataSet.devicesRow> devList, bool doCU, CfgDataSet srvdata)
        {
            // Appends each given row to devList. When doCU is true, each router row also pulls in
            // the rows behind it. A null devrows array adds nothing. An exception is passed to
            // PelreVikMain.AddException and stops the walk, and rows added before it stay in
            // devList.
            try
            {
                if (devrows != null)
                {
                    foreach (CfgDataSet.devicesRow drow in devrows)
                    {
                        //устройства для инициализации все
                        devList.Add(drow);
                        // Only the top-level call passes doCU as true, and the nested call passes
                        // false, so devices are gathered from one level behind a router and never
                        // from deeper levels.
                        if (doCU)
                        {
                            //если шлюз ищем устройства за ним
                            if (ZBUS.ZBUSBase.GetCodeByTypeString(drow.type) == ZBUS.DEVICES.PH_ROUTER ||
                                ZBUS.ZBUSBase.GetCodeByTypeString(drow.type) == ZBUS.DEVICES.PH_E_ROUTER)
                            {
                                // Selects addresses strictly between address shifted left by 8 and
                                // the next address shifted left by 8. Example: router address 3
                                // gives the range 768 to 1024, so rows 769 to 1023 are added in
                                // ascending address order, and neither the router's own shifted
                                // value nor the next router's is included.
                                string findexpression = "((address > " + (drow.address << 8).ToString() +
                                    ") AND (address < " + ((drow.address + 1) << 8).ToString() + "))";
                                CfgDataSet.devicesRow[] dvs = (CfgDataSet.devicesRow[])srvdata.devices.Select(findexpression, "address ASC");
                                // DataTable.Select returns an empty array when nothing matches, so
                                // a router with no devices behind it adds nothing more.
                                if (dvs != null && dvs.Length > 0)
                                {
                                    AddSeviceInInitSortList(dvs, devList, false, srvdata);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                PelreVikMain.AddException(e);
            }

        }


        /// <summary>
        /// Writes four address bytes at offsets n_first_num_byte to n_first_num_byte plus 3 of
        /// block file[n_tom][n_str], in the order MainForm.IPMaskrdString returns them. If the
        /// conversion gives no 4-byte result, the slot is left unchanged. Exceptions, such as an
        /// index past the end of the block, go to the user log, and bytes written before the
        /// failure stay in place.
        /// </summary>
        private void SetIPAdress(Byte[][][] file, int n_tom, int n_str, int n_first_num_byte, String IPAdres)
        {
            Byte[] mas = null;
            try
            {
                mas = MainForm.IPMaskrdString(IPAdres);
                if (mas != null && mas.Length == 4)
                {
                    file[n_tom][n_str][n_first_num_byte] = mas[0];
                    file[n_tom][n_str][n_first_num_byte + 1] = mas[1];
                    file[n_tom][n_str][n_first_num_byte + 2] = mas[2];
                    file[n_tom][n_str][n_first_num_byte + 3] = mas[3];
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddUserLogEntry(ex.ToString());
            }
        }


        /// <summary>
        /// Same as the string overload, but takes the address as a 32-bit number and converts it
        /// through the UInt32 form of IPMaskrdString.
        /// </summary>
        private void SetIPAdress(Byte[][][] file, int n_tom, int n_str, int n_first_num_byte, UInt32 IPAdres)
        {
            Byte[] mas = null;
            try
            {
                mas = MainForm.IPMaskrdString(IPAdres);
                if (mas != null && mas.Length == 4)
                {
                    file[n_tom][n_str][n_first_num_byte] = mas[0];
                    file[n_tom][n_str][n_first_num_byte + 1] = mas[1];
                    file[n_tom][n_str][n_first_num_byte + 2] = mas[2];
                    file[n_tom][n_str][n_first_num_byte + 3] = mas[3];
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddUserLogEntry(ex.ToString());
            }
        }

        /// <summary>
        /// Writes the four converted bytes in reverse order. Example: if IPMaskrdString returns
        /// {192,168,1,10}, the slot gets 10, 1, 168, 192. Invalid input and exception handling
        /// match SetIPAdress.
        /// </summary>
        private void SetIPAdressReverse(Byte[][][] file, int n_tom, int n_str, int n_first_num_byte, UInt32 IPAdres)
        {
            Byte[] mas = null;
            try
            {
                mas = MainForm.IPMaskrdString(IPAdres);
                if (mas != null && mas.Length == 4)
                {
                    file[n_tom][n_str][n_first_num_byte] = mas[3];
                    file[n_tom][n_str][n_first_num_byte + 1] = mas[2];
                    file[n_tom][n_str][n_first_num_byte + 2] = mas[1];
                    file[n_tom][n_str][n_first_num_byte + 3] = mas[0];
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddUserLogEntry(ex.ToString());
            }
        }


        /// <summary>
        /// Writes into the slot the four bytes that MainForm.CalcBroarCast produces from the
        /// address and mask, rather than the address itself. The user log gets an entry after each
        /// attempt that does not throw, including one where the address could not be converted, and
        /// in that case the logged bytes are still zero.
        /// </summary>
        private void SetIPAdress(Byte[][][] file, int n_tom, int n_str, int n_first_num_byte, String IPAdres, UInt32 Maska)
        {

            Byte[] mas = null;
            Byte[] maska = null;
            Byte[] rez = new Byte[4];
            try
            {
                mas = MainForm.IPMaskrdString(IPAdres);
                maska = MainForm.IPMaskrdString(Maska);
                if (maska == null || maska.Length != 4)
                {
                    maska = new Byte[4];
                    maska[0] = 255;
                    maska[1] = 255;
                    maska[2] = 255;
                    maska[3] = 0;
                }
                if (mas != null && mas.Length == 4)
                {
                    MainForm.CalcBroarCast(mas, maska, rez);
                    file[n_tom][n_str][n_first_num_byte] = rez[0];
                    file[n_tom][n_str][n_first_num_byte + 1] = rez[1];
                    file[n_tom][n_str][n_first_num_byte + 2] = rez[2];
                    file[n_tom][n_str][n_first_num_byte + 3] = rez[3];
                }
                PelreVikMain.AddUserLogEntry(string.Format(" пересчет адреса подсети в адрес групповой рассылки n_first_num_byte {6} IP {0} Maska {1} -{2}.{3}.{4}.{5}", IPAdres, Maska, rez[0], rez[1], rez[2], rez[3], n_first_num_byte));
            }
            catch (Exception ex)
            {
                PelreVikMain.AddUserLogEntry(ex.ToString());
            }
        }

        #endregion
    }
}
