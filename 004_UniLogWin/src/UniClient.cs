/*
 * Wraps a serial port opened as "COM" plus a port number, 8 data bits, no parity, one stop bit,
 * and moves its traffic on background threads. With a device number, Connect starts a sending
 * thread and a reading thread. The sending thread drains frames queued by Send, spacing writes at
 * least 50 ms apart and waiting for an answer or the cycle interval. The reading thread assembles
 * incoming bytes into frames and marks the answer as received. Without a device number, only a
 * listening thread runs. The shared _isConnected flag keeps every loop alive, and events are
 * raised on the worker threads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Fenralin.Logging;
using UniLib.Enums;

namespace UniLib
{
    /// <summary>
    /// Opens, closes, sends queries and processes answers of serial device
    /// </summary>
    public class UniClient
    {
        #region Fields

        private readonly SerialPort _port;
        private readonly byte _kauNumber;

        /// <summary>
        /// Loop condition of every worker thread; clearing it makes each loop exit at its next
        /// check.
        /// </summary>
        private bool _isConnected;
        /// <summary>
        /// Connect uses these fields only as markers of which constructor ran: a non-null field
        /// means that kind of thread is started, and it is replaced by a new Thread on each
        /// Connect.
        /// </summary>
        private Thread _readingThread;
        private Thread _sendingThread;

        #endregion

        #region Properties

        public event EventHandler<ConnectionEventArgs> ConnectionChanged;

        public bool IsConnected
        {
            get
            {
                // All three must hold: the port object exists, it is open, and Connect has set the
                // flag.
                return _port != null && _port.IsOpen && _isConnected;
            }
        }

        /// <summary>
        /// When true, the sending thread queries state whenever nothing is queued and the cycle
        /// interval has passed since the last write.
        /// </summary>
        public bool CycleStateRequest { get; set; }

        #endregion

        #region Other

        /// <summary>
        /// Событие получения данных
        /// </summary>
        public event EventHandler<SerialDataEventArgs> SerialDataRecieved;

        /// <summary>
        /// Событие отправки данных
        /// </summary>
        public event EventHandler<SerialDataEventArgs> SerialDataSent;

        /// <summary>
        /// Filled by Send on the caller's thread and emptied by SendingThread, so a concurrent
        /// queue is used.
        /// </summary>
        private readonly ConcurrentQueue<List<byte>> _sendingQueue = new ConcurrentQueue<List<byte>>();
        /// <summary>
        /// Starts true so the first queued frame goes out without waiting. SendingThread clears it
        /// after each write, and ReadingThread sets it on a complete frame.
        /// </summary>
        private bool _answerRecieved = true;

        #endregion

        #region Ctors

        public UniClient(ushort portNumber, int baudRate, byte kauNumber)
        {
            _kauNumber = kauNumber;

            _port = new SerialPort("COM" + portNumber, baudRate, Parity.None, 8, StopBits.One) { ReadTimeout = 10 };

            // Both threads are created here so Connect sees non-null fields; Connect builds fresh
            // instances before starting them.
            _readingThread = new Thread(ReadingThread);
            _sendingThread = new Thread(SendingThread);
        }

        /// <summary>
        /// Listen-only mode: _kauNumber stays 0 and _sendingThread stays null, so Connect starts
        /// only ListenThread.
        /// </summary>
        public UniClient(ushort portNumber, int baudRate)
        {
            _port = new SerialPort("COM" + portNumber, baudRate, Parity.None, 8, StopBits.One) { ReadTimeout = 10 };

            _readingThread = new Thread(ListenThread);
        }

        #endregion

        #region My functions

        /// <summary>
        /// Restarting the stopwatch after every write makes it measure the time since the last
        /// transmission.
        /// </summary>
        private void SendingThread()
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            while (_isConnected)
            {
                List<byte> cmd = null;
                // A queued frame is taken only after the previous one was answered or the cycle
                // interval has elapsed, so a lost answer holds the queue for at most one interval.
                if ((_answerRecieved || stopWatch.ElapsedMilliseconds > Constants.CycleInterval) && !_sendingQueue.IsEmpty)
                {
                    _sendingQueue.TryDequeue(out cmd);
                }

                if (cmd == null && stopWatch.ElapsedMilliseconds > Constants.CycleInterval && CycleStateRequest)
                {
                    // State query frame: for device 5 it is 5, 0x10, then the CRC of those two
                    // bytes.
                    cmd = new List<byte> { _kauNumber, 0x10 };
                    cmd.Add(Common.GetCRC(cmd));
                }

                // Keeps at least 50 ms between writes. For example, a frame ready 20 ms after the
                // previous write waits about 30 ms more.
                while (stopWatch.ElapsedMilliseconds <= 50)
                {
                    Thread.Sleep(1);
                }


                if (cmd != null && cmd.Count > 0)
                {
                    if (!_port.IsOpen)
                    {
                        // The port closed while running: clearing the flag ends both loops, and
                        // listeners are told of the loss.
                        _isConnected = false;
                        if (ConnectionChanged != null)
                        {
                            ConnectionChanged(this, new ConnectionEventArgs(false));
                        }
                    }
                    else
                    {
                        try
                        {
                            _port.Write(cmd.ToArray(), 0, cmd.Count);
                        }
                        catch (Exception ex)
                        {
                            LogEx.AddException(ex);
                        }

                        // Cleared even when Write threw, so the next frame waits for an answer or
                        // the cycle interval.
                        _answerRecieved = false;
                        if (SerialDataSent != null)
                            SerialDataSent(this, new SerialDataEventArgs(cmd, EDirection.Out));
                        stopWatch.Restart();
                    }
                }
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Accumulates bytes into one buffer until Common.CheckFullMessage accepts it and the line
        /// stays quiet, then reports the frame.
        /// </summary>
        private void ReadingThread()
        {
            List<byte> response = new List<byte>();

            while (_isConnected)
            {
                if (!_port.IsOpen)
                {
                    _isConnected = false;
                    if (ConnectionChanged != null)
                    {
                        ConnectionChanged(this, new ConnectionEventArgs(false));
                    }
                }
                else
                {
                    try
                    {
                        if (_port.BytesToRead > 0)
                        {
                            // Bytes are read one at a time so completeness can be tested after
                            // each byte.
                            var data = new byte[1];
                            int count = _port.Read(data, 0, 1);
                            if (count <= 0)
                            {
                                continue;
                            }

                            response.AddRange(data);
                            // Buffers of two bytes or fewer are never passed to the completeness
                            // check.
                            if (response.Count <= 2 || !Common.CheckFullMessage(response))
                            {
                                continue;
                            }

                            // A buffer may pass the check before the frame ends. If more bytes
                            // arrive within 10 ms, accumulation continues instead of reporting.
                            Thread.Sleep(10);
                            if (_port.BytesToRead > 0)
                            {
                                continue;
                            }

                            _answerRecieved = true;
                            if (SerialDataRecieved != null)
                                SerialDataRecieved(this, new SerialDataEventArgs(response, EDirection.In));
                            response.Clear();
                        }
                        Thread.Sleep(1);
                    }
                    catch (Exception ex)
                    {
                        // Read errors are logged and the loop carries on.
                        LogEx.AddException(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike ReadingThread, this loop does not touch the answer flag or check whether the port
        /// is open. The stopwatch measures the time since the last received byte.
        /// </summary>
        private void ListenThread()
        {
            Stopwatch stopWatch = new Stopwatch();
            List<byte> response = new List<byte>();

            while (_isConnected)
            {
                if (_port.BytesToRead > 0)
                {
                    var data = new byte[1];
                    int count = _port.Read(data, 0, 1);
                    if (count <= 0)
                    {
                        continue;
                    }
                    // Each byte restarts the gap timer, starting it on the first byte.
                    if (stopWatch.IsRunning)
                    {
                        stopWatch.Restart();
                    }
                    else
                    {
                        stopWatch.Start();
                    }
                    response.AddRange(data);

                    if (response.Count <= 2 || !Common.CheckFullMessage(response))
                    {
                        continue;
                    }

                    if (SerialDataRecieved != null)
                        SerialDataRecieved(this, new SerialDataEventArgs(response, EDirection.In));
                    response.Clear();
                    // After a complete frame, the timer is stopped so no timeout flush follows.
                    stopWatch.Reset();
                }
                // Flushes an incomplete buffer after a 100 ms gap. For example, two bytes followed
                // by silence are reported as a two-byte message about 100 ms later.
                if (stopWatch.IsRunning && stopWatch.ElapsedMilliseconds > 100)
                {
                    stopWatch.Reset();
                    if (SerialDataRecieved != null)
                        SerialDataRecieved(this, new SerialDataEventArgs(response, EDirection.In));
                    response.Clear();
                }
                Thread.Sleep(1);
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Does nothing if already connected. Failures to open are logged, not thrown.
        /// </summary>
        public void Connect()
        {
            if (_isConnected)
            {
                return;
            }
            try
            {
                _port.Open();
                _isConnected = true;

                // Open returned, but IsConnected also requires IsOpen. If the port is not reported
                // open, the flag is reverted and no threads start.
                if (IsConnected == false)
                {
                    _isConnected = false;
                    return;
                }

                if (ConnectionChanged != null)
                {
                    ConnectionChanged(this, new ConnectionEventArgs(true));
                }

                if (_readingThread != null)
                {
                    // A client with a sending thread pairs it with ReadingThread; a listen-only
                    // client uses ListenThread.
                    _readingThread = new Thread(_sendingThread != null ? (ThreadStart)ReadingThread : ListenThread);
                    _readingThread.Start();
                }
                if (_sendingThread != null)
                {
                    _sendingThread = new Thread(SendingThread);
                    _sendingThread.Start();
                }
            }
            catch (Exception ex)
            {
                LogEx.AddException(ex);
            }
        }

        /// <summary>
        /// Clears the flag first so the loops can finish. Each thread gets up to 500 ms to exit
        /// before Abort, and the port closes only after both are handled.
        /// </summary>
        public void Disconnect()
        {
            if (!_isConnected)
            {
                return;
            }
            try
            {
                _isConnected = false;

                if (_readingThread != null)
                {
                    _readingThread.Join(500);
                    if (_readingThread.IsAlive)
                    {
                        _readingThread.Abort();
                    }
                }
                if (_sendingThread != null)
                {
                    _sendingThread.Join(500);
                    if (_sendingThread.IsAlive)
                    {
                        _sendingThread.Abort();
                    }
                }

                _port.Close();

                if (ConnectionChanged != null)
                {
                    ConnectionChanged(this, new ConnectionEventArgs(false));
                }
            }
            catch (Exception ex)
            {
                LogEx.AddException(ex);
            }
        }

        /// <summary>
        /// Silently ignored while disconnected. The device number is inserted first, so the CRC
        /// covers it together with the message bytes.
        /// </summary>
        public void Send(IEnumerable<byte> message, bool withCRC)
        {
            if (!IsConnected)
            {
                return;
            }

            var cmd = new List<byte>(message);
            cmd.Insert(0, _kauNumber);
            if (withCRC)
            {
                cmd.Add(Common.GetCRC(cmd));
            }
            _sendingQueue.Enqueue(cmd);
        }

        #endregion
    }
}
