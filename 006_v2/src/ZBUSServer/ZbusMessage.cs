using System;

namespace ZBUSServer
{
    /// <summary>
    /// Сообщение ZBus: запрос в очереди сервера или разобранный ответ устройства
    /// </summary>
    public class ZbusMessage
    {
        /// <summary>
        /// Больше данных в одну датаграмму не войдёт (длина байтом, заголовок, КС и хвост адреса)
        /// </summary>
        public const byte MAX_DATA_LENGTH = 240;

        public byte abonent;                    // 1 - адрес, 2 - зона, 3 - зона на конкретный адрес
        public ulong address;                   // полный адрес
        public byte code;                       // код команды или извещения
        public byte datalength;                 // длина данных
        public CodeErrorForSendReseiv CodError; // ошибка формирования или разбора
        public int CodSysError;                 // системная ошибка (0x102 - таймаут)
        private byte[] data;

        public ZbusMessage()
            : this(0)
        {
        }

        public ZbusMessage(byte len)
        {
            datalength = len;
            data = new byte[len];
        }

        /// <summary>
        /// Скопировать данные сообщения в dest начиная с destIdx
        /// </summary>
        public void CopyIN(int destIdx, byte[] dest)
        {
            Array.Copy(data, 0, dest, destIdx, datalength);
        }

        /// <summary>
        /// Взять в сообщение len байт данных из src начиная с srcIdx
        /// </summary>
        public void CopyOut(int srcIdx, byte[] src, byte len)
        {
            datalength = len;
            data = new byte[len];
            Array.Copy(src, srcIdx, data, 0, len);
        }

        /// <summary>
        /// Данные не соответствуют длине или не помещаются в датаграмму
        /// </summary>
        public bool IsErrorData()
        {
            return data == null || data.Length != datalength || datalength > MAX_DATA_LENGTH;
        }
    }
}
