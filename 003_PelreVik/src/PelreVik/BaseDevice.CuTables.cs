/*
 * Turns the raw configuration pages read back from a device into rows of the CfgDataSet tables
 * tcp_ip, ph_Commutator, ph_CommutatorID and ph_CommutatorEvent. Each page has a key whose high
 * byte is the volume (n_tom) and whose low byte is the page (n_str). FormTableDownCu walks every
 * key from GetReadConfKeyAll, fetches the page bytes with GetOneReadConfSize and parses them only
 * when DevType is PH_E_ROUTER. Volume 7 fills the down-link IP, mask, gateway and ports of this
 * device and of the child devices in lstDev, and volumes 11 to 30 fill commutator, object ID and
 * event rows. Each added row is committed at once with AcceptChanges, and parse failures are
 * logged instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using System.IO.Ports;

using System.Data;
using System.Data.SqlClient;

using ZBUS;

namespace PelreVik
{
    public partial class BaseDevice
    {
        /// <summary>
        /// Parses every stored page in key order and writes the results into srvdataR. Children are
        /// matched both in srvdataR.devices and in lstDev by the address FullAdress * 0x100 +
        /// commutator byte. Any exception that escapes the inner handlers ends the loop, and is
        /// passed to PelreVikMain.AddException.
        /// </summary>
        public void FormTableDownCu(CfgDataSet srvdataR, bool fromSizeConf, List<BaseDevice> lstDev)
        {
            try
            {
                //Определение адреса прибора
                CfgDataSet.devicesRow[] mRow;
                CfgDataSet.devicesRow mD;
                mD = srvdataR.devices.FindByaddress(FullAdress);
                                
                CfgDataSet.tcp_ipRow rowD = null;
                CfgDataSet.ph_CommutatorEventRow rowCommE = null;
                CfgDataSet.ph_CommutatorIDRow rowCommID = null;
                CfgDataSet.ph_CommutatorRow rowComm = null;

                BaseDevice bd = null;
                // n_tom and n_str are split out of each key; curentField rebuilds a key from them.
                uint n_tom = 0, n_str = 0;
                ushort curentField = 0;
                string strTom;

                Byte curCommutator;

                // A holds the current page; B holds the odd page that pairs with an even page in
                // volumes 11 to 30.
                byte[] A = null;
                byte[] B = null;
                byte[] portTmp = new byte[2];

                uint[] cur_kol_str;
                int kol_max;
                bool bNeedChange;
                // count_param numbers the object IDs of one commutator volume. It lives outside
                // the loop, so it carries over between keys and is reset only when page 1 of a
                // volume is seen; this relies on page 1 coming before the even pages of the same
                // volume.
                byte count_param = 0;
                // kol_max is the number of keys; cur_kol_str is indexed from 0 to kol_max - 1, so
                // it must hold at least that many entries.
                kol_max = ReadSizeConfCount();
                cur_kol_str = GetReadConfKeyAll();
                // Logs the whole key list in hex before parsing. For example, key 0x0701 is volume
                // 7, page 1.
                StringBuilder sb=new StringBuilder(string.Format("FormTableDownCu->kol_size {0} :", kol_max));
                for (int jj = 0; jj < kol_max; jj++)
                {
                    sb.AppendFormat(" {0:x}", cur_kol_str[jj]);
                }
                if (sb.Length > 0)
                    PelreVikMain.AddUserLogEntry(sb.ToString());
                if (kol_max > 0)
                {
                    for (int jj = 0; jj < kol_max; jj++)
                    {
                        // A page with no data (null) is skipped entirely, in both the volume 7
                        // switch and the volume 11 to 30 block.
                        A = GetOneReadConfSize(cur_kol_str[jj]);
                        // Key 0x0C04 gives n_tom = 0x0C (volume 12) and n_str = 0x04 (page 4).
                        n_tom = cur_kol_str[jj] / 0x100;
                        n_str = cur_kol_str[jj] % 0x100;
                        if (A != null)
                        {
                            PelreVikMain.AddUserLogEntry(string.Format("{3}{4}FormTableDownCu->i {2} n_tom {0} n_str {1} {5}", new object[] { n_tom, n_str, jj, " %%", " _F:", ZBUS.StaticFunction.getDataText(A) }));
                            switch (n_tom)
                            {
                                
                                #region 1-я страница (7 том)
                                // Volume 7 is parsed only for PH_E_ROUTER; for any other device
                                // type nothing is written.
                                case 0x07:
                                    if (DevType == ZBUS.DEVICES.PH_E_ROUTER)
                                    {
                                        // Page 1 describes this device's own down link; every
                                        // other page of volume 7 describes two child commutators.
                                        if (n_str == 0x01)
                                        {
                                            // curentField equals the current key (0x0701), so A is
                                            // read again for the same page.
                                            curentField = (ushort)((0x7 * 0x100) + n_str);
                                            A = GetOneReadConfSize(curentField);
                                            // The address bytes are stored in reverse order, so
                                            // each 4-byte group is reversed in place in A before
                                            // the bytes are handed to SetOneIPDown. Bytes 0 to 3
                                            // are the IP, 4 to 7 the mask and 8 to 11 the gateway.
                                            // Each group is applied only if A is long enough to
                                            // hold it.
                                            if (A.Length >= (0x4))
                                            {
                                                Array.Reverse(A, 0x0, 0x4);
                                                for (Int16 z = 0; z < 4; z++)
                                                {
                                                    SetOneIPDown((Byte)(z), A[z]);
                                                }
                                            }
                                            if (A.Length >= (0x4 + 0x4))
                                            {
                                                Array.Reverse(A, 0x4, 0x4);
                                                for (Int16 z = 0; z <= 3; z++)
                                                {
                                                    SetOneMDown((Byte)(z), A[0x4 + z]);
                                                }
                                            }
                                            if (A.Length >= (0x4 + 0x4 + 0x4))
                                            {
                                                Array.Reverse(A, 0x8, 0x4);
                                                for (Int16 z = 0; z <= 3; z++)
                                                {
                                                    SetOneSDown((Byte)(z), A[0x4 + 0x4 + z]);
                                                }
                                            }
                                            // Finds this device's tcp_ip row, or creates one if
                                            // none exists. The new row is added to the table only
                                            // after it is filled.
                                            rowD = srvdataR.tcp_ip.FindByaddress(FullAdress);
                                            bNeedChange = false;
                                            if (rowD == null)
                                                bNeedChange = true;
                                            if (bNeedChange)
                                                rowD = srvdataR.tcp_ip.Newtcp_ipRow();
                                            rowD.address = FullAdress;
                                            rowD.IpAdresDown = FormIPString(IPAdressDown);
                                            rowD.MaskaDown = FormIPString(MaskaDown);
                                            rowD.ShlusDown = FormIPString(ShlusDown);
                                            // Ports are little-endian pairs read through
                                            // BitConverter: bytes 0xC and 0xD give PortIn, and 0xE
                                            // and 0xF give PortOut. If A is shorter than 16 bytes,
                                            // the index exception is logged here and the row is
                                            // still saved, with the address fields already set.
                                            rowD.IPValue = MainForm.GetUintIP(rowD.IpAdresDown);
                                            try
                                            {
                                                portTmp[0x0] = A[0xC];
                                                portTmp[0x01] = A[0xD];
                                                rowD.PortIn = BitConverter.ToUInt16(portTmp, 0x0);
                                                portTmp[0x0] = A[0xE];
                                                portTmp[0x1] = A[0xF];
                                                rowD.PortOut = BitConverter.ToUInt16(portTmp, 0x0);
                                            }
                                            catch (Exception e)
                                            {
                                                PelreVikMain.AddUserLogEntry(string.Format("{0} FormTableDown(PU)->{1}", " _DRV_EXCEPTION_ ", e));
                                            }
                                            if (bNeedChange)
                                                srvdataR.tcp_ip.Addtcp_ipRow(rowD);
                                            srvdataR.tcp_ip.AcceptChanges();
                                        }
                                        else//(n_str >= 2)
                                        {
                                            // A child page should carry two 15-byte records (30
                                            // bytes). A shorter page is only logged; parsing goes
                                            // on, and the record whose bytes are missing fails in
                                            // the handlers below.
                                            if (A.Length < 0x1E)
                                            {
                                                PelreVikMain.AddUserLogEntry(string.Format("{0} FormTableDown(PU) 7 том 1 страница {2} не то число байт {1} ", "_DRV_WARNING_ ", A.Length, n_str));
                                            }
                                            try
                                            {
                                                // Record zi starts at offset 0xF * zi. For zi = 1:
                                                // the commutator byte is at 15, the IP at 16 to 19,
                                                // the mask at 20 to 23, the gateway at 24 to 27 and
                                                // PortIn at 28 and 29.
                                                for (Byte zi = 0x0; zi < 0x2; zi++)
                                                {
                                                    curCommutator = A[0xF * zi];
                                                    try
                                                    {
                                                        // The child's address is this device's address
                                                        // shifted one byte left plus the commutator byte.
                                                        // For example, FullAdress 0x12 and commutator 0x03
                                                        // give 0x1203.
                                                        strTom = string.Format("address={0}", (FullAdress * 0x100) + curCommutator);
                                                        mRow = (CfgDataSet.devicesRow[])srvdataR.devices.Select(strTom);
                                                        bd = GetString.FindInList((FullAdress * 0x100) + curCommutator, lstDev);
                                                        // A child is updated only if it exists both as a
                                                        // devices row and as a BaseDevice in lstDev;
                                                        // otherwise its record is skipped silently.
                                                        if ((bd != null)
                                                            && (mRow != null) && (mRow.Length > 0))
                                                        {
                                                            // The length checks compare the whole page length
                                                            // (5, 9 and 13 bytes), not the end of record zi. The
                                                            // in-place reversal swaps each 4-byte group before
                                                            // SetOneIPDown, SetOneMDown and SetOneSDown copy it
                                                            // into the child.
                                                            if (A.Length >= 0x5)
                                                            {
                                                                Array.Reverse(A, 0xF * zi + 0x1, 0x4);
                                                                for (Int16 z = 0; z <= 3; z++)
                                                                {
                                                                    bd.SetOneIPDown((Byte)(z), A[0xF * zi + z + 0x1]);
                                                                }
                                                            }
                                                            if (A.Length >= 0x9)
                                                            {
                                                                Array.Reverse(A, 0xF * zi + 0x4 + 0x1, 0x4);
                                                                for (Int16 z = 0; z <= 3; z++)
                                                                {
                                                                    bd.SetOneMDown((Byte)(z), A[0xF * zi + 0x4 + z + 0x1]);
                                                                }
                                                            }
                                                            if (A.Length >= (0x9 + 0x4))
                                                            {
                                                                Array.Reverse(A, (0xF * zi) + (0x8 + 0x1), 0x4);
                                                                for (Int16 z = 0; z <= 3; z++)
                                                                {
                                                                    bd.SetOneSDown((Byte)(z), A[0xF * zi + 0x8 + z + 0x1]);
                                                                }
                                                            }
                                                            // The child's tcp_ip row is found or created like
                                                            // the parent's. Here the IPAdres, Maska and Shlus
                                                            // columns are filled instead of the *Down columns.
                                                            rowD = srvdataR.tcp_ip.FindByaddress(mRow[0].address);
                                                            bNeedChange = false;
                                                            if (rowD == null)
                                                                bNeedChange = true;
                                                            if (bNeedChange)
                                                                rowD = srvdataR.tcp_ip.Newtcp_ipRow();
                                                            rowD.address = mRow[0].address;
                                                            rowD.IPAdres = FormIPString(bd.IPAdressDown);
                                                            rowD.Maska = FormIPString(bd.MaskaDown);
                                                            rowD.Shlus = FormIPString(bd.ShlusDown);
                                                            rowD.IPValue = MainForm.GetUintIP(rowD.IPAdres);
                                                            // PortIn is taken from offsets 0xD and 0xE of the
                                                            // record; child records carry no PortOut.
                                                            portTmp[0x0] = A[0xF * zi + 0xD];
                                                            portTmp[0x1] = A[0xF * zi + 0xE];
                                                            rowD.PortIn = BitConverter.ToUInt16(portTmp, 0x0);
                                                            PelreVikMain.AddUserLogEntry(string.Format("PortIn->{0}", rowD.PortIn));
                                                            if (bNeedChange)
                                                                srvdataR.tcp_ip.Addtcp_ipRow(rowD);
                                                            srvdataR.tcp_ip.AcceptChanges();
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        // A failure on one child record is logged, and the
                                                        // loop goes on to the next record.
                                                        PelreVikMain.AddUserLogEntry(string.Format("{0} FormTableDown(PU) 7 том  страница {2} устройство не найдено {1} ex", "_DRV_WARNING_ ", curCommutator, n_str, e)); 
                                                    }
                                                }
                                            }
                                            catch (Exception e)
                                            {
                                                PelreVikMain.AddUserLogEntry(string.Format("{0} FormTableDown(PU)->{1}", " _DRV_EXCEPTION_ ", e));
                                            }
                                        }
                                    }
                                    break;
                                #endregion
                                default:
                                    break;
                            }
                            #region  11-30 тома
                            // Volumes 0x0B to 0x1E (11 to 30) each describe one commutator.
                            // commutator_address = n_tom + 0x41 - 0xB maps them to 0x41 through
                            // 0x54; for example, volume 0x0C gives 0x42.
                            if ((n_tom >= 0x0B) && (n_tom <= 0x1E) && (DevType == ZBUS.DEVICES.PH_E_ROUTER))
                            {
                                // Page 1 holds the commutator's IP (bytes 1 to 4, not reversed)
                                // and a 10-byte Community field (bytes 5 to 14).
                                if (n_str == 0x1)
                                {
                                    // Restarts the object ID numbering for this volume.
                                    count_param = 0;
                                    // The IP is written into this device's own IPAdressDown, the
                                    // same field volume 7 page 1 fills, and is then read back into
                                    // the new row.
                                    if (A.Length >= (0x4 + 0x1))
                                    {
                                        for (Int16 z = 0; z < 4; z++)
                                        {
                                            SetOneIPDown((Byte)(z), A[z + 0x1]);
                                        }
                                    }
                                    // A new ph_Commutator row is always added, with no lookup for
                                    // an existing one. A page shorter than 15 bytes throws while
                                    // the Community field is copied, and the outer handler then
                                    // ends the whole parse.
                                    rowComm = srvdataR.ph_Commutator.Newph_CommutatorRow();
                                    rowComm.address = FullAdress;
                                    rowComm.IPAdres = FormIPString(IPAdressDown);
                                    rowComm.IPValur = MainForm.GetUintIP(rowComm.IPAdres);
                                    rowComm.commutator_address = (Byte)(n_tom + 0x41 - 0xB);
                                    rowComm.Community = new Byte[0xA];
                                    for (int z = 0; z < 0xA; z++)
                                    {
                                        rowComm.Community[z] = A[0x5 + z];
                                    }
                                    srvdataR.ph_Commutator.Addph_CommutatorRow(rowComm);
                                    srvdataR.ph_Commutator.AcceptChanges();
                                }
                                else if ((n_str % 0x2) == 0x0)
                                {
                                    // Even page 2k is paired with odd page 2k + 1: A is the object
                                    // ID and B holds the parameter and events. Odd pages above 1
                                    // are never handled on their own; they are read here as B.
                                    B = GetOneReadConfSize((n_tom * 0x100) + (n_str + 0x1));
                                    PelreVikMain.AddUserLogEntry(string.Format("{3}{4}FormTableDownPlat-> {2} n_tom {0} n_str {1} {5}", new Object[] { n_tom, n_str + 0x1, jj, " %%", " _F:", ZBUS.StaticFunction.getDataText(B) }));
                                    // An object ID whose first byte is 0x00 or 0xFF is taken as an
                                    // empty slot. It is skipped and does not advance count_param.
                                    if ((A != null) && (B != null)
                                        && (A.Length > 0) && (B.Length > 0)
                                        && A[0] != 0x00 && A[0] != 0xFF)
                                    {
                                        count_param++;
                                        rowCommID = srvdataR.ph_CommutatorID.Newph_CommutatorIDRow();
                                        rowCommID.address = FullAdress;
                                        rowCommID.numberID = count_param;
                                        rowCommID.commutator_address = (Byte)(n_tom + 0x41 - 0xB);
                                        // ObjectID is zero-padded to 32 bytes and then overlaid
                                        // with A. If A is longer than 32 bytes, the copy throws
                                        // and the outer handler ends the parse.
                                        rowCommID.ObjectID = new Byte[0x20];
                                        for (int z = 0; z < 0x20; z++)
                                        {
                                            rowCommID.ObjectID[z] = 0x00;
                                        }
                                        if (A != null && A.Length > 0)
                                        {
                                            for (int z = 0; z < A.Length; z++)
                                            {
                                                rowCommID.ObjectID[z] = A[z];
                                            }
                                        }

                                        if (B != null && B.Length > 0)
                                        {
                                            // Byte 0 of B is the parameter ID. The five event
                                            // slots follow as groups of 4 SNMP bytes and 1 event
                                            // byte.
                                            rowCommID.IdParam = B[0];
                                        }

                                        srvdataR.ph_CommutatorID.Addph_CommutatorIDRow(rowCommID);
                                        srvdataR.ph_CommutatorID.AcceptChanges();
                                        // Slot z uses SNMPEvent bytes B[5z+1] to B[5z+4] and the
                                        // event byte B[5z+5]. For z = 0 that is bytes 1 to 4 and
                                        // byte 5; for z = 4 it is bytes 21 to 24 and byte 25, so B
                                        // needs 26 bytes.
                                        for (int z = 0; z < 5; z++)
                                        {
                                            // Slots whose event byte is 0x00 or 0xFF are empty and
                                            // get no row. numberEvent keeps the slot position (1
                                            // to 5) even when earlier slots are empty.
                                            if (B[(z * 0x5) + 0x5] != 0x00 && B[(z * 0x5) + 0x5] != 0xFF)
                                            {
                                                rowCommE = srvdataR.ph_CommutatorEvent.Newph_CommutatorEventRow();
                                                rowCommE.address = FullAdress;
                                                rowCommE.numberID = count_param;
                                                rowCommE.numberEvent = (Byte)(z + 1);
                                                rowCommE.Event = B[(z * 0x05) + 0x5];
                                                rowCommE.commutator_address = (Byte)(n_tom + 0x41 - 0xB);
                                                rowCommE.SNMPEvent = new Byte[0x4];
                                                for (int z1 = 0; z1 < 0x4; z1++)
                                                {
                                                    rowCommE.SNMPEvent[z1] = 0x0;
                                                }
                                                for (int z1 = 0; z1 < 0x4; z1++)
                                                {
                                                    rowCommE.SNMPEvent[z1] = B[(z * 0x05) + 0x01 + z1];
                                                }
                                                srvdataR.ph_CommutatorEvent.Addph_CommutatorEventRow(rowCommE);
                                                srvdataR.ph_CommutatorEvent.AcceptChanges();
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when a parse error is not caught by an inner handler, for example an
                // index error in volumes 11 to 30. The keys left over are not processed.
                PelreVikMain.AddException(ex);
            }
        }
    }
}
