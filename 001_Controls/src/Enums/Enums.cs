using System.ComponentModel;

namespace Fenralin.KAUConfig.Controls.Enums
{
    /// <summary>
    /// Тип шлейфа (цепи) устройства
    /// </summary>
    public enum ELoopType
    {
        [Description("Вход")]
        Enter,
        [Description("Выход")]
        Exit
    }

    /// <summary>
    /// Состояние шлейфа (цепи) устройства
    /// </summary>
    public enum EState
    {
        [Description("Норма")]
        OK,
        [Description("Нет внешнего питания")]
        NoneExternalPower,
        [Description("Неисправность реле")]
        RelayError,
        [Description("Обрыв")]
        Break,
        [Description("Порог 1")]
        Treshold1,
        [Description("Порог 2")]
        Treshold2,
        [Description("КЗ")]
        ShortCircuit,
        [Description("КЗ или обрыв")]
        CircuitOrBreak,
        [Description("Неисправность цепи контроля")]
        ControlLoopFault
    }

    /// <summary>
    /// Класс теплового извещателя ИПТ (передаётся в экспорте БД): коды как у KCHU_TEMPERATUTE_CLASS в 003
    /// (A3R там нет: взят свободный код после A2R), 0xFF - класс не задан
    /// </summary>
    public enum EIPTClass : byte
    {
        A0R = 4,
        A1R = 0,
        A2R = 1,
        A3R = 2,
        BR = 6,
        [Description("Неизвестен")]
        Unknown = 0xFF
    }

    /// <summary>
    /// Команды АУ (код команды в данных для АУ)
    /// </summary>
    public enum EAUCommand : byte
    {
        [Description("Установить класс A0R")]
        A0RClass = 0xA0,
        [Description("Установить класс A1R")]
        A1RClass = 0xA1,
        [Description("Установить класс A2R")]
        A2RClass = 0xA2,
        [Description("Установить класс A3R")]
        A3RClass = 0xA3,
        [Description("Установить класс BR")]
        BRClass = 0xA4,
        [Description("Запрос температуры")]
        Temperature = 0xA5
    }

    /// <summary>
    /// Команды КАУ для обращения к АУ
    /// </summary>
    public enum ECommands : byte
    {
        /// <summary>
        /// Передача данных для АУ (EProtoRequest.DirectAUData): запрос состояния АУ
        /// </summary>
        GetSystemState = 0x24
    }

    /// <summary>
    /// Байт длин в данных для АУ: старшая тетрада - длина ответа, младшая - длина запроса (см. Command.CCByte)
    /// </summary>
    public enum EReadData : byte
    {
        /// <summary>
        /// Ответ 3 байта состояния на запрос из 4 байт
        /// </summary>
        GetStatePack1 = 0x34
    }
}
