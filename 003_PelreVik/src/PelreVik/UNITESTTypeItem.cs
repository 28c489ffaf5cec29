/*
 * Pairs one UNITESTDEVICES code with a display string that the Text property asks ZBUS.UNITESTBase
 * for on every read.
 */
using System;
using ZBUS;
using MODBUS;
namespace PelreVik
{
    public class UNITESTTypeItem
    {
        #region Атрибуты
        private ZBUS.UNITESTDEVICES type;
        #endregion

        #region Конструктор
        public UNITESTTypeItem(UNITESTDEVICES type)
        {
            this.type = type;
        }
        #endregion

        #region Свойства
        public ZBUS.UNITESTDEVICES Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// Nothing is cached, so each read repeats the lookup for the stored code.
        /// </summary>
        public string Text
        {
            get
            {
                return ZBUS.UNITESTBase.GetTypeFenralinStringByCode(type);
            }
        }
        #endregion
    }
}
