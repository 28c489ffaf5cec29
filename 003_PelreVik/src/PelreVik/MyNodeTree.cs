using System;
using System.Windows.Forms;
using System.Collections.Generic;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Элемент пользовательского дерева ZBUS
    /// </summary>
    public class MyNodeTree : TreeNode
    {
        /// <summary>
        /// Полный ZBUS адрес устройства(Хвост). 
        /// Состоит из сетевых устройств, терминалов и адаптера.
        /// </summary>
        private ulong fulladress;
        /// <summary>
        /// Адрес устройства на сетевой шине. 
        /// Если это адаптер, то на стороне шины,если это сетевое устройство, то другая сторона адаптера.
        /// </summary>
        private ulong dev_address;
        /// <summary>
        /// Адресные линии адаптера.
        /// A1.
        /// </summary>
        private Byte A1;
        /// <summary>
        /// Адресные линии адаптера.
        /// A0.
        /// </summary>
        private Byte A0;
        /// <summary>
        /// Является ли данный узел(устройство) адаптером.
        /// </summary>
        private bool isadapter;
        /// <summary>
        /// Тип устройства.
        /// </summary>
        private DEVICES typDevice;
        /// <summary>
        /// Список зон, которые привязаны к адаптеру.
        /// </summary>
        private List<uint> zone_number;
        /// <summary>
        /// zone_number, zone_type and zone_name are parallel lists. Entry i of each describes the
        /// same zone, so every method changes all three together.
        /// </summary>
        private List<Zone_Type_in_ModBus> zone_type;
        private List<string> zone_name;
        
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="text">Текст, который будет в нём</param>
        /// <param name="typD">Тип устройства</param>
        public MyNodeTree(String text, DEVICES typD)
            : base(text)
        {
            // Addresses and adapter lines start at 0, and no zones are attached.
            fulladress = 0;
            dev_address = 0;
            A1 = 0;
            A0 = 0;
            typDevice = typD;
            isadapter = false;
            zone_number = new List<uint>();
            zone_name = new List<string>();
            zone_type = new List<Zone_Type_in_ModBus>();
        }

        /// <summary>
        /// Конструктор с основными параметрами
        /// </summary>
        /// <param name="text">Текст в ноде</param>
        /// <param name="adr">Полный ZBUS адрес устройства, хвост</param>
        /// <param name="adr_A2">ZBUS адрес устройтва под адаптером</param>
        /// <param name="_A1">Линии А1 и А0 адаптера</param>
        /// <param name="_A0"></param>
        /// <param name="zone">Номер зоны, которую ведёт данное устройство(если адаптер)</param>
        /// <param name="typ">Тип зоны(ШС,МОИ,и.т.д)</param>
        /// <param name="name">Имя зоны</param>
        /// <param name="_isadapter">Является ли данное устройство адаптером</param>
        /// <param name="typD">Тип устройства</param>
        public MyNodeTree(String text, UInt64 adr, UInt64 adr_A2, Byte _A1, Byte _A0, uint zone, Zone_Type_in_ModBus typ, string name, bool _isadapter, DEVICES typD)
            : base(text)
        {
            fulladress = adr;
            dev_address = adr_A2;
            isadapter = _isadapter;
            A1 = _A1;
            A0 = _A0;
            typDevice = typD;
            zone_number = new List<uint>();
            zone_type = new List<Zone_Type_in_ModBus>();
            zone_name = new List<string>();
            // A zone number of 0 means no zone, so the node starts with an empty zone list. Zone 0
            // can only be stored through Add.
            if (zone != default(uint))
            {
                zone_number.Add(zone);
                zone_type.Add(typ);
                zone_name.Add(name);
            }
        }


        /// <summary>
        /// Тип устройства дерева
        /// </summary>
        public DEVICES TypDevice
        {
            get { return typDevice; }
            set { typDevice = value; }
        }

        /// <summary>
        /// Является ли узел адаптером
        /// </summary>
        public bool Isadapter
        {
            get { return isadapter; }
            set { isadapter = value; }
        }

        /// <summary>
        /// Полный адрес устройства
        /// </summary>
        public ulong Fulladr
        {
            get
            {
                return fulladress;
            }
            set
            {
                fulladress = value;
            }
        }

        /// <summary>
        /// Адрес устройтва, если нода адаптера.
        /// </summary>
        public ulong Devadr
        {
            get { return dev_address; }
            set { dev_address = value; }
        }

        /// <summary>
        /// Линия A1 адаптера
        /// </summary>
        public byte AdrA1
        {
            get { return A1; }
            set { A1 = value; }
        }

        /// <summary>
        /// Линия А0 адаптера
        /// </summary>
        public byte AdrA0
        {
            get { return A0; }
            set { A0 = value; }
        }

        /// <summary>
        /// Количество подвязанных к адаптеру, зон
        /// </summary>
        /// <returns>Количество</returns>
        public int Count()
        {
            // Counts zones through zone_number, since the other lists have the same length.
            return zone_number.Count;
        }

        /// <summary>
        /// Очистка
        /// </summary>
        public void Clear()
        {
            // All three lists are cleared together to keep their indexes aligned.
            zone_number.Clear();
            zone_type.Clear();
            zone_name.Clear();
        }
        /// <summary>
        /// Добавить зону
        /// </summary>
        /// <param name="num">Номер</param>
        /// <param name="typ">Тип</param>
        /// <param name="name">Имя</param>
        public void Add(uint num, Zone_Type_in_ModBus typ, string name)
        {
            // Appends to all three lists in step. There is no duplicate check, so the same number
            // can appear twice.
            this.zone_number.Add(num);
            this.zone_type.Add(typ);
            this.zone_name.Add(name);
        }
        /// <summary>
        /// Взять номер зоны
        /// </summary>
        /// <param name="ind">Индекс зоны</param>
        /// <returns>Возвращает номер. Если не существует индекса, то 0</returns>
        public uint GetZoneNumber(int ind)
        {
            // An out-of-range index returns 0, which looks the same as a stored zone 0. A negative
            // index passes this check and makes the list indexer throw.
            if (ind < zone_number.Count)
                return zone_number[ind];
            else
            {
                return default(uint);
            }
        }
        /// <summary>
        /// Взять имя зоны
        /// </summary>
        /// <param name="ind">Индекс зоны</param>
        /// <returns>Возвращает имя зоны. Если не существует, то ""</returns>
        public string GetZoneName(int ind)
        {
            // Bounds are checked against zone_number, which is valid only while the three lists
            // stay the same length.
            if (ind < zone_number.Count)
                return zone_name[ind];
            else return String.Empty;
        }
        /// <summary>
        /// Тип зоны
        /// </summary>
        /// <param name="ind">Индекс зоны</param>
        /// <returns>Возвращает тип зоны</returns>
        public Zone_Type_in_ModBus GetZoneType(int ind)
        {
            // An out-of-range index yields Zone_Not rather than throwing.
            if (ind < zone_type.Count)
                return zone_type[ind];
            else return Zone_Type_in_ModBus.Zone_Not;
        }
    }
}
