using System.Collections.Generic;
using System.Linq;
using Fenralin.KAUConfig.Controls.Classes;
using Fenralin.KAUConfig.Controls.Classes.Structure;
using Fenralin.KAUConfig.Controls.Classes.Structure.Devices;
using Fenralin.KAUConfig.Controls.Enums;
using UniLib.Enums;
using Xunit;

namespace Olimp.Tests
{
    // The device model of 001 (Fenralin.KAUConfig.Controls). IPT and the WPF controls, MainControl included,
    // reach PresentationFramework, which Mono lacks, so they are not tested here.
    public class KAUConfigControlsTests
    {
        private static Device Create(EAUType type, byte address = 7)
        {
            var dev = Device.Create(type);
            dev.Address = address;
            dev.ID = new TwoByteID(0x34, 0x12);
            return dev;
        }

        private static string Loops(Device dev)
        {
            return string.Join(" | ", ((IEnumerable<Loop>)dev.GetType().GetProperty("Loops").GetValue(dev)).Select(l => l.StrStates));
        }

        [Fact]
        public void EachDeviceTypeAsksForItsStateByDirectDataToItsAddressAndId()
        {
            var types = new[] { EAUType.DIP, EAUType.IPG, EAUType.IPR, EAUType.TK, EAUType.TK3, EAUType.MAKSU, EAUType.UOP, EAUType.UOP_V };
            foreach (var type in types)
            {
                var dev = Create(type);
                Assert.Equal(type, dev.Type);
                Assert.NotEqual(typeof(Device), dev.GetType());
                Assert.Equal(new byte[] { 0x24, 7, 0x34, 0xFF, 0x34, 0x12, (byte)type }, dev.FormGetStateCommand().ToArray());
            }
            // a type with no class of its own stays a plain device and decodes nothing
            var unknown = Create(EAUType.UOP_V_Rubezh);
            Assert.Equal(typeof(Device), unknown.GetType());
            unknown.SetState(0x00, 0x00, 0x00);
            Assert.Null(unknown.OKStatus);
        }

        [Fact]
        public void DetectorsDecodeTheirStatusByte()
        {
            var dip = (DIP)Create(EAUType.DIP);
            dip.SetState(0xFF, null, null);
            Assert.True(dip.OKStatus);
            dip.SetState(0xFC, null, null); // bits 0 and 1 low: self-test
            Assert.True(dip.TestStatus);
            Assert.False(dip.Fault);
            dip.SetState(0xFE, null, null); // bit 0 low: fault; dust from the low tetrad
            Assert.True(dip.Fault);
            Assert.Equal(1, dip.DustPercent);
            Assert.False(dip.OKStatus);

            var ipg = (IPG)Create(EAUType.IPG);
            ipg.SetState(0xFA, null, null);
            Assert.True(ipg.Fault);
            Assert.True(ipg.Warning);
            Assert.False(ipg.Fire);
            Assert.False(ipg.OKStatus);
            ipg.SetState(0x7F, null, null);
            Assert.True(ipg.TestStatus);
            Assert.False(ipg.Fault);

            var ipr = (IPR)Create(EAUType.IPR);
            ipr.SetState(0xDF, null, null);
            Assert.True(ipr.Fire);
            Assert.False(ipr.OKStatus);
            ipr.SetState(null, null, null); // no answer: the state stays
            Assert.True(ipr.Fire);
        }

        [Fact]
        public void LoopDevicesReportTheStatesOfTheirLoops()
        {
            var tk = Create(EAUType.TK);
            tk.SetState(0xFF, null, null);
            Assert.Equal("Норма", Loops(tk));
            Assert.True(tk.OKStatus);
            tk.SetState(0xEC, null, null); // short circuit, break, threshold 1
            Assert.Equal("КЗ, Обрыв, Порог 1", Loops(tk));
            Assert.False(tk.OKStatus);

            var tk3 = Create(EAUType.TK3);
            tk3.SetState(0xFF, 0xDF, 0xFE); // loop 2: threshold 2, loop 3: short circuit
            Assert.Equal("Норма | Порог 2 | КЗ", Loops(tk3));
            Assert.False(tk3.OKStatus);
            tk3.SetState(0xFF, null, 0xFF); // the state of three loops needs all three bytes
            Assert.Equal("Норма | Порог 2 | КЗ", Loops(tk3));

            var maksu = Create(EAUType.MAKSU);
            maksu.SetState(0xFF, null, null);
            Assert.Equal("Норма | Норма", Loops(maksu));
            Assert.True(maksu.OKStatus);
            maksu.SetState(0x97, null, null); // input threshold 1; output: no external power and a relay error
            Assert.Equal("Порог 1 | Нет внешнего питания, Неисправность реле", Loops(maksu));
            Assert.True(maksu.ExternalPowerStatus);
            Assert.False(maksu.OKStatus);
            maksu.SetState(0xBF, null, null); // external power present, relay error: the output shows the error alone
            Assert.Equal("Норма | Неисправность реле", Loops(maksu));

            var uop = Create(EAUType.UOP);
            uop.SetState(0xFF, null, null);
            Assert.Equal("Норма", Loops(uop));
            Assert.True(uop.OKStatus);
            uop.SetState(0xBF, null, null);
            Assert.Equal("Нет внешнего питания", Loops(uop));
            Assert.False(uop.OKStatus);
            uop.SetState(0xDF, null, null); // external power present, output circuit fault: the fault alone
            Assert.Equal("КЗ или обрыв", Loops(uop));

            var uopV = Create(EAUType.UOP_V);
            uopV.SetState(0xDF, null, null);
            Assert.Equal("Неисправность цепи контроля", Loops(uopV));
            Assert.False(uopV.OKStatus);

            uopV.ResetStates();
            Assert.Equal("Нет данных", Loops(uopV));
            Assert.Null(uopV.OKStatus);
        }
    }
}
