using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik
{
    public partial class BaseDevice
    {
        private void AddTableModbusSlaveTom(byte[][][] file, List<ElemForSort> arrLst, int n_tom_beg, int n_str_t3_base, byte begTomReset, CfgDataSet srvdata)
        {
            try
            {
                bool isfire = false;
                bool isfault = false;
                ZBUS.DEVICES dT = ZBUS.DEVICES.UNKNOWN;
                CfgDataSet.devicesRow drow = null;
                byte nom;                
                int i = 0, n_tom = n_tom_beg, n_str = 0,
                    aa, n_kod, n=1,beg_cod=0,end=0,begin=0 ;
                for (i = 0; i < arrLst.Count; i++)// элемент массива
                {
                    if(arrLst[i].elem_one[0]==beg_cod)
                    {
                        n++;
                    }
                    if (arrLst[i].elem_one[0] != beg_cod  && beg_cod!=0|| i == arrLst.Count - 1)
                    {
                        if (arrLst[i].elem_one[0] != beg_cod && beg_cod != 0 && i == arrLst.Count - 1)
                        {
                            //для кода записываем количество и смещение
                            int aa_2 = arrLst[i].elem_one[0] / 8;
                            int n_start_bit_2 = (arrLst[i].elem_one[0] % 8) * 4;
                            file[2][n_str_t3_base + aa_2][n_start_bit_2 + 1] = 1;
                            file[2][n_str_t3_base + aa_2][n_start_bit_2] = 0;
                            file[2][n_str_t3_base + aa_2][n_start_bit_2 + 3] = (byte)(i % 256);
                            file[2][n_str_t3_base + aa_2][n_start_bit_2 + 2] = (byte)(i / 256);
                        }
                        if (beg_cod == 0)
                        {
                            beg_cod = arrLst[i].elem_one[0];
                        }
                        aa = beg_cod / 8;
                        int n_start_bit = (beg_cod % 8) * 4;
                        file[2][n_str_t3_base + aa][n_start_bit + 1] = (byte)(n % 256);
                        file[2][n_str_t3_base + aa][n_start_bit] = (byte)(n / 256);
                        file[2][n_str_t3_base + aa][n_start_bit + 3] = (byte)(end % 256);
                        file[2][n_str_t3_base + aa][n_start_bit + 2] = (byte)(end / 256);
                        end = i;
                        n = 1;
                    }
                    byte[] arrwr;
                    arrwr = ZBUS.StaticFunction.getAddressFields(arrLst[i].st_row.event_device_address);
                    if (arrLst[i].st_row.up_adapter_address != 0 && !arrLst[i].st_row.isadapter && arrLst[i].st_row.event_device_address != 0)
                    {
                        if (arrwr[1] == 0)
                        {
                            arrwr[1] = arrLst[i].st_row.up_adapter_address;
                        }
                        else if (arrwr[2] == 0)
                        {
                            arrwr[2] = arrLst[i].st_row.up_adapter_address;
                        }
                        else if (arrwr[3] == 0)
                        {
                            arrwr[3] = arrLst[i].st_row.up_adapter_address;
                        }
                    }

                    isfire = isFireFaultResetKode(true, arrLst[i].elem_one[0]);
                    isfault = isFireFaultResetKode(false, arrLst[i].elem_one[0]);
                    dT = ZBUS.DEVICES.UNKNOWN;
                    drow = srvdata.devices.FindByaddress(arrLst[i].st_row.event_device_address);
                    if (drow != null)
                    {
                        dT = ZBUSBase.GetCodeByTypeString(drow.type);
                    }
                    aa = (int)(arrLst[i].st_row.address / 256);
                    n_kod = (int)((arrLst[i].st_row.address % 256) / 8);
                    nom = (byte)((arrLst[i].st_row.address % 256) % 8);
                    byte data=0;
                    if (isfire)
                    {
                        data = file[begTomReset-1][aa][n_kod];
                        ZBUS.StaticFunction.SETBIT(ref data, nom);
                        file[begTomReset-1][aa][n_kod] = data;
                    }
                    if (isfault)
                    {
                        data = file[begTomReset][aa][n_kod];
                        ZBUS.StaticFunction.SETBIT(ref data, nom);
                        file[begTomReset][aa][n_kod] = data;
                    }

                    PelreVikMain.AddUserLogEntry(String.Format("n_tom {0} n_str {1} cod {2:x} isfire {3} isfault {4} смещение {10} адрес в device {5:x} тип {6} номер  (от 0) страница {7} байт {8} бит {9} ",
                        n_tom, n_str, arrLst[i].elem_one[0], isfire, isfault, arrLst[i].st_row.event_device_address, dT, aa, n_kod, nom, arrLst[i].st_row.address));
                    file[n_tom][n_str][begin] = arrLst[i].elem_one[0];
                    file[n_tom][n_str][begin + 3] = arrwr[1];
                    file[n_tom][n_str][begin + 2] = arrwr[2];
                    file[n_tom][n_str][begin + 1] = arrwr[3];
                    file[n_tom][n_str][begin + 4] = arrwr[0];
                    file[n_tom][n_str][begin + 5] = arrLst[i].st_row.address_A1;
                    file[n_tom][n_str][begin + 6] = arrLst[i].st_row.address_A0;
                    file[n_tom][n_str][begin + 8] = 0;
                    file[n_tom][n_str][begin + 7] = 0;
                    
                    
                    

                    file[n_tom][n_str][begin + 10] = (byte)(arrLst[i].st_row.address % 256);
                    file[n_tom][n_str][begin + 9] = (byte)((arrLst[i].st_row.address / 256) % 256);

                    file[n_tom][n_str][begin + 11] = (byte)dT;
                    file[n_tom][n_str][begin + 12] = 0;
                    file[n_tom][n_str][begin + 13] = 0;
                    file[n_tom][n_str][begin + 14] = 0;
                    file[n_tom][n_str][begin + 15] = 0;
                    beg_cod = arrLst[i].elem_one[0];
                    if (i % 2 == 1)
                    {
                        begin = 0;
                        if (n_str == 253)
                        {
                            if (n_tom == n_tom_beg+7)
                            {
                                break;
                            }
                            n_tom++;
                            n_str = 0;
                        }
                        else
                        {
                            n_str++;
                        }
                    }
                    else
                    {
                        begin = 16;
                    }
                }
            }
            catch (Exception e)
            {
                PelreVikMain.AddException(e);
            }
        }
        public static bool isFireFaultResetKode(bool fire, int kod)
        {
            bool res = false;
            try
            {
                if (fire)
                {
                    Array arr = System.Enum.GetValues(typeof(ZBUS.ADAPTER_NOTICES_RESET_FIRE));
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if ((int)arr.GetValue(i) == kod)
                        {
                            res = true;
                            break;
                        }
                    }
                }
                else
                {
                    Array arr = System.Enum.GetValues(typeof(ZBUS.ADAPTER_NOTICES_RESET_FAULT));
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if ((int)arr.GetValue(i) == kod)
                        {
                            res = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                PelreVikMain.AddException(e);
            }
            return res;
        }
        
        public void AddSeviceInSortList(CfgDataSet srvdata, CfgDataSet.devicesRow[] devrows, List<CfgDataSet.devicesRow> devList, bool doCU, ulong address, SortedList<ulong, List<byte>> strickedDev)
        {
            if (devrows != null)
            {

                foreach (CfgDataSet.devicesRow df in devrows)
                {
                    if (!GetString.isDeviceStrickOut(address, df.address, strickedDev))
                    {
                        devList.Add(df);
                        if (doCU)
                        {

                            if (ZBUS.ZBUSBase.GetCodeByTypeString(df.type) == ZBUS.DEVICES.PH_ROUTER || ZBUS.ZBUSBase.GetCodeByTypeString(df.type) == ZBUS.DEVICES.PH_E_ROUTER)
                            {
                                string dasfilter = "((address > " + (df.address << 8).ToString() + ") AND (address < " + ((df.address + 1) << 8).ToString() + "))";
                                CfgDataSet.devicesRow[] df1 = (CfgDataSet.devicesRow[])srvdata.devices.Select(dasfilter, "address ASC");
                                if (df1 != null && df1.Length > 0)
                                {
                                    AddSeviceInSortList(srvdata, df1, devList, false, df.address, strickedDev);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
