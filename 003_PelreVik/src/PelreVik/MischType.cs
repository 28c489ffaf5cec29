/*
 * Holds an offset taken from the constructor argument, plus two lists, 64-bit numberT1 and 32-bit
 * numberT2, that both start empty.
 */
using System;
using System.Collections.Generic;

namespace PelreVik
{
    public class MischType
    {
        public ulong offset;
        public List<UInt64> numberT1;
        public List<uint> numberT2;
        public MischType(UInt64 adr)
        {            
            offset = adr;
            numberT1 = new List<ulong>();
            numberT2 = new List<uint>();
        }
    }
}
