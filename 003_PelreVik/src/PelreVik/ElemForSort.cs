using System;

namespace PelreVik
{
    /// <summary>
    /// Строка таблицы событий modbus slave для сортировки: код извещения, адрес, A1, A0, зона, адрес регистра
    /// </summary>
    public class ElemForSort : IComparable<ElemForSort>
    {
        public byte[] elem_one;
        public CfgDataSet.modbus_state_eventRow st_row;

        public ElemForSort(params byte[] elem)
        {
            elem_one = elem;
        }

        public int CompareTo(ElemForSort other)
        {
            for (int i = 0; i < elem_one.Length && i < other.elem_one.Length; i++)
                if (elem_one[i] != other.elem_one[i])
                    return elem_one[i].CompareTo(other.elem_one[i]);
            return elem_one.Length.CompareTo(other.elem_one.Length);
        }
    }
}
