using System.Collections.Generic;

namespace PelreVik.Classes
{
    public class KchUDataItem
    {
        public byte KAddress { get; set; }   // номер канала кч 
        public byte KAUAddress { get; set; }   // адрес к кч 
        public ushort CRC { get; set; }    // контрльная сумма в сумме у КчУДатаАйтем 

        /// <summary>
        /// Created with the item, so a new item always starts with an empty list rather than null.
        /// It is a public field, so callers can still replace it.
        /// </summary>
        public List<AUUnicodDataItem> auLst = new List<AUUnicodDataItem>();  // список  всех байтов ау
        public KchUDataItem()   // конструктор
        {
        }

    }  // конец класа KchUDataItem  

    public class AUUnicodDataItem
    {
        public byte AU_Address { get; set; }    // адрес 
        public ZBUS.UNITESTDEVICES AU_Type { get; set; }       // тип устройства 
        public ushort AU_ID { get; set; }        // айди уникальный 
        public byte AU_Reserve { get; set; }    // резерв после айди 
        public byte AU_CRC { get; set; }        // контрольная сумма после резерва 
        public byte AU_Data { get; set; }       //24  байта - записали - собрали   8 битов мы должны вернуть  верные 
        public AUUnicodDataItem()
        {
            AU_ID = 0;
            AU_Address = 0;
            // Zero is whatever enum member has value 0, which need not be a named device type.
            AU_Type = 0;
            AU_Reserve = 0;
            AU_CRC = 0;
            AU_Data = 0;

        }
        public AUUnicodDataItem(byte adr, ZBUS.UNITESTDEVICES typ, ushort id, byte rez, byte crc, byte data)
        {
           
            AU_ID = id;
            AU_Address = adr;
            AU_Type = typ;
            AU_Reserve = rez;
            AU_CRC = crc;
            AU_Data = data;
        }
    }  // конец класа AUUnicodDataItem  
    /// <summary>
    /// Класс для замены инокода на новые именна ау и записи в Бин файл 
    /// </summary>
   public class ChangeAuInocode
    {
        // 1. имя старого ау ,  2.Номер модуля КУ, 3. тип КУ Аu, 4. состояние  AUUnicodeState  - найдено на этом порту или нужно проинициализировать, 5.Индекс в массиве AU 
        public AUUnicodDataItem oldAU;    // найденый на этом порту кч - и его прошивка не совпадает с рабочей конфигурацией - его нужно перепрожить и дать ему новые номера 
        public AUUnicodDataItem newAU;    // нет ау для замены - создаем на основе пустого на этом порту иначе инициализируем найденый 
        public ChangeAuInocode()
        {
            // Both start null, so code reading oldAU or newAU must check for null until they are
            // assigned.
            newAU = null;
            oldAU = null;
         
        }
        }  // конец класа ChangeAuInocode  
}
