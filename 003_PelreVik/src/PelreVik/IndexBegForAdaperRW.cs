using System;

namespace PelreVik
{
    /// <summary>
    /// Описание UART адаптера (страница A1=2 конфигурации): тип работы порта и начала томов
    /// </summary>
    public class IndexBegForAdaperRW
    {
        public bool isEnabled_Uart;
        public Type_UART_FOR_ADAPTER_RW typUart;
        public Byte BegPage_Uart;       // D4 - начало страниц тома 3 (по 32)
        public Byte BegTomKey_Uart;     // D5 - первый из 8 томов ключей
        public Byte BegTomReset_Uart;   // D6 - первый из 2 томов сброса
        public Byte valueD7_kodModificationConfiguration; // D7
        public Byte adrDevice;          // D1 - адрес устройства modbus

        public IndexBegForAdaperRW()
        {
            isEnabled_Uart = false;
            typUart = Type_UART_FOR_ADAPTER_RW.NOT_ENABLED;
        }

        /// <summary>
        /// Порт в режиме slave modbus (тип 4)
        /// </summary>
        public IndexBegForAdaperRW(Byte d4, Byte d5, Byte d6, Byte d7, Byte d1)
        {
            isEnabled_Uart = true;
            typUart = Type_UART_FOR_ADAPTER_RW.SleivModbas;
            BegPage_Uart = d4;
            BegTomKey_Uart = d5;
            BegTomReset_Uart = d6;
            valueD7_kodModificationConfiguration = d7;
            adrDevice = d1;
        }
    }
}
