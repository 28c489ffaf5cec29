#region using

using System;
using System.Collections.Generic;
using ZBUS;

#endregion

namespace PelreVik.Common_forms
{
    /// <summary>Описание найденых в системе устройств</summary>
    public class OpisDevice
    {
        /// <summary>Полный адрес устройства Адаптер+Устройство</summary>
        private UInt64 fulladress;

        /// <summary>Адрес пассивного устройства, определяемый мл.байтом разделяемого адреса</summary>
        private UInt64 dev_address;

        /// <summary>Байт адреса А1, определяемый младшим байтом основного адреса</summary>
        private Byte A1;

        /// <summary>Байт адреса А0</summary>
        private Byte A0;

        /// <summary>Признак адаптерного устройства</summary>
        private bool isadapter;

        /// <summary>Полное имя устройства</summary>
        private String name;

        /// <summary>Текстовое описание</summary>
        private String text;

        /// <summary>Тип устройства</summary>
        private DEVICES typDevice;

        /// <summary>Класс описателя найдейных в системе устройств</summary>
        public OpisDevice(UInt64 adr, UInt64 adr_A2, Byte _A1, Byte _A0, String _name, String _text, bool _isadapter, DEVICES typ)
        {
            fulladress = adr;
            dev_address = adr_A2;
            isadapter = _isadapter;
            text = _text;
            A1 = _A1;
            A0 = _A0;
            name = _name;
            typDevice = typ;
            // Every instance is written to the user log on creation. Arguments {5} to {7} are
            // listed out of order, so the format indices decide what is printed. Addresses are
            // printed in hex.
            PelreVikMain.AddUserLogEntry(String.Format("OpisDevice: Создание для устройств {0:x} адаптер {1} A2.A1.A0 {2:x}.{3:x}.{4:x} тип {7} name {5} текст {6}", 
                                                        fulladress, Isadapter, dev_address, A1, A0, name, text, typDevice.ToString()));
        }

        /// <summary>
        /// A new comparer is returned on each access. It puts adapters first, then orders by
        /// Devadr, AdrA1 and AdrA0.
        /// </summary>
        public static IComparer<OpisDevice> SortByName { get { return new SortByName(); } }

        /// <summary>
        /// The type, adapter flag and address fields stay writable after construction, but Name and
        /// Text do not. SortByName reads the adapter flag and address fields, so changing them
        /// after a list is sorted leaves it out of order.
        /// </summary>
        public DEVICES TypDevice
        {
            set { this.typDevice = value; }
            get { return typDevice; }
        }

        /// <summary>Признак адаптерного устройства</summary>
        public bool Isadapter
        {
            get { return isadapter; }
            set { isadapter = value; }
        }

        /// <summary>Полный адрес устройства Адаптер+Устройство</summary>
        public UInt64 Fulladr
        {
            get { return fulladress; }
            set { fulladress = value; }
        }

        /// <summary>Полное имя устройства</summary>
        public String Name { get { return name; } }

        /// <summary>Текстовое описание</summary>
        public String Text { get { return text; } }

        /// <summary>Адрес пассивного устройства, определяемый мл.байтом разделяемого адреса</summary>
        public UInt64 Devadr
        {
            get { return dev_address; }
            set { dev_address = value; }
        }

        /// <summary>Байт адреса А1, определяемый младшим байтом основного адреса</summary>
        public Byte AdrA1
        {
            get { return A1; }
            set { A1 = value; }
        }

        /// <summary>Байт адреса А0</summary>
        public Byte AdrA0
        {
            get { return A0; }
            set { A0 = value; }
        }
    }
}
