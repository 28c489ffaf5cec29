/*
 * Holds one timestamped sample of value, average and dust readings, and offers a median helper
 * over byte lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenralin.KAUConfig.Controls.Classes {
    public class DIPTestClass {
        public DateTime Key { get; set; }
        public byte Value { get; set; }
        public byte Average { get; set; }
        public byte Dust { get; set; }
        public DIPTestClass(DateTime key, byte value, byte average, byte dust) {
            Key = key;
            Value = value;
            Average = average;
            Dust = dust;
        }
        /// <summary>
        /// Sorts the caller's list in place. An odd count takes the middle value: [9,1,5] gives 5.
        /// An even count averages the two middle values and rounds half to even: [10,20,30,40]
        /// gives 25 and [20,21] gives 20. An empty list makes GetRange throw.
        /// </summary>
        public static byte GetMediana(List<byte> list) {
            list.Sort();
            byte _result = 0;
            int _i;
            if(list.Count % 2 == 0) {
                _i = list.Count / 2;
                _result = Convert.ToByte((from _x in list.GetRange(_i - 1, 2) select (int)_x).Average());
            } else {
                _i = list.Count / 2;
                _result = list[_i];
            }
            return _result;
        }
    }
}
