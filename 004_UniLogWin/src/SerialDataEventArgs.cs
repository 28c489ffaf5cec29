/*
 * Pairs a list of bytes with its EDirection. Data is set only by the constructor, while handlers
 * can still change Direction afterwards.
 */
using System;
using System.Collections.Generic;
using UniLib.Enums;

namespace UniLib
{
    public class SerialDataEventArgs : EventArgs
    {
        public List<byte> Data { get; private set; }

        /// <summary>
        /// Сообщение приёма/отправки или цикл
        /// </summary>
        public EDirection Direction { get; set; }

        public SerialDataEventArgs(List<byte> data, EDirection direction)
        {
            Data = data;
            Direction = direction;
        }
    }
}
