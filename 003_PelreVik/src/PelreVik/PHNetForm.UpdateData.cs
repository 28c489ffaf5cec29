/*
 * Part of the NET panel configurator form: it copies one panel's configuration from the phdata
 * dataset into the form's controls and device panels, marks the window title as changed, and
 * resets the device toolbar selection. UpdateData works from the field fulladr. It finds the
 * panel's modification and picks DeviceType from it, then shows or deletes TCP/IP settings. It
 * rebuilds the slave, mate and switch views with per-device error bit masks, and finally adds any
 * missing master-board rows to the dataset. IsData only decides the font colour of each slave
 * device, and the errorIP bits it keeps are passed to the slave panel at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using IPAddressControlLib;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Форма конфигуратора ППК "ФАКЕЛ" с интерфейсом NET
    /// </summary>
    public partial class PHNetForm : PHEForm
    {
        private void UpdateData()
        {
            CfgDataSet.devicesRow tmpDev = null;
            CfgDataSet.tcp_ipRow ipDev = null;
            // The address box is set first; the master-board loop near the end builds its
            // addresses from this control's value, not from fulladr.
            AddressNumericUpDown.Value = fulladr;
            tmpDev = phdata.devices.FindByaddress(fulladr);
            DescriptionTextBox.Text = tmpDev.Description;

            var id_row = phdata.ph_panel.FindByaddress(fulladr);

            // The modification string is mapped to a PH_CB_TYPE code and then read back from the
            // combo box. From here on the method, including the final switch, uses the value the
            // combo box actually holds.
            ModificationComboBox.SelectedValue = ZBUSBase.GetPHCBTypeCodeByString(id_row.modification);
            PH_CB_TYPE panelType = (PH_CB_TYPE)ModificationComboBox.SelectedValue;
            // A reserve board is stored as a device at the panel address plus 30. For example,
            // panel 2 has its reserve board at 32. Whether that row exists sets both the check box
            // and rezPlatExist.
            var rezDevRow = phdata.devices.FindByaddress(fulladr + 30);
            if (rezDevRow != null)
            {
                this.rezPlatExist = true;
                ResDevCheckBox.Checked = true;
            }
            else
            {
                ResDevCheckBox.Checked = false;
                this.rezPlatExist = false;
            }
            // DeviceType comes from two tests: PE or not, then C, E or plain. So each modification
            // maps to one of six panel types, with the C test taking priority over E.
            if (ZBUSBase.IsPEPanel(panelType))
            {
                if (ZBUSBase.IsCPanel(panelType))
                {
                    this.DeviceType = DEVICES.PHE_C_PANEL;
                }
                else if (ZBUSBase.IsEPanel(panelType))
                {
                    this.DeviceType = DEVICES.PHE_E_PANEL;
                }
                else
                {
                    this.DeviceType = DEVICES.PHE_PANEL;
                }
            }
            else
            {
                if (ZBUSBase.IsCPanel(panelType))
                {
                    this.DeviceType = DEVICES.PH_C_PANEL;
                }
                else if (ZBUSBase.IsEPanel(panelType))
                {
                    this.DeviceType = DEVICES.PH_E_PANEL;
                }
                else
                {
                    this.DeviceType = DEVICES.PH_PANEL;
                }
            }
            #region tcp_ip parameters

            // Only E modifications have a network interface. For them the panel's TCP row is
            // loaded, and the extra reserve-board fields are enabled and filled only when the
            // reserve device exists.
            if (ZBUSBase.IsEPanel(panelType))
            {
                this.TcpInterfaceEnabled(true);
                // Настраем интерфейс для ППКП
                this.b_tcp_row = this.phdata.tcp_ip.FindByaddress(DeviceAddress);
                SetTcpValueDown(ipAddressControl1, ipMaskrdControl2, ipMaskrdControl3, numericUpDown1, numericUpDown2);
                if(rezDevRow!=null)
                {
                    this.TcpInterfaceDopEnabled(true);
                    
                    SetTcpValueDopDown(ipAddressControl1, label4, ipAddressControl4, groupBox2, label3, ipAddressControl3, label2, ipAddressControl2);
                }
                else
                {
                    this.TcpInterfaceDopEnabled(false);
                }

                PelreVikMain.AddUserLogEntry("PHNETForm: UpdateDate TcpInterfaceEnabled(true)");

            }
            else
            {
                // For other modifications the TCP rows for the panel and its reserve board
                // (address + 30, checked only for addresses 1..30) are deleted. b_tcp_row is then
                // cleared so no deleted row stays referenced.
                this.TcpInterfaceEnabled(false);
                this.TcpInterfaceDopEnabled(false);
                // удаляем из базы интерфейс ППКП, если есть
                this.b_tcp_row = this.phdata.tcp_ip.FindByaddress(DeviceAddress);
                
                if (this.b_tcp_row != null)
                {
                    this.b_tcp_row.Delete();
                }
                // удаляем из базы интерфейс резервной платы, если есть
                if (DeviceAddress > 0 && DeviceAddress <= 30)
                {
                    this.b_tcp_row = this.phdata.tcp_ip.FindByaddress(DeviceAddress + 30);
                    if (this.b_tcp_row != null)
                    {
                        this.b_tcp_row.Delete();
                    }
                }
                this.b_tcp_row = null;
            }
            #endregion

            this.devList =new List<CfgDataSet.devicesRow>();
            List<uint> exsistIP = MainForm.CountIPEqualOneAdr(phdata);
            // Bit 0 of errorIP records whether CountIPEqualOneAdr returned any addresses. The
            // parity test makes setting and clearing repeatable: errorIP = 2 with a non-empty list
            // becomes 3, and calling again leaves it at 3.
            if(exsistIP.Count>0)
            {
                if (this.errorIP % 2 == 0) 
                { this.errorIP++; }
            }
            else
            {
                if (this.errorIP % 2 == 1)
                {this.errorIP--;}
            }

            // Slave devices of panel fulladr sit at (fulladr << 8) + i for i = 1..64. For fulladr
            // = 3 that is 769..832. Existing rows are collected for the broadcast list.
            for (int i = 1; i <= 64; i++)
            {
                ulong k1 = (fulladr << 8) + (ulong)i;
                tmpDev = phdata.devices.FindByaddress(k1);
                if (tmpDev != null)
                {
                    devList.Add(tmpDev);
                }
            }

            MainForm.broadcastListForming(phdata, this.fulladr, devList,this.exsistAdress);

            // Bit 1 of errorIP is set when broadcastListForming puts more than 6 entries into
            // exsistAdress, and cleared otherwise. It is tested as (errorIP / 2) % 2, so errorIP =
            // 1 with 7 entries becomes 3.
            if(exsistAdress.Count>6)
            {
                if ((this.errorIP / 2) % 2 == 0)
                { this.errorIP += 2; }
            }
            else
            {
                if ((this.errorIP / 2) % 2 == 1)
                { this.errorIP -= 2; }
            }

            // обновление отображения устройств в слейв шлейфе
            for (int i = 1; i <= 64; i++)
            {
                ulong k = (fulladr << 8) + (ulong)i;
                // j is the per-slot error bit mask. It stays 0 for empty slots, for devices
                // without a tcp_ip row, and on non-E panels.
                uint j = 0;
                tmpDev = phdata.devices.FindByaddress(k);
                ipDev = phdata.tcp_ip.FindByaddress(k);
                if (tmpDev != null)
                {
                    var type =  ZBUS.ZBUSBase.GetCodeByTypeString(tmpDev.type);
                    // параметры
                    List<string> parameters = new List<string>();
                    if (ipDev != null)
                    {
                        if (ZBUSBase.IsEPanel(panelType))
                        {
                            // The filter selects this panel's whole slave range with exclusive
                            // bounds. For fulladr = 3 it reads address > 768 AND address < 1024.
                            string filter = "((address > " + (fulladr << 8).ToString() + ") AND (address < " + ((fulladr + 1) << 8).ToString() + "))";
                            List<uint> exsistAll = new List<uint>();
                            List<CfgDataSet.devicesRow> sl = new List<CfgDataSet.devicesRow>();
                            CfgDataSet.devicesRow[] slRows = (CfgDataSet.devicesRow[])phdata.devices.Select(filter);
                            if (slRows != null && slRows.Length > 0)
                            {
                                sl.AddRange(slRows);
                            }
                            // для варианта панели с параметрами панели
                            // 1 - IP
                            // 2 - маска
                            parameters.Add(ipDev.IPAdres);
                            parameters.Add(ipDev.Maska);
                            // Bit 1 of j means the IP is in the list from CountIPEqualOneAdr, bit
                            // 2 means isAdrAndShlus rejected the address, mask and gateway, and
                            // bit 4 means isAdrUnicast failed against the broadcast list of all
                            // panels.
                            if (exsistIP.Contains(ipDev.IPValue)) { j++; }
                            if (!MainForm.isAdrAndShlus(ipDev.IPAdres, ipDev.Maska, ipDev.Shlus)) { j += 2; }

                            List<uint> exsistAll_st=new List<uint>();
                            MainForm.AllbroadcastListForming(phdata,exsistAll_st);
                            bool unicastFlag;
                            if (!MainForm.isAdrUnicast(ipDev.IPAdres, ipDev.Maska, ipDev.Shlus, exsistAll_st, out unicastFlag))
                            { j += 4; }


                            // Routers carry a second (down) interface. Bit 64 is set for more than
                            // 6 broadcast entries in this panel's range; bits 16, 32 and 128
                            // repeat the gateway, unicast and listed-IP checks for that down
                            // interface.
                            if (type == DEVICES.PH_E_ROUTER)
                            {
                                MainForm.broadcastListForming(phdata,ipDev.address,sl,exsistAll);
                                if (exsistAll.Count > 6)
                                { j += 64; }
                                uint curIPD = MainForm.GetUintIP(ipDev.IpAdresDown);
                                if (!MainForm.isAdrAndShlus(ipDev.IpAdresDown, ipDev.MaskaDown, ipDev.ShlusDown))
                                { j += 16; }

                                if(!MainForm.isAdrUnicast(ipDev.IpAdresDown, ipDev.MaskaDown, ipDev.ShlusDown, exsistAll_st, out unicastFlag))
                                { j += 32; }


                                if (exsistIP.Contains(curIPD)) { j += 128; }
                                
                            }
                            
                        }

                    }
                    if (this.SlaveDevicePanel != null)
                    {
                        this.SlaveDevicePanel.SetDevice(i, type, parameters);
                        // Red text marks a device that already has a row in its type-specific
                        // table, as found by IsData.
                        if(IsData(type,k)==true)
                        {
                            this.SlaveDevicePanel.SetFontColor(i,Color.Red);
                        }
                        else
                        {
                            this.SlaveDevicePanel.SetFontColor(i, Color.Black);
                        }
                    }


                    // выставляем ошибку конкретного слейв устройства
                }
                else
                {
                    if (this.SlaveDevicePanel != null)
                    {
                        // Empty slots are reset to UNKNOWN with black text, so a device removed
                        // since the last update does not stay on screen.
                        SlaveDevicePanel.SetDevice(i, DEVICES.UNKNOWN);
                    }
                    if (this.SlaveDevicePanel != null)
                    {
                        SlaveDevicePanel.SetFontColor(i, Color.Black);
                    }
                }
                if (this.SlaveDevicePanel != null)
                {
                    // The error mask is applied to every slot, so a slot whose problem is gone is
                    // repainted with j = 0.
                    this.SlaveDevicePanel.SetErrorColor(i, j);
                }

                
            }

            // обновление устройств матешлейфа
            for (int i = 1; i <= 60; i++)
            {
                tmpDev = phdata.devices.FindByaddress((ulong)i);
                if (tmpDev != null)
                {
                   
                    var type = ZBUS.ZBUSBase.GetCodeByTypeString(tmpDev.type);
                    if (this.MateDevicePanel != null)
                    {
                        MateDevicePanel.SetDevice(i, type);
                    }
                }
                else
                {
                    if (this.MateDevicePanel != null)
                    {
                        MateDevicePanel.SetDevice(i, DEVICES.UNKNOWN);
                    }
                }

            }

            // обновление устройств коммутатора
            if (DeviceType == DEVICES.PH_E_PANEL || DeviceType == DEVICES.PHE_E_PANEL)
            {
                // For E panels the switch tab is added back if it is missing; for other types it
                // is removed, so changing the modification toggles the tab.
                if (!HardwareTabControl.Controls.ContainsKey("CommSysTabPage"))
                {
                    this.HardwareTabControl.Controls.Add(CommSysTabPage);
                }
                CfgDataSet.ph_CommutatorRow[] MyRows = null;
                CfgDataSet.ph_CommutatorRow commutatorRow = null;
                for (int i = 1; i <= 20; i++)
                {
                    // Switch slot i matches rows with commutator_address i + 64 for this panel, so
                    // slot 1 looks for 65. Only the first matching row is used, and any match is
                    // shown as ZEUS_PANEL.
                    MyRows = (CfgDataSet.ph_CommutatorRow[])phdata.ph_Commutator.Select(
                        String.Format("commutator_address={0} AND address= {1}", i + 64, this.fulladr));
                    if (MyRows != null && MyRows.Length > 0)
                    {
                        commutatorRow = MyRows[0];
                    }
                    else commutatorRow = null;
                    if (commutatorRow != null)
                    {
                        DEVICES type =  DEVICES.ZEUS_PANEL;
                        if (this.CommutatorDevicePanel != null)
                        {
                            this.CommutatorDevicePanel.SetDevice(i, type);
                        }
                    }
                    else
                    {
                        if (this.CommutatorDevicePanel != null)
                        {
                            CommutatorDevicePanel.SetDevice(i, DEVICES.UNKNOWN);
                        }
                    }
                }
            }
            else
            {
                if (this.HardwareTabControl.Controls.ContainsKey("CommSysTabPage"))
                {
                    this.HardwareTabControl.Controls.RemoveByKey("CommSysTabPage");
                }

            }

            // генерирование недостающих мастер-платнок в базе
            int copies = 0;

            // The number of master boards follows the digit in the modification, 1 to 4. Any
            // modification not listed leaves copies at 0, so no master rows are created.
            switch ((PH_CB_TYPE)this.ModificationComboBox.SelectedValue)
            {
                case PH_CB_TYPE.PH1:
                case PH_CB_TYPE.PH1_C:
                case PH_CB_TYPE.PHE1_C:
                case PH_CB_TYPE.PHE1:
                    copies = 1;
                    break;
                case PH_CB_TYPE.PH2:
                case PH_CB_TYPE.PH2_C:
                case PH_CB_TYPE.PHE2_C:
                case PH_CB_TYPE.PHE2:
                    copies = 2;
                    break;
                case PH_CB_TYPE.PH3:
                case PH_CB_TYPE.PH3_C:
                case PH_CB_TYPE.PHE3_C:
                case PH_CB_TYPE.PHE3:
                    copies = 3;
                    break;
                case PH_CB_TYPE.PH4:
                case PH_CB_TYPE.PH4_C:
                case PH_CB_TYPE.PHE4_C:
                case PH_CB_TYPE.PHE4:
                    copies = 4;
                    break;
                default:
                    break;
            }
            // Master boards fill slots 61, 62 and so on. With address 3 and two copies the rows
            // are 829 and 830.
            for (int i = 61; i < 61 + copies; i++)
            {
                // добавляем Мастер-ППКП в базу
                var adr = (ulong)(((int)this.AddressNumericUpDown.Value << 8) + i);
                var tmpDevsMaster = this.phdata.devices.FindByaddress(adr);

                if (tmpDevsMaster == null)
                {
                    // нужно создать новую запись
                    tmpDevsMaster = this.phdata.devices.NewdevicesRow();
                    tmpDevsMaster.address = adr;
                    tmpDevsMaster.type = ZBUS.ZBUSBase.GetTypeStringByCode(ZBUS.DEVICES.HOCHIKI_LC);
                    tmpDevsMaster.level_id = PH_MASTER_ID_STRING;
                    this.phdata.devices.AdddevicesRow(tmpDevsMaster);
                    // AcceptChanges commits every pending change in the devices table, so the
                    // generated rows are stored as unchanged rather than added.
                    phdata.devices.AcceptChanges();
                    if (this.SlaveDevicePanel != null)
                    {
                        this.SlaveDevicePanel.SetDevice(i, DEVICES.HOCHIKI_LC);
                    }
                }
            }
            
            if (this.SlaveDevicePanel != null)
            {
                // The overall errorIP flags (bits 0 and 1 built above) go to the slave panel after
                // all slots are set, and Invalidate(true) repaints the form and its child
                // controls.
                this.SlaveDevicePanel.SetErrorColor(errorIP);
            }
            this.Invalidate(true);
        }

        /// <summary>
        /// Помечает конфигурацию как измененную (в заголовоке окна появляется звездочка)
        /// </summary>
        public void SetChanges()
        {
            // TrimEnd strips every trailing asterisk before one is added, so repeated calls leave
            // exactly one mark.
            this.Text = this.Text.TrimEnd("*".ToCharArray()) + "*";
        }

        // Ищет данные в шлейфе по устройству
        private bool IsData(DEVICES devtype, ulong address)
        {
            // Each device type is looked up in its own detail table at the same full address. A
            // remote table is checked only for pair number 1, and any type not listed counts as
            // having no data.
            switch (devtype)
            {

                case DEVICES.FEM_GAS:
                case DEVICES.FEM_WATER:
                case DEVICES.FEM_FOAM:
                case DEVICES.FEM_STORY:
                    if (this.phdata.ph_mapt.FindByaddress(address) != null) return true;
                    else return false;
                case DEVICES.HOCHIKI_LC:
                    if (this.phdata.ph_lc.FindByaddress(address) != null) return true;
                    else return false;
                case DEVICES.PH_INPUT:
                    if (this.phdata.ph_amin.FindByaddress(address) != null) return true;
                    else return false;
                case DEVICES.PH_OUTPUT_VOLTAGE:
                case DEVICES.PH_OUTPUT_RELAY:
                    if (this.phdata.ph_amout.FindByaddress(address) != null) return true;
                    else return false;
                case DEVICES.PH_ROUTER:
                case DEVICES.PH_E_ROUTER:
                    if (this.phdata.ph_concentrator.FindByaddress(address) != null) return true;
                    else return false;
                case DEVICES.PUMP_STATION_6:
                case DEVICES.PUMP_STATION_3:
                    if (this.phdata.ph_buns.FindByaddress(address) != null) return true;
                    else return false;
                case DEVICES.REMOTE_TABLE:
                    if (this.phdata.vt_pair.FindByaddresspair_number(address, 1) != null) return true;
                    else return false;
                
                default:
                    return false;
            }
        }

        // удаляет выделение кнопок подрежимов
        private void RemoveToolStripSelection()
        {
            foreach (var item in this.DeviceToolStrip.Items)
            {
                // Items are matched by exact runtime type name, so only plain ToolStripButton
                // items are unchecked; separators and other item types are skipped.
                if (item.GetType().Name == "ToolStripButton")
                {
                    ((ToolStripButton)item).Checked = false;
                }
            }
            // Clearing seldev and restoring the default cursors ends any pending device-placement
            // mode on both device panels.
            this.seldev = null;
            this.SlaveDevicePanel.Cursor = Cursors.Default;
            this.MateDevicePanel.Cursor = Cursors.Default;
        }
    }
}
