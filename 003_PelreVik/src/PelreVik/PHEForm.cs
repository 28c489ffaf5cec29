/*
 * Edits and checks the TCP/IP settings of one device, all held in the public row b_tcp_row, which
 * every Set*, Work_* and OKBtnClick method reads or writes; when it is null they do nothing or
 * fall back to defaults. SetTcpValue* and SetIP*Default* fill IP and numeric controls from the row
 * or from fixed defaults. Work_Enter prefills an empty gateway, and Work_Leave copies the controls
 * back into the row; one Work_Leave overload also runs IsErrorIPValue, which shows errors and
 * colours the field red. OKBtnClick overloads make final checks through the error bits of
 * ProverkaIPAdress and can keep the dialog open. ClearForFormClosing hands clearing to a
 * device-specific subclass.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IPAddressControlLib;
using System.Text;
using System.Collections.Generic;
using System.Resources;

namespace PelreVik
{
    public class PHEForm : System.Windows.Forms.Form
    {
        // признак того ,что форма запущена из Series 6000 ****************
        private bool isEForm;
        /// <summary>
        /// When false, every OKBtnClick overload skips all checks and returns true; the other
        /// methods in this class never read it.
        /// </summary>
        public bool  IsEForm
        {
            get { return isEForm; }
            set { isEForm = value; }
        }
        // интерфейсные параметры для даного прибора (если существуют , либо обнулены)
        public CfgDataSet.tcp_ipRow b_tcp_row;
        // **************************************************************

        // признак разрешения обработки выхода из поля
        public bool doWorkLeaveField = true;

        // сообщения об ошибках при введении адресов *******************
        // ***** количество подчиненных сетей 
        public const string errorB = "Превышено максимальное количество сетей. Проверьте правильность ввода IP и масок подчиненных приборов, указанных для даннного концентратора/центрального прибора";
        
        // ***** адрес групповой
        public const string errorIpM = "Указанный Вами адрес является групповым (multicast) и не может быть адресом конкретного устройства. Проверьте правильность ввода IP и маски";

        // ***** адрес широковещательный
        public const string errorIpB = "Указанный Вами адрес является широковещательным (broadcast) и не может быть адресом конкретного устройства. Проверьте правильность ввода IP и маски";
        /// <summary>
        /// метод для ClearForm настроек
        /// </summary>
        public void ClearForFormClosing(ZBUS.DEVICES typeDef)
        {
            // Each case downcasts this form to the subclass for that device type, logs the call
            // and runs its ClearDevicePanel. The cast throws InvalidCastException if the form is
            // not of that subclass, so the caller must pass the device type the form was opened
            // for.
            switch (typeDef)
            {
                #region PH&PHE
                //******** ПАНЕЛЬ ********
                case ZBUS.DEVICES.PH_PANEL:
                case ZBUS.DEVICES.PHE_PANEL:
                case ZBUS.DEVICES.PH_C_PANEL:
                case ZBUS.DEVICES.PH_E_PANEL:
                case ZBUS.DEVICES.PHE_C_PANEL:
                case ZBUS.DEVICES.PHE_E_PANEL:
                    {
                        PHNetForm fa = (PHNetForm)this;
                        PelreVikMain.AddUserLogEntry("PHNetForm:ClearForFormClosing");
                        fa.ClearDevicePanel();
                        break;
                    }
                //******** РОУТЕР ********
                case ZBUS.DEVICES.PH_ROUTER:
                case ZBUS.DEVICES.PH_E_ROUTER:
                   {
                       FireRouterForm fa = (FireRouterForm)this;
                        PelreVikMain.AddUserLogEntry("FireRouterForm: ClearForFormClosing");
                        fa.ClearDevicePanel();
                        break;
                    }
                #endregion
                #region Unitest
                case ZBUS.DEVICES.UNITEST_LC:
                    {
                        UNITESTLCForm fa = (UNITESTLCForm)this;
                        PelreVikMain.AddUserLogEntry("UNITEST_LCForm: ClearForFormClosing");
                        fa.ClearDevicePanel();
                        break;
                    }
                #endregion
                #region Hochiki
                case ZBUS.DEVICES.HOCHIKI_LC:
                    {
                        HOCHIKILCForm fa = (HOCHIKILCForm)this;
                        PelreVikMain.AddUserLogEntry("HOCHIKILCForm: ClearForFormClosing");
                        fa.ClearDevicePanel();
                        break;
                    }
                #endregion
                #region ModBus
                //****** Modbus On Base *************
                case ZBUS.DEVICES.MODBUS_ADAPTER_RO:
                case ZBUS.DEVICES.MODBUS_ADAPTERMB_RW:
                case ZBUS.DEVICES.MODBUS_ADAPTER_RW:
                    {
                        ModBusAdapterForm fa = (ModBusAdapterForm)this;
                        PelreVikMain.AddUserLogEntry("ModBusAdapterForm: ClearForFormClosing");
                        fa.ClearDevicePanel();
                        break;
                    }
                #endregion
                // Any other device type leaves the form untouched.
                default:
                    break;
            }
        }
        /// <summary>
        /// проверка введённых значений IP-адресов, включающий в себя проверку служебного IP-адреса 
        /// </summary>
        /// <param name="cdata"></param>
        /// <param name="ctrIP">Ip адрес</param>
        /// <param name="ctrM">Маска</param>
        /// <param name="ctrS">Шлюз Ip адр</param>
        /// <param name="nD">Порт входа</param>
        /// <param name="nU">Порт выхода</param>
        /// <param name="ctrSIP">Сервисный </param>
        /// <param name="ctrRSIP">Сервисный IP адрес резервной платы</param>
        /// <param name="existAddress"></param>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool OKBtnClick(CfgDataSet cdata, IPAddressControl ctrIP, IPAddressControl ctrM, IPAddressControl ctrS, NumericUpDown nD, NumericUpDown nU, IPAddressControl ctrSIP, IPAddressControl ctrRSIP, List<uint> existAddress, object sender, EventArgs e)
        {
            // Never set to false. A false result comes only from the early return taken when the
            // user agrees to correct errors.
            bool acceptbleOk = true;
            if (isEForm)
            {
                // errorOneIP is only tested against zero in this overload. errorDopS gathers the
                // texts that are shown together in one message box.
                uint  errorOneIP = 0;
                string errorDopS="";
                // With no interface row nothing is checked, errorOneIP stays 0 and the form is
                // accepted.
                if (null != b_tcp_row)
                {
                    bool flag;
                    if (b_tcp_row != null)
                    {
                        #region Сервисные Ip концентраторов
                        #region 1) Заполнение sql запросом
                        // Это записи для концетраторов которые подключены под прибором , для которого выполняется редактирование данного Ip 
                        // У этого прибора может быть несколько концентраторов подключенных под ним , поэтому выбираются и проверяются их Ip

                        CfgDataSet.devicesRow hubrow1 = null;

                        // Selects device rows with addresses from 1 to 255. The hub block below
                        // runs only when exactly two such rows exist; with any other count, the
                        // service-IP checks are skipped entirely.
                        string select = "address >0 AND address<256 ";

                        CfgDataSet.devicesRow[] rowd1 = (CfgDataSet.devicesRow[])cdata.devices.Select(select);

                        // Select returns an array, which may be empty; only a count of exactly two
                        // leads on.
                        if (rowd1 != null && rowd1.Length == 2)
                        {
                            // The row with the higher address becomes the hub row, so rows 1 and 2
                            // give hub 2. When both addresses are equal, rowd1[0] is taken.
                            if (rowd1[0].address < rowd1[1].address)
                            {
                                hubrow1 = rowd1[1];
                            }
                            else
                            {
                                hubrow1 = rowd1[0];
                            }
                            CfgDataSet.tcp_ipRow hub_tcp_row;

                            // Looks up the hub's tcp_ip row by address.
                            hub_tcp_row = cdata.tcp_ip.FindByaddress(hubrow1.address);
                            if (hub_tcp_row == null)
                            {
                                // If the hub has no row, one is created with only its address set,
                                // then added and committed at once. The second lookup then fetches
                                // it back from the table.
                                hub_tcp_row = cdata.tcp_ip.Newtcp_ipRow();
                                hub_tcp_row.address = hubrow1.address;
                                cdata.tcp_ip.Addtcp_ipRow(hub_tcp_row);
                                cdata.tcp_ip.AcceptChanges();
                                hub_tcp_row = cdata.tcp_ip.FindByaddress(hubrow1.address);
                            }
                            if (hub_tcp_row != null)
                            {
                                // Copies the edited device's addresses, masks, gateways, IPValue
                                // and ports onto the hub row, so the hub mirrors this device's
                                // interface settings.
                                hub_tcp_row.IPAdres = this.b_tcp_row.IPAdres;
                                hub_tcp_row.Maska = this.b_tcp_row.Maska;
                                hub_tcp_row.Shlus = this.b_tcp_row.Shlus;
                                hub_tcp_row.IpAdresDown = this.b_tcp_row.IpAdresDown;
                                hub_tcp_row.MaskaDown = this.b_tcp_row.MaskaDown;
                                hub_tcp_row.ShlusDown = this.b_tcp_row.ShlusDown;
                                hub_tcp_row.IPValue = this.b_tcp_row.IPValue;
                                hub_tcp_row.PortIn = this.b_tcp_row.PortIn;
                                hub_tcp_row.PortOut = this.b_tcp_row.PortOut;
                                // The two service addresses are crossed: the hub's service IP
                                // takes this device's AdjacentIP, and the hub's AdjacentIP takes
                                // this device's service IP.
                                hub_tcp_row.IPServiseAdres = this.b_tcp_row.AdjacentIP;
                                hub_tcp_row.AdjacentIP = this.b_tcp_row.IPServiseAdres;
                                // AcceptChanges commits the copied values, so the hub row's
                                // RowState becomes Unchanged.
                                hub_tcp_row.AcceptChanges();
                            }

                            // Four checks on the service addresses follow, each adding 2 on
                            // failure. Because the sum is only tested against zero, two failures
                            // (total 4) mean the same as one. This first check compares the lower
                            // IP with the service IP under the lower mask.
                            if (!MainForm.isAdrAndShlus(b_tcp_row.IpAdresDown, b_tcp_row.MaskaDown, b_tcp_row.IPServiseAdres))
                            {
                                errorOneIP += 2;
                                errorDopS += " Ip адрес и служебный Ip адрес не в одной подсети ";
                            }
                            // The out flag of isAdrUnicast is ignored here; only the unicast
                            // result counts. This check uses the upper mask and gateway.
                            if (!MainForm.isAdrUnicast(b_tcp_row.IPServiseAdres, b_tcp_row.Maska, b_tcp_row.Shlus, existAddress, out flag))
                            {
                                errorOneIP += 2;
                                errorDopS += "Cлужебный Ip адрес широковещательный ";
                            }
                            // Checks that the adjacent IP and the service IP share a subnet under
                            // the lower mask.
                            if (!MainForm.isAdrAndShlus(b_tcp_row.AdjacentIP, b_tcp_row.MaskaDown, b_tcp_row.IPServiseAdres))
                            {
                                errorOneIP += 2;
                                errorDopS += "Cлужебный Ip адрес и служебный Ip адрес смежного прибора не в одной подсети ";
                            }
                            // The adjacent IP must be unicast under the upper mask and gateway.
                            if (!MainForm.isAdrUnicast(b_tcp_row.AdjacentIP, b_tcp_row.Maska, b_tcp_row.Shlus, existAddress, out flag))
                            {
                                errorOneIP += 2;
                                errorDopS += "Cлужебный Ip адрес резервной платы широковещательный ";
                            }
                        }
                        #endregion
                        #endregion
                    }

                    // The result is keyed by IP value. ProverkaIPAdress reads each entry's AdrF as
                    // the list of addresses that share that value.
                    SortedList<uint, AdrDouble> doubValue = MainForm.CountIPEqual(cdata);
                    // flag true selects the upper-interface fields, so this call can add 1, 2 or 4
                    // to errorOneIP.
                    ProverkaIPAdress(b_tcp_row, true, b_tcp_row.IPValue, ref errorDopS, ref errorOneIP, doubValue,existAddress,  out flag);

                }
                if (errorOneIP != 0)
                {
                    // Yes means the user wants to correct the values: DialogResult None stops the
                    // form from closing, the IP field turns red, and false is returned. No falls
                    // through, and the settings are accepted despite the errors.
                    if (System.Windows.Forms.MessageBox.Show(String.Format("Ошибка при задании интерфейсных параметров {0} . Изменить ? ", errorDopS), "Предупреждение", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        DialogResult = System.Windows.Forms.DialogResult.None;
                        ctrIP.BackColor = System.Drawing.Color.Red;
                        return false;
                    }
                    else
                    {

                    }
                }
                else
                {
                    // With no errors, the IP field gets its normal background back, in case an
                    // earlier attempt coloured it red.
                    ctrIP.BackColor = System.Drawing.SystemColors.Control;
                }
            }
            return acceptbleOk;
        }
        /// <summary>
        /// метод проверки только одного ip-адреса
        /// </summary>
        /// <param name="cdata"></param>
        /// <param name="ctrIP"></param>
        /// <param name="ctrM"></param>
        /// <param name="ctrS"></param>
        /// <param name="nD"></param>
        /// <param name="nU"></param>
        /// <param name="existAddress"></param>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool OKBtnClick(CfgDataSet cdata, IPAddressControl ctrIP, IPAddressControl ctrM, IPAddressControl ctrS, NumericUpDown nD, NumericUpDown nU, List<uint> existAddress, object sender, EventArgs e)
        {
            // Same flow as the overload above, without the hub and service-IP checks: only the
            // upper IP, mask and gateway of b_tcp_row are checked.
            bool acceptbleOk = true;
            if (isEForm)
            {
                uint errorOneIP = 0;
                string errorDopS = "";
                if (null != b_tcp_row)
                {
                    bool flag;

                    SortedList<uint, AdrDouble> doubValue = MainForm.CountIPEqual(cdata);
                    // Upper interface only, so errorOneIP can reach at most 1+2+4 here.
                    ProverkaIPAdress(b_tcp_row, true, b_tcp_row.IPValue, ref errorDopS, ref errorOneIP, doubValue, existAddress, out flag);

                }
                // As above, Yes keeps the form open with the IP field red and returns false; No
                // returns true.
                if (errorOneIP != 0)
                {
                    if (System.Windows.Forms.MessageBox.Show(String.Format("Ошибка при задании интерфейсных параметров {0} . Изменить ? ", errorDopS), "Предупреждение", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        DialogResult = System.Windows.Forms.DialogResult.None;
                        ctrIP.BackColor = System.Drawing.Color.Red;
                        return false;
                    }
                    else
                    {

                    }
                }
                else
                {
                    ctrIP.BackColor = System.Drawing.SystemColors.Control;
                }
            }
            return acceptbleOk;
        }
        /// <summary>
        /// метод проверки на верность введённых адресов: нижний и верхний интефейсы
        /// </summary>
        /// <param name="cdata"></param>
        /// <param name="ctrIP"></param>
        /// <param name="ctrM"></param>
        /// <param name="ctrS"></param>
        /// <param name="ctrIPD"></param>
        /// <param name="ctrMD"></param>
        /// <param name="ctrSD"></param>
        /// <param name="nD"></param>
        /// <param name="nU"></param>
        /// <param name="existAddress"></param>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool OKBtnClick(CfgDataSet cdata, IPAddressControl ctrIP, IPAddressControl ctrM, IPAddressControl ctrS,
            IPAddressControl ctrIPD, IPAddressControl ctrMD, IPAddressControl ctrSD,
            NumericUpDown nD, NumericUpDown nU, List<uint> existAddress, object sender, EventArgs e)
        {
            // As in the other overloads, this value is never changed and is returned unless the
            // user chooses to correct errors.
            bool acceptbleOk = true;
            if (isEForm)
            {
                uint errorOneIP = 0;
                string errorDopS = "";

                if (null != b_tcp_row)
                {
                    bool flag;
                    // One duplicate map serves both calls. The first call checks the upper
                    // interface, keyed by IPValue (bits 1, 2, 4). The second checks the lower
                    // interface, keyed by the numeric value of IpAdresDown (bits 8, 16, 32).
                    SortedList<uint, AdrDouble> doubValue = MainForm.CountIPEqual(cdata);
                    ProverkaIPAdress(b_tcp_row, true, b_tcp_row.IPValue, ref errorDopS, ref errorOneIP, doubValue, existAddress, out flag);
                    ProverkaIPAdress(b_tcp_row, false, MainForm.GetUintIP(b_tcp_row.IpAdresDown), ref errorDopS, ref errorOneIP, doubValue, existAddress, out flag);
                }

                // Each call adds at most 1+2+4 or 8+16+32, so the two interfaces' bits never
                // overlap and the total stays at 63 or below.
                if (errorOneIP != 0)
                {
                    if (System.Windows.Forms.MessageBox.Show(String.Format("Ошибка при задании интерфейсных параметров {0} . Изменить ? ", errorDopS), "Предупреждение", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Both fields are reset first, so only the interface that fails now stays
                        // red.
                        DialogResult = System.Windows.Forms.DialogResult.None;
                        ctrIP.BackColor = System.Drawing.SystemColors.Control;
                        ctrIPD.BackColor = System.Drawing.SystemColors.Control;

                        // Example: an upper duplicate (1) plus a lower gateway outside the subnet
                        // (16) give 17. 17 & 0x07 = 1 colours ctrIP, and 17 & 0x38 = 16 colours
                        // ctrIPD.
                        if ((errorOneIP & 0x07) != 0) ctrIP.BackColor = System.Drawing.Color.Red;
                        if ((errorOneIP & 0x38) != 0) ctrIPD.BackColor = System.Drawing.Color.Red;

                        return false;
                     }
                }
                else
                {
                    // With no errors, both IP fields get their normal background back.
                    ctrIP.BackColor = System.Drawing.SystemColors.Control;
                    ctrIPD.BackColor = System.Drawing.SystemColors.Control;
                }
            }
            // Also reached when the user answers No, so the erroneous settings are then accepted.
            return acceptbleOk;
        }
        /// <summary>
        /// Checks one interface of the row and adds its results to the running totals. flag true
        /// uses IPAdres, Maska and Shlus and adds 1 for a duplicate, 2 for IP and gateway outside
        /// one subnet, 4 for a non-unicast IP. flag false uses the Down fields and adds 8, 16 and
        /// 32. IpVal is the numeric key for the duplicate lookup, passed in because it differs per
        /// interface. ret ends with the unicast result.
        /// </summary>
        public static void ProverkaIPAdress(CfgDataSet.tcp_ipRow b_tcp_row, bool flag, uint IpVal, ref string dop_s, ref uint errorOneIp, SortedList<uint, AdrDouble> doubValue, List<uint> existAddress, out bool ret)
        {
            // Logs the inputs, including the total carried in from earlier calls.
            PelreVikMain.AddUserLogEntry(String.Format("ProverkaIPAdress Begion flag {0}, IpVal {1}, errorOneIp {2}", flag, IpVal, errorOneIp));

            // проверка повтора 
            if (doubValue.ContainsKey(IpVal))
            {
                // The key is known to exist, so TryGetValue always fills doubArr here.
                AdrDouble doubArr;
                doubValue.TryGetValue(IpVal, out doubArr);
                // The IP counts as a duplicate only when at least two addresses share it. An entry
                // with a single address is not an error.
                if (doubArr.AdrF.Count >= 2)
                {
                    StringBuilder sb = new StringBuilder();
                    // Builds the list of holders with ", " between items and a leading space per
                    // item; two addresses A and B become " A,  B".
                    for (int i = 0; i < doubArr.AdrF.Count; i++)
                    {
                        if (i != 0)
                        {
                            sb.Append(", ");
                        }
                        sb.AppendFormat(" {0}", ZBUS.ZBUSBase.GetAddressString(doubArr.AdrF[i]));
                    }
                    // The duplicate bit is 1 for the upper interface and 8 for the lower one.
                    if (flag)
                    {
                        errorOneIp += 1;
                    }
                    else
                    {
                        errorOneIp += 8;
                    }
                    dop_s += string.Format(" Указываемый Вами IP адрес уже назначен другому прибору : {0}", sb.ToString());
                }
            }
            // проверка 
            if (flag)
            {
                // isAdrAndShlus gets the IP, mask and gateway of the chosen interface. A false
                // result adds the subnet bit below.
                ret = MainForm.isAdrAndShlus(b_tcp_row.IPAdres, b_tcp_row.Maska, b_tcp_row.Shlus);
            }
            else
            {
                ret = MainForm.isAdrAndShlus(b_tcp_row.IpAdresDown, b_tcp_row.MaskaDown, b_tcp_row.ShlusDown);
            }
            // Subnet bit: 2 for upper, 16 for lower; the text appended is the same for both.
            if (!ret)
            {
                if (flag)
                {
                    errorOneIp += 2;
                }
                else
                {
                    errorOneIp += 16;
                }
                dop_s += " Ip адрес и шлюз не в одной подсети ";
            }
            bool isMulty;
            if (flag)
            {
                // existAddress is passed on to the unicast check. isMulty then picks the multicast
                // text errorIpM over the broadcast text errorIpB.
                ret = MainForm.isAdrUnicast(b_tcp_row.IPAdres, b_tcp_row.Maska, b_tcp_row.Shlus, existAddress, out isMulty);
            }
            else 
            {
                ret = MainForm.isAdrUnicast(b_tcp_row.IpAdresDown, b_tcp_row.MaskaDown, b_tcp_row.ShlusDown, existAddress, out isMulty);
            }
            // Unicast bit: 4 for upper, 32 for lower.
            if (!ret)
            {
                if (flag)
                {
                    errorOneIp += 4;
                }
                else
                {
                    errorOneIp += 32;
                }
                dop_s += isMulty ? errorIpM : errorIpB;
            }
            // The logged total includes bits added by earlier calls that share the same
            // errorOneIp.
            PelreVikMain.AddUserLogEntry(String.Format("ProverkaIPAdress End errorOneIP {0},  {1}", errorOneIp, dop_s));
        }

        /// <summary>
        /// метод для установки значения Ip-адреса из существующих записей нижнего интерфейса
        /// </summary>
        /// <param name="ctrIP"></param>
        /// <param name="ctrM"></param>
        /// <param name="ctrS"></param>
        /// <param name="nD"></param>
        /// <param name="nU"></param>
        public void SetTcpValueDown(IPAddressControl ctrIP, IPAddressControl ctrM, IPAddressControl ctrS, NumericUpDown nD, NumericUpDown nU)
        {
            // Puts the lower-interface values into the controls. Without a row, the controls get
            // the defaults from SetIPDefaultValue.
            if (b_tcp_row != null)
            {
                ctrIP.IPSetString(b_tcp_row.IpAdresDown);
                ctrM.IPSetString(b_tcp_row.MaskaDown);
                ctrS.IPSetString(b_tcp_row.ShlusDown);
                // Port controls are optional and are skipped when null.
                if (nD != null) nD.Value = b_tcp_row.PortIn;
                if (nU != null) nU.Value = b_tcp_row.PortOut;
            }
            else
            {
                SetIPDefaultValue(ctrIP, ctrM, ctrS, nD, nU);
            }
        }
        /// <summary>
        /// метод установки доп. значений IP-адресов нижнего интерфейса из существующих записей
        /// </summary>
        /// <param name="ctrIp"></param>
        /// <param name="lSIp"></param>
        /// <param name="ctrSIp"></param>
        /// <param name="grBox"></param>
        /// <param name="lRIp"></param>
        /// <param name="ctrRIp"></param>
        /// <param name="lRSIp"></param>
        /// <param name="ctrRSIp"></param>
        public void SetTcpValueDopDown(IPAddressControl ctrIp, 
            Label lSIp, IPAddressControl ctrSIp, GroupBox grBox, Label lRIp, 
            IPAddressControl ctrRIp, Label lRSIp, IPAddressControl ctrRSIp)
        {
            if (b_tcp_row != null)
            {
                // Shows the service IP, the lower IP in ctrRIp and the adjacent IP. ctrRIp is
                // enabled only for this assignment and is left disabled, so the user sees the
                // lower IP but cannot type into it there.
                ctrSIp.IPSetString(b_tcp_row.IPServiseAdres);
                ctrRIp.Enabled = true;
                ctrRIp.IPSetString(b_tcp_row.IpAdresDown);
                ctrRIp.Enabled = false;
                ctrRSIp.IPSetString(b_tcp_row.AdjacentIP);
            }
            else
            {
                // Without a row, both service fields get zeros and ctrRIp copies what ctrIp shows
                // at that moment.
                SetIPDefaultDopValue(ctrIp, ctrSIp, ctrRIp, ctrRSIp);
            }

        }
        /// <summary>
        /// метод установки значения Ip-адреса из существующих записей верхнего интерфейса
        /// </summary>
        /// <param name="ctrIP"></param>
        /// <param name="ctrM"></param>
        /// <param name="ctrS"></param>
        /// <param name="nD"></param>
        /// <param name="nU"></param>
        public void SetTcpValue(IPAddressControl ctrIP, IPAddressControl ctrM, IPAddressControl ctrS, NumericUpDown nD, NumericUpDown nU)
        {
            // Upper-interface counterpart of SetTcpValueDown, with the same fallback to defaults.
            if (b_tcp_row != null)
            {
                ctrIP.IPSetString(b_tcp_row.IPAdres);
                ctrM.IPSetString(b_tcp_row.Maska);
                ctrS.IPSetString(b_tcp_row.Shlus);
                if (nD != null) nD.Value = b_tcp_row.PortIn;
                if (nU != null) nU.Value = b_tcp_row.PortOut;
            }
            else
            {
                SetIPDefaultValue(ctrIP, ctrM, ctrS, nD, nU);
            }
        }
        /// <summary>
        /// метод установки стандартного значения Ip-адреса
        /// </summary>
        /// <param name="ctrIP"></param>
        /// <param name="ctrM"></param>
        /// <param name="ctrS"></param>
        /// <param name="nD"></param>
        /// <param name="nU"></param>
        public void SetIPDefaultValue(IPAddressControl ctrIP, IPAddressControl ctrM, IPAddressControl ctrS, NumericUpDown nD, NumericUpDown nU)
        {
            ctrIP.IPSetString(0, 0, 0, 0);
            ctrM.IPSetString(255, 255, 255, 0);
            ctrS.IPSetString(0, 0, 0, 0);
            ctrIP.SetDefaultValue(0, 0, 0, 0);
            ctrM.SetDefaultValue(255, 255, 255, 0);
            ctrIP.SetDefaultValue(0, 0, 0, 0);
            // Fixed port defaults are applied only when their controls are supplied.
            if (nD != null) nD.Value = 7500;
            if (nU != null) nU.Value = 6500;
        }
        /// <summary>
        /// метод установки значения дополнительных Ip-адресов
        /// </summary>
        /// <param name="ctrIP"></param>
        /// <param name="ctrSIP"></param>
        /// <param name="ctrRIp"></param>
        /// <param name="ctrSRIp"></param>
        public void SetIPDefaultDopValue(IPAddressControl ctrIP, IPAddressControl ctrSIP, IPAddressControl ctrRIp, IPAddressControl ctrSRIp)
        {
            ctrSIP.IPSetString(0, 0, 0, 0);
            ctrSRIp.IPSetString(0, 0, 0, 0);
            byte[] baIP;
            // GetAddressBytes must return at least four bytes here. The reserve IP field is seeded
            // from the main IP field's current value.
            baIP = ctrIP.GetAddressBytes();
            ctrRIp.IPSetString(baIP[0], baIP[1], baIP[2], baIP[3]);
        }
        // int flag (1-IP;2-MASK;3-SHLUZ 4-Сервисный IP,5 - Сервисный IP фидера, 6 - порт внутренний, 7 порт внешний)
        /// <summary>
        /// метод для обработки проверки Ip-адреса при выходе из полей контрола
        /// </summary>
        /// <param name="existRez"></param>
        /// <param name="flag"></param>
        /// <param name="ctrIP"></param>
        /// <param name="ctrM"></param>
        /// <param name="ctrS"></param>
        /// <param name="nD"></param>
        /// <param name="nU"></param>
        /// <param name="ctrSIP"></param>
        /// <param name="ctrSRIP"></param>
        /// <param name="phdata"></param>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Work_Leave(
            bool existRez, int flag, IPAddressControl ctrIP, IPAddressControl ctrM, IPAddressControl ctrS,
            NumericUpDown nD, NumericUpDown nU, IPAddressControl ctrSIP, IPAddressControl ctrSRIP, 
            CfgDataSet phdata, object sender, EventArgs e)
        {
            // Without a row there is nothing to write or check, so the colours stay as they are.
            if (null == b_tcp_row)
            {
                return;
            }
            // Default colour, overwritten below by the result of IsErrorIPValue.
            Color colBackControl = System.Drawing.SystemColors.Control;
            // Upper and lower fields are filled from the same three controls, so afterwards both
            // interfaces of the row hold the same IP, mask and gateway.
            b_tcp_row.IpAdresDown = ctrIP.IPGetString();
            b_tcp_row.MaskaDown = ctrM.IPGetString();
            b_tcp_row.ShlusDown = ctrS.IPGetString();
            b_tcp_row.IPAdres = ctrIP.IPGetString();
            b_tcp_row.Maska = ctrM.IPGetString();
            b_tcp_row.Shlus = ctrS.IPGetString();
            // nD must be non-null in this overload; only nU is optional.
            b_tcp_row.PortIn = (long)nD.Value;
            b_tcp_row.AdjacentIP = ctrSRIP.IPGetString().Length <= 3 ?"0.0.0.0":ctrSRIP.IPGetString();
            b_tcp_row.IPServiseAdres = ctrSIP.IPGetString().Length <= 3 ? "0.0.0.0" : ctrSIP.IPGetString();
            if (nU != null) b_tcp_row.PortOut = (ulong)nU.Value;
            // IPValue is recomputed from the new upper IP before any check runs. IsErrorIPValue
            // reads the row only after all fields are written.
            b_tcp_row.IPValue = MainForm.GetUintIP(b_tcp_row.IPAdres);
            int errorIP=0;
            // By the time this returns, IsErrorIPValue has already shown its message box for any
            // error found.
            if (IsErrorIPValue(existRez, flag, phdata, out errorIP))
            {
                colBackControl = System.Drawing.Color.Red;
            }
            else
            {
                colBackControl = System.Drawing.SystemColors.Control;
            }
            // flag names the field that was left: 1 IP, 2 mask, 3 gateway, 4 service IP, 5
            // adjacent service IP. Only that field is recoloured, except for the mask, where the
            // error code picks the field.
            switch (flag)
            {
                // IP-адрес
                case 1:
                    ctrIP.BackColor = colBackControl;
                    break;
                // Leaving the mask can break the subnet relation of other fields, so the code from
                // IsErrorIPValue picks the one to colour: 10 the service IP, 11 the reserve
                // service IP, 12 to 14 the gateway. Without a subnet code, no field is recoloured
                // for the mask.
                case 2:
                    if (errorIP == 10)
                    {
                        ctrSIP.BackColor = colBackControl;
                    }
                    if (errorIP == 11)
                    {
                        ctrSRIP.BackColor = colBackControl;
                    }
                    if (errorIP == 12)
                    {
                        ctrS.BackColor = colBackControl;
                    }
                    if (errorIP == 13)
                    {
                        ctrS.BackColor = colBackControl;
                    }
                    if (errorIP == 14)
                    {
                        ctrS.BackColor = colBackControl;
                    }
                    break;
                // Gateway: coloured by the overall result, which for this flag comes only from the
                // subnet stage.
                case 3:
                    ctrS.BackColor = colBackControl;
                    break;
                // Service IP and adjacent service IP take the overall result, which can come from
                // any of the three stages.
                case 4:
                    ctrSIP.BackColor = colBackControl;
                    break;
                case 5:
                    ctrSRIP.BackColor = colBackControl;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// метод для проверки цветовой окраски при ошибочном вводе Ip-адреса
        /// </summary>
        /// <param name="existRez">наличие резерва</param>
        /// <param name="flag"> 1-IP;2-MASK;3-SHLUZ 4-Сервисный IP,5 - Сервисный IP фидера, 6 - порт внутренний, 7 порт внешний</param>
        /// <param name="phdata"></param>
        /// <param name="errorIP"></param>
        /// <returns></returns>
        public bool IsErrorIPValue(bool existRez, int flag, CfgDataSet phdata,
            out int errorIP)
        {
            // Returns true when the field named by flag conflicts. The checks run in three stages:
            // missing or equal addresses, then subnets, then broadcast. A stage that finds a
            // problem shows one message box, logs it and returns, so later stages run only when
            // earlier ones pass. errorIP holds the code of the last failing check.
            bool ret = false;
            string select = "address >0 ";
            // Selects every tcp_ip row with a positive address. Only rows with address 256 or more
            // enter the duplicate map below.
            CfgDataSet.tcp_ipRow[] rowd1 = (CfgDataSet.tcp_ipRow[])phdata.tcp_ip.Select(select);
            errorIP = 0;
            AdrDouble tc=null;
            // sortIP maps each IP value to the addresses of the rows that hold it; two rows with
            // the same IPValue give one entry listing both addresses.
            SortedList<uint, AdrDouble> sortIP = new SortedList<uint,AdrDouble>();
            // sbLog starts with the edited row's address and collects the code and text for the
            // user log.
            StringBuilder sbLog = new StringBuilder("IsErrorIPValue(PHNetForm): показ, адрес " + b_tcp_row.address.ToString());
            // заполнение двойных записей
            string er1 = "Aдрес не задан";
            string er2 = "Указанный Вами адрес уже присвоен другому прибору :";
            string er3 = "Указанный Вами адрес уже присвоен IP адресу :";
            string er4 = "Указанный Вами адрес уже присвоен служебному IP :";
            string er5 = "Уазанный Вами адрес уже присвоен служебному IP резервного прибора :";
            string er6 = "Адреса не в одной подсети";
            foreach (CfgDataSet.tcp_ipRow rows in rowd1)
            {
                // This local shadows the field b_tcp_row inside the loop. The edited device's
                // values are read through this.b_tcp_row afterwards.
                CfgDataSet.tcp_ipRow b_tcp_row = rows;
                if (b_tcp_row.address >= 256)
                {
                    // On a repeated IP value, the address is added to the existing entry instead
                    // of creating a second key.
                    if (sortIP.ContainsKey(b_tcp_row.IPValue))
                    {
                        sortIP.TryGetValue(b_tcp_row.IPValue, out tc);
                        tc.AddDouble(b_tcp_row.address);
                    }
                    else
                    {
                        sortIP.Add(b_tcp_row.IPValue, new AdrDouble(b_tcp_row.IPValue, b_tcp_row.address));
                    }
                }
            }
            // Numeric forms of the edited device's service, adjacent, lower IP and lower gateway
            // addresses. A value of 0 is treated as unset in every check below.
            uint servIP = MainForm.GetUintIP(this.b_tcp_row.IPServiseAdres);
            uint adjacIP = MainForm.GetUintIP(this.b_tcp_row.AdjacentIP);
            uint ipaddr = MainForm.GetUintIP(this.b_tcp_row.IpAdresDown);
            uint shluz = MainForm.GetUintIP(this.b_tcp_row.ShlusDown);
            // делаем анализ
            StringBuilder sb;
            // Stage one covers only flags 1, 4 and 5. Each later if overwrites the one before, so
            // the last match decides the code. Example for flag 1: if the IP, service and adjacent
            // addresses are all 0, errorIP goes 1, then 4, then 5, and ends as 2 if 0 is also a
            // key in sortIP.
            switch (flag)
            {
                case 1: // IP-фидера
                    {
                        if (ipaddr == 0)
                        {
                            errorIP = 1;
                        }
                        if (ipaddr == servIP)
                        {
                            errorIP = 4;
                        }
                        if (ipaddr == adjacIP)
                        {
                            errorIP = 5;
                        }
                        // A match also fetches the entry, so the clashing addresses can be listed
                        // in the message.
                        if (sortIP.ContainsKey(ipaddr))
                        {
                            errorIP = 2;
                            sortIP.TryGetValue(ipaddr, out tc);
                        }
                    }
                    break;
                // сервисный
                case 4:
                    {
                        // Same pattern for the service IP: 3 when it equals the lower IP, 5 when
                        // it equals the adjacent IP, 2 when a row in the map holds it.
                        if (servIP == 0)
                        {
                            errorIP = 1;
                        }
                        if (ipaddr == servIP)
                        {
                            errorIP = 3;
                        }
                        if (servIP == adjacIP)
                        {
                            errorIP = 5;
                        }
                        if (sortIP.ContainsKey(servIP))
                        {
                            errorIP = 2;
                            sortIP.TryGetValue(servIP, out tc);
                        }
                    }
                    break;

                // IP- напарника
                case 5:
                    {
                        // For the adjacent IP: 4 when it equals the service IP, 3 when it equals
                        // the lower IP, 2 for a clash with the map.
                        if (adjacIP == 0)
                        {
                            errorIP = 1;
                        }
                        if (servIP == adjacIP)
                        {
                            errorIP = 4;
                        }
                        if (ipaddr == adjacIP)
                        {
                            errorIP = 3;
                        }
                        if (sortIP.ContainsKey(adjacIP))
                        {
                            errorIP = 2;
                            sortIP.TryGetValue(adjacIP, out tc);
                        }
                    }
                    break;


                default:
                    break;
            }
            if (errorIP != 0)
            {
                sb = null;
                // Codes 1 to 5 map to er1 to er5. For code 2, the addresses from tc are appended,
                // each followed by ", ".
                switch (errorIP)
                {
                    case 1:
                        {
                            sb = new StringBuilder(er1);
                            break;
                        }
                    case 2:
                        {
                            sb = new StringBuilder(er2);
                            foreach (ulong ul in tc.AdrF)
                            {
                                sb.AppendFormat("{0}, ", ZBUS.ZBUSBase.GetAddressString(ul));
                            }
                            break;
                        }
                    case 3:
                        {
                            sb = new StringBuilder(er3);
                            break;
                        }
                    case 4:
                        {
                            sb = new StringBuilder(er4);
                            break;
                        }
                    case 5:
                        {
                            sb = new StringBuilder(er5);
                            break;
                        }
                    default: break;
                }
                // doWorkLeaveField is false exactly while this modal error box is open and is set
                // back to true when it closes.
                doWorkLeaveField = false;
                System.Windows.Forms.MessageBox.Show(this, sb.ToString(), PelreVik.Properties.Resources._str_Message, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                doWorkLeaveField = true;
                sbLog.AppendFormat(" errorkod={0} ", errorIP);
                sbLog.AppendFormat(sb.ToString());
                PelreVikMain.AddUserLogEntry(sbLog.ToString());
                // A stage-one error ends the method, so the subnet and broadcast checks do not
                // run.
                return true;
            }
            //-------------------------------------------------------------------------------------------
            // Проверка - принадлежность в одной подсети ip, сервисного Ip, шлюза
            sb = new StringBuilder("Ошибка ");
            // Stage two compares pairs under the lower mask and skips any pair with a zero
            // address. IP against service IP runs for flags 1, 2 and 4.
            if (flag == 1 || flag == 4 || flag == 2)
            {
                if (servIP != 0 && ipaddr != 0 && !MainForm.isAdrAndShlus(this.b_tcp_row.IPServiseAdres, this.b_tcp_row.MaskaDown, this.b_tcp_row.IpAdresDown))
                {
                    errorIP = 10;
                    sbLog.AppendFormat("{2}  сервисный Ip {0} и Ip {1}", this.b_tcp_row.IPServiseAdres, this.b_tcp_row.IpAdresDown, er6);
                    sb.AppendFormat("{2}  сервисный Ip {0} и Ip {1}", this.b_tcp_row.IPServiseAdres, this.b_tcp_row.IpAdresDown, er6);
                }
            }
            // Service IP against adjacent IP runs for flags 2, 4 and 5.
            if(flag == 5 || flag == 4 || flag == 2)
            {
                if (servIP != 0 && adjacIP != 0 &&  !MainForm.isAdrAndShlus(this.b_tcp_row.IPServiseAdres, this.b_tcp_row.MaskaDown, this.b_tcp_row.AdjacentIP))
                {
                    errorIP = 11;
                    sbLog.AppendFormat("{2}  сервисные Ip у резервной  {0} и основной  {1} платы", this.b_tcp_row.IPServiseAdres, this.b_tcp_row.AdjacentIP, er6);
                    sb.AppendFormat("{2}  сервисныe Ip у резервной  {0} и основной {1} платы", this.b_tcp_row.IPServiseAdres, this.b_tcp_row.AdjacentIP, er6);
                }
            }

            // The three gateway pairs run only for flags 2 and 3, and only when a gateway is set.
            if (shluz != 0)
            {
                if (flag == 3 || flag == 2)
                {
                    if (servIP != 0 && !MainForm.isAdrAndShlus(this.b_tcp_row.ShlusDown, this.b_tcp_row.MaskaDown, this.b_tcp_row.IPServiseAdres))
                    {
                        errorIP = 12;
                        sbLog.AppendFormat("{2}  сервисные Ip у основной  {0} платы и IP шлюза {1}", this.b_tcp_row.IPServiseAdres, this.b_tcp_row.ShlusDown, er6);
                        sb.AppendFormat("{2}  сервисныe Ip у основной  {0} платы и IP шлюза {1}", this.b_tcp_row.IPServiseAdres, this.b_tcp_row.ShlusDown, er6);
                    }
                }
            }
            if (shluz != 0)
            {
                if (flag == 3 || flag == 2)
                {
                    // Lower IP against gateway, code 13.
                    if (ipaddr != 0 && !MainForm.isAdrAndShlus(this.b_tcp_row.IpAdresDown, this.b_tcp_row.MaskaDown, this.b_tcp_row.ShlusDown))
                    {
                        errorIP = 13;
                        sbLog.AppendFormat("{2}   Ip у основной  {0} платы и IP шлюза {1}", this.b_tcp_row.IpAdresDown, this.b_tcp_row.ShlusDown, er6);
                        sb.AppendFormat("{2}   Ip у основной {0} платы и IP шлюза {1}", this.b_tcp_row.IpAdresDown, this.b_tcp_row.ShlusDown, er6);
                    }
                }
            }
            if (shluz != 0)
            {
                if (flag == 3 || flag == 2)
                {
                    if (adjacIP != 0 && !MainForm.isAdrAndShlus(this.b_tcp_row.AdjacentIP, this.b_tcp_row.MaskaDown, this.b_tcp_row.ShlusDown))
                    {
                        errorIP = 14;
                        sbLog.AppendFormat("{2}  сервисные Ip у резервной  {0} платы и IP шлюза {1}", this.b_tcp_row.AdjacentIP, this.b_tcp_row.ShlusDown, er6);
                        sb.AppendFormat("{2}  сервисныe Ip у резервной  {0} платы и IP шлюза {1}", this.b_tcp_row.AdjacentIP, this.b_tcp_row.ShlusDown, er6);
                    }
                }
            }
            // When several subnet checks fail, all their texts go into one message while errorIP
            // keeps the last code. Example: leaving the mask with both 10 and 12 failing shows
            // both texts but reports 12, so Work_Leave colours only the gateway.
            if (errorIP != 0)
            {
                doWorkLeaveField = false;
                System.Windows.Forms.MessageBox.Show(this, sb.ToString(), PelreVik.Properties.Resources._str_Message, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                doWorkLeaveField = true;
                sbLog.AppendFormat(" errorkod={0} ", errorIP);
                sbLog.AppendFormat(sb.ToString());
                PelreVikMain.AddUserLogEntry(sbLog.ToString());
                return true;
            }
            // ===============================================
            List<uint> allAddress = new List<uint>();
            // isMulty stays false for flags that skip the broadcast checks, so the broadcast text
            // is chosen below.
            bool isMulty = false;
            // allAddress is filled from the whole data set and passed to isAdrUnicast as its
            // address list.
            MainForm.AllbroadcastListForming(phdata, allAddress);
            // проверка широковещательного ip
            if (flag == 1)
            {
                // Stage three sets ret to true when the chosen address is not unicast. It is set
                // only for flags 1, 4 and 5, so for the mask or gateway ret stays false.
                ret = !MainForm.isAdrUnicast(this.b_tcp_row.IpAdresDown, this.b_tcp_row.MaskaDown, this.b_tcp_row.ShlusDown, allAddress, out isMulty);
            }
            // проверка широковещательного сервисного ip
            if (flag == 4)
            {
                ret = !MainForm.isAdrUnicast(this.b_tcp_row.IPServiseAdres, this.b_tcp_row.MaskaDown, this.b_tcp_row.ShlusDown, allAddress, out isMulty);
            }
            // проверка широковещательного резервного  сервисного ip
            if (flag == 5)
            {
                ret = !MainForm.isAdrUnicast(this.b_tcp_row.AdjacentIP, this.b_tcp_row.MaskaDown, this.b_tcp_row.ShlusDown, allAddress, out isMulty);
            }

            // The message is built and logged on every pass through stage three, whether or not an
            // error was found.
            sb = new StringBuilder(isMulty ? errorIpM : "Указанный Вами адрес является широковещательным и не может быть адресом конкретного устройства");
            PelreVikMain.AddUserLogEntry(sb.ToString());


            // Codes 21, 24 and 25 mark a non-unicast IP, service IP or adjacent IP. Work_Leave
            // colours these cases by flag, not by code.
            if (ret)
            {
                if (flag == 1)
                {
                    errorIP = 21;
                }
                if (flag == 4)
                {
                    errorIP = 24;
                }
                if (flag == 5)
                {
                    errorIP = 25;
                }
                doWorkLeaveField = false;
                System.Windows.Forms.MessageBox.Show(this, sb.ToString(), PelreVik.Properties.Resources._str_Message, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                doWorkLeaveField = true;
            }

            // At this point, true means only a stage-three error.
            return ret;
        }

        /// <summary>
        /// метод для обработки события, возникающего при переходе Ip-адреса из одного поля контрола в другое
        /// </summary>
        /// <param name="flag"></param>
        /// <param name="ctrIP"></param>
        /// <param name="ctrM"></param>
        /// <param name="ctrS"></param>
        /// <param name="nD"></param>
        /// <param name="nU"></param>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Work_Leave(int flag, IPAddressControl ctrIP, IPAddressControl ctrM, IPAddressControl ctrS,
            NumericUpDown nD, NumericUpDown nU, object sender, EventArgs e)
        {
            // Write-back without checks for forms with one set of IP controls: both interfaces get
            // the same IP, mask and gateway, as in the checking overload.
            if (null == b_tcp_row)
            {
                return;
            } 
            b_tcp_row.IpAdresDown = ctrIP.IPGetString();
            b_tcp_row.MaskaDown = ctrM.IPGetString();
            b_tcp_row.ShlusDown = ctrS.IPGetString();
            b_tcp_row.IPAdres = ctrIP.IPGetString();
            b_tcp_row.Maska = ctrM.IPGetString();
            b_tcp_row.Shlus = ctrS.IPGetString();
            // nD must be non-null; only nU is checked for null.
            b_tcp_row.PortIn = (long)nD.Value;
            if (nU != null) b_tcp_row.PortOut = (ulong)nU.Value;
            // IPValue follows the upper IP, so later duplicate lookups use the latest value.
            b_tcp_row.IPValue = MainForm.GetUintIP(b_tcp_row.IPAdres);

        }
        /// <summary>
        /// Write-back for forms with separate controls per interface; no checks or colouring are
        /// done.
        /// </summary>
        public void Work_Leave(int flag, IPAddressControl ctrIP, IPAddressControl ctrM, IPAddressControl ctrS,
            IPAddressControl ctrIPD, IPAddressControl ctrMD, IPAddressControl ctrSD,
            NumericUpDown nD, NumericUpDown nU, object sender, EventArgs e)
        {
            if (null == b_tcp_row)
            {
                return;
            }
            // ctrIPD, ctrMD and ctrSD fill the lower fields.
            b_tcp_row.IpAdresDown = ctrIPD.IPGetString();
            b_tcp_row.MaskaDown = ctrMD.IPGetString();
            b_tcp_row.ShlusDown = ctrSD.IPGetString();
            // ctrIP, ctrM and ctrS fill the upper fields, and IPValue is then derived from the
            // upper IP.
            b_tcp_row.IPAdres = ctrIP.IPGetString();
            b_tcp_row.Maska = ctrM.IPGetString();
            b_tcp_row.Shlus = ctrS.IPGetString();
            b_tcp_row.PortIn = (long)nD.Value;
            if (nU != null) b_tcp_row.PortOut = (ulong)nU.Value;
            b_tcp_row.IPValue = MainForm.GetUintIP(b_tcp_row.IPAdres);

        }
        /// <summary>
        /// метод для обработки события входа в контрол Ip-адреса в доп. полях Ip контролов 
        /// </summary>
        /// <param name="flag">int flag (1-IP;2-MASK;3-SHLUZ 4-Сервисный IP,5 - Сервисный IP фидера, 6 - порт внутренний, 7 порт внешний)</param>
        /// <param name="ctrIP"></param>
        /// <param name="ctrM"></param>
        /// <param name="ctrS"></param>
        /// <param name="nD"></param>
        /// <param name="nU"></param>
        /// <param name="sender"></param>
        /// 
        /// <param name="e"></param>
        public void Work_Enter(int flag, IPAddressControl ctrIP, IPAddressControl ctrM, IPAddressControl ctrS,
            NumericUpDown nD, NumericUpDown nU, object sender, EventArgs e)
        {
            if (flag == 3 || flag == 6)
            {
                byte[] shluz = ctrS.GetAddressBytes();
                if (shluz == null || shluz.Length != 4 || (shluz[0] == 0 && shluz[1] == 0 && shluz[2] == 0 && shluz[3] == 0))
                {
                    byte[] ip = ctrIP.GetAddressBytes();
                    byte[] mask = ctrM.GetAddressBytes();
                    // IP and mask must both be four bytes; otherwise the gateway stays as it is.
                    if (mask != null && ip != null && mask.Length == 4 && ip.Length == 4)
                    {
                        int FieldFocus = -1;
                        for (int z = 0; z < 4; z++)
                        {
                            if (mask[z] == 0 || (z != 0 && mask[z - 1] != 255))
                            {
                                FieldFocus = z;
                                break;
                            }
                            shluz[z] = ip[z];
                        }
                        if (FieldFocus == -1) FieldFocus = 3;
                        // The prefilled gateway is written back, and the cursor goes to the first
                        // field the user still has to type.
                        ctrS.SetValue(shluz[0], shluz[1], shluz[2], shluz[3]);
                        ctrS.SetFieldFocus(FieldFocus);
                    }
                }
            }
        }
    }
}
