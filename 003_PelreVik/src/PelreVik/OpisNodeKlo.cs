using System;

namespace PelreVik
{
    /// <summary>
    /// КЛО в списке выбора пользователей: адрес, диапазон групп и индекс в ComboBox
    /// </summary>
    public class OpisNodeKlo
    {
        public UInt64 AddressKlo;
        public int NumFirstGroup;
        public int NumLastGroup;
        public int indexCombo;

        public OpisNodeKlo(UInt64 address, int firstGroup, int lastGroup, int index)
        {
            AddressKlo = address;
            NumFirstGroup = firstGroup;
            NumLastGroup = lastGroup;
            indexCombo = index;
        }
    }
}
