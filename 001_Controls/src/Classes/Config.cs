namespace Fenralin.KAUConfig.Controls.Classes
{
    /// <summary>
    /// Настройки подключения к КАУ и журнала, общие для всех элементов
    /// </summary>
    public class Config
    {
        private static Config _instance;

        public static Config Instance()
        {
            return _instance ?? (_instance = new Config());
        }

        private Config()
        {
            SlideEvents = true;
            ComSpeed = 19200;
            KAUNum = 1;
        }

        /// <summary>
        /// Прокручивать журнал к последнему сообщению
        /// </summary>
        public bool SlideEvents { get; set; }

        /// <summary>
        /// Циклический запрос изменения состояния КАУ
        /// </summary>
        public bool StartCycle { get; set; }

        public string ComPort { get; set; }

        public int ComSpeed { get; set; }

        public int KAUNum { get; set; }
    }
}
