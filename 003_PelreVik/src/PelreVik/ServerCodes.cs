using System;

namespace PelreVik
{
    /// <summary>
    /// Дополнительные коды ошибок (ErrorCodeDop) SystemError сервера ZBUS, после которых работа продолжается.
    /// Значения - коды ZBUSServer (VarsMe.errorsZbus, CodeErrorForSendReseiv).
    /// </summary>
    public enum SrvObjClassAdditionalErrorCodes
    {
        FC_ZBUS_SCUN_DeviceOffline = 2,         // errorsZbus.HIGH_LEVEL: устройство не ответило (GetNotice)
        FC_ZBUS_SCUN_SendingTimeout = 50,       // errorsZbus.RESPONSE: ошибка чтения ответа
        FC_ZBUS_SCUN_CommandFlowError = 51,     // errorsZbus.LOW_LEVEL: ошибка при LowSend
        FC_ZBUS_SCUN_TrimmedMessage = 0x3E,     // CodeErrorForSendReseiv.ErrorEventRXOver: принятое сообщение обрезано
        FC_ZBUS_SCUN_OwnDeviceOffline = 52      // свое устройство offline (ZBUSServer сообщает его событием OwnDeviceOffline)
    }

    /// <summary>
    /// Ошибки линии ZBUS (ErrorCodeDop), после которых работа продолжается
    /// </summary>
    public enum ErrorsCodesZbus
    {
        FC_ZBUS_CRC = 0x3C,                     // CodeErrorForSendReseiv.ErrorEventFrame
        FC_ZBUS_CRC_RESPONSE = 0x40,            // CodeErrorForSendReseiv.ErrorEventRXParity
        FC_ZBUS_CRCNL = 0x3F,                   // CodeErrorForSendReseiv.ErrorEventOverrun
        FC_ZBUS_CRCNL_RESPONSE = 0x3D,          // CodeErrorForSendReseiv.ErrorEventTXFull
        FC_ZBUS_CONTROL_BYTE = 53,
        FC_ZBUS_MESSAGE_LENGTH = 54,
        FC_ZBUS_CRC_DUPLICATE = 55
    }

    /// <summary>
    /// Коды ошибок (ErrorCode) SystemError сервера резервного устройства по TCP/UDP (коды Winsock)
    /// </summary>
    public enum ErrorsCode : uint
    {
        ERROR_OK = 0,
        ERROR_EBIND = 10022,            // WSAEINVAL: сокет уже привязан
        ERROR_EADDRINUSE = 10048,
        ERROR_EADDRNOTAVAIL = 10049,
        ERROR_ECONNABORTED = 10053,
        ERROR_ECONNREFUSED = 10061
    }

    /// <summary>
    /// Номера кнопок ServerForm для SetEnabledButton
    /// </summary>
    public enum TABTAGS
    {
        WRITE_BUTTON = 1,       // UploadProjectBtn "Конфигурировать"
        READ_BUTTON_SETI = 2    // JurnalReadStart "Начать чтение"
    }

    /// <summary>
    /// Режим работы после ожидания конфигурирования (rsrv_mode): 0 - продолжить работу
    /// </summary>
    public enum EMode
    {
        WORK = 0
    }
}
