using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Threading;
using PelreVik;


namespace PelreVik
{
    /// <summary>
    /// Класс по работе с устройством
    /// </summary>
    public partial class DeviceWorker
    {
        /// <summary>
        /// Способ определения выполняемой задачи
        /// </summary>
        /// <param name="task"></param>
        /// <param name="uiTContext"></param>
        public void DoArrayCommandWaitAnswer(BaseAction task, SynchronizationContext uiTContext)
        {
            try
            {
                if (task.DevCurrent != null || task.StatOwnbaseAction == ZBUS_NOTICES_OWN.UNKNOWN)
                {
                    switch (task.StatOwnbaseAction)
                    {
                        case ZBUS_NOTICES_OWN.UNKNOWN:

                            if (task.GetDevCount() > 0)
                            {
                                #region запоминаем текущий

                                task.CurrentDeviceInList = 0;
                                task.GetRefDevFromList(0).StatOwn = ZBUS_NOTICES_OWN.UNKNOWN;
                                task.GetDevFromList(0);

                                if (task.DevCurrent != null)
                                {
                                    PelreVikMain.AddUserLogEntry(
                                        String.Format("DoArrayCommandWaitAnswer для {1:x} task.statOwn {0} devCurrent.statOwn {2}",
                                            task.StatOwnbaseAction, task.DevCurrent.FullAdress, task.DevCurrent.StatOwn));
                                    task.StatOwnbaseAction = ZBUS_NOTICES_OWN.WAIT_READ_DEVICE;
                                    ModifiProgressBar modifiProgress = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, GetString.GetTextForProgressLabel(2, task), task.GetDevCount(), task.CurrentDeviceInList, task.DevCurrent, task.startTime);
                                    uiContext.Post(new SendOrPostCallback(parent.ResetProgress), modifiProgress);
                                }
                                else
                                {
                                    task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                }

                                #endregion
                            }
                            else
                                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                            break;
                        case ZBUS_NOTICES_OWN.WAIT_READ_DEVICE:
                            #region Чтени устройства
                            if (parent.oneFileAdres || task.Command == SELECTED_ACTION.READ_CONFIG_ALL)
                            {
                                ReadOneDeviceConf(task);
                            }
                            else
                            {
                                ReadOneDeviceConf(task);
                            }
                            if (task.DevCurrent.StatOwn == ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE) // ошибка введена для изменения этапов опроса
                            {
                                PelreVikMain.AddUserLogEntry(String.Format("DoArrayCommandWaitAnswer (change to EndConf) для {1:x} task.statOwn {0} devCurrent.statOwn {2} task.СurrentDeviceInList {3} ", 
                                    task.StatOwnbaseAction, task.DevCurrent.FullAdress, task.DevCurrent.StatOwn, task.CurrentDeviceInList));
                                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.END_CONF;
                            }
                            break;
                            #endregion
                        case ZBUS_NOTICES_OWN.END_CONF:

                            #region
                            PelreVikMain.AddUserLogEntry(String.Format("DoArrayCommandWaitAnswer для {1:x} task.statOwn {0} devCurrent.statOwn {2} task.СurrentDeviceInList {3} ",
                                task.StatOwnbaseAction, task.DevCurrent.FullAdress, task.DevCurrent.StatOwn, task.CurrentDeviceInList));

                            if (task.Command != SELECTED_ACTION.READ_CONFIG_ALL && task.Command != SELECTED_ACTION.READ_CONFIG_SELECTED_OBJECT)
                            {
                                task.AddNewDeviceInList(task.DevCurrent, false);
                            }
                            else task.AddNewDeviceInList(task.DevCurrent, true);
                            {
                                //обрабатываем полностью уже пейзависившее адреса

                                int currNum = task.CurrentDeviceInList + 1;

                                for (int i = currNum; i < task.GetDevCount() - 1; i++)
                                {
                                    if (task.GetRefDevFromList(task.CurrentDeviceInList).StatProg == StateProg.NOT_EXIST)
                                        currNum++;
                                    else
                                        break;
                                }

                                if (task.CurrentDeviceInList == task.GetDevCount() - 1)
                                {
                                    task.ModifyCurrent = true;

                                    task.SetDevInList(task.DevCurrent, task.CurrentDeviceInList);

                                    ModifiTreeNod modifi = new ModifiTreeNod(task.ModifyCurrent, task.DevCurrent, task.lockdevList, task.GetRefToList());
                                    uiTContext.Post(new SendOrPostCallback(parent.ModifiSelectNodeTree), modifi);
                                    task.StatOwnbaseAction = ZBUS_NOTICES_OWN.INITCOMPLETE;
                                    if (task.Command != SELECTED_ACTION.READ_CONFIG_ALL)
                                    {
                                        task.ModifyCurrent = false;
                                        ModifiProgressBar modifiProgress = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, "", task.GetDevCount(), task.CurrentDeviceInList, task.DevCurrent, task.startTime);
                                        uiContext.Post(new SendOrPostCallback(parent.ResetProgress), modifiProgress);
                                    }
                                    break;

                                }
                                else
                                {
                                    try
                                    {
                                        task.ModifyCurrent = true;

                                        task.SetDevInList(task.DevCurrent, task.CurrentDeviceInList);

                                        ModifiTreeNod modifi = new ModifiTreeNod(task.ModifyCurrent, task.DevCurrent, task.lockdevList, task.GetRefToList());
                                        uiTContext.Post(new SendOrPostCallback(parent.ModifiSelectNodeTree), modifi);

                                        ModifiProgressBar modifiProgress = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, "", task.GetDevCount(), task.CurrentDeviceInList, task.DevCurrent, task.startTime);
                                        uiTContext.Post(new SendOrPostCallback(parent.UpdateProgress), modifiProgress);

                                        task.CurrentDeviceInList++;
                                        for (int i = task.CurrentDeviceInList; i < task.GetDevCount() - 1; i++)
                                        {
                                            if (task.GetRefDevFromList(task.CurrentDeviceInList).StatProg == StateProg.NOT_EXIST)
                                                task.CurrentDeviceInList++;
                                            else
                                                break;
                                        }

                                        task.GetRefDevFromList(task.CurrentDeviceInList).StatOwn = ZBUS_NOTICES_OWN.UNKNOWN;

                                        task.GetDevFromList(task.CurrentDeviceInList);

                                        task.StatOwnbaseAction = ZBUS_NOTICES_OWN.WAIT_READ_DEVICE;
                                    }

                                    catch (Exception E)
                                    {
                                        PelreVikMain.AddUserLogEntry(String.Format("{0} DoArrayCommandWaitAnswer смена текущего устройства {1},{2}", " _DRV_EXCEPTION_ ", (propAll != null) ? propAll.GetOPisConnect() : port.ToString(), E.ToString()));
                                        task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE;
                                    }

                                }
                            }

                            #endregion
                            break;
                        case ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE:

                            ModifiProgressBar modifiProgressError = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, GetString.GetTextForProgressLabel(6, task), task.GetDevCount(), task.CurrentDeviceInList, task.DevCurrent, task.startTime);
                            uiContext.Post(new SendOrPostCallback(parent.ResetProgress), modifiProgressError);
                            task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR;
                            break;

