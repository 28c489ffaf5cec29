using System;

namespace ZBUSServer
{
    /// <summary>
    /// Аргументы события нового сообщения от устройства
    /// </summary>
    public class NewMessageEventArgs : EventArgs
    {
        private ulong fulladr;
        private byte code;
        private byte[] _data;

        public NewMessageEventArgs(ulong fulladr, byte code, byte[] data)
        {
            this.fulladr = fulladr;
            this.code = code;
            this._data = data;
        }

        /// <summary>
        /// Полный адрес отправителя
        /// </summary>
        public ulong Fulladr { get { return fulladr; } }

        /// <summary>
        /// Код извещения
        /// </summary>
        public byte Code { get { return code; } }

        /// <summary>
        /// Данные извещения
        /// </summary>
        public byte[] data { get { return _data; } }
    }
}
