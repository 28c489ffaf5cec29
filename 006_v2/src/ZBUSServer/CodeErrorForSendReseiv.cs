namespace ZBUSServer
{
    /// <summary>
    /// Each member has an explicit hex value, so reordering or inserting members leaves the
    /// existing codes unchanged. Ok is zero and every other code is nonzero.
    /// </summary>
    public enum CodeErrorForSendReseiv
    {
        Ok = 0x00,
        ErrCommandForming = 0x01,
        Err2CommandForming = 0x02,
        Err3CommandZForming = 0x03,
        ErrCommandZoneCountByte = 0x04,
        ErrCommandShortPollInZone = 0x05,
        ErrCommandAskInZone = 0x06,

        ErrAdressFault= 0x07,

        //ZBus код ошибок
        ERRWriteToPort = 0x33,
        /// <summary>
        /// Read is 0x32 and write is 0x33, so the values here run opposite to the declaration
        /// order.
        /// </summary>
        ERRReadToPort = 0x32,
        ErrorStartZBus = 0x28,              //код ошибки запуска Zbus
        ErrorStopZBus = 0x29,               //код ошибки остановки Zbus

        //WIN системные
        ErrorOpenPort = 0x79,
        ErrorExistPort = 0x7A,

        /// <summary>
        /// The serial event errors form a contiguous block from 0x3C to 0x40.
        /// </summary>
        ErrorEventFrame = 0x3C,              //Установка ошибки кадра
        ErrorEventTXFull = 0x3D,             //Установка ошибки переполнения передающего буфера
        ErrorEventRXOver = 0x3E,             //Установка ошибки переполнения принимающего буфера
        ErrorEventOverrun = 0x3F,            //Установка ошибки переполнения буфера ядра, следующий байт потерян
        ErrorEventRXParity = 0x40            //Установка ошибки чётности
    }
}
