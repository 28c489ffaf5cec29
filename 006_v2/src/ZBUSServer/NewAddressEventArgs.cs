using System;

namespace ZBUSServer
{
    /// <summary>
    /// Аргументы события о новом адресе
    /// </summary>
    public class NewAddressEventArgs : EventArgs
    {
        private byte ownAdr;
        private byte typeDev;

        public NewAddressEventArgs(byte ownAdr, byte typeDev)
        {
            this.ownAdr = ownAdr;
            this.typeDev = typeDev;
        }

        /// <summary>
        /// Собственный адрес устройства
        /// </summary>
        public byte OwnAdr { get { return ownAdr; } }

        /// <summary>
        /// Тип устройства
        /// </summary>
        public byte TypeDev { get { return typeDev; } }
    }
}
