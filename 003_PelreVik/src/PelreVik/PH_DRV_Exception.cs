/*
 * Defines error codes for a driver library and an exception that carries one code plus an optional
 * port number, device identifier and full address. Each constructor sets the values it is given
 * and zeroes the rest. The properties read and write those values under a lock on the exception
 * instance. Message builds its text from the base message, the port number and a Russian
 * description looked up by getMessageTextByCode; identifier and address are kept only for callers
 * to read.
 */
using System;
using System.Text;

namespace PelreVik
{
    /// <summary>
    /// Only UNKNOWN has an explicit value; every later member is numbered implicitly in order, so
    /// inserting or reordering members changes the integer of each member after it.
    /// </summary>
    public enum PH_DRV_ERROR_EXCEPTION
    {
        /// <summary>
        /// Zero is the default of kodErr when no code is passed, and Message treats this value as
        /// "no code given".
        /// </summary>
        UNKNOWN = 0,
        LENGHT_SMALL,
        OUT_OF_RANGE_PU,
        NOT_FOR_ALL_COM,
        DOUBLE_ADRESS,
        ERROR_TYPE,
        DOUBLE_FOR_COM,
        /// <summary>
        /// Three codes share this line; TREE_NODE_CONF has no description of its own and maps to a
        /// single space in getMessageTextByCode.
        /// </summary>
        TREE_END_CONF, TREE_NODE_CONF, TREE_KSCH_CONF,
        TREE_KSCH_NODE_CONF,
        TREE_KSCH_FORM_CONF,
        IO_NUM_CONF,
        BT_NUM_CONF,
        ZONE_END_CONF,
        ZONE_DOUBLE_CONF,
        ZONE_NUM_CONF,
        ZONE_EMPTY_BLOK_CONF,
        ZONE_KOLPO_FAULT_CONF,
        ZONE_PO_EMPTY,
        ZONE_PO_FAUL,
        ZONE_PO_TYPE_FAUL,
        ZONE_ID_FAUL,
        ZONE_I_ERROR,
        ZONE_PO_ANOTER, //Зона задана на издателе-родителе!! а попытка произведить не для родителя
        ZONE_BT_PARENT, // Нет родителя для устройства с зонами
        IO_ADR_CONF,
        NOTE_H_CONF,
        DOUBLE_BLOCK,
        DOUBLE_ID,
        KBB_NUM_CONF,
        KBB_ADR_CONF,
        NOT_FOR_ALL_BLOK,
        ID_OBJ_D, //ID устройства дублируется
        OUT_OF_RANGE_A2,
        OUT_OF_RANGE_A1,
        OUT_OF_RANGE_CURRENT,
        OUT_OF_RANGE_COM,
        OUT_OF_RANGE_H,
        NOT_FIND_ITEM,
        NOT_CREATED_OBJECT,
        NOT_EGAL_SEQUENCE_ADRES,  //Схема подключения устройств недопустима
        OUT_OF_RANGE_SEQUENCE_CU,//Вложенность что-то зашкалила
        INPUT_OUT_OF_RANGE, //Входная величена дана вне допустимых для ее физического значения границ
        INPUT_TYPE_A1_UNKNOWN, //Извещатель неизвестного типа.
        INPUT_ERROR_ACB_E, //Методы получениния значения и извещения не подходят для извещателя
        /// <summary>
        /// These three codes follow the same pattern as INPUT_ERROR_ACB_E, each with its own text
        /// naming its detector type.
        /// </summary>
        INPUT_ERROR_ALG_E,
        INPUT_ERROR_ACA_E,
        INPUT_ERROR_AIE_E,
        INPUT_ERROR_CHQ_CP, //Методы получениния значения и извещения не подходят для извещателя та
        INPUT_ERROR_CHQ_AB,
        INPUT_ERROR_CHQ_BS,
        INPUT_ERROR_CHQ_MZ,
        INPUT_ERROR_CHQ_Z,
        INPUT_ERROR_CHQ_S,
        INPUT_ERROR_CHQ_R,
        INPUT_ERROR_CHQ_B,
        INPUT_ERROR_CHQ_SIO,
        INPUT_ERROR_ATG_E,  //Методы получениния значения и извещения не подходят для извещателя 10
        TCP_LOST
    }
    /// <summary>
    /// Класс генерации исключений библиотеки связи.
    /// </summary>

