/*
 * Orders OpisDevice entries for sorting, as handed out by OpisDevice.SortByName: adapter devices
 * come before passive ones, then entries are ordered by device address, and on equal addresses by
 * byte A1 and then A0.
 */
#region using

using System;
using System.Collections.Generic;

#endregion

namespace PelreVik.Common_forms
{
    /// <summary>Класс сортировки по полю имени-адреса класса ОpisDevice</summary>
    public class SortByName : IComparer<OpisDevice>
    {
        int IComparer<OpisDevice>.Compare(OpisDevice obj1, OpisDevice obj2)
        {
            int result;
            if (obj1.Isadapter == obj2.Isadapter)
            {
                if (obj1.Devadr == obj2.Devadr)
                {
                    if (obj1.AdrA1 == obj2.AdrA1)
                    {
                        if (obj1.AdrA0 == obj2.AdrA0)
                            result = 0;
                        else if (obj1.AdrA0 < obj2.AdrA0)
                            result = -1;
                        else
                            result = 1;
                    }
                    else if (obj1.AdrA1 < obj2.AdrA1)
                        result = -1;
                    else
                        result = 1;
                }
                else
                {
                    // When device addresses differ, each address is split into the part above the
                    // low byte and the low byte itself; for example 0x20105 gives 513 and 5.
                    var nn1SII = (Int32)obj1.Devadr / 256;
                    var nn2SII = (Int32)obj2.Devadr / 256;
                    var nn1Type = (Int32)obj1.Devadr % 256;
                    var nn2Type = (Int32)obj2.Devadr % 256;
                    // The upper part is the key only when it exceeds 256, otherwise the whole
                    // address is; 0x20105 sorts by 513, while 300 sorts by 300 itself.
                    var nn1 = nn1SII > 256 ? nn1SII : (Int32)obj1.Devadr;
                    var nn2 = nn2SII > 256 ? nn2SII : (Int32)obj2.Devadr;
                    if (nn1 == nn2)
                    {
                        // Equal keys fall back to the low byte, so 0x20105 comes before 0x20107.
                        if (nn1Type < nn2Type)
                            result = -1;
                        else if (nn1Type > nn2Type)
                            result = 1;
                        else
                            result = 0;
                    }
                    else if (nn1 < nn2)
                        result = -1;
                    else
                        result = 1;
                }
            }
            else
            {
                // With differing flags, the adapter sorts first.
                if (obj1.Isadapter == true)
                {
                    result = -1;
                }
                else
                {
                    result = 1;
                }
            }
            return result;
        }
    }
}
