/*
 * Enumerations for the serial exchange: the direction of logged data, the kind of outgoing
 * message, request codes, device type codes and line mode codes. The last three are byte-backed,
 * so a value casts to or from a single byte. Each member's Description attribute holds a display
 * label that can be read through reflection with System.ComponentModel.
 */
using System.ComponentModel;

namespace UniLib.Enums
{
    /// <summary>
    /// Информация о направлении приёма/отправки сообщения
    /// </summary>
    public enum EDirection
    {
        /// <summary>
        /// SerialDataEventArgs carries one of these four values as its Direction.
        /// </summary>
        In,
        Out,
        Error,
        Cycle
    }

    /// <summary>
    /// Тип отправляемого сообщения
    /// </summary>
    public enum EMesType
    {
        Request,
        Command,
        Response
    }

    /// <summary>
    /// Источник/приёмник КАУ
    /// </summary>
    public enum EProtoRequest : byte
    {
        /// <summary>
        /// Codes are grouped, not contiguous: queries at 0x01–0x06 and 0x10–0x14, actions at
        /// 0x20–0x27, and search and address codes at 0xF0–0xF2. Casting any other byte still
        /// succeeds without error, so Enum.IsDefined is needed to reject it.
        /// </summary>
        [Description("Запрос CRC всей БД")]
        DBCRC = 0x01,

        [Description("Запрос состояния устройств, не находящихся в норме")]
        AUNotInNorm = 0x02,

        [Description("Запрос списка новых АУ")]
        ListOfNewAU = 0x03,

        [Description("Запрос ID и типа АУ по адресу.")]
        AUIdAndType = 0x04,

        [Description("Запрос страницы БДАУ.")]
        ReadDBPage = 0x05,

        [Description("Запрос битовой карты маскированных АУ.")]
        MaskedAU = 0x06,

        [Description("Запрос изменения состояния.")]
        StateChange = 0x10,

        [Description("Повторить предыдущее сообщение")]
        RepeatLastAnswer = 0x11,

        [Description("Запрос состояния конкретного АУ")]
        AUState = 0x12,

        [Description("Запрос страницы списка запылённости")]
        DustPage = 0x13,

        [Description("Запрос количества сообщений в буфере")]
        NumberOfAnswers = 0x14,

        [Description("Пожар (Включить ИУ)")]
        Fire = 0x20,

        [Description("Сброс пожарной тревоги (Выключить ИУ)")]
        FireReset = 0x21,

        [Description("Запись страницы БД")]
        WriteDBPage = 0x22,

        [Description("Запись последней страницы БД")]
        WriteLastDBPage = 0x23,

        [Description("Передача данных для АУ")]
        DirectAUData = 0x24,

        [Description("Маскирование АУ")]
        MaskAU = 0x25,

        [Description("Коммутация адресной линии")]
        ALCommutation = 0x26,

        [Description("Изоляция КАУ от адресной линии")]
        KAUIsolation = 0x27,

        [Description("Старт поиска новых АУ")]
        StartAUSearch = 0xF0,

        [Description("Стоп поиска новых АУ")]
        StopAUSearch = 0xF1,

        [Description("Изменение адреса АУ")]
        ChangeAUAddress = 0xF2
    }



    /// <summary>
    /// TK_3 is declared as TK3 and so has the same value. A byte cast to this enum therefore equals
    /// both names, and Enum.ToString may return either one. Both carry the same Description text.
    /// </summary>
    public enum EAUType : byte
    {
        [Description("ИПГ")]
        IPG = 0x4b,
        [Description("TK")]
        TK = 0x50,
        [Description("ИПР")]
        IPR = 0x21,
        [Description("ИПТ")]
        IPT = 0x48,
        [Description("ДИП")]
        DIP = 0x49,
        [Description("ТК3")]
        TK3 = 0x2b,
        [Description("МАКС-У")]
        MAKSU = 0x58,
        [Description("УОП")]
        UOP = 0x22,
        [Description("УОП-В")]
        UOP_V = 0x23,
        // код УОП-В исполнения "Рубеж" неизвестен: взят следующий свободный после УОП-В
        [Description("УОП-В (Рубеж)")]
        UOP_V_Rubezh = 0x24,
        // то же устройство, что TK3: А16-ТК-3, код 43 (UNITESTDEVICES.A16_Tk_3 в 003)
        [Description("ТК3")]
        TK_3 = TK3
    }

    /// <summary>
    /// Line modes 0x00–0x04 are single values. StatusRequest sets only the top bit, so it never
    /// collides with a mode.
    /// </summary>
    public enum EKLType : byte
    {
        [Description("Отключить обе")]
        None = 0x00,
        [Description("Работа только АЛ1")]
        Only1 = 0x01,
        [Description("Работа только АЛ2")]
        Only2 = 0x02,
        [Description("Работа 2-х лучей")]
        Both = 0x03,
        [Description("Кольцевая АЛ")]
        Circle = 0x04,
        [Description("Запрос статуса КЛ")]
        StatusRequest = 0x80
    }
}