                        case ZBUS_NOTICES_OWN.INITCOMPLETE:
                            ModifiProgressBar modifiProgress3 = new ModifiProgressBar(task.Command, task.TimeDo, task.TimeAll, GetString.GetTextForProgressLabel(5, task), task.GetDevCount(), task.CurrentDeviceInList, task.DevCurrent, task.startTime);
                            uiContext.Post(new SendOrPostCallback(parent.ResetProgress), modifiProgress3);
                            task.StatOwnbaseAction = ZBUS_NOTICES_OWN.OK;
                            break;

                        default:

                            PelreVikMain.AddUserLogEntry(String.Format("{0} DoArrayCommandWaitAnswer Неожидаемое состояние ожидания port {1},task.StatOwnbaseAction {2}", "_DRV_WARNING_ ", (propAll != null) ? propAll.GetOPisConnect() : port.ToString(), task.StatOwnbaseAction));

                            break;
                    }
                }
                else if (task.StatOwnbaseAction != ZBUS_NOTICES_OWN.OK)
                {
                    task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR;
                    PelreVikMain.AddUserLogEntry(String.Format("DoArrayCommandWaitAnswer : Не нашли текущего устройств"));
                    MessageBox.Show(parent, "НЕ выбрано устройство для чтения", global::PelreVik.Properties.Resources._str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception E)
            {
                PelreVikMain.AddUserLogEntry(String.Format("{0} DoArrayCommandWaitAnswer {1},{2}", " _DRV_EXCEPTION_ ", (propAll != null) ? propAll.GetOPisConnect() : port.ToString(), E.ToString()));
                task.StatOwnbaseAction = ZBUS_NOTICES_OWN.ERROR;
            }
        }
    }
}
