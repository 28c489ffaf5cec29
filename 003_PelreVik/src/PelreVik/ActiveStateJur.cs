/*
 * Keeps a list of rows for one device journal and runs a request loop that reads those rows one
 * record at a time. TimeJur starts a session: it empties the list, appends a first request row
 * whose N_str is the record number to ask for, and sends it through SendPageJurRead. A poller then
 * calls AllSizeJurReseived repeatedly. On each successful answer, NotFindRecord decides whether to
 * append the next request row or to stop; record numbers count down from KolPage and wrap at
 * MAX_SIZE_JUR. The row list, the wait index and the answer-status flag are shared by these
 * methods and mostly accessed under the instance's own monitor. A session is over once the wait
 * index equals the row count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace PelreVik
{
    public class ActiveStateJur
    {
        /// <summary>
        /// Journal type; the constructor replaces this default. AddNewSizeInSizeJur writes it as a
        /// byte into A1 of each request row, and SendPageJurRead passes A1 on to the device
        /// command.
        /// </summary>
        private Type_Active_Jurnal tJur = Type_Active_Jurnal.Moult;
        /// <summary>
        /// Rows in the order they were appended. GetJurRow addresses them by 1-based position and
        /// FindNumStr by N_str. During a read session, the index of a request row equals the offset
        /// of its record number below KolPage.
        /// </summary>
        private List<ActiveStateJurRow> lstPage = new List<ActiveStateJurRow>();
        /// <summary>
        /// Read permission state; while it is NotCanRead or Unknown, KolPage reports -1 whatever
        /// kol_page holds.
        /// </summary>
        private TypeReadJur can_read;
        /// <summary>
        /// Reception state tested by isJurReseived; this class only resets it, and it is set from
        /// outside through ReadFlag.
        /// </summary>
        private FlagReadJur readFlag;
        /// <summary>
        /// Record count stored through the KolPage setter; it is the first record number requested
        /// and the top from which later numbers count down.
        /// </summary>
        private int kol_page;
        /// <summary>
        /// Wrap modulus for record numbers, 1999 after construction; Clear leaves it unchanged.
        /// </summary>
        private ushort mAX_SIZE_JUR;
        /// <summary>
        /// Set false by the constructor and Clear; while true, isAllPageRead reports the read as
        /// finished.
        /// </summary>
        private bool error_read_jur;

        /// <summary>
        /// List index of the request row whose answer is awaited; a value equal to the row count
        /// marks the session as finished.
        /// </summary>
        protected int waitAnswerPage;
        /// <summary>
        /// True while a page exchange runs; for AutomaticAll and Common journals, isAllPageRead
        /// treats false as finished.
        /// </summary>
        protected bool statusAnswerPage;
        /// <summary>
        /// Read state starts as Unknown, so KolPage returns -1 until Can_read is given another
        /// value.
        /// </summary>
        public ActiveStateJur(Type_Active_Jurnal typ_j)
        {
            tJur = typ_j;
            error_read_jur = false;
            kol_page = 0;
            can_read = TypeReadJur.Unknown;
            readFlag = FlagReadJur.Unknown;
            mAX_SIZE_JUR = 1999;
        }


        /// <summary>
        /// Takes the row number from the first two bytes of data in machine byte order. An existing
        /// row with that N_str is refilled in place; otherwise a new row built from data is
        /// appended. ChangeRow itself therefore never adds a second row with the same number.
        /// </summary>
        public void ChangeRow(byte[] data)
        {
            ActiveStateJurRow af = null;
            int nstr_ = BitConverter.ToUInt16(data, 0);
            af = FindNumStr(nstr_);
            if (af != null)
            {
                af.FormRowFromData(data);
                return;
            }
            af = new ActiveStateJurRow(data);
            lstPage.Add(af);
        }

        /// <summary>
        /// Appends without looking at N_str, so unlike ChangeRow it can add a row whose number is
        /// already present.
        /// </summary>
        public void AddRow(ActiveStateJurRow r)
        {
            lstPage.Add(r);
        }

        /// <summary>
        /// Empties the rows and resets the error flag, the count and both read states. The wait
        /// index, answer status, journal type and MAX_SIZE_JUR keep their values.
        /// </summary>
        public void Clear()
        {
            if (lstPage != null)
            {
                lstPage.Clear();
            }
            PelreVikMain.AddUserLogEntry(string.Format("ActiveStateJur:Clear для {0}", this.tJur));
            error_read_jur = false;
            kol_page = 0;
            can_read = TypeReadJur.Unknown;
            readFlag = FlagReadJur.Unknown;
        }

        public Type_Active_Jurnal TJur
        {
            get
            {
                return tJur;
            }
            set
            {
                tJur = value;
            }
        }


        public FlagReadJur ReadFlag
        {
            get
            {
                return readFlag;
            }
            set
            {
                readFlag = value;
            }
        }

        public TypeReadJur Can_read
        {
            get
            {
                return can_read;
            }
            set
            {
                can_read = value;
            }
        }

        /// <summary>
        /// Row count, read without taking the monitor.
        /// </summary>
        public int KolRow
        {
            get
            {
              return lstPage.Count;
            }
        }


        /// <summary>
        /// Example: after Clear, can_read is Unknown and this returns -1 even when kol_page is 5;
        /// once Can_read holds any other value it returns 5. The setter stores the value without
        /// taking the lock.
        /// </summary>
        public int KolPage
        {
            get
            {
                int res_ = -1;

                 lock (this)
                {
                    switch (can_read)
                    {
                        case TypeReadJur.NotCanRead:
                            res_= -1;
                            break;
                        case TypeReadJur.Unknown:
                            res_= -1;
                            break;
                        default:
                            res_=kol_page;
                            break;
                    }
                  }

                 return res_;
            }
            set
            {
                kol_page = value;
            }
        }
        /// <summary>
        /// Прочитали все страницы журнала Состояния 
        /// или ошибка чтения
        /// </summary>
        /// <returns></returns>
        public bool isAllPageRead()
        {
            // The checks run in this order. An error or a KolPage of -1 ends the read at once.
            // AutomaticAll and Common journals finish when the answer status drops to false. Other
            // types finish when the row count reaches KolPage, e.g. 5 rows for a KolPage of 5.
            bool res = false;
            if (error_read_jur)
                res = true;
            else if (KolPage == -1)
                res = true;
            else if ((TJur == Type_Active_Jurnal.AutomaticAll) || (TJur == Type_Active_Jurnal.Common))
            {
                // Reads the field directly rather than through GetStatusAnswerPage, so no monitor
                // is taken here.
                if (statusAnswerPage == false)
                    res = true;
            }
            else
                if (KolPage == KolRow)
                    res = true;

            return res;
        }
        /// <summary>
        /// Приняты все данные для формирования страницы 
        /// </summary>
        /// <returns></returns>
        public bool isJurReseived()
        {
            // True for either the success or the error reception state, so a caller must look at
            // ReadFlag to tell the two apart.
            bool res = false;
            lock (this)
            {
                if (readFlag == FlagReadJur.AllSizeJurReseived)
                    res = true;
                if (readFlag == FlagReadJur.AllSizeJurErrorReseived)
                    res = true;
            }
            return res;
        }


        /// <summary>
        /// Linear search for the first row whose N_str equals _n; returns null when none matches or
        /// the list is empty.
        /// </summary>
        public ActiveStateJurRow FindNumStr(int _n)
        {
            ActiveStateJurRow res = null;
            lock (this)
            {
                foreach (ActiveStateJurRow item in lstPage)
                {
                    if (item.N_str == _n)
                    {
                        res = item;
                        break;
                    }
                }

            }
            return res;
        }



        /// <summary>
        /// True when some row has event code kod and the same four address bytes CU, A2, A1 and A0.
        /// The empty-list check runs before the monitor is taken.
        /// </summary>
        public bool FindAdrKod(byte bu, byte A2, byte A1, byte A0, byte kod)
        {
            bool res = false;
            if (KolRow > 0)
            {

                lock (this)
                {
                    foreach (ActiveStateJurRow item in lstPage)
                    {
                        if (item.Event_kod == kod)
                        {
                            if (item.CU == bu)
                                if (item.A2 == A2)
                                    if (item.A1 == A1)
                                        if (item.A0 == A0)
                                        {
                                            res = true;
                                            break;
                                        }

                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Same address match as FindAdrKod but without the event code; stops at the first matching
        /// row.
        /// </summary>
        public bool Find(byte bu, byte A2, byte A1, byte A0)
        {
            bool res = false;
            if (KolRow > 0)
            {
                lock (this)
                {
                    foreach (ActiveStateJurRow item in lstPage)
                    {
                        if (item.CU == bu)
                            if (item.A2 == A2)
                                if (item.A1 == A1)
                                    if (item.A0 == A0)
                                    {
                                        res = true;
                                        break;
                                    }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Collects every row matching the four address bytes into a new list, which is empty when
        /// none match. Unlike Find, it walks the list without taking the monitor.
        /// </summary>
        public List<ActiveStateJurRow> SelectAllRow(byte bu, byte A2, byte A1, byte A0)
        {
            List<ActiveStateJurRow> br = new List<ActiveStateJurRow>();

            if (KolRow > 0)
            {
                foreach (ActiveStateJurRow item in lstPage)
                {
                    if (item.CU == bu)
                        if (item.A2 == A2)
                            if (item.A1 == A1)
                                if (item.A0 == A0)
                                {
                                    br.Add(item);
                                }
                }

            }

            return br;
        }
        /// <summary>
        /// получить состояние по номеру строки
        /// </summary>
        /// <returns></returns>
        public ActiveStateJurRow GetJurRow(int num_str)
        {
            ActiveStateJurRow res = null;

            lock (this)
            {

                // Position is 1-based and has no link to N_str: num_str 1 returns lstPage[0],
                // while 0, negatives or values above the count return null.
                if ((num_str > 0) && (num_str <= lstPage.Count))
                    res = lstPage[num_str - 1];
            }

            return res;
        }

        /// <summary>
        /// Both accessors use Monitor.Enter with lockWasTaken, so Exit runs only if the lock was
        /// really acquired. This is the same monitor that lock(this) takes in the other methods.
        /// </summary>
        public ushort MAX_SIZE_JUR
        {
            get
            {

                ushort res = 0;
                {
                    bool lockWasTaken = false;
                    try
                    {
                        System.Threading.Monitor.Enter(this, ref lockWasTaken);
                        res = mAX_SIZE_JUR;

                    }
                    finally
                    {
                        if (lockWasTaken)
                            Monitor.Exit(this);
                    }
                }
                return res;
            }
            set
            {
                {
                    bool lockWasTaken = false;
                    try
                    {
                        System.Threading.Monitor.Enter(this, ref lockWasTaken);
                        mAX_SIZE_JUR = value;

                    }
                    finally
                    {
                        if (lockWasTaken) Monitor.Exit(this);
                    }
                }

            }

        }


        /// <summary>
        /// Stores the answer-status flag under the instance monitor; any exception is written to
        /// the user log and not rethrown.
        /// </summary>
        public void SetStatusAnswerPage(bool num)
        {
            try
            {
                bool lockWasTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockWasTaken);
                    statusAnswerPage = num;

                }
                finally
                {
                    if (lockWasTaken) Monitor.Exit(this);
                }
            }
            catch (Exception excep)
            {
                PelreVikMain.AddUserLogEntry(string.Format("{0}{1}JurnalInfo.SetStatusAnswerPage-> Ошибка", PHConst.LOG_DRV_EXCEPTION, PHConst.LOG_NOTE_F));
                StringBuilder sb1 = new StringBuilder();
                sb1.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", excep.TargetSite, excep.Message, excep.Source, excep.TargetSite.DeclaringType, excep.StackTrace);
                PelreVikMain.AddUserLogEntry(sb1.ToString());
            }
        }

        /// <summary>
        /// Returns false when an exception is caught, and the failure is logged.
        /// </summary>
        public bool GetStatusAnswerPage()
        {
            bool res = true;
            try
            {

                bool lockWasTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockWasTaken);

                    res = statusAnswerPage;

                }
                finally
                {
                    if (lockWasTaken) Monitor.Exit(this);
                }
            }
            catch (Exception excep)
            {
                PelreVikMain.AddUserLogEntry(string.Format("{0}{1}JurnalInfo.GetStatusAnswerPage-> Ошибка", PHConst.LOG_DRV_EXCEPTION, PHConst.LOG_NOTE_F));
                StringBuilder sb1 = new StringBuilder();
                sb1.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", excep.TargetSite, excep.Message, excep.Source, excep.TargetSite.DeclaringType, excep.StackTrace);
                PelreVikMain.AddUserLogEntry(sb1.ToString());
                res = false;
            }
            return res;
        }


        /// <summary>
        /// Stores the wait index under the instance monitor. TimeJur sets 0 for the first request
        /// row, and the row count is used to close a session.
        /// </summary>
        public void SetWaitAnswerPage(int num)
        {
            try
            {
                bool lockWasTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockWasTaken);
                    waitAnswerPage = num;

                }
                finally
                {
                    if (lockWasTaken) Monitor.Exit(this);
                }
            }
            catch (Exception excep)
            {
                PelreVikMain.AddUserLogEntry(string.Format("{0}{1}JurnalInfo.SetWaitAnswerPage-> Ошибка", PHConst.LOG_DRV_EXCEPTION, PHConst.LOG_NOTE_F));
                StringBuilder sb1 = new StringBuilder();
                sb1.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", excep.TargetSite, excep.Message, excep.Source, excep.TargetSite.DeclaringType, excep.StackTrace);
                PelreVikMain.AddUserLogEntry(sb1.ToString());
            }
        }

        /// <summary>
        /// Returns -1 when an exception is caught, and the failure is logged.
        /// </summary>
        public int GetWaitAnswerPage()
        {
            int res=0;
            try
            {
                bool lockWasTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(this, ref lockWasTaken);

                    res = waitAnswerPage;

                }
                finally
                {
                    if (lockWasTaken) Monitor.Exit(this);
                }
            }
            catch (Exception excep)
            {
                PelreVikMain.AddUserLogEntry(string.Format("{0}{1}JurnalInfo.GetWaitAnswerPage-> Ошибка", PHConst.LOG_DRV_EXCEPTION, PHConst.LOG_NOTE_F));
                StringBuilder sb1 = new StringBuilder();
                sb1.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", excep.TargetSite, excep.Message, excep.Source, excep.TargetSite.DeclaringType, excep.StackTrace);
                PelreVikMain.AddUserLogEntry(sb1.ToString());
                res = -1;
            }
            return res;
        }

        /// <summary>
        /// Признак того, что данные в строке настоящие
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public virtual bool IsEmptyPageJurD(byte[] data)
        {
            // Works on a raw answer buffer. Null, or fewer than 18 bytes, counts as empty. So do
            // zero bytes 0 and 1 together with byte 2 equal to 0x02, and a 0xff in byte 2 or byte
            // 3. The method is virtual, so a derived journal can apply other rules.
            bool res = false;
            // первый номер строки 1
            // конец журнала 0
            // нет записей данных с номером записи 0xffff
            // отсутствует канал тип устройства 0xff и код события 0xff
            if (data == null)
                return true;
            if (data.Length < 18)
                return true;
            if ((data[0] == 0) && (data[1] == 0) && (data[2] == 0x02))//конец журнала
                return true;
            if ((data[3] == 0xff) || (data[2] == 0xff))
                return true;

            return res;
        }

        /// <summary>
        /// Признак того, что данные в строке настоящие
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public virtual bool IsEmptyPageJur(ActiveStateJurRow data)
        {
            // Row-level check used by NotFindRecord. A null row counts as empty, as does a row
            // with both N_str and Event_kod zero, or a device type or event code of 0xff. An empty
            // result stops the read loop.
            bool res = false;
            // первый номер строки 1
            // конец журнала 0
            // нет записей данных с номером записи 0xffff
            // отсутствует канал тип устройства 0xff и код события 0xff
            if (data == null)
                return true;
            if ((data.N_str == 0) && (data.Event_kod == 0))//конец журнала
                return true;
            if (((byte)data.Typ_dev == 0xff) || (data.Event_kod == 0xff))
                return true;

            return res;
        }


        /// <summary>
        /// Перерасчет размеров журнала
        /// </summary>
        /// <param name="task"></param>
        public void TimeJur(BaseAction task)
        {
            // Without a device, only a log entry is written and the task state is left as it was.
            // A device that is OFFLINE or NOT_ANSWER sets the task to ERROR_INITCOMPLETE.
            if (task.DevCurrent != null)
            {
                BaseDevice dev = task.DevCurrent;

                StringBuilder sb = new StringBuilder();
                if ((dev.StatDev != StateDev.OFFLINE) && (dev.StatDev != StateDev.NOT_ANSWER))
                {
                    try
                    {
                        PelreVikMain.AddUserLogEntry(string.Format("Модуль TimeJur-> ход алгоритма формирование  1 страницы запроса журнала {0} {1} позиция {2:x}",
                            task.StatOwnbaseAction.ToString(), ZBUS.StaticFunction.getAddressText(dev.FullAdress), KolPage));

                        // Each session starts from an empty list, so the first request row lands
                        // at index 0. The send and the wait index below both rely on that index.
                        lock (this)
                        {
                            lstPage.Clear();
                        }

                        // Adds the first request row with offset 0, so its N_str equals KolPage.
                        // No row is added when KolPage is -1, 0 or above MAX_SIZE_JUR.
                        AddNewSizeInSizeJur(0);
                        // Status true and wait index 0 are set before the send, because
                        // AllSizeJurReseived reads the wait index to find the row being answered.
                        SetStatusAnswerPage(true);
                        SetWaitAnswerPage(0);
                        // формируем запрос
                        if (lstPage.Count > 0)
                            SendPageJurRead(task, ((int)(0)));
                        else
                        {
                            // With no row added, the session is closed at once. The wait index
                            // equals the count, 0, and the status is false, so the next
                            // AllSizeJurReseived call returns true.
                            PelreVikMain.AddUserLogEntry(string.Format("Модуль TimeJur->строка не добавлена"));
                            SetWaitAnswerPage(lstPage.Count);
                            SetStatusAnswerPage(false);
                        }

                    }
                    catch (Exception excep)
                    {
                        PelreVikMain.AddUserLogEntry(string.Format("{0}{1}JurnalInfo.TimeJur-> Ошибка", PHConst.LOG_DRV_EXCEPTION, PHConst.LOG_NOTE_F));
                        StringBuilder sb1 = new StringBuilder();
                        sb1.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", excep.TargetSite, excep.Message, excep.Source, excep.TargetSite.DeclaringType, excep.StackTrace);
                        PelreVikMain.AddUserLogEntry(sb1.ToString());
                    }
                }
                else
                {
                    PelreVikMain.AddUserLogEntry(string.Format("TimeJur->потеря связи с платой ERROR_INITCOMPLETE"));
                    task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                    return;
                }
            }
            else
            {
                PelreVikMain.AddUserLogEntry(string.Format("TimeJur->Не  задано устройство для чтения страниц     ERROR_INITCOMPLETE"));

            }
        }


        /// <summary>
        /// Добавление строки знания с кодом Размер страницы
        /// </summary>
        /// <param name="ind_zap">сдвиг</param>
        private void AddNewSizeInSizeJur(int ind_zap)
        {
            // KolPage is narrowed to short. A value of -1 (unknown or not readable) fails the
            // range check below, so no row is added.
            short tKOL_PAGE = (short)KolPage;
            //если не пустой запрос добавляем порядковый номер
            if ((tKOL_PAGE > 0) && (tKOL_PAGE <= this.MAX_SIZE_JUR))
            {
                    // The number is KolPage minus ind_zap, raised by MAX_SIZE_JUR when the
                    // difference is zero or below. With KolPage 5 and MAX_SIZE_JUR 1999, offset 0
                    // gives 5, offset 5 gives 1999 and offset 7 gives 1997.
                    short temp_out = ((tKOL_PAGE - ind_zap) <= 0) ? ((short)(tKOL_PAGE - ind_zap + this.MAX_SIZE_JUR)) : ((short)(tKOL_PAGE - ind_zap));


                    // The new row is a request only: A0 is 0 and A1 holds the journal type.
                    // SendPageJurRead later sends N_str, A0 and A1 taken from it.
                    ActiveStateJurRow temp = new ActiveStateJurRow();
                    temp.N_str = temp_out;
                    temp.A0 = 0;
                    temp.A1 = ((byte)TJur);
                    AddRow(temp);
            }

        }
        /// <summary>
        /// Удаление строки знания с кодом Размер страницы
        /// </summary>
        public void RemoveSizeJur()
        {
            // Drops the last row in the list; AllSizeJurReseived calls this when the answer state
            // is S_NOT_. On an empty list RemoveAt receives -1 and throws, and the catch only
            // writes to the log.
            int temp = 0;
            try
            {
                lock (this)
                {
                    temp = lstPage.Count;
                    lstPage.RemoveAt(temp - 1);

                }
                PelreVikMain.AddUserLogEntry(string.Format("RemoveSizeJur-> размер списка до {0} после {1} удаления", temp, lstPage.Count));
            }
            catch (Exception excep)
            {
                PelreVikMain.AddUserLogEntry(string.Format("{0}{1}JurnalInfo.RemoveSizeJur-> Ошибка", PHConst.LOG_DRV_EXCEPTION, PHConst.LOG_NOTE_F));
                StringBuilder sb1 = new StringBuilder();
                sb1.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", excep.TargetSite, excep.Message, excep.Source, excep.TargetSite.DeclaringType, excep.StackTrace);
                PelreVikMain.AddUserLogEntry(sb1.ToString());
            }
        }
        /// <summary>
        /// Проверка приняты ли все записи в журнале
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public bool AllSizeJurReseived(BaseAction task)
        {
            bool res = false;
            PH_DRV_STATE_CONF_SIZE temp_state = PH_DRV_STATE_CONF_SIZE.S_UNKNOWN;

            int ind_current = 0, ind_new = 0, ind_str_new = 0;

            if (task.DevCurrent != null)
            {

                try
                {
                    // The wait index names the request row being answered. At or past the count
                    // the session is already over, and true is returned without touching the task.
                    ind_current = GetWaitAnswerPage();
                        if (ind_current >= lstPage.Count)
                            return true;
                    int type_typJur_ = lstPage[ind_current].A1;

                        lock (task)
                        {
                        // Taking the status and calling GetKodSend under the task's monitor keeps
                        // other code that locks the same task from running between the two calls.
                        temp_state = task.ClearStatus();
                        task.GetKodSend();
                        }

                    // S_WAIT and S_UNKNOWN change nothing, so the poller keeps calling until
                    // another state arrives.
                    if ((temp_state == PH_DRV_STATE_CONF_SIZE.S_WAIT) ||
                        (temp_state == PH_DRV_STATE_CONF_SIZE.S_UNKNOWN))
                    {
                        //продолжаем ждать идет обмен
                    }
                    else if (temp_state == PH_DRV_STATE_CONF_SIZE.S_SUCCESS)
                    {
                        // Example with KolPage 5: the row at index 0 (N_str 5) succeeds. A row
                        // with N_str 4 is then appended at index 1, its request is sent, and the
                        // wait index moves to 1.
                        if (NotFindRecord(ind_current, ref ind_str_new, ref ind_new) == true)
                        {
                            AddNewSizeInSizeJur(ind_str_new);
                            SendPageJurRead(task, ((int)ind_new));
                            SetWaitAnswerPage(ind_new);
                        }
                        else
                        {
                            PelreVikMain.AddUserLogEntry(string.Format("AllSizeJurReseived->NotFindRecord=false"));
                            SetWaitAnswerPage(lstPage.Count);
                        }
                    }
                    else if (temp_state == PH_DRV_STATE_CONF_SIZE.S_NOT_)
                    {
                        // A negative answer removes the last row and closes the session by setting
                        // the wait index to the new count.
                        PelreVikMain.AddUserLogEntry(string.Format("AllSizeJurReseived->temp_state != PH_DRV_STATE_CONF_SIZE.S_SUCCESS"));
                        RemoveSizeJur();    //пустая страница: строка запроса не заполнена
                        SetWaitAnswerPage(lstPage.Count);
                    }
                    else
                    {
                        // Any other state also closes the session and clears the answer status.
                        // This also lets isAllPageRead finish for AutomaticAll and Common
                        // journals.
                        SetWaitAnswerPage(lstPage.Count);
                        SetStatusAnswerPage( false);
                    }
                    // Completion is tested after every branch, so a session closed during this
                    // same call reports true at once.
                    if (GetWaitAnswerPage() == lstPage.Count)
                    {
                        res = true;
                    }
                }
                catch (Exception excep)
                {
                    PelreVikMain.AddUserLogEntry(string.Format("{0}{1}JurnalInfo.AllSizeJurReseived-> Ошибка", PHConst.LOG_DRV_EXCEPTION, PHConst.LOG_NOTE_F));
                    StringBuilder sb1 = new StringBuilder();
                    sb1.AppendFormat(" Дополнительно Метод {0}{3} Сообщение {1}  Источник {2} Стек {4}", excep.TargetSite, excep.Message, excep.Source, excep.TargetSite.DeclaringType, excep.StackTrace);
                    PelreVikMain.AddUserLogEntry(sb1.ToString());
                }
            }
            else
            {
                PelreVikMain.AddUserLogEntry(string.Format("TimeJur->Не  задано устройство для чтения страниц     ERROR_INITCOMPLETE"));

            }

            return res;

        }
        /// <summary>
        /// проверяем приняты ли все записи в журнале
        /// </summary>
        /// <param name="ind_old">Принимаемая запись</param>
        /// <param name="ind_str_new"> добавляемая строка в текущей сессии</param>
        /// <param name="ind_new">новая принимаемая запись</param>
        public bool NotFindRecord(
            int ind_old,
            ref int ind_str_new,
            ref int ind_new
            )
        {
            bool res = true;
            // The next list index is the current wait index plus one, which is where
            // AddNewSizeInSizeJur will append the next row.
            ind_new = GetWaitAnswerPage() + 1;

            ActiveStateJurRow tt;
            int ind_wait = lstPage[ind_old].N_str;
            int tKOL_PAGE = (short)KolPage;


            // Turns the awaited record number back into a list index, since rows are appended with
            // numbers counting down from KolPage. For example, KolPage 5 with N_str 4 gives 1, and
            // KolPage 5 with N_str 1997 gives 5 - 1997 + 1999 = 7.
            int diff_num = tKOL_PAGE - ind_wait < 0 ? tKOL_PAGE - ind_wait + (int)MAX_SIZE_JUR : tKOL_PAGE - ind_wait;
            // The next offset is one past this one, so the next row's number is one lower,
            // wrapping from 1 to MAX_SIZE_JUR.
            ind_str_new = diff_num + 1;
            tt = lstPage[diff_num];

            // An offset of MAX_SIZE_JUR - 1 means the whole number range has been requested, so
            // the loop stops; with the default 1999 that is offset 1998.
            if (diff_num == (MAX_SIZE_JUR - 1))
            {
                res = false;
                PelreVikMain.AddUserLogEntry(string.Format("NotFindRecord-> Прочитан полностью MaxReadJur {0} ", MAX_SIZE_JUR));
            }
            else
            {

                // An empty row at that index also stops the loop, and ind_new is set back to
                // ind_old.
                if (IsEmptyPageJur(tt) == true)
                {
                    PelreVikMain.AddUserLogEntry(string.Format("NotFindRecord-> Пустая запись"));
                    ind_new = ind_old;
                    res = false;
                }
            }

            //выход по  количеству строк полного журнала или строку с пустыми данными

            if (res == false)
            {
                // A stop closes the session here by moving the wait index to the row count.
                SetWaitAnswerPage( lstPage.Count);
            }
            return res;
        }

        /// <summary>
        /// отправка запросов на страницы журнала
        /// </summary>
        /// <param name="ind"></param>
        private void SendPageJurRead(
            BaseAction task, int ind)
        {
            // An index at or past the count sends nothing and leaves the task state as it was.
            // Otherwise the task is set to WAIT_QUERY, the command is built, and the state ends at
            // WAIT_SEND_BLOK.
            if (task.DevCurrent != null)
            {


                BaseDevice dev = task.DevCurrent;

                byte[] data2 = new byte[2];

                if (ind < lstPage.Count)
                {
                    task.StatOwnbaseAction = ZBUS_NOTICES_OWN.WAIT_QUERY;

                    // The record number goes into the two-byte payload as Int16 in machine byte
                    // order, the same order ChangeRow reads back with ToUInt16.
                    BitConverter.GetBytes((Int16)lstPage[ind].N_str).CopyTo(data2, 0);

                    task.FormWaitCommand(
                        dev,
                        false,
                        (byte)8,
                        (byte)180,
                        255,
                        lstPage[ind].A0,
                        lstPage[ind].A1,
                        data2,
                        ZBUS_NOTICES_OWN.WAIT_SEND_BLOK);
                    task.StatOwnbaseAction = ZBUS_NOTICES_OWN.WAIT_SEND_BLOK;

                }
            }
            else
            {
                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                PelreVikMain.AddUserLogEntry(string.Format("TimeJur->Не  задано устройство для чтения страниц     ERROR_INITCOMPLETE"));
            }

        }


    }
}
