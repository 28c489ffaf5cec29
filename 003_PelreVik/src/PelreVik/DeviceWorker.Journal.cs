using System;
using System.Threading;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// Класс по работе с устройством: панель состояния, состояние устройства, чтение журналов
    /// </summary>
    public partial class DeviceWorker
    {
        /// <summary>
        /// Вывести в панель состояния этап выполнения задачи для текущего устройства
        /// </summary>
        public void InStatusPanel(BaseAction task)
        {
            InStatusPanel(task, task.GetOpisCommandNumberInList());
        }

        /// <summary>
        /// Вывести в панель состояния этап выполнения задачи; numberInList - номер отправленной страницы
        /// </summary>
        public void InStatusPanel(BaseAction task, byte numberInList)
        {
            ModifiProgressBar modif = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, "", task.GetDevCount(), task.CurrentDeviceInList, task.DevCurrent, task.startTime);
            modif.CurrentAnswer = numberInList;
            uiContext.Post(new SendOrPostCallback(parent.UpdateProgress), modif);
        }

        /// <summary>
        /// Начало работы с новым устройством: сбросить прогресс в панели состояния
        /// </summary>
        public void InStatusPanelReset(BaseAction task)
        {
            ModifiProgressBar modif = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, "", task.GetDevCount(), task.CurrentDeviceInList, task.DevCurrent, task.startTime);
            uiContext.Post(new SendOrPostCallback(parent.ResetProgress), modif);
        }

        /// <summary>
        /// Нет ответа от устройства: если в прочитанных журналах устройства связи оно отключено
        /// или потеряна связь с ним (неисправность 18), выставить это состояние
        /// </summary>
        public void WorkOfflineMaskStateInActiveJur(BaseAction task)
        {
            BaseDevice dev = task.DevCurrent;
            if (dev == null || DeviceLinkToCom == null)
                return;
            byte[] a = StaticFunction.getAddressFields(dev.FullAdress << 16);
            if (DeviceLinkToCom.isMaskState(a[3], a[2], a[1], a[0]))
                dev.StatDev = StateDev.MASKED;
            else if (DeviceLinkToCom.isOfflineState(a[3], a[2], a[1], a[0]))
                dev.StatDev = StateDev.OFFLINE;
            PelreVikMain.AddUserLogEntry(string.Format("WorkOfflineMaskStateInActiveJur-> {0} StatDev {1}", StaticFunction.getAddressText(dev.FullAdress), dev.StatDev));
        }

        /// <summary>
        /// Ответ STATE (0xB1) на запрос состояния адреса (0x0E): код текущего извещения -> состояние устройства
        /// </summary>
        public void MessageProg_B1(BaseDevice dev, ZBUS_NOTICES kod, byte A0, byte A1, byte[] data, byte[] dt)
        {
            if (dev == null || data == null || data.Length <= dev.KolParentCU() + 2)
                return;
            NOTICES state = (NOTICES)data[dev.KolParentCU() + 2];
            if (state == NOTICES.EVENT_MASK_SET)
                dev.StatDev = StateDev.MASKED;
            else if (state == NOTICES.FAULT_CONNECTION_LOST)
                dev.StatDev = StateDev.OFFLINE;
            else if (state != NOTICES.NO_NOTICES && state < NOTICES.EVENT_CONFIG_ERASED)
                dev.StatDev = StateDev.FAULED;
            else
                dev.StatDev = StateDev.OK;
            PelreVikMain.AddUserLogEntry(string.Format("MessageProg_B1-> {0} состояние {1} StatDev {2}", StaticFunction.getAddressText(dev.FullAdress), state, dev.StatDev));
        }

        /// <summary>
        /// Чтение журнала устройства задачи (READ_JURNAL, READ_JURNAL_FAULT/FIRE/MASK/A):
        /// запрос текущей позиции журнала (0x10, ответ 0xB7), затем чтение строк (0x08, ответ 0xB4)
        /// </summary>
        public void DoArrayCommandList(BaseAction task)
        {
            try
            {
                ActiveStateJur jur = GetString.isJurnalReadTask(task);
                bool cyclic = jur != null && (jur.TJur == Type_Active_Jurnal.Common || jur.TJur == Type_Active_Jurnal.AutomaticAll);
                PH_DRV_STATE_CONF_SIZE state;
                switch (task.StatOwnbaseAction)
                {
                    case ZBUS_NOTICES_OWN.UNKNOWN:
                        task.CurrentDeviceInList = 0;
                        task.GetDevFromList(0);
                        if (jur == null || task.DevCurrent == null)
                        {
                            task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                            break;
                        }
                        jur.Clear();
                        task.FormWaitCommand(task.DevCurrent, false, (byte)ZBUS_COMMANDS.CMD_J_VOLUME_PAGE_NUM, (byte)ZBUS_NOTICES.STATE_J_CURRENT_PAGE,
                            255, 0, (byte)jur.TJur, null, ZBUS_NOTICES_OWN.WAIT_QUERY);
                        jur.ReadFlag = FlagReadJur.WaitReseivedQueryKolPageJur;
                        task.StatOwnbaseAction = ZBUS_NOTICES_OWN.WAIT_QUERY;
                        uiContext.Post(new SendOrPostCallback(parent.ResetProgress), new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll,
                            GetString.GetTextForProgressLabel(2, task), task.GetDevCount(), task.CurrentDeviceInList, task.DevCurrent, task.startTime));
                        break;

                    case ZBUS_NOTICES_OWN.WAIT_QUERY:
                        state = task.ClearStatus();
                        if (state == PH_DRV_STATE_CONF_SIZE.S_WAIT || state == PH_DRV_STATE_CONF_SIZE.S_UNKNOWN)
                            break;
                        if (state != PH_DRV_STATE_CONF_SIZE.S_SUCCESS || jur.KolPage < 0)
                        {
                            task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                            break;
                        }
                        jur.ReadFlag = FlagReadJur.WaitReseivedQueryAllSizeJur;
                        if (jur.KolPage == 0)
                            task.StatOwnbaseAction = ZBUS_NOTICES_OWN.INITCOMPLETE;
                        else if (cyclic)
                        {
                            jur.TimeJur(task);
                            if (task.StatOwnbaseAction == ZBUS_NOTICES_OWN.WAIT_QUERY)
                                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.INITCOMPLETE;
                        }
                        else
                            SendJurRowRead(task, jur, 1);
                        break;

                    case ZBUS_NOTICES_OWN.WAIT_SEND_BLOK:
                        if (cyclic)
                        {
                            if (jur.AllSizeJurReseived(task))
                                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.INITCOMPLETE;
                            break;
                        }
                        state = task.ClearStatus();
                        if (state == PH_DRV_STATE_CONF_SIZE.S_WAIT || state == PH_DRV_STATE_CONF_SIZE.S_UNKNOWN)
                            break;
                        if (state != PH_DRV_STATE_CONF_SIZE.S_SUCCESS)
                            task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                        else if (jur.isAllPageRead())
                            task.StatOwnbaseAction = ZBUS_NOTICES_OWN.INITCOMPLETE;
                        else
                            SendJurRowRead(task, jur, jur.KolRow + 1);
                        break;

                    case ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE:
                        uiContext.Post(new SendOrPostCallback(parent.ResetProgress), new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll,
                            GetString.GetTextForProgressLabel(6, task), task.GetDevCount(), task.CurrentDeviceInList, task.DevCurrent, task.startTime));
                        task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR;
                        break;

                    case ZBUS_NOTICES_OWN.INITCOMPLETE:
                        uiContext.Post(new SendOrPostCallback(parent.ResetProgress), new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll,
                            GetString.GetTextForProgressLabel(5, task), task.GetDevCount(), task.CurrentDeviceInList, task.DevCurrent, task.startTime));
                        task.StatOwnbaseAction = ZBUS_NOTICES_OWN.OK;
                        break;
                }
                if (task.DevCurrent != null)
                {
                    lock (task.lockCommandList)
                    {
                        task.NewCommandCanOrNotCanSend(task.DevCurrent);     //отправка команды из очереди, как при чтении конфигурации
                    }
                }
            }
            catch (Exception E)
            {
                PelreVikMain.AddUserLogEntry(String.Format("{0} DoArrayCommandList {1},{2}", " _DRV_EXCEPTION_ ", (propAll != null) ? propAll.GetOPisConnect() : port.ToString(), E.ToString()));
                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR;
            }
        }

        /// <summary>
        /// Запрос строки numRow журнала активных состояний (A1 - тип журнала, данные - номер строки)
        /// </summary>
        private void SendJurRowRead(BaseAction task, ActiveStateJur jur, int numRow)
        {
            task.FormWaitCommand(task.DevCurrent, false, (byte)ZBUS_COMMANDS.CMD_J_VOLUME_PAGE_RD, (byte)ZBUS_NOTICES.STATE_J_VOLUME_PAGE,
                255, 0, (byte)jur.TJur, BitConverter.GetBytes((Int16)numRow), ZBUS_NOTICES_OWN.WAIT_SEND_BLOK);
            task.StatOwnbaseAction = ZBUS_NOTICES_OWN.WAIT_SEND_BLOK;
        }
    }
}
