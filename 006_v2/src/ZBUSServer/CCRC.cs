namespace ZBUSServer
{
    /// <summary>
    /// Контрольная связка датаграммы ZBus: байт инверсии и младшие 7 бит суммы байтов
    /// </summary>
    public class CCRC
    {
        private byte sum;

        public CCRC(byte[] buf, int start, byte count)
        {
            for (int i = start; i < start + count; i++)
                sum += buf[i];
        }

        /// <summary>
        /// Байт инверсии: инверсия младших 7 бит суммы
        /// </summary>
        public byte get_highCRC()
        {
            return (byte)(~sum & 0x7F);
        }

        /// <summary>
        /// Младшие 7 бит суммы
        /// </summary>
        public byte get_lowCRC()
        {
            return (byte)(sum & 0x7F);
        }
    }
}
