/*
 * A WPF control that lets the user pick a serial port and a unit number, opens a UniClient on that
 * port and passes the client's connection, received-data and sent-data events on to its own
 * subscribers. Settings are read from the shared Config instance when the control loads, and each
 * selection change is written back to it. The speed selector and the cycle checkbox are hidden,
 * and the speed is forced to 19200. The connect button and Send only work after the Loaded handler
 * has set _config and a client has connected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using UniLib;
using System.IO.Ports;
using Fenralin.KAUConfig.Controls.Classes;
using Xceed.Wpf.Toolkit;
using ComboBox = System.Windows.Controls.ComboBox;
// ReSharper disable once CheckNamespace
// ReSharper disable once IdentifierTypo

namespace Fenralin.KAUConfig.Controls.Controls
{
    /// <summary>
    ///     Логика взаимодействия для ComCtrl.xaml
    /// </summary>
    public partial class ComCtrl : INotifyPropertyChanged
    {
        /// <summary>
        /// Null until the first connect attempt. Each attempt replaces it with a new instance, even
        /// if the attempt fails.
        /// </summary>
        private UniClient _client;

        public event EventHandler<SerialDataEventArgs> SerialDataRecieved;
        public event EventHandler<SerialDataEventArgs> SerialDataSent;
        public event EventHandler<ConnectionEventArgs> ConnectionChanged;

        private Config _config;

        #region Общедоступные переменные

        private byte _kauNum;
        public byte KAUNum
        {
            get { return _kauNum; }
            set
            {
                _kauNum = value;
                OnPropertyChanged("KAUNum");
            }
        }
        #endregion

        #region Конструктор
        public ComCtrl()
        {
            InitializeComponent();
        }

        private void ComCtrl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The cycle flag is forced on and its checkbox hidden, so each client created later
            // requests cycle state.
            _config = Config.Instance();
            _config.StartCycle = true;
            chStartCycle.Visibility = Visibility.Hidden;
            // ReSharper disable once AssignNullToNotNullAttribute
            cmbPort.ItemsSource = Common.COMPorts;
            // Selecting the stored port can raise CmbPort_OnSelectionChanged, which writes the
            // same value back to the config.
            cmbPort.SelectedItem = _config.ComPort;
            // This can raise IudKAUNum_OnValueChanged, which now sees a non-null _config and
            // copies the value into KAUNum.
            iudKAUNum.Value = _config.KAUNum;
            cmbSpeed.Visibility = Visibility.Hidden;
            _config.ComSpeed = 19200;
            chStartCycle.IsChecked = _config.StartCycle;
        }
        #endregion

        #region Работа с последовательным портом

        private void CmbSpeed_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _config.ComSpeed = (int)cmbSpeed.SelectedItem;
        }

        private void CmbPort_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _config.ComPort = (string)cmbPort.SelectedItem;
        }

        private void btnConnect_Click(object sender, RoutedEventArgs e)
        {
            // The button toggles: a connected client is disconnected, otherwise a new client is
            // created.
            if (_client != null && _client.IsConnected)
            {
                _client.Disconnect();
                // If the client still reports a connection, the inputs stay locked and the caption
                // is left unchanged.
                if (_client.IsConnected) return;
                cmbPort.IsEnabled = cmbSpeed.IsEnabled = true;
                iudKAUNum.IsEnabled = true;
                btnConnect.Content = "Подключить";
                return;
            }
            if (_config.ComPort == null) return;
            // The port number is the text after the first three characters, so "COM7" gives 7. The
            // conversion throws if that remainder is not a number.
            var port = Convert.ToUInt16(_config.ComPort.Substring(3));
            // KAUNum is fixed for this client. The unit-number field is disabled below while the
            // client is connected.
            _client = new UniClient(port, _config.ComSpeed, KAUNum) {CycleStateRequest = _config.StartCycle};
            _client.ConnectionChanged += ClientOnConnectionChanged;
            _client.SerialDataRecieved += OnSerialDataRecieved;
            _client.SerialDataSent += OnSerialDataSent;
            _client.Connect();
            // A failed connect leaves the inputs enabled so the user can choose another port.
            if (!_client.IsConnected) return;
            cmbPort.IsEnabled = cmbSpeed.IsEnabled = false;
            iudKAUNum.IsEnabled = false;
            btnConnect.Content = "Отключить";
        }

        private void ClientOnConnectionChanged(object sender, ConnectionEventArgs e)
        {
            if (!e.Connected)
            {
                // Dispatcher.Invoke runs the UI changes on the control's thread, wherever the
                // client raises the event.
                Dispatcher.Invoke((Action) (() =>
                {
                    cmbPort.IsEnabled = cmbSpeed.IsEnabled = true;
                    iudKAUNum.IsEnabled = true;
                    btnConnect.Content = "Подключить";
                }));
            }
            // Both connects and disconnects are forwarded, and the sender is the client rather
            // than this control.
            var handler = ConnectionChanged;
            if (handler != null) handler(sender, e);
        }

        private void OnSerialDataRecieved(object sender, SerialDataEventArgs e)
        {
            var handler = SerialDataRecieved;
            if (handler != null) handler(sender, e);
        }
        private void OnSerialDataSent(object sender, SerialDataEventArgs e)
        {
            var handler = SerialDataSent;
            if (handler != null) handler(sender, e);
        }

        private void ChStartCycle_IsCheckedChanged(object sender, RoutedEventArgs e)
        {
            // An indeterminate (null) check state counts as off.
            _config.StartCycle = chStartCycle.IsChecked.HasValue && chStartCycle.IsChecked.Value;
            if (_client != null && _client.IsConnected)
            {
                _client.CycleStateRequest = _config.StartCycle;
            }
        }

        private void IudKAUNum_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // _config is null until Loaded, so value changes during XAML initialisation are
            // ignored.
            if (_config != null)
            {
                // An empty field falls back to unit 1.
                _config.KAUNum = iudKAUNum.Value.HasValue ? iudKAUNum.Value.Value : (byte) 1;
                KAUNum = (byte) _config.KAUNum;
            }
        }

        #endregion

        #region Методы доступа

        /// <summary>
        /// Returns false without sending when there is no connected client. Otherwise withCRC is
        /// passed to the client, which decides whether to append a checksum.
        /// </summary>
        public bool Send(List<byte> data, bool withCRC = true)
        {
            if (_client == null || !_client.IsConnected) return false;
            _client.Send(data, withCRC);
            return true;
        }

        public bool Send(byte code)
        {
            var list = new List<byte> { code };
            return Send(list);
        }

        /// <summary>
        /// Does nothing without a connected client. The port and speed inputs are re-enabled only
        /// if the client then reports that it is disconnected.
        /// </summary>
        public void Disconnect()
        {
            if (_client == null || !_client.IsConnected) return;
            _client.Disconnect();
            if (_client.IsConnected) return;
            cmbPort.IsEnabled = cmbSpeed.IsEnabled = true;
            btnConnect.Content = "Подключить";
        }
        #endregion

        #region INotify
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            // ReSharper disable once UseNullPropagation
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
