/*
 * Builds the data set that will be written to devices by merging what was read from each connected
 * device with what the source configuration file holds, and keeps the form's device trees,
 * progress panel, status strip and buttons in step with a running task. MergeWRdataM gets its
 * device list from AllDeviceInTree; the list's order matters, because version records keep
 * positions in that list and use them after the per-device passes. The per-device status that
 * MergeWRdataM branches on is set earlier by ModifiOneNodeTree, which may also mark a device
 * READED_NOT_EQUAL after a full read. The UI methods take a single Object state so they can be
 * passed to Invoke. They share the form fields AdapterAddress, homeNodeOsnPHTree, flag_do_filesave
 * and Flag_do_command.
 */
using Fenralin.Logging;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;
//добавлены
using ZBUS;

using System.Resources;


namespace PelreVik
{
    public partial class ReadWriteForm : BaseForm
    {
        #region       =========  Формирование данных для записи в файл конфигурации  ========================
        /// <summary>
        /// обновление данных для записи. для выполнения этой операции инициировано создание устройств которые отсутствовали
        /// считая что значения будут необходимы - причем устройства  - класса  CuConstruction
        /// </summary>
        /// <param name="srwdataW"></param>
        /// <returns>возвращает обновление выборки - можно записать в устройства</returns>
        public CfgDataSet MergeWRdataM(CfgDataSet srwdataW)
        {
            // Connected devices in the depth-first order of AllDeviceInTree; every later lookup by
            // VersijaPrefix is an index into this list.
            List<BaseDevice> lot = null;
            // Version records for adapters (lad) and for CU-type devices (lcu); each holds the
            // device's index in lot and a flag, where 0x01 means build from the read data and 0x02
            // means copy from the file.
            List<VersijaPR> lad = new List<VersijaPR>();
            List<VersijaPR> lcu = new List<VersijaPR>();
            // Version record for the PO-type device; each PO device met overwrites it, so the last
            // one processed in the passes is the one used after the loops.
            VersijaPR vpo = null;
            // Result set, filled from scratch and returned even if an exception stops the work
            // part way through.
            CfgDataSet srvdataWR = new CfgDataSet();
            try
            {
                // Accumulates the "[ address type ]" list that AllDeviceInTree appends to and
                // writes to the user log.
                StringBuilder sp = new StringBuilder("Устройства, зоны которых надо добавлять :");
                //получение всех устройств которые подключены
                lot = AllDeviceInTree(true,sp);
                //изменение выборки добавление возможных зон в буферные выборки
                SaveZoneFInStruct(lot, srwdataW,  srvdataWR);
                CfgDataSet.devicesRow dr = null;
                CfgDataSet.modbus_adapterRow mdr = null;
                //сначала формируем по зонам  From адаптера
                //потом по зонам from Остальных устройств
                //потом from  адаптера по остальным полям
                //потом from  остальных устройств по остальным полям
                for (int j = 0; j < 3; j++)
                    for (int i = 0; i < lot.Count; i++)
                    {
                        bool isAdap = GetString.isAdapterType(lot[i].DevType);
                        // Each device is handled in exactly one pass: j == 0 takes non-adapter
                        // devices that are not BUNS type, j == 1 takes non-adapter BUNS-type
                        // devices, and j == 2 takes adapters, so adapters come last.
                        if ((isAdap && j == 2) || (!isAdap && (
                            (j == 0 && !GetString.isBunsType(lot[i].DevType)) ||(j == 1 && GetString.isBunsType(lot[i].DevType)))))
                        {
                            // An adapter with an address below 256 is looked up among the
                            // modbus_adapter rows of srvdataW; a higher address is looked up among
                            // its device rows. The other row variable is cleared so only one
                            // lookup result is live.
                            if (isAdap == true)
                            {
                                if (lot[i].FullAdress < 256)
                                {
                                    mdr = srvdataW.modbus_adapter.FindByaddress(lot[i].FullAdress);
                                    dr = null;
                                }
                                else
                                {
                                    dr = srvdataW.devices.FindByaddress(lot[i].FullAdress);
                                    mdr = null;
                                }
                            }
                            else
                            {
                                // For non-adapter devices only dr is looked up; mdr is not touched
                                // here, and because adapters are handled only in pass 2, mdr is
                                // still null in passes 0 and 1.
                                dr = srvdataW.devices.FindByaddress(lot[i].FullAdress);
                            }
                            // Logs the pass, the list index and the address of whichever row was
                            // found; a missing row is printed as 0.
                            Fenralin.Logging.Log.Add(String.Format(" проход j {0} устойство в списке i {1} a {2:x} d {3:x}",
                                j, i, (mdr == null) ? 0 : mdr.address, (dr == null) ? 0 : dr.address));




                            //Если устройство  от которого мы получили информации опознано
                            // конфигурация устройства берётся из прочитанных данных
                            if (GetString.isReady(lot[i].StatProg, true)
                                || lot[i].StatProg == StateProg.READED_NOT_EQUAL
                              && GetString.isMaptType(lot[i].DevType) && lot[i].ver!=null && lot[i].ver .VersijaPrefix!=0)
                            {
                                //маптовое устройство без версии не формируется по прочитанному
                                if (!(GetString.isMaptType(lot[i].DevType) && (lot[i].ver == null || lot[i].ver.VersijaPrefix == 0)))
                                {
                                     // Reached when the device reports ready, or reported a
                                     // mismatch while being MAPT type with a non-null version
                                     // whose prefix is non-zero; a MAPT device without a usable
                                     // version skips this block and goes on to the pass-0 check
                                     // below without a record.
                                     PelreVikMain.AddUserLogEntry(string.Format("по прочтенному для {0}", StaticFunction.getAddressText(lot[i].FullAdress)));
                                    FormTableDown(lot[i], srvdataWR, false);
                                    //Если устройство  - адаптер - фиксирую версию для сохранения по адаптеру
                                    if (isAdap)
                                    {
                                        // Flag 1 makes the adapter stage after the loops call
                                        // FormTableDownAdp for this device instead of copying it
                                        // from the file.
                                        VersijaPR vp = new VersijaPR(i, (byte)1);
                                        lad.Add(vp);
                                    }

                                    //Если устройство - КУ - фиксирую версию для сохранения для зон в КУ
                                    if (GetString.isCuType(lot[i].DevType))
                                    {
                                        VersijaPR vp = new VersijaPR(i, (byte)1);
                                        lcu.Add(vp);
                                    }
                                    //Если устройство - ПО -  фиксирую версию сохранения по ПО
                                    if (GetString.isPoType(lot[i].DevType))
                                    {
                                        vpo = new VersijaPR(i, (byte)1);
                                    }
                                    // Skips the pass-0 block further down, so a device handled
                                    // here gets only the one version record made above.
                                    continue;
                                }
                            }
                            //Если объект  опознан КУ, а конфигурация его считана неполностью или
                            //конфигурация устройства берётся из файла конфигурации
                            else if ((isAdap && (mdr!=null || dr!=null)) || (!isAdap && dr !=null))
                            {
                                //ситуация когда произошла неполная прочлитка устройства

                                if (lot[i].StatProg == StateProg.READED_NOT_EQUAL)
                                {
                                    // Starts as 1 (device data chosen) and becomes 2 if the user
                                    // picks the file copy; the same flag goes into every version
                                    // record made for this device.
                                    byte flagColS = 0x01;
                                    //выбор варианта сохранения конфигурации по устройству или по
                                    if (MessageBox.Show(String.Format("Параметры конфигурации полученные от устройства {0:x} {1} не совпали с введенными в файле. Сохранять прочитанные от устройства ? (Нет- сохранить полученное из файла)",
                                         ZBUSBase.GetAddressString(lot[i].FullAdress), lot[i].DevType), "Предупреждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                    {
                                        // Yes keeps what the device returned; No copies this
                                        // device's rows from the source file set srwdataW instead.
                                        PelreVikMain.AddUserLogEntry(string.Format("по прочтенному для {0}", StaticFunction.getAddressText(lot[i].FullAdress)));
                                        FormTableDown(lot[i], srvdataWR, false);
                                        //выбрали выдоть по устройству
                                    }
                                    else
                                    {
                                        PelreVikMain.AddUserLogEntry(string.Format(" сохранен из исходного файла для {0}", StaticFunction.getAddressText(lot[i].FullAdress)));
                                        CopyOneDeviceData(lot[i], srwdataW, srvdataWR);
                                        flagColS = 0x02;
                                    }
                                    //Если устройство  - адаптер - фиксирую версию для сохранения по адаптеру
                                    if (isAdap)
                                    {
                                        VersijaPR vp = new VersijaPR(i, flagColS);
                                        lad.Add(vp);
                                    }

                                    //Если устройство - ПО -  фиксирую версию сохранения по ПО
                                    if (GetString.isPoType(lot[i].DevType))
                                    {
                                        vpo = new VersijaPR(i, flagColS);
                                    }

                                    //Если устройство - КУ - фиксирую версию для сохранения для зон в КУ
                                    if (GetString.isCuType(lot[i].DevType))
                                    {
                                        VersijaPR vp = new VersijaPR(i, flagColS);
                                        lcu.Add(vp);
                                    }
                                    // Skips the pass-0 block, so the device gets only the records
                                    // made with flagColS.
                                    continue;
                                }
                                //Если устройство опознан, команда запуска прервалась, 
                                // возможно полный прочлит , но нельзя  сказать точно - спрашиваю будет ли сохраняться устройство или
                                // мы тоже тормознем
                                if (GetString.isReady(lot[i].StatProg,false))
                                {
                                    // The device's read was interrupted; copying from the file is
                                    // offered only when a matching row exists in the branch that
                                    // fits its kind.
                                    if (isAdap && mdr != null || !isAdap && dr != null)
                                    {
                                        // On Yes the device is copied from the file and recorded
                                        // with flag 0x02; on No the device is left out of the
                                        // result and gets no version record.
                                        if (MessageBox.Show(String.Format("Чтение конфигурации  устройства {0:x} {1} было прервано . Сохранять полученное из файла или не включать  ? (Нет - не сохранять , оставить с ненастроенными параметрами)",
                                            lot[i].FullAdress, lot[i].DevType), "Предупреждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                        {
                                            PelreVikMain.AddUserLogEntry(string.Format(" сохраненеи из исходного файла для {0}", StaticFunction.getAddressText(lot[i].FullAdress)));
                                            CopyOneDeviceData(lot[i], srwdataW, srvdataWR);
                                            CopyOneDeviceData(lot[i], srwdataW, srvdataWR);
                                            //Если устройство  - адаптер - фиксирую версию для сохранения по адаптеру
                                            if (isAdap)
                                            {
                                                VersijaPR vp = new VersijaPR(i, 0x02);
                                                lad.Add(vp);
                                            }

                                            //Если устройство - ПО -  фиксирую версию сохранения по ПО
                                            if (GetString.isPoType(lot[i].DevType))
                                            {
                                                vpo = new VersijaPR(i, 0x02);
                                            }

                                            //Если устройство - КУ - фиксирую версию для сохранения для зон в КУ
                                            if (GetString.isCuType(lot[i].DevType))
                                            {
                                                VersijaPR vp = new VersijaPR(i, 0x02);
                                                lcu.Add(vp);
                                            }
                                            continue;
                                        }
                                        // The No answer leaves the device with no rows in
                                        // srvdataWR.
                                        continue;
                                    }
                                    else
                                    {
                                        // With no file row there is nothing to copy, so the user
                                        // is only warned and the device is skipped.
                                        MessageBox.Show(String.Format("Чтение конфигурации  устройства {0:x} {1} было прервано . Сохранять   невозможно поскольку в файле информация об устройстве отсутствовала. Устройство останется с ненастроенными параметрами)",
                                            lot[i].FullAdress, lot[i].DevType), "Предупреждение", MessageBoxButtons.OK,  MessageBoxIcon.Warning);
                                        continue;
                                        //сохранять нечего
                                    }
                                }
                                // Any other status with a file row found, for example a device
                                // that was not read, takes the file data without asking.
                                PelreVikMain.AddUserLogEntry(string.Format(" сохранен из исходного файла для {0}", StaticFunction.getAddressText(lot[i].FullAdress)));
                                CopyOneDeviceData(lot[i], srwdataW, srvdataWR);
                            }
                            // Only in pass 0 does a device that was neither continued nor recorded
                            // above get a file-based version record; pass-1 devices and adapters
                            // reaching this point get none.
                            if (j == 0)
                            {

                                // A record is made when a file row exists or the device is ready;
                                // otherwise the user is told the device stays unconfigured.
                                if ((isAdap && mdr != null)||
                                    (!isAdap && dr != null) ||
                                    (GetString.isReady(lot[i].StatProg, true)) )
                                {

                                    //Если устройство  - адаптер - фиксирую версию для сохранения по адаптеру
                                    if (isAdap)
                                    {
                                        VersijaPR vp = new VersijaPR(i, 0x02);
                                        lad.Add(vp);
                                    }

                                    //Если устройство - КУ - фиксирую версию для сохранения для зон в КУ
                                    if (GetString.isCuType(lot[i].DevType))
                                    {
                                        VersijaPR vp = new VersijaPR(i, 0x02);
                                        lcu.Add(vp);
                                    }
                                    //Если устройство - ПО -  фиксирую версию сохранения по ПО
                                    if (GetString.isPoType(lot[i].DevType))
                                    {
                                        vpo = new VersijaPR(i, 0x02);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(String.Format("Чтение конфигурации  устройства {0:x} {1} не производилось . Сохранять   невозможно поскольку в файле информация об устройстве отсутствовала. Устройство останется с ненастроенными параметрами)",
                                        lot[i].FullAdress, lot[i].DevType), "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                        }



                    }
                //если входной адрес от файла и платы совпали проверяем ПО
                if (homeNodeOsnPHTree != null)
                {
                    // The panel stage runs only when a PO node has been fixed in the tree by
                    // ModifiOneNodeTree and its device is one of the two panel types.
                    BaseDevice bd = (BaseDevice)(homeNodeOsnPHTree.Tag);
                    if (vpo != null && (bd.DevType == ZBUS.DEVICES.PH_E_PANEL || bd.DevType == ZBUS.DEVICES.PHE_E_PANEL))
                    {
                        // Flag 1 builds the panel tables from the read data, passing
                        // AdapterAddress cut to a byte and the whole device list; any other flag
                        // copies the panel data from the file set.
                        if (vpo.Versija == 0x01)
                        {
                            //если входной адрес от файла и платы совпали двигаем содержимое информации
                            lot[vpo.VersijaPrefix].FormTableDownPlat(srvdataWR, (byte)AdapterAddress, false, lot);
                        }
                        else
                        {
                            //если входной адрес от файла и платы не совпали  пошли по адресу файла
                            lot[vpo.VersijaPrefix].CopyOneDeviceDataPlat(srwdataW, srvdataWR);

                        }
                    }
                }

                // Adapter-level tables are written after all per-device rows, following each
                // adapter's recorded choice.
                for (int i = 0; i < lad.Count; i++)
                {
                    if (lad[i].Versija == 0x01)
                    {
                        lot[lad[i].VersijaPrefix].FormTableDownAdp(srvdataWR, false);
                    }
                    else
                    {
                        lot[lad[i].VersijaPrefix].CopyOneDeviceDataAdp(srwdataW, srvdataWR);
                    }
                }

                // CU-level zone tables come last; FormTableDownCu also gets the full device list,
                // so it runs after every other device is already in srvdataWR.
                for (int i = 0; i < lcu.Count; i++)
                {
                    if (lcu[i].Versija == 0x01)
                    {
                        lot[lcu[i].VersijaPrefix].FormTableDownCu(srvdataWR, false, lot);
                    }
                    else
                    {
                        lot[lcu[i].VersijaPrefix].CopyOneDeviceDataCu(srwdataW, srvdataWR);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown; the caller gets whatever srvdataWR held at
                // that moment.
                PelreVikMain.AddException(ex);
            }
            // Returns the merged set, which can be written to the devices.
            return srvdataWR;
        }
        #endregion

        #region     ======    Выборка объектов из дерева   ================
        /// <summary>
        /// Получаем все устройства из дерева устройств "констукции " считанные с платы
        /// </summary>
        /// <param name="OneNotExist">true - берём только если узел не пустой false - бере
        /// м отвутствующие</param>
        /// <returns></returns>
        public List<BaseDevice> AllDeviceInTree(bool OneNotExist,StringBuilder sp)
        {
            // Collected in pre-order: each node comes before its children, down to four levels
            // below the root collection of SelectNodeTree.
            List<BaseDevice> lod = new List<BaseDevice>();

            BaseDevice buns = null;
            // A node's children are visited only when the node itself passes the filter, so a
            // skipped node hides its whole subtree.
            foreach (TreeNode tn in SelectNodeTree.Nodes)
            {
                buns = (BaseDevice)(tn.Tag);
                // Because && binds tighter than ||, this reads as (tag not null and status not
                // NOT_EXIST) or OneNotExist is false; with OneNotExist false every node is taken.
                if (buns != null && (buns.StatProg != StateProg.NOT_EXIST) || OneNotExist == false)
                {
                    lod.Add(buns);
                    sp.AppendFormat(", [ {0:x} {1} ]",buns.FullAdress,buns.DevType );

                    // The second level repeats the same filter and logging as the first.
                    foreach (TreeNode tn1 in tn.Nodes)
                    {
                        buns = (BaseDevice)(tn1.Tag);
                        if (buns != null && (buns.StatProg != StateProg.NOT_EXIST) || OneNotExist == false)
                        {
                            lod.Add(buns);
                            sp.AppendFormat(", [ {0:x} {1} ]", buns.FullAdress, buns.DevType);
                            foreach (TreeNode tn2 in tn1.Nodes)
                            {
                                buns = (BaseDevice)(tn2.Tag);
                                if (buns != null && (buns.StatProg != StateProg.NOT_EXIST) || OneNotExist == false)
                                {
                                    lod.Add(buns);
                                    sp.AppendFormat(", [ {0:x} {1} ]", buns.FullAdress, buns.DevType);
                                    foreach (TreeNode tn3 in tn2.Nodes)
                                    {
                                        buns = (BaseDevice)(tn3.Tag);
                                        if (buns != null && (buns.StatProg != StateProg.NOT_EXIST) || OneNotExist == false)
                                        {
                                            lod.Add(buns);
                                            sp.AppendFormat(", [ {0:x} {1} ]", buns.FullAdress, buns.DevType);
                                        }
                                    }

                                }

                            }

                        }

                    }

                }
            }
            // Writes the whole list built in sp, including any text the caller put first, to the
            // user log.
            PelreVikMain.AddUserLogEntry(sp.ToString());
            return lod;
        }
        #endregion


        #region =============  Функции для действий с индикацией событий  =============================

        /// <summary>
        /// установка текста метки прогресса выполнения
        /// </summary>
        /// <param name="state"></param>
        public void SetProgressLabelText(Object state)
        {
            ModifiProgressBar task = state == null ? null : state as ModifiProgressBar;
            // Uses the task's own label text when it is not empty; otherwise the text is built
            // from AdapterAddress cut to its low byte.
            ProgressLabel.Text = task.TextForLabel.Length > 0 ? task.TextForLabel : task.FormingTextForLabel((byte)AdapterAddress);
        }

        /// <summary>
        /// показ общего времени выполнения задачи
        /// </summary>
        /// <param name="state"></param>
        public void SetRemainingTime(Object state)
        {
            // The count is fixed at 0 and state is not read, so the label reads "Всего времени:"
            // followed by " 0 сек.".
            int sec =0;
            StringBuilder strb = new StringBuilder("Всего времени:  ");
            AppendVinSec(sec, strb);
            RemainingTimeLabel.Text = strb.ToString();
        }

        /// <summary>
        /// функция подготавливающая выполнение программы для показа времени выполнения задачи
        /// </summary>
        /// <param name="state"></param>
        public void SetSetElapsedTime(Object state)
        {
            int sec = 0;
            // Any state that is null or not a ModifiProgressBar leaves sec at 0, so the label
            // shows 0 seconds.
            ModifiProgressBar task = state == null ? null : state as ModifiProgressBar;
            if (task != null)
            {
                sec = task.ElapsetSecund;
            }
            StringBuilder strb = new StringBuilder("Прошло времени: ");
            AppendVinSec(sec, strb);
            ElapsedTimeLabel.Text = strb.ToString();
        }

        /// <summary>
        /// добавляет секунды в подходящем формате
        /// </summary>
        /// <param name="sec"></param>
        /// <param name="str"></param>
        private static void AppendVinSec(int sec, StringBuilder str)
        {
            // Splits seconds into minutes and seconds, e.g. 125 gives 2 minutes and 5 seconds and
            // the text "2 мин.  5 сек."; the minutes part is left out when it is 0, and because of
            // the byte casts the minutes are right only below 256 (15360 seconds).
            byte secEl = (byte)(sec % 60);
            byte secM = (byte)(sec / 60);
            if (secM > 0)
            {
                str.AppendFormat("{0} мин. ", secM);
            }
            str.AppendFormat(" {0} сек.", secEl);
        }

        /// <summary>
        /// установка максимума прогресс бара
        /// </summary>
        /// <param name="state"></param>
        public void SetProgressMax(Object state)
        {


            // The maximum is set only for tasks that show the bar, as decided by
            // DoVisibleProgressBar.
            ModifiProgressBar task = state == null ? null : state as ModifiProgressBar;
            if ( task != null && DoVisibleProgressBar(task))
            {
                ProgressBar.Maximum = task.GetCountCommandAll();
                PelreVikMain.AddUserLogEntry(string.Format("SetProgressMax ->{0}", ProgressBar.Maximum));
            }
        }

        /// <summary>
        /// сброс прогресс бара и подготовка панели прогресса к новой задаче
        /// </summary>
        /// <param name="state"></param>
        public void ResetProgress(Object state)
        {
            ModifiProgressBar task = state == null ? null : state as ModifiProgressBar;
            // The bar is cleared and hidden first, so a null task or a task without a bar leaves
            // no stale progress shown.
            ProgressBar.Value = 0;
            ProgressBar.Visible = false;
            if (task != null)
            {
                // The "n of m devices" counter is shown only for the five whole-configuration read
                // and write commands.
                if (task.Command == SELECTED_ACTION.READ_CONFIG_ALL
                    || task.Command == SELECTED_ACTION.WRITE_CONFIG
                    || task.Command == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI
                    || task.Command == SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT
                    || task.Command == SELECTED_ACTION.READ_CONFIG_SELECTED_OBJECT)
                {
                    allDeviceInTask.Visible = true;
                }
                else
                {
                    allDeviceInTask.Visible = false;
                }
                currentDevice.Visible = true;
                // While the bar is shown, both time labels are hidden and the stop button is
                // offered; tasks without a bar get no stop button.
                if (DoVisibleProgressBar(task))
                {
                    //пишем максимум для програссбара
                    ProgressBar.Maximum = task.GetCountCommandAll();
                    PelreVikMain.AddUserLogEntry(string.Format("ResetProgress ->{0}", ProgressBar.Maximum));
                    ProgressBar.Visible = true;
                    ElapsedTimeLabel.Visible = false;
                    RemainingTimeLabel.Visible = false;
                    StopButton.Visible = true;
                    StopButton.Enabled = true;
                }
                else
                {
                    ProgressBar.Visible = false;
                    StopButton.Visible = false;
                    StopButton.Enabled = false;
                }
                ProgressLabel.Text = task.TextForLabel.Length > 0 ? task.TextForLabel : task.FormingTextForLabel((byte)AdapterAddress);
                // Current_device is zero-based, so the counter adds 1; e.g. 0 of 5 devices is
                // shown as "Обрабатывается  1 из 5".
                allDeviceInTask.Text = String.Format("Обрабатывается  {0} из {1}", task.Current_device + 1, task.All_device);
                currentDevice.Text = task.GetCurrentDevice();
                ElapsedTimeLabel.Text = String.Format("Прошло времени: 0 сек.");
                RemainingTimeLabel.Text = String.Format("Всего времени: ? сек.");
            }
            else
            {
                // With no task, every progress control is hidden and the stop button is disabled,
                // the same idle state UpdateProgress sets.
                ProgressBar.Visible = false;
                ProgressLabel.Text = GetString.GetTextForProgressLabel(1, null);
                ElapsedTimeLabel.Visible = false;
                RemainingTimeLabel.Visible = false;
                allDeviceInTask.Visible = false;
                currentDevice.Visible = false;
                StopButton.Visible = false;
                StopButton.Enabled = false;
            }
            PelreVikMain.AddUserLogEntry(string.Format("ResetProgress after->PB v {0} SB v {1} SB e {2} {3}"
                , ProgressBar.Visible, StopButton.Visible, StopButton.Enabled, ProgressLabel.Text));
        }

        //Действия с прогрессбаром для его отображения
        public void UpdateProgress(Object state)
        {
            ModifiProgressBar task = state == null ? null : state as ModifiProgressBar;
            // Progress is updated only while a command is running; otherwise the panel is put back
            // into its idle state.
            if (task != null && Flag_do_command )
            {
                 //выводим элементы выполнения
                int sec;
                DateTime dt = DateTime.Now;
                // Elapsed time is measured from the task's start time on each call, not summed
                // between calls.
                TimeSpan ts = dt.Subtract(task.starttime);
                sec = (int)ts.TotalSeconds;
                StringBuilder strb = new StringBuilder("Прошло времени: ");
                AppendVinSec(sec, strb);
                ElapsedTimeLabel.Text = strb.ToString();
                StringBuilder strau = new StringBuilder("Всего времени:  ");
                // Total time is estimated by scaling elapsed time by total commands over the
                // current command index, multiplying first so integer division loses less; e.g.
                // 200 commands, 30 s, index 50 gives 120 s.
                int secAll = task.GetCountCommandAll() * sec / task.GetIndCurrentCommand();
                AppendVinSec(secAll, strau);
                RemainingTimeLabel.Text = strau.ToString();
                //панельку с прогрессбаром и показ времени выполнения
                ProgressLabel.Text = task.TextForLabel.Length > 0 ? task.TextForLabel : task.FormingTextForLabel((byte)AdapterAddress);
                // The time labels get new text but are hidden while the bar is visible; when the
                // bar is not shown their visibility is left as it was.
                if (DoVisibleProgressBar(task))
                {
                    ProgressBar.Visible = true;
                    ElapsedTimeLabel.Visible = false;
                    RemainingTimeLabel.Visible = false;
                    StopButton.Visible = true;
                    StopButton.Enabled = true;
                    // Each call moves the bar by exactly one step, so one call is expected per
                    // command, matching the Maximum set from GetCountCommandAll.
                    ProgressBar.Increment(1);
                }
                

            }
            else
            {
                // Same idle state as ResetProgress with a null task.
                ProgressBar.Visible = false;
                ProgressLabel.Text = GetString.GetTextForProgressLabel(1,null);
                ElapsedTimeLabel.Visible = false;
                RemainingTimeLabel.Visible = false;
                allDeviceInTask.Visible = false;
                currentDevice.Visible = false;
                StopButton.Visible = false;
                StopButton.Enabled = false;
            }
            PelreVikMain.AddUserLogEntry(string.Format("UpdateProgress after->FDC {4}  PB v {0} SB v {1} SB e {2} {3}"
                , ProgressBar.Visible, StopButton.Visible, StopButton.Enabled, ProgressLabel.Text,Flag_do_command));
        }

        /// <summary>
        /// функция определяет  будет ли показываться прогресс бар
        /// </summary>
        /// <param name="modParam"></param>
        /// <returns></returns>
        private bool DoVisibleProgressBar(ModifiProgressBar modParam)
        {
            bool doPay = false;
            // The bar is shown only for a non-null task whose own DoVisibleProgressBar check
            // passes and whose command is none of these four: changing the listener address,
            // nothing selected, starting the server or reading the version.
            if (modParam !=null && modParam.Command != SELECTED_ACTION.CHANGE_LISTENERADRES
                     && modParam.Command != SELECTED_ACTION.NOT_SELECTED &&
                  modParam.Command != SELECTED_ACTION.START_ZBUSSERVER && modParam.Command != SELECTED_ACTION.READ_VERSION
                  && modParam.DoVisibleProgressBar())
            {
                doPay = true;
            }
            return doPay;
        }

        /// <summary>
        /// поиск вершены в дереве соответсвующей Device
        /// </summary>
        /// <param name="state"></param>
        public void ModifiTargetNodeTree(Object state) 
        {
            try
            {
                ModifiWTreeNod task;
                task = null;
                try
                {
                    // State is either a ModifiWTreeNod batch or a single BaseDevice; the as cast
                    // yields null for anything else, and the code falls through to the device
                    // case.
                    task = state == null ? null : state as ModifiWTreeNod;
                }
                catch (Exception)
                {
                }
                if (task != null && task.GetDevCount() > 0)
                {
                    
                    bool lockWasTaken = false;
                    try
                    {
                        // The task object is the lock, so its device list and ModifyCurrent flag
                        // are read under it; lockWasTaken makes sure Exit is called only after a
                        // successful Enter.
                        Monitor.Enter(task, ref lockWasTaken);
                        PelreVikMain.AddUserLogEntry(String.Format("ModifiTargetNodeTree->  task.ModifyCurrent {0} task.GetDevCount() {1}  Adr modifi {2}", task.ModifyCurrent, task.GetDevCount(), task.DevCurrentForModifi.FullAdress));
                        //если флаг проверки обновления нода установлен то тока по нему
                        if (task.ModifyCurrent)
                        {
                            
                            // When ModifyCurrent is set, only the one device named in the task is
                            // refreshed; otherwise every non-null device in its list is.
                            ModifiWOneNodeTree(task.DevCurrentForModifi);
                        }
                        else
                        {
                            for (int i = 0; i < task.GetDevCount(); i++)
                            {
                                
                                BaseDevice Dev = task.GetRefDevFromList(i);
                                if (Dev != null)
                                {
                                    ModifiWOneNodeTree(Dev);
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Ensure that the lock is released.
                        if (lockWasTaken)
                        {
                            Monitor.Exit(task);
                        }
                    }
                    // After the first pass over the list, later calls with the same task refresh
                    // only the current device.
                    task.ModifyCurrent = true;
                }
                else if (task != null)
                {
                    // A task with an empty list still refreshes its current device, without taking
                    // the lock.
                    ModifiWOneNodeTree(task.DevCurrentForModifi);

                }
                else//object state
                {
                    // A bare BaseDevice is refreshed directly; exceptions in this path are
                    // swallowed and not logged.
                    BaseDevice target = null;
                    try
                    {
                        target = state == null ? null : state as BaseDevice;
                        if (target != null)
                        {
                            ModifiWOneNodeTree(target);

                        }
                    }
                    catch (Exception ) { }
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }

        }

        /// <summary>
        /// обработка изменений в дереве записываемых устройств
        /// </summary>
        /// <param name="dev"></param>
        /// <returns></returns>
        public string ModifiWOneNodeTree(BaseDevice dev)
        {
            string str = "";
            if (dev != null)
            {
                TreeNode oneNodeS;
                // The device must be found by address and type in both the source tree and the
                // write tree; if either is missing, only a log line is written.
                oneNodeS = FindNodeDeviceInTree(dev.FullAdress, dev.DevType);
                TreeNode oneNodeSW;
                oneNodeSW = FindNodeDeviceInWriteTree(dev.FullAdress, dev.DevType);
                if (oneNodeS == null || oneNodeSW == null)
                {
                    PelreVikMain.AddUserLogEntry(String.Format("НЕ нашла в дереве {0:x} ({1})", dev.FullAdress, (oneNodeS == null) ? "исходном" : "записываемом"));
                }
                if (oneNodeS != null && oneNodeSW != null)
                {

                    //исходное значение
                    BaseDevice nodeTag = (BaseDevice)(oneNodeS.Tag);
                    PelreVikMain.AddUserLogEntry(string.Format("Find !!! for {2:x} {3}  dev.StatProg {0} , nodeTag.StatProg {1}", dev.StatProg, nodeTag.StatProg, nodeTag.FullAdress, nodeTag.DevType));
                    //задание   адреса адаптера
                    bool isAdap = GetString.isAdapterType(nodeTag.DevType);
                    // The first adapter seen with an address below 256, while AdapterAddress is
                    // still 0 and isMainInFile holds, becomes the adapter address and turns on
                    // adapter writing.
                    if (AdapterAddress == 0 && isAdap && nodeTag.FullAdress < 256
                        && isMainInFile)
                    {
                        AdapterAddress = nodeTag.FullAdress;
                        doWriteAdapter = true;
                    }

                    // The write status and device status are copied onto the source tree's own
                    // device object, so other code that reads that node sees the write result.
                    nodeTag.StatWriteProg = dev.StatWriteProg;
                    nodeTag.StatDev = dev.StatDev;
                    PelreVikMain.AddUserLogEntry(string.Format("Find !!! after  dev.StatWriteProg {0} , nodeTag.StatWiteProg {1}", dev.StatWriteProg, nodeTag.StatProg));
                    // The write-tree node's icon and text change only when the status maps to a
                    // non-negative image index.
                    int imageIndex = GetString.SelectImageIndexForStateWriteProg(dev.StatWriteProg);
                    PelreVikMain.AddUserLogEntry(string.Format("Изменяю индекс изображения с {0} на {1}", oneNodeSW.ImageIndex, imageIndex));
                    if (imageIndex >= 0)
                    {
                        oneNodeSW.ImageIndex = imageIndex;
                        oneNodeSW.SelectedImageIndex = imageIndex;
                        oneNodeSW.Text = dev.FormingTextForWriteNode(AdapterAddress);

                    }
                }
            }
            return str;
        }

        /// <summary>
        /// поиск вершены в дереве соответсвующей Device
        /// </summary>
        /// <param name="state"></param>
        public void ModifiSelectNodeTree(Object state)
        {
            try
            {
                ModifiTreeNod task;
                task = null;
                try
                {
                    task = state == null ? null : state as ModifiTreeNod;
                }
                catch (Exception)
                {
                }
                if (task != null && task.GetDevCount() >0)
                {
                    
                    bool lockWasTaken = false;
                    try
                    {
                        Monitor.Enter(task, ref lockWasTaken);
                        PelreVikMain.AddUserLogEntry(String.Format("ModifiSelectNodeTree->  task.ModifyCurrent {0} task.GetDevCount() {1}  Adr modifi {2}", task.ModifyCurrent, task.GetDevCount(), task.DevCurrentForModifi.FullAdress));
                        //если флаг проверки обновления нода установлен то тока по нему
                        if (task.ModifyCurrent)
                        {
                            
                            // Same pattern as ModifiTargetNodeTree, but for the source tree, and
                            // it passes the task's message code on to ModifiOneNodeTree.
                            ModifiOneNodeTree(task.DevCurrentForModifi, task.codMessage);
                        }
                        else
                        {
                            for (int i = 0; i < task.GetDevCount(); i++)
                            {
                                
                                BaseDevice Dev = task.GetRefDevFromList(i);
                                if (Dev != null)
                                {
                                    ModifiOneNodeTree(Dev, task.codMessage);
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Ensure that the lock is released.
                        if (lockWasTaken)
                        {
                            Monitor.Exit(task);
                        }
                    }
                    // Later calls with this task refresh only the current device.
                    task.ModifyCurrent = true;
                }
                else if (task != null)
                {
                    ModifiOneNodeTree(task.DevCurrentForModifi, task.codMessage);

                }
                else//object state
                {
                    BaseDevice target = null;
                    try
                    {
                        target = state == null ? null : state as BaseDevice;
                        if (target != null)
                        {
                            // A bare device is handled with message code 0, which allows the size
                            // check that can mark it READED_NOT_EQUAL.
                            ModifiOneNodeTree(target, 0);

                        }
                    }
                    catch (Exception ) { }
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }

        }

        /// <summary>
        /// обработка изменений в дереве  устройств
        /// </summary>
        /// <param name="dev"></param>
        /// <param name="codMessage"></param>
        /// <returns></returns>
        public string ModifiOneNodeTree(BaseDevice dev, byte codMessage)
        {
            string str = "";
            if (dev != null)
            {
                string log1 = string.Format("ModifiOneNodeTree->{0:x} {5} {1}  {2} {3} flag_do_filesave {4}", dev.FullAdress, dev.StatProg, dev.StatDev, dev.StatOwn, flag_do_filesave, dev.DevType);
                
                TreeNode oneNodeS;
                // A device not yet in the tree is added under its parent before its status is
                // applied.
                oneNodeS = FindNodeDeviceInTree(dev.FullAdress, dev.DevType);

                //если Node не нашлось
                if (oneNodeS == null)
                {
                    TreeNode startSearch = null;
                    //поиск родительского node
                    //если dev.FullAdress < 256, и пользователь не считал от адреса, 
                    //то этот адрес 0 ,  самый верний для того что бы описать эту вершину

                    ulong homeadress = dev.FullAdress / 256;
                   
                    // The parent address is the full address divided by 256, e.g. 0x1203 gives
                    // parent 0x12; a result of 0 attaches the node to homeNodeTree when the linked
                    // device is an adapter, otherwise a node with address 0 is searched for.
                    if (homeadress == 0 &&
                      osn_pl.DeviceLinkToCom != null && GetString.isAdapterType(osn_pl.DeviceLinkToCom.DevType))
                    {
                        startSearch = homeNodeTree;
                    }
                    else
                    {
                        startSearch = FindNodeDeviceInTree(homeadress, DEVICES.UNKNOWN);
                    }

                    if (startSearch != null)
                    {
                        TreeNode retNode = null;
                        retNode = new TreeNode(dev.FormingTextForNode(AdapterAddress));
                        

                        retNode.Name = dev.FormingNameForNode(AdapterAddress);
                        //Приходится делать сшылку на эдемент в дереве если не делать  - получается копия
                        retNode.Tag = dev;
                        // The icon comes from the device's current read status, as it does for
                        // nodes that already exist.
                        retNode.ImageIndex = GetString.SelectImageIndexForStateProg(dev.StatProg);
                        retNode.SelectedImageIndex = GetString.SelectImageIndexForStateProg(dev.StatProg);

                        // If no parent is found, the device is not added and the lookup below
                        // finds nothing, so only the PO and save steps can still run.
                        startSearch.Nodes.Add(retNode);
                        PelreVikMain.AddUserLogEntry(String.Format("NoFind !!! AddInTree к {0:x} -dev.FullAdress {1:x}, dev.DevType {2}, dev.StatProg {3}",
                            homeadress, dev.FullAdress, dev.DevType, dev.StatProg));
                    }
                    else
                    {
                        PelreVikMain.AddUserLogEntry(String.Format("НЕ нашла родительского {0}", homeadress));
                    }
                }
                // Searched again so a node that was just added is updated in the same call.
                oneNodeS = FindNodeDeviceInTree(dev.FullAdress, dev.DevType);
                if (oneNodeS != null)
                {
                    
                    //исходное значение
                    BaseDevice nodeTag = (BaseDevice)(oneNodeS.Tag);
                    PelreVikMain.AddUserLogEntry(string.Format("Find !!! for {2:x} {3}  dev.StatProg {0} , nodeTag.StatProg {1}", dev.StatProg, nodeTag.StatProg,nodeTag.FullAdress,nodeTag.DevType));
                    //задание   адреса адаптера
                    bool isAdap =  GetString.isAdapterType(nodeTag.DevType);
                    // Same first-adapter rule as in ModifiWOneNodeTree.
                    if (AdapterAddress == 0 && isAdap && nodeTag.FullAdress < 256
                        && isMainInFile)
                    {
                        AdapterAddress = nodeTag.FullAdress;
                        doWriteAdapter = true;
                    }
                    
                    // Devices not found in the file have their read status switched to the
                    // matching NEW_DEVICE status; other statuses stay as they are.
                    if (dev.StatProg != StateProg.NOT_EXIST)
                    {
                        if (dev.ExistinFile == false)
                        {//если есть лишнее только из файла то его 
                            //приходится изменять
                            if (dev.StatProg == StateProg.READED_ERROR)
                            {
                                dev.StatProg = StateProg.NEW_DEVICE_READER_ERROR;
                            }
                            if (dev.StatProg == StateProg.NOT_READED)
                            {
                                dev.StatProg = StateProg.NEW_DEVICE_NOT_READER;
                            }
                            if (dev.StatProg == StateProg.READED_OK)
                            {
                                dev.StatProg = StateProg.NEW_DEVICE_OK;
                            }
                        }
                        //конфигурацию произвольного адреса с платы не рассматриваем    только  полную конфигурацию
                        if (!oneFileAdres)
                        {
                            // After a full or object read, with message code 0 and not in
                            // single-address mode, a size mismatch between read and write
                            // configuration turns READED_OK into READED_NOT_EQUAL, which
                            // MergeWRdataM later handles by asking the user.
                            if (osn_pl.GetCurrentTask() == SELECTED_ACTION.READ_CONFIG_ALL 
                                || osn_pl.GetCurrentTask() == SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT
                                || osn_pl.GetCurrentTask() == SELECTED_ACTION.READ_CONFIG_SELECTED_OBJECT)
                            {
                                if (codMessage == 0)
                                {
                                    // Only READED_OK is downgraded; any other status stays the
                                    // same whatever the comparison returns.
                                    bool result = dev.CompareReadWriteSizeConf();
                                    if (dev.StatProg == StateProg.READED_OK && result == false)
                                    {
                                        dev.StatProg = StateProg.READED_NOT_EQUAL;
                                    }
                                }
                            }
                        }
                        //конец      конфигурацию произвольного адреса с платы не рассматриваем    только  полную конфигурацию
                    }
                    // The possibly remapped status is copied onto the node's own device object.
                    nodeTag.StatProg = dev.StatProg; 
                    nodeTag.StatDev = dev.StatDev;
                    PelreVikMain.AddUserLogEntry(string.Format("Find !!! after  dev.StatProg {0} , nodeTag.StatProg {1}", dev.StatProg, nodeTag.StatProg));
                    int imageIndex = GetString.SelectImageIndexForStateProg(dev.StatProg);
                    PelreVikMain.AddUserLogEntry(string.Format("Изменяю индекс изображения с {0} на {1}", oneNodeS.ImageIndex, imageIndex));
                    // A negative image index leaves the node's icon and text unchanged.
                    if (imageIndex >= 0)
                    {
                        
                        
                        oneNodeS.ImageIndex = imageIndex;
                        oneNodeS.SelectedImageIndex = imageIndex;
                        oneNodeS.Text = dev.FormingTextForNode(AdapterAddress);

                    }
                }

                // Among PO-type devices, the node with the lowest address becomes
                // homeNodeOsnPHTree, which MergeWRdataM uses for the panel stage.
                if (GetString.isPoType(dev.DevType))
                {
                    if (homeNodeOsnPHTree == null ||
                        homeNodeOsnPHTree != null &&  (((BaseDevice)(homeNodeOsnPHTree.Tag)).FullAdress > dev.FullAdress))
                    {
                        homeNodeOsnPHTree = oneNodeS;
                    }

                }
                // Once a PO node is known, saving to file is allowed and the save button is
                // enabled.
                if (homeNodeOsnPHTree != null)
                {
                    flag_do_filesave = FlagDoSaveTRee.YES;
                    btnSave.Enabled = true;
                }

                PelreVikMain.AddUserLogEntry(string.Format("{0} after flag_do_filesave {1}", log1, flag_do_filesave));
            }
            return str;
        }
        #endregion


        
        /// <summary>
        /// обновление текста статуса списка адресов
        /// вызывается из  Invoke
        /// </summary>
        /// <param name="state"></param>
        public void ChangetoolStripStatusAdres(Object state)
        {
            // Updates the address-list status text from the form's status strings.
            toolStripStatusAdres.Text = GetStringByStatusString(StatusString.StartListAdres);
            
           
        }

        /// <summary>
        /// обновление текста статуса команды и адреса устройства
        /// вызывается из  Invoke
        /// </summary>
        /// <param name="state"></param>
        public void ChangetoolStripStatusLCommand(Object state)
        {
            
            toolStripStatusLCommand.Text = GetStringByStatusString(StatusString.StartCommand);
            toolStripStatusLabelAdres.Text = GetStringByStatusString(StatusString.HomeAdresDevice);
        }

        /// <summary>
        /// обновление статуса аутентификации и доступности кнопки аутентификации
        /// вызывается из  Invoke
        /// </summary>
        /// <param name="state"></param>
        public void ChangetoolStripStatusAutorize(Object state)
        {
            toolStripStatusAutorize.Text = GetStringByStatusString(StatusString.StatusAutorize);
            // The authorization button is disabled while authorization is not needed (NO) or is in
            // progress (DO), and enabled in every other state.
            if ((flag_do_autorize == FlagDoAutorize.NO || flag_do_autorize == FlagDoAutorize.DO))
            {
                btnAutorizeParams.Enabled = false;
            }
            else
            {
                btnAutorizeParams.Enabled = true;
            }
        }

        /// <summary>
        /// изменение текста кнопки и ее доступности
        /// </summary>
        /// <param name="state"></param>
        public void ChangeButtonTextCommand(Object state)
        {
            // While a command runs, only the cancel button is available; when idle, the run button
            // is enabled only if Flag_do_adres is set.
            if (Flag_do_command)
            {
                 btnTaskBreak.Enabled = true;
                btnTaskMake.Enabled  = false;
            }
            else
            {
                btnTaskBreak.Enabled  = false;
                if (Flag_do_adres)
                {
                    btnTaskMake.Enabled = true;
                }
                else
                {
                    btnTaskMake.Enabled = false;
                }

            }
            // The menu item's text switches between cancel and run to match Flag_do_command.
            if (Flag_do_command)
            {
                toolStripDoCommand.Text = GetString.GetTextFlagByCode(FlagSetText.CancelCommand);
            }
            else
            {
                toolStripDoCommand.Text = GetString.GetTextFlagByCode(FlagSetText.DoCommand);
            }
        }

        /// <summary>
        /// изменение доступности кнопки сохранения
        /// </summary>
        /// <param name="state"></param>
        public void ChangeButtonTextAdr(Object state)
        {
            // Saving is allowed when flag_do_filesave is YES, which ModifiOneNodeTree sets once a
            // PO node is known, or DO.
            if (flag_do_filesave == FlagDoSaveTRee.YES || flag_do_filesave == FlagDoSaveTRee.DO)
            {
                btnSave.Enabled = true;
            }
            else
            {
                btnSave.Enabled = false;
            }
        }
    }
}
