using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UniLib;
using UniLib.Enums;
using Xunit;

namespace Olimp.Tests
{
    public class UniLibTests
    {
        [Fact]
        public void CrcIsTheOneWireCrc8AndClosesAFrame()
        {
            var rom = new List<byte> { 0x02, 0x1C, 0xB8, 0x01, 0x00, 0x00, 0x00 };
            Assert.Equal(0xA2, Common.GetCRC(rom));

            var frame = new List<byte> { 0x05, 0x10 };
            frame.Add(Common.GetCRC(frame));
            Assert.True(Common.CheckFullMessage(frame));
            frame[1] ^= 0x01;
            Assert.False(Common.CheckFullMessage(frame));
        }

        [Fact]
        public void LoggerWritesTheFramesAsCsv()
        {
            Logger.SetFileName();
            Logger.Add(new Event(new List<byte> { 0x05, 0x10, 0xAB }, "запрос состояния", EDirection.Out));
            var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
            string text = "";
            for (int i = 0; i < 50 && !text.Contains("0510AB"); i++)
            {
                Thread.Sleep(100);
                text = string.Concat(Directory.GetFiles(dir, "*.csv").Select(f => File.ReadAllText(f)));
            }
            Assert.Contains("<=;=\"", text);
            Assert.Contains("=\"0510AB\";запрос состояния;", text);
        }
    }
}
