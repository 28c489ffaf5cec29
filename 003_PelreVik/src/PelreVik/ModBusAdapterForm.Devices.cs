using System;
using System.Data;
using System.Windows.Forms;

using ZBUS;
using MODBUS;

namespace PelreVik
{
    public partial class ModBusAdapterForm : PHEForm
    {
        /// <summary>
        /// Отметка о несохраненных изменениях
        /// </summary>
        public void SetChanges()
        {
            Text = Text.TrimEnd('*') + "*";
        }

        /// <summary>
        /// Описание адаптера (modbus_adapter.Description)
        /// </summary>
        private void DescriptionTextBox_TextChanged(object sender, EventArgs e)
        {
            CfgDataSet.modbus_adapterRow md = bd_data.modbus_adapter.FindByaddress(fulladr);
            if (md != null && md.Description != DescriptionTextBox.Text)
            {
                md.Description = DescriptionTextBox.Text;
                SetChanges();
                PelreVikMain.AddUserLogEntry("ModBusAdapterForm: изменилось описание на " + md.Description);
            }
        }

        /// <summary>
        /// Просмотр и редактирование прибора вертикали адаптера (ПХ или ЦБ "Зевс")
        /// </summary>
        private void UpdateDeviceData(DEVICES type, ulong fadr, uint NumPR)
        {
            switch (type)
            {
                case DEVICES.ZEUS_PANEL:
                    CentralBlockForm cbf = new CentralBlockForm(fadr, false);
                    cbf.modbus_adapter_address = AdapterAddress;
                    cbf.TargetFile = filename;
                    cbf.DeviceData.Merge(bd_data);
                    if (cbf.ShowDialog() == DialogResult.OK)
                    {
                        bd_data.Merge(cbf.DeviceData);
                        bd_data.AcceptChanges();
                        SetChanges();
                    }
                    break;
                case DEVICES.PH_PANEL:
                case DEVICES.PHE_PANEL:
                case DEVICES.PH_C_PANEL:
                case DEVICES.PHE_C_PANEL:
                case DEVICES.PH_E_PANEL:
                case DEVICES.PHE_E_PANEL:
                    PHNetForm phf = new PHNetForm(fadr, false);
                    phf.modbus_adapter_address = AdapterAddress;
                    phf.AdapterForm = this;
                    phf.TargetFile = filename;
                    phf.DeviceData.Merge(bd_data);
                    if (phf.ShowDialog() == DialogResult.OK)
                    {
                        bd_data.Merge(phf.DeviceData);
                        bd_data.AcceptChanges();
                        SetChanges();
                    }
                    break;
                default:
                    break;
            }
            UpdateDataDownDev();
        }

        /// <summary>
        /// Просмотр и редактирование ModBus-устройства порта ("Порт2" / "Порт3")
        /// </summary>
        private void UpdateDeviceData(MODBUSDEVICES type, ulong addr, string port)
        {
            Form dlg;
            CfgDataSet dlgdata;
            CfgDataSet.devicesRow board = bd_data.devices.FindByaddress(BoardAddress);
            if (type == MODBUSDEVICES.EP4)
            {
                ModBusDeviceEPForm epf = new ModBusDeviceEPForm(type, isindependent);
                epf.DeviceAddress = (byte)addr;
                epf.BoardAddress = BoardAddress;
                epf.AdapterAddress = AdapterAddress;
                epf.fulladr = fulladr;
                epf.Port = port;
                if (board != null)
                {
                    epf.BoardType = board.type;
                }
                epf.DeviceData.Merge(bd_data);
                dlg = epf;
                dlgdata = epf.DeviceData;
            }
            else
            {
                ModBusDeviceSForm sf = new ModBusDeviceSForm(type);
                sf.DeviceAddress = addr;
                sf.BoardAddress = BoardAddress;
                sf.AdapterAddress = AdapterAddress;
                sf.fulladr = fulladr;
                sf.Port = port;
                sf.DeviceData.Merge(bd_data);
                dlg = sf;
                dlgdata = sf.DeviceData;
            }
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                bd_data.Merge(dlgdata);
                bd_data.AcceptChanges();
                SetChanges();
            }
        }

