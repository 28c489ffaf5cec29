using System;

namespace Elnolin
{
    /// <summary>
    /// Перечисление типа зоны обнаружения 
    /// </summary>
    internal sealed class ZoneTypeItem
    {
        ZBUS.ZEUS_ZONE_TYPE _type;
        /// <summary>
        /// Перечисление типа зоны обнаружения 
        /// </summary>
        public ZBUS.ZEUS_ZONE_TYPE Type { get { return _type; } }

        /// <summary>
        /// Описание типа зоны обнаружения
        /// </summary>
        public String Text
        {
            get
            {
                return ZBUS.ZBUSBase.GetZeusZoneTypeStringByCode(_type);
            }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public ZoneTypeItem(ZBUS.ZEUS_ZONE_TYPE type)
        {
            _type = type;
        }
    }
}
