namespace ZBUSServer
{
    /// <summary>
    /// Опрашиваемый абонент: собственный адрес, счетчик неответов, ожидание подтверждений
    /// </summary>
    public class CZbusAdr
    {
        private byte adr;
        private int maxOffline;
        private int offlineCounter;

        public bool NAckWait;   // следующий запрос с MACK
        public bool ZackWait;   // ждем подтверждение зоновой команды

        /// <summary>
        /// До первого ответа абонент считается не на связи
        /// </summary>
        public CZbusAdr(byte adr, int maxOffline)
        {
            this.adr = adr;
            this.maxOffline = maxOffline;
            offlineCounter = maxOffline;
        }

        public byte Adr { get { return adr; } }

        /// <summary>
        /// Еще один неответ; true - абонент только что перешел в оффлайн
        /// </summary>
        public bool IncOfflineCounter()
        {
            if (offlineCounter >= maxOffline)
                return false;
            return ++offlineCounter == maxOffline;
        }

        public void ResetOfflineCounter()
        {
            offlineCounter = 0;
        }

        public bool IsOffline()
        {
            return offlineCounter >= maxOffline;
        }
    }
}