    public class PH_DRV_Exception: Exception
    {
        /// <summary>
        /// A port number of 0 is read by Message as "no port", so port 0 never appears in the text.
        /// </summary>
        private byte numberPort;
        /// <summary>
        /// There is no setter for this field, so the code is fixed by the constructor that built
        /// the exception.
        /// </summary>
        private PH_DRV_ERROR_EXCEPTION kodErr;
        /// <summary>
        /// The identifier and full address are stored and exposed through properties, but Message
        /// never includes them.
        /// </summary>
        private UInt32 iD;
        private UInt64 fullAdr;
        /// <summary>
        /// With no arguments kodErr keeps its default UNKNOWN and the port is 0, so Message falls
        /// back to base.Message, the default Exception text.
        /// </summary>
        public PH_DRV_Exception()
        {
            this.numberPort = 0;
            this.fullAdr = 0;
            this.iD = 0;
        }
        public PH_DRV_Exception(PH_DRV_ERROR_EXCEPTION kod)
        {
            this.fullAdr = 0;
            this.iD = 0;
            // Constructors set the port through the NumberPort property, so that write takes the
            // same lock as other property access.
            this.NumberPort = 0;
            this.kodErr = kod;
        }
        /// <summary>
        /// A small integer literal such as 5 binds to this byte overload rather than to the uint or
        /// ulong ones, because byte converts implicitly to both; pass a typed uint or ulong to set
        /// an identifier or address instead.
        /// </summary>
        public PH_DRV_Exception(byte num, PH_DRV_ERROR_EXCEPTION kod)
        {
            this.fullAdr = 0;
            this.iD = 0;
            this.NumberPort = num;
            this.kodErr = kod;
        }
        /// <summary>
        /// A uint argument picks this identifier overload over the UInt64 address overload of the
        /// same shape, since uint converts implicitly to ulong but not the reverse.
        /// </summary>
        public PH_DRV_Exception(UInt32 id, PH_DRV_ERROR_EXCEPTION kod)
        {
            this.fullAdr = 0;
            this.iD = id;
            this.NumberPort = 0;
            this.kodErr = kod;
        }
        /// <summary>
        /// The argument order is identifier, then port, then code.
        /// </summary>
        public PH_DRV_Exception(UInt32 id, byte num, PH_DRV_ERROR_EXCEPTION kod)
        {
            this.fullAdr = 0;
            this.NumberPort = num;
            this.kodErr = kod;
            this.iD = id;
        }
        /// <summary>
        /// A ulong argument lands here and sets only the address; identifier and port stay 0.
        /// </summary>
        public PH_DRV_Exception(UInt64 fAdr, PH_DRV_ERROR_EXCEPTION kod)
        {
            this.NumberPort = 0;
            this.kodErr = kod;
            this.iD = 0;
            fullAdr = fAdr;
        }
        public PH_DRV_Exception(UInt64 fAdr, byte num, PH_DRV_ERROR_EXCEPTION kod)
        {
            this.NumberPort = num;
            this.kodErr = kod;
            this.iD = 0;
            this.fullAdr = fAdr;
        }
        /// <summary>
        /// Sets address and identifier together; the port stays 0, so Message shows only the code
        /// text.
        /// </summary>
        public PH_DRV_Exception(UInt64 fAdr, uint id, PH_DRV_ERROR_EXCEPTION kod)
        {
            this.fullAdr = fAdr;
            this.iD = id;
            this.NumberPort = 0;
            this.kodErr = kod;
        }
        /// <summary>
        /// The most complete overload: every context value is given, ending with the code.
        /// </summary>
        public PH_DRV_Exception(UInt64 fAdr, UInt32 id, byte num, PH_DRV_ERROR_EXCEPTION kod)
        {
            this.fullAdr = fAdr;
            this.iD = id;
            this.NumberPort = num;
            this.kodErr = kod;
        }
        public byte NumberPort
        {
            // Both accessors lock on the exception object itself, so outside code locking the same
            // instance waits on them.
            get { lock (this) { return numberPort; } }
            set { lock (this) numberPort = value; }
        }
        public PH_DRV_ERROR_EXCEPTION KodErr
        {
            // Read-only; the code can be changed only through a constructor.
            get { lock (this) { return this.kodErr; } }
        }
        public UInt32 ID
        {
            get { lock (this) { return this.iD; } }
            set { lock (this) this.iD = value; }
        }
        public UInt64 FullAdr
        {
            get { lock (this) { return this.fullAdr; } }
            // Locking keeps reads of this 64-bit value consistent with concurrent writes even on
            // runtimes where 64-bit access is not atomic.
            set { lock (this) this.fullAdr = value; }
        }
        /// <summary>
        /// Pieces are appended with no separator, so spacing comes from the leading space most
        /// texts carry. Example: port 3 with DOUBLE_ID gives " от COM порта с номером 3 Имеется
        /// дублирующий идентификатор.", and port 3 with UNKNOWN gives the base message followed by
        /// " от COM порта с номером 3".
        /// </summary>
        public override string Message
        {
            get
            {
                StringBuilder st = new StringBuilder();
                // With neither port nor code set there is nothing to add, so the base message is
                // returned unchanged.
                if (this.NumberPort == 0 && this.kodErr == PH_DRV_ERROR_EXCEPTION.UNKNOWN) { return base.Message; }
                // The base message is included only when there is no code; once a code is set, the
                // code text replaces it.
                if (this.kodErr == PH_DRV_ERROR_EXCEPTION.UNKNOWN) { st.AppendFormat("{0}", base.Message); }
                // The port phrase always sits between the base message and the code text.
                if (this.NumberPort != 0) { st.AppendFormat(" от COM порта с номером {0}", this.NumberPort); }
                // For codes that map to a single space, Message with port 0 is just " ".
                if (this.kodErr != PH_DRV_ERROR_EXCEPTION.UNKNOWN) { st.AppendFormat("{0}", getMessageTextByCode(this.kodErr)); }
                return st.ToString();
            }
        }
        /// <summary>
        /// Static, so a code's text can be fetched without building an exception. Most texts begin
        /// with a space so that Message can append them directly after the port phrase.
        /// </summary>
        public static string getMessageTextByCode(PH_DRV_ERROR_EXCEPTION code)
        {
            switch (code)
            {
                case PH_DRV_ERROR_EXCEPTION.LENGHT_SMALL:
                    return " Длина сообщения меньше минимально возможной.";
                case PH_DRV_ERROR_EXCEPTION.OUT_OF_RANGE_PU:
                    return " Задано недопустимое (0) количество утройств в блоке подключения.";
                case PH_DRV_ERROR_EXCEPTION.NOT_FOR_ALL_COM:
                    return " Не полный пакет задания таблицы адресов (Не для всех COM).";
                case PH_DRV_ERROR_EXCEPTION.DOUBLE_ADRESS:
                    return " Имеется дублирующий адрес.";
                case PH_DRV_ERROR_EXCEPTION.DOUBLE_ID:
                    return " Имеется дублирующий идентификатор.";
                case PH_DRV_ERROR_EXCEPTION.ERROR_TYPE:
                    // This text has no leading space, so in Message it follows the port number
                    // directly.
                    return ("Задан недопустимый тип.");
                case PH_DRV_ERROR_EXCEPTION.DOUBLE_FOR_COM:
                    return " Таблица адресов дважды задана для одного COM. ";
                case PH_DRV_ERROR_EXCEPTION.TREE_END_CONF:
                    return " Не получен завершающий пакет описания блоков подключения.";
                case PH_DRV_ERROR_EXCEPTION.ZONE_END_CONF:
                    return " Не получен завершающий пакет описания зон.";
                case PH_DRV_ERROR_EXCEPTION.ZONE_DOUBLE_CONF:
                    return " Описания зоны произведено дважды.";
                case PH_DRV_ERROR_EXCEPTION.TREE_KSCH_CONF:
                    return " Попытка подключения извещателей к устройству отличному от КШ.";
                case PH_DRV_ERROR_EXCEPTION.IO_NUM_CONF:
                    return " Указанное число входов(выходов) недопустимо.";
                case PH_DRV_ERROR_EXCEPTION.BT_NUM_CONF:
                    return " Указанное число расширений ВТ недопустимо.";
                case PH_DRV_ERROR_EXCEPTION.ZONE_NUM_CONF:
                    return " Недопустимый номер зоны.";
                case PH_DRV_ERROR_EXCEPTION.ZONE_EMPTY_BLOK_CONF:
                    return " Задано 0 число зон  в блоке.";
                // Same text as ZONE_NUM_CONF, so the two codes cannot be told apart from Message
                // alone.
                case PH_DRV_ERROR_EXCEPTION.ZONE_PO_EMPTY:
                    return " Недопустимый номер зоны.";
                case PH_DRV_ERROR_EXCEPTION.ZONE_PO_FAUL:
                    return " Идентификатор управляющего устройства  для набора зон нет в списку описаний устройств.";
                // Like ERROR_TYPE, this text has no leading space.
                case PH_DRV_ERROR_EXCEPTION.ZONE_PO_ANOTER:
                    return "В качестве Идентификатора управляющего устройства задан не идентификатор родительской платы.";
                case PH_DRV_ERROR_EXCEPTION.ZONE_PO_TYPE_FAUL:
                    return " Идентификатор управляющего устройчства для набора зон, задан для устройства недопустимого типа.";
                case PH_DRV_ERROR_EXCEPTION.ZONE_ID_FAUL:
                    return " Идентификатора, заданного для зоны, нет в списке описанных устройств. ";
                case PH_DRV_ERROR_EXCEPTION.ZONE_KOLPO_FAULT_CONF:
                    return " Число зон в блоке контроля не соответствует числу полученных описаний.";
                case PH_DRV_ERROR_EXCEPTION.ZONE_I_ERROR:
                    return " Для входа задано несколько зон контроля.";
                case PH_DRV_ERROR_EXCEPTION.ZONE_BT_PARENT:
                    return " Для устройства нет родителя, являющегося управляющим устройством.";
                case PH_DRV_ERROR_EXCEPTION.IO_ADR_CONF:
                    return " Указанный адрес входа выхода невозможен.";
                case PH_DRV_ERROR_EXCEPTION.NOTE_H_CONF:
                    return " Недопустимый тип извещения.";
                case PH_DRV_ERROR_EXCEPTION.TREE_KSCH_NODE_CONF:
                    // Both tree texts start without a leading space.
                    return "Идентификатор не определен в блоках подключения (разрыв в дереве устройств.";
                case PH_DRV_ERROR_EXCEPTION.TREE_KSCH_FORM_CONF:
                    return "Некорректное задание дерева устройств.";
                case PH_DRV_ERROR_EXCEPTION.OUT_OF_RANGE_A2:
                    return " Количество адресов превышает максимально допустимое.";
                case PH_DRV_ERROR_EXCEPTION.OUT_OF_RANGE_A1:
                    return " Количество адресов в шлейфе превышает максимально допустимое или шлейф пустой.";
                case PH_DRV_ERROR_EXCEPTION.OUT_OF_RANGE_CURRENT:
                    return " Индекс элемента в списке превышает количество элементов в нем.";
                case PH_DRV_ERROR_EXCEPTION.OUT_OF_RANGE_COM:
                    return " номер COM не был задан при конфигурации COM портов (недопустимый номер).";
                case PH_DRV_ERROR_EXCEPTION.NOT_FIND_ITEM:
                    return " Адрес не найден в таблице адресов.";
                case PH_DRV_ERROR_EXCEPTION.OUT_OF_RANGE_H:
                    return " Количество извещателей в шлейфе превышает максимально допустимое.";
                case PH_DRV_ERROR_EXCEPTION.NOT_CREATED_OBJECT:
                    return " Вызываем метод или получакм данные от не созданного объекта(0 ссылка).";
                case PH_DRV_ERROR_EXCEPTION.NOT_EGAL_SEQUENCE_ADRES:
                    return " Схема подключения устройств недопустима.";
                case PH_DRV_ERROR_EXCEPTION.OUT_OF_RANGE_SEQUENCE_CU:
                    return " Вложенность БУ превысила максимально возможную.";
                case PH_DRV_ERROR_EXCEPTION.INPUT_OUT_OF_RANGE:
                    return " Входная величена дана вне допустимых для ее физического значения границ.";
                case PH_DRV_ERROR_EXCEPTION.INPUT_ERROR_ACB_E:
                    return " Описание извещателя типа ACB_E произведено некорректно.";
                case PH_DRV_ERROR_EXCEPTION.INPUT_TYPE_A1_UNKNOWN:
                    return " Извещатель неизвестного типа.";
                case PH_DRV_ERROR_EXCEPTION.INPUT_ERROR_ALG_E:
                    return " Описание извещателя типа ALG_E произведено некорректно.";
                case PH_DRV_ERROR_EXCEPTION.INPUT_ERROR_ACA_E:
                    return " Описание извещателя типа ACA_E произведено некорректно.";
                case PH_DRV_ERROR_EXCEPTION.INPUT_ERROR_AIE_E:
                    return " Описание извещателя типа AIE_E произведено некорректно.";
                case PH_DRV_ERROR_EXCEPTION.INPUT_ERROR_CHQ_CP:
                    return " Описание извещателя типа CHQ_CP произведено некорректно.";
                case PH_DRV_ERROR_EXCEPTION.INPUT_ERROR_CHQ_AB:
                    return " Описание извещателя типа CHQ_AB произведено некорректно.";
                case PH_DRV_ERROR_EXCEPTION.INPUT_ERROR_CHQ_BS:
                    return " Описание извещателя типа CHQ_BS произведено некорректно.";
                case PH_DRV_ERROR_EXCEPTION.INPUT_ERROR_CHQ_MZ:
                    return " Описание извещателя типа CHQ_MZ произведено некорректно.";
                case PH_DRV_ERROR_EXCEPTION.INPUT_ERROR_CHQ_Z:
                    return " Описание извещателя типа CHQ_Z произведено некорректно.";
                case PH_DRV_ERROR_EXCEPTION.INPUT_ERROR_CHQ_S:
                    return " Описание извещателя типа CHQ_S произведено некорректно.";
                case PH_DRV_ERROR_EXCEPTION.INPUT_ERROR_CHQ_R:
                    return " Описание извещателя типа CHQ_R произведено некорректно.";
                case PH_DRV_ERROR_EXCEPTION.INPUT_ERROR_CHQ_B:
                    return " Описание извещателя типа CHQ_B произведено некорректно.";
                case PH_DRV_ERROR_EXCEPTION.INPUT_ERROR_CHQ_SIO:
                    return " Описание извещателя типа CHQ_SIO произведено некорректно.";
                case PH_DRV_ERROR_EXCEPTION.INPUT_ERROR_ATG_E:
                    return " Описание извещателя типа ATG_E произведено некорректно.";
                case PH_DRV_ERROR_EXCEPTION.TCP_LOST:
                    return " Потеря связи с TCP.";
                // These six codes, together with TREE_NODE_CONF, all share the single-space
                // result.
                case PH_DRV_ERROR_EXCEPTION.DOUBLE_BLOCK:
                case PH_DRV_ERROR_EXCEPTION.KBB_NUM_CONF:
                case PH_DRV_ERROR_EXCEPTION.KBB_ADR_CONF: 
                case PH_DRV_ERROR_EXCEPTION.TREE_NODE_CONF:
                case PH_DRV_ERROR_EXCEPTION.NOT_FOR_ALL_BLOK:
                case PH_DRV_ERROR_EXCEPTION.ID_OBJ_D: 
                    return " ";
            }
            // Reached only for UNKNOWN, the one member no case lists, and for any integer cast to
            // the enum that matches no member.
            return " ";
        }
    }
}
