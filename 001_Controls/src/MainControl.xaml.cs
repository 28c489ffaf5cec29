using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Fenralin.KAUConfig.Controls.Classes;
using Fenralin.KAUConfig.Controls.Classes.Structure;
using Fenralin.KAUConfig.Controls.Controls.Devices;
using Fenralin.KAUConfig.Controls.Windows;
using UniLib;
using UniLib.Enums;

namespace Fenralin.KAUConfig.Controls
{
    /// <summary>
    ///     Конфигурация КАУ: подключение, состояние КАУ и КЛ, буфер сообщений, устройства БД КАУ и их состояние, журнал обмена
    /// </summary>
    public partial class MainControl : IDisposable
    {
        private readonly ObservableCollection<Device> _devices = new ObservableCollection<Device>();
        private readonly EventsCollection _events = new EventsCollection();
        private readonly AutoScrollToLastItemBehavior _autoScroll = new AutoScrollToLastItemBehavior();
        private byte _dbPage;

        public MainControl()
        {
            InitializeComponent();
            lstDevices.ItemsSource = _devices;
            lstEvents.ItemsSource = _events;
            _autoScroll.Attach(lstEvents);
            comCtrl.SerialDataRecieved += ComCtrlOnSerialData;
            comCtrl.SerialDataSent += ComCtrlOnSerialData;
            comCtrl.ConnectionChanged += ComCtrlOnConnectionChanged;
            kauCtrl.NewRequestSend += KauCtrlOnNewRequestSend;
        }

        /// <summary>
        ///     Байты из шестнадцатеричного текста ("0A1B" или "0A 1B")
        /// </summary>
        public static byte[] GetHexDataFromText(string text)
        {
            var hex = string.Concat(text.Where(c => !char.IsWhiteSpace(c)));
            if (hex.Length % 2 != 0)
            {
                throw new FormatException("Нечётное число шестнадцатеричных цифр: " + text);
            }
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }

        public void Dispose()
        {
            comCtrl.Disconnect();
            _autoScroll.Detach();
        }

        private void ComCtrlOnConnectionChanged(object sender, ConnectionEventArgs e)
        {
            Dispatcher.BeginInvoke((Action) (() =>
            {
                if (!e.Connected)
                {
                    bufferIndicator.Reset();
                    foreach (var dev in _devices) dev.ResetStates();
                    return;
                }
                // Устройства КАУ читаются из его БД с первой страницы
                _devices.Clear();
                _dbPage = 0;
                comCtrl.Send(new List<byte> { (byte) EProtoRequest.ReadDBPage, _dbPage });
                comCtrl.Send((byte) EProtoRequest.NumberOfAnswers);
            }));
        }

        private void ComCtrlOnSerialData(object sender, SerialDataEventArgs e)
        {
            var data = new List<byte>(e.Data);
            var direction = e.Direction;
            Dispatcher.BeginInvoke((Action) (() =>
            {
                var mes = data.Count < 2 ? null : Common.Messages.FirstOrDefault(m => m.Code == data[1] &&
                    (m.Type == EMesType.Response) == (direction == EDirection.In));
                _events.Add(new Event(data, mes != null ? mes.Name : string.Empty, direction));
                if (direction == EDirection.In) ProcessAnswer(data);
            }));
        }

        /// <summary>
        ///     Разбор ответа КАУ: номер КАУ, код, данные, CRC
        /// </summary>
        private void ProcessAnswer(List<byte> answer)
        {
            if (answer.Count < 3) return;
            var data = answer.GetRange(2, answer.Count - 3);
            var dev = data.Count > 0 ? _devices.FirstOrDefault(d => d.Address == data[0]) : null;
            switch (answer[1])
            {
                case 0x13: // Количество сообщений в буфере
                    if (data.Count > 0) bufferIndicator.SetValue(data[0] > 0);
                    break;
                case 0x20: // Нет изменений в состоянии
                    bufferIndicator.SetValue(false);
                    break;
                case 0x21: // Состояние КАУ: 2 байта состояний, ID, версия
                    if (data.Count >= 4) kauCtrl.SetKAUInfo(data);
                    break;
                case 0x22: // Потеря связи с АУ с адресом
                case 0x23: // Восстановление связи с АУ с адресом
                    if (dev != null) dev.ConnectionStatus = answer[1] == 0x23;
                    break;
                case 0x24: // Данные АУ: состояние КЛ
                    if (data.Count > 0) kauCtrl.SetKLInfo(data[0]);
                    break;
                case 0x25: // Данные АУ с адресом: до 3 байт состояния
                    if (dev != null) dev.SetState(At(data, 1), At(data, 2), At(data, 3));
                    break;
                case 0x41: // Страница БД
                case 0x42: // Последняя страница БД: записи по 6 байт, как Device.GetHexList(true)
                    foreach (var rec in Common.GetArrays(data, 6).Where(r => r.Length == 6 && r[1] != 0))
                    {
                        var d = Device.Create((EAUType) rec[1]);
                        d.Address = rec[0];
                        d.ID = new TwoByteID(rec[2], rec[3]);
                        d.ReadCRC = rec[5];
                        d.Page = _dbPage;
                        _devices.Add(d);
                    }
                    if (answer[1] == 0x41) comCtrl.Send(new List<byte> { (byte) EProtoRequest.ReadDBPage, ++_dbPage });
                    break;
            }
        }

        private static byte? At(List<byte> data, int index)
        {
            return index < data.Count ? data[index] : (byte?) null;
        }

        private void KauCtrlOnNewRequestSend(object sender, EventArgs e)
        {
            comCtrl.Send(new List<byte> { (byte) EProtoRequest.ALCommutation, (byte) EKLType.StatusRequest });
        }

        private void LstDevices_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dev = lstDevices.SelectedItem as Device;
            devPanel.Content = dev != null ? new DevControl(dev) : null;
            if (dev != null) comCtrl.Send(dev.FormGetStateCommand().ToList());
        }

        private void LstDevices_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var dev = lstDevices.SelectedItem as Device;
            if (dev != null) new DevWindow { Dev = dev }.ShowDialog();
        }

        private void BtnSend_OnClick(object sender, RoutedEventArgs e)
        {
            comCtrl.Send(txtHex.Data);
        }
    }
}
