using System;

namespace PelreVik
{
    /// <summary>
    /// Строка таблицы фильтра зон устройства ModBus (modbus_filter_zone) для ModBusDeviceEPForm:
    /// код для зоны срабатывания (InModCod) и код для зоны блокировки (OutModCod), 0 - не передаётся.
    /// </summary>
    public class RowInput
    {
        private readonly CfgDataSet.modbus_filter_zoneRow row;

        public ushort ZoneNumber { get; private set; }

        public int Activated { get; set; }

        public int Blocked { get; set; }

        public string Name { get; set; }

        public RowInput(CfgDataSet data, CfgDataSet.modbus_filter_zoneRow row)
        {
            this.row = row;
            ZoneNumber = row.number;
            Activated = row.InModBus ? row.InModCod : 0;
            Blocked = row.OutModBus ? row.OutModCod : 0;
            CfgDataSet.zones_fRow zrow = data.zones_f.FindBynumber(ZoneNumber);
            Name = zrow != null ? zrow.text : row.name;
        }

        /// <summary>
        /// Запись значений в строку таблицы
        /// </summary>
        public void SaveRow()
        {
            row.InModBus = Activated != 0;
            row.InModCod = (byte)Activated;
            row.OutModBus = Blocked != 0;
            row.OutModCod = (byte)Blocked;
            row.name = Name;
        }
    }
}
