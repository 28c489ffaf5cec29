using System;

namespace ZBUSServer
{
    /// <summary>
    /// Аргументы событий о потере и восстановлении связи с подчиненным
    /// </summary>
    public class OwnDeviceEventArgs : EventArgs
    {
        private byte ownAdr;

        public OwnDeviceEventArgs(byte ownAdr)
        {
            this.ownAdr = ownAdr;
        }

        /// <summary>
        /// Собственный адрес устройства
        /// </summary>
        public byte OwnAdr { get { return ownAdr; } }
    }
}
