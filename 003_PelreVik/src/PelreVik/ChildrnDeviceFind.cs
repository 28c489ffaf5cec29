using System;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Подчиненное устройство, найденное в странице подключения: адрес и тип
    /// </summary>
    public class ChildrnDeviceFind
    {
        public Byte Adress { get; set; }
        public DEVICES DevType { get; set; }

        public ChildrnDeviceFind(Byte adress, DEVICES devType)
        {
            Adress = adress;
            DevType = devType;
        }

        /// <summary>
        /// Текст для журнала: адрес и тип
        /// </summary>
        public string AddInLog()
        {
            return string.Format(" [{0:x2}] {1};", Adress, DevType);
        }
    }
}
