using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Fenralin.KAUConfig.Controls.Classes;
using Fenralin.KAUConfig.Controls.Classes.Structure;
using Fenralin.KAUConfig.Controls.Classes.Structure.Devices;
using KauDevice;
using UniLib;
using UniLib.Enums;
using Xunit;

namespace Olimp.Tests
{
    // UniLib's UniClient against the stand-in KAU (stubs/KauDevice) on a pseudo-terminal linked as COM41.
    public class UniClientTests
    {
        private static List<byte> Wait(List<List<byte>> frames, Func<List<byte>, bool> match)
        {
            for (int i = 0; i < 100; i++)
            {
                lock (frames)
                {
                    var f = frames.FirstOrDefault(match);
                    if (f != null) return f;
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("no such answer");
        }

        [Fact]
        public void ClientPollsTheKauStateAndAsksADeviceForItsState()
        {
            var kau = new Kau(5, new byte[] { 0x34, 0x12 }, 2);
            kau.AddDevice(7, (byte)EAUType.IPG, 0x78, 0x56);
            using (new Port(kau, 41))
            {
                var frames = new List<List<byte>>();
                var connection = new List<bool>();
                var client = new UniClient(41, 19200, 5);
                client.ConnectionChanged += (s, e) => connection.Add(e.Connected);
                client.SerialDataRecieved += (s, e) => { lock (frames) frames.Add(new List<byte>(e.Data)); };
                client.Connect();
                Assert.True(client.IsConnected);
                try
                {
                    client.CycleStateRequest = true;
                    Wait(frames, f => f.SequenceEqual(new byte[] { 5, 0x20, Kau.Crc(new byte[] { 5, 0x20 }) }));
                    kau.SetKauState(0x00, 0x03);
                    var state = Wait(frames, f => f[1] == 0x21);
                    Assert.True(Common.CheckFullMessage(state));
                    Assert.Equal(new byte[] { 5, 0x21, 0x00, 0x03, 0x34, 0x12, 2 }, state.Take(7));
                    client.CycleStateRequest = false;

                    // the device model's request, and its answer decoded as MainControl does
                    lock (kau) kau.DevStates[7] = new byte[] { 0xFA, 0xFF, 0xFF };
                    var dev = Device.Create(EAUType.IPG);
                    dev.Address = 7;
                    dev.ID = new TwoByteID(0x78, 0x56);
                    client.Send(dev.FormGetStateCommand(), true);
                    var answer = Wait(frames, f => f[1] == 0x25);
                    dev.SetState(answer[3], answer[4], answer[5]);
                    Assert.True(((IPG)dev).Fault);
                    Assert.False(dev.OKStatus);
                }
                finally
                {
                    client.Disconnect();
                }
                Assert.False(client.IsConnected);
                Assert.Equal(new[] { true, false }, connection);
            }
        }

        [Fact]
        public void CommandAfterAnUnansweredOne_IsSent_WithOrWithoutTheCycle_AndAfterConnectingAgain()
        {
            var kau = new Kau(5, new byte[] { 0x34, 0x12 }, 2);
            using (new Port(kau, 41))
            {
                var frames = new List<List<byte>>();
                var client = new UniClient(41, 19200, 5);
                client.SerialDataRecieved += (s, e) => { lock (frames) frames.Add(new List<byte>(e.Data)); };
                foreach (bool cycle in new[] { false, true })
                {
                    client.Connect();
                    try
                    {
                        client.CycleStateRequest = cycle;
                        client.Send(new byte[] { 0x26, 0x00 }, true);   // the KAU gives no answer
                        client.Send(new byte[] { 0x14 }, true);
                        Wait(frames, f => f[1] == 0x13);
                    }
                    finally
                    {
                        client.Disconnect();
                    }
                    lock (frames) frames.Clear();
                }
            }
        }

        [Fact]
        public void Listener_GivesEachMessageOnce_AndNoEmptyOneAfterIt()
        {
            var kau = new Kau(5, new byte[] { 0x34, 0x12 }, 2);
            using (new Port(kau, 41))
            {
                var frames = new List<List<byte>>();
                var listener = new UniClient(41, 19200);
                listener.SerialDataRecieved += (s, e) => { lock (frames) frames.Add(new List<byte>(e.Data)); };
                listener.Connect();
                try
                {
                    // a request of another master on the line; the listener hears the KAU's answer
                    var port = (System.IO.Ports.SerialPort)typeof(UniClient).GetField("_port", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(listener);
                    port.Write(new byte[] { 5, 0x14, Kau.Crc(new byte[] { 5, 0x14 }) }, 0, 3);
                    Wait(frames, f => f.Count > 1 && f[1] == 0x13);
                    Thread.Sleep(400);      // the line stays quiet
                    lock (frames) Assert.Single(frames);
                }
                finally
                {
                    listener.Disconnect();
                }
            }
        }
    }
}
