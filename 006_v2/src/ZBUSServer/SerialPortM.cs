using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace ZBUSServer
{
    /// <summary>
    /// COM-порт ZBus: SerialPort, события которого приходят с отправителем-портом и аргументами ...M.
    /// Приход данных порт отслеживает сам (Mono не выдает SerialPort.DataReceived)
    /// </summary>
    public class SerialPortM : SerialPort
    {
        internal ZBProtocolRealise mainProg;

        public new event SerialDataReceivedEventHandlerM DataReceived;
        public new event SerialErrorReceivedEventHandlerM ErrorReceived;
        public new event SerialPinChangedEventHandlerM PinChanged;

        public SerialPortM()
        {
            base.ErrorReceived += (s, e) => { var h = ErrorReceived; if (h != null) h(this, new SerialErrorReceivedEventArgsM(e.EventType)); };
            base.PinChanged += (s, e) => { var h = PinChanged; if (h != null) h(this, new SerialPinChangedEventArgsM(e.EventType)); };
        }

        /// <summary>
        /// Открыть порт и следить за приходом данных, пока он открыт
        /// </summary>
        public new void Open()
        {
            base.Open();
            Thread watch = new Thread(() =>
            {
                while (IsOpen)
                {
                    try
                    {
                        var h = DataReceived;
                        if (h != null && BytesToRead > 0)
                            h(this, new SerialDataReceivedEventArgsM(SerialData.Chars));
                    }
                    catch (Exception) { }
                    Thread.Sleep(1);
                }
            });
            watch.IsBackground = true;
            watch.Name = "DataReceived " + PortName;
            watch.Start();
        }

        /// <summary>
        /// Имена портов системы; под Mono порт COMn открывается по имени в рабочей папке, и такие имена тоже в списке
        /// </summary>
        public static new string[] GetPortNames()
        {
            string[] names = SerialPort.GetPortNames();
            if (Environment.OSVersion.Platform != PlatformID.Unix)
                return names;
            return names.Concat(Directory.GetFiles(".", "COM*").Select(Path.GetFileName)).ToArray();
        }
    }
}
