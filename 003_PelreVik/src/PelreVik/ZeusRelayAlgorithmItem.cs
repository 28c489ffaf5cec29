using System;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Элемент списка алгоритмов работы реле центрального блока "Зевс": алгоритм и его текст
    /// </summary>
    public class ZeusRelayAlgorithmItem
    {
        #region Атрибуты
        private ZEUS_RELAY_ALGORITHMS algorithm;
        #endregion

        #region Конструктор
        public ZeusRelayAlgorithmItem(ZEUS_RELAY_ALGORITHMS algorithm)
        {
            this.algorithm = algorithm;
        }
        #endregion

        #region Свойства
        public ZEUS_RELAY_ALGORITHMS Algorithm
        {
            get
            {
                return algorithm;
            }
        }

        public string Text
        {
            get
            {
                return ZBUSBase.GetAlgorithmStringByCode(algorithm);
            }
        }
        #endregion
    }
}