        /// <summary>
        /// Удаление прибора вертикали адаптера со всеми подчиненными устройствами
        /// </summary>
        private void DeleteDevice(int adr)
        {
            ulong fadr = (ulong)adr;
            foreach (CfgDataSet.devicesRow row in bd_data.devices.Select())
            {
                ulong a = row.address;
                while (a > fadr)
                {
                    a >>= 8;
                }
                if (a == fadr && row.address != 0)
                {
                    row.Delete();
                }
            }
            bd_data.devices.AcceptChanges();
            VerticalNetTableLayoutPanel.SetDevice(adr, DEVICES.UNKNOWN);
            SetChanges();
        }

        /// <summary>
        /// Удаление ModBus-устройства порта 2
        /// </summary>
        private void DeleteDeviceFromPort2Net(byte addr)
        {
            DeleteDeviceFromPortNet(addr, "Порт2", Port2NetTableLayoutPanel);
        }

        /// <summary>
        /// Удаление ModBus-устройства порта 3
        /// </summary>
        private void DeleteDeviceFromPort3Net(byte addr)
        {
            DeleteDeviceFromPortNet(addr, "Порт3", Port3NetTableLayoutPanel);
        }

        private void DeleteDeviceFromPortNet(byte addr, string port, DevicePanel panel)
        {
            CfgDataSet.modbus_devicesRow row = bd_data.modbus_devices.FindByaddressadapter_addressport(addr, fulladr, port);
            if (row != null)
            {
                row.Delete();
                bd_data.AcceptChanges();
            }
            if (panel != null)
            {
                panel.SetDevice(addr, DEVICES.UNKNOWN, MODBUSDEVICES.UNKNOWN);
            }
        }

        /// <summary>
        /// Отображение резервной платы (адрес + 30) загруженного прибора ПХ
        /// </summary>
        private void DrawRezervP(DEVICES type, ulong fadr, CfgDataSet sdata, CfgDataSet ddata)
        {
            if (type == DEVICES.ZEUS_PANEL)
            {
                return;
            }
            CfgDataSet.devicesRow rez = sdata.devices.FindByaddress(fadr + 30);
            if (rez == null)
            {
                return;
            }
            if (ddata.devices.FindByaddress(fadr + 30) == null)
            {
                ddata.devices.ImportRow(rez);
            }
            rez = ddata.devices.FindByaddress(fadr + 30);
            rez.level_id = PHNetForm.PH_MATE_ID_STRING;
            rez.adapter_address = AdapterAddress;
            VerticalNetTableLayoutPanel.SetDevice((int)(fadr + 30), ZBUSBase.GetCodeByTypeString(rez.type));
        }

        /// <summary>
        /// Перерисовка приборов вертикали адаптера по данным
        /// </summary>
        private void UpdateDataDownDev()
        {
            for (int i = 0; i < VerticalNetTableLayoutPanel.RowCount; i++)
            {
                for (int j = 0; j < VerticalNetTableLayoutPanel.ColumnCount; j++)
                {
                    byte s_addr = (byte)(i * VerticalNetTableLayoutPanel.ColumnCount + j + 1);
                    DevicePictureBox pb = (DevicePictureBox)VerticalNetTableLayoutPanel.GetControlFromPosition(j, i);
                    CfgDataSet.devicesRow row = bd_data.devices.FindByaddress(s_addr);
                    pb.DeviceType = (row != null) ? ZBUSBase.GetCodeByTypeString(row.type) : DEVICES.UNKNOWN;
                }
            }
            VerticalNetTableLayoutPanel.Invalidate(true);
        }
    }
}
