/*
 * Holds the progress state of one selected action run against a bus device. It turns the device's
 * current state into step counts, a show-or-hide decision for the bar and a status line for the
 * user. The constructor records the action, the timing values, the label text, the device counters
 * and the device, which may be null. Each property guards its field with a lock on the instance,
 * so a read never overlaps a write of the same field. GetCountCommandAll and GetIndCurrentCommand
 * give the total and current step for the action, and DoVisibleProgressBar decides from journal
 * flags or device state whether the bar shows. FormingTextForLabel picks a message from the device
 * state and reuses GetCountCommandAll and CurrentAnswer for its counters.
 */
using System;
using ZBUS;

namespace PelreVik
{
    /// <summary>
    /// The lock object is the instance itself, so any outside code that also locks on an instance
    /// will contend with these property accessors.
    /// </summary>
    public class ModifiProgressBar
    {
        /// <summary>
        /// Chooses which branch every method takes. Changing it through Command later makes the
        /// counts, visibility and texts follow the new action.
        /// </summary>
        SELECTED_ACTION command;
        /// <summary>
        /// Start moment given to the constructor; nothing in this class reads it.
        /// </summary>
        public DateTime starttime;
        /// <summary>
        /// Elapsed and total seconds are only stored and handed out through properties; no method
        /// here computes with them.
        /// </summary>
        int elapsetSecund;
        int allSecond;
        string textForLabel;
        /// <summary>
        /// Device counters that are only stored and exposed; they play no part in the step counts
        /// below.
        /// </summary>
        int all_device;
        int current_device;
        /// <summary>
        /// Device whose journals, configuration size and state drive the calculations. It may be
        /// null, and most methods then return an empty string, zero or false.
        /// </summary>
        BaseDevice dev;
        /// <summary>
        /// Pages sent or received so far. FormingTextForLabel shows it beside the total from
        /// GetCountCommandAll.
        /// </summary>
        public byte currentAnswer;


        public SELECTED_ACTION Command
        {
            get { lock (this) { return command; } }
            set { lock (this) { command = value; } }
        }
        public int ElapsetSecund
        {
            get { lock (this) { return elapsetSecund; } }
            set { lock (this) { elapsetSecund = value; } }
        }
        public string TextForLabel
        {
            get { lock (this) { return textForLabel; } }
            set { lock (this)
                { textForLabel = value;
              }
            }
        }
        public int AllSecond
        {
            get { lock (this) { return allSecond; } }
            set { lock (this) { allSecond = value; } }
        }
        public int All_device
        {
            get { lock (this) { return all_device; } }
            set { lock (this) { all_device = value; } }
        }
        public int Current_device
        {
            get { lock (this) { return current_device; } }
            set { lock (this) { current_device = value; } }
        }

        public byte CurrentAnswer
        {
            get { lock (this) { return currentAnswer; } }
            set { lock (this) { currentAnswer = value; } }
        }

        /// <summary>
        /// Assigns the fields directly instead of through the properties, so no lock is taken while
        /// the object is being built.
        /// </summary>
        public ModifiProgressBar(SELECTED_ACTION cmd, int el, int allS, string textF, int all_dev, int current_dev, BaseDevice _dev, DateTime _starttime)
        {
            command = cmd;
            starttime = _starttime;
            elapsetSecund = el;
            allSecond = allS;
            textForLabel = textF;
            all_device = all_dev;
            current_device = current_dev;
            dev = _dev;
        }
        /// <summary>
        /// Joins the device address and type name with a space, both produced by ZBUSBase helpers.
        /// Returns an empty string when no device is set.
        /// </summary>
        public string GetCurrentDevice()
        {
            string str = "";
            if (dev != null)
            {
                str = string.Format("{0} {1}", ZBUSBase.GetAddressString(dev.FullAdress), ZBUSBase.GetTypeStringByCode(dev.DevType));
            }
            return str;
        }
 
        /// <summary>
        /// Total number of steps for the action. Actions with no case, a null device or a missing
        /// journal give 0. Example: if SizeConfSizeCount() returns 10, the three reads give 10,
        /// WRITE_CONFIG gives 11 and WRITE_CONFIG_AND_VERIFI gives 20.
        /// </summary>
        public int GetCountCommandAll()
        {
        
            int cmd_all = 0;
            switch (command)
            {
                case SELECTED_ACTION.READ_VERSION:
                    cmd_all = 1;
                    break;

                case SELECTED_ACTION.READ_JURNAL_FAULT:
                    {
                        // For each of the four typed journals, the total is that journal's
                        // KolPage.
                        cmd_all = (dev != null && dev.MJur != null) ? dev.MJur.KolPage : 0;
                    }
                    break;
                case SELECTED_ACTION.READ_JURNAL_FIRE:
                    {
                        cmd_all = (dev != null && dev.FJur != null) ? dev.FJur.KolPage : 0;
                    }
                    break;
                case SELECTED_ACTION.READ_JURNAL_MASK:
                    {
                        cmd_all = (dev != null && dev.MaskJurr != null) ? dev.MaskJurr.KolPage : 0;
                    }
                    break;
                case SELECTED_ACTION.READ_JURNAL_A:
                    {
                        cmd_all = (dev != null && dev.AbJur != null) ? dev.AbJur.KolPage : 0;
                    }
                    break;
                case SELECTED_ACTION.READ_JURNAL:
                    {
                        // The common journal uses its maximum size rather than a page count.
                        cmd_all = dev != null && dev.CommonJur != null ? dev.CommonJur.MAX_SIZE_JUR : 0;
                    }
                    break;
                case SELECTED_ACTION.READ_CONFIG_ALL:
                case SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT:
                case SELECTED_ACTION.READ_CONFIG_SELECTED_OBJECT:
                    cmd_all = dev != null ? dev.SizeConfSizeCount() : 0;
                    break;
                case SELECTED_ACTION.WRITE_CONFIG:
                    // A write counts one step beyond the page count.
                    cmd_all = dev != null ? dev.SizeConfSizeCount() + 1 : 0;
                    break;
                case SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI:
                    // Twice the page count, so 10 pages give 20.
                    cmd_all = dev != null ? 2 * dev.SizeConfSizeCount() : 0;
                    break;
            }
            return cmd_all;
        }
        /// <summary>
        /// Current step for the action. For the four typed journals it is that journal's KolRow
        /// plus one, so 4 rows already held give step 5. READ_JURNAL and all other actions stay at
        /// 1. It reads the journal through dev without the null tests that GetCountCommandAll
        /// makes, so a device with that journal must be present.
        /// </summary>
        public int GetIndCurrentCommand()
        {
            int cmd_i = 1;
            switch (command)
            {
                case SELECTED_ACTION.READ_JURNAL_FAULT:
                    {
                        cmd_i = dev.MJur.KolRow + 1;
                    }
                    break;

                case SELECTED_ACTION.READ_JURNAL_A:
                    {
                        cmd_i = dev.AbJur.KolRow + 1;
                    }
                    break;
                case SELECTED_ACTION.READ_JURNAL_FIRE:
                    {
                        cmd_i = dev.FJur.KolRow + 1;
                    }
                    break;
                case SELECTED_ACTION.READ_JURNAL_MASK:
                    {
                        cmd_i = dev.MaskJurr.KolRow + 1;
                    }
                    break;

                // The common journal keeps the default step of 1.
                case SELECTED_ACTION.READ_JURNAL:
                    {
                        
                    }
                    break;
            }
            return cmd_i;
        }
        /// <summary>
        /// Returns true only when dev is set and the action's waiting condition holds. For journal
        /// actions that means the journal's ReadFlag is one of the listed flags. For configuration
        /// actions it means StatOwn is one of the listed states. Any other action, including
        /// READ_VERSION, gives false.
        /// </summary>
        public bool DoVisibleProgressBar()
        {
            bool f = false;
           // With no device nothing is checked and the bar stays hidden, so the inner dev != null
           // tests always pass.
           if(dev!=null)
                switch (command)
                {
                    case SELECTED_ACTION.READ_JURNAL_FAULT:
                        {
                            if ((dev != null && dev.MJur != null) && (dev.MJur.ReadFlag == FlagReadJur.WaitReseivedQueryKolPageJur || dev.MJur.ReadFlag == FlagReadJur.WaitReseivedQueryAllSizeJur))
                                f = true;
                        }
                        break;
                    case SELECTED_ACTION.READ_JURNAL_FIRE:
                        {
                            if ((dev != null && dev.FJur != null) && (dev.FJur.ReadFlag == FlagReadJur.WaitReseivedQueryKolPageJur || dev.FJur.ReadFlag == FlagReadJur.WaitReseivedQueryAllSizeJur))
                                f = true;
                        }
                        break;
                    case SELECTED_ACTION.READ_JURNAL_MASK:
                        {
                            if ((dev != null && dev.MaskJurr != null) && (dev.MaskJurr.ReadFlag == FlagReadJur.WaitReseivedQueryKolPageJur || dev.MaskJurr.ReadFlag == FlagReadJur.WaitReseivedQueryAllSizeJur))
                                f = true;
                        }
                        break;
                    case SELECTED_ACTION.READ_JURNAL_A:
                        {
                            if ((dev != null && dev.AbJur != null) && (dev.AbJur.ReadFlag == FlagReadJur.WaitReseivedQueryKolPageJur || dev.AbJur.ReadFlag == FlagReadJur.WaitReseivedQueryAllSizeJur))
                                f = true;
                        }
                        break;
                    case SELECTED_ACTION.READ_JURNAL:
                        {
                            // The common journal accepts FirstSAizeJurReseived where the typed
                            // journals accept WaitReseivedQueryAllSizeJur.
                            if ((dev != null && dev.CommonJur != null) && (dev.CommonJur.ReadFlag == FlagReadJur.WaitReseivedQueryKolPageJur || dev.CommonJur.ReadFlag == FlagReadJur.FirstSAizeJurReseived))
                                f = true;
                        }
                        break;
                    case SELECTED_ACTION.READ_CONFIG_ALL:
                        {
                            // Each of the three configuration reads shows the bar only while
                            // StatOwn is WAIT_ALL_CONFSIZE.
                            if (dev.StatOwn == ZBUS_NOTICES_OWN.WAIT_ALL_CONFSIZE)
                                f = true;
                        }
                        break;
                    case SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT:
                        {
                            if (dev.StatOwn == ZBUS_NOTICES_OWN.WAIT_ALL_CONFSIZE)
                                f = true;
                        }
                        break;
                    case SELECTED_ACTION.READ_CONFIG_SELECTED_OBJECT:
                        {
                            if (dev.StatOwn == ZBUS_NOTICES_OWN.WAIT_ALL_CONFSIZE)
                                f = true;
                        }
                        break;
                    case SELECTED_ACTION.WRITE_CONFIG:
                        {
                            // Writes also show the bar during CONFCOMMANDRESEIVED and
                            // WAIT_IDENT_BEG, the states in which the label reports pages being
                            // sent.
                            if ((dev.StatOwn == ZBUS_NOTICES_OWN.CONFCOMMANDRESEIVED || dev.StatOwn == ZBUS_NOTICES_OWN.WAIT_IDENT_BEG || dev.StatOwn == ZBUS_NOTICES_OWN.WAIT_ALL_CONFSIZE))
                                f = true;
                        }
                        break;
                    case SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI:
                        {
                            if ((dev.StatOwn == ZBUS_NOTICES_OWN.CONFCOMMANDRESEIVED || dev.StatOwn == ZBUS_NOTICES_OWN.WAIT_IDENT_BEG || dev.StatOwn == ZBUS_NOTICES_OWN.WAIT_ALL_CONFSIZE))
                                f = true;
                        }
                        break;
                }

            
            return f;
        }


        /// <summary>
        /// Builds a Russian status line from dev.StatOwn. Each message names the device through
        /// dev.FormingTextForProgress(AdapterAdres), and a missing device gives a fixed not-found
        /// message.
        /// </summary>
        public string FormingTextForLabel(byte AdapterAdres)
        {
            if (dev != null)
            {
                // Holds the method name as a default, so any StatOwn value without a case below
                // shows this literal text.
                string str = "FormingTextForLabel";
                switch (dev.StatOwn)
                {
                    case ZBUS_NOTICES_OWN.UNKNOWN:
                        str = string.Format("Ожидаем окончания инициализации устройства {0}", dev.FormingTextForProgress(AdapterAdres));
                        break;
                    case ZBUS_NOTICES_OWN.RESET_INIZIALISE:
                        str = string.Format("Запросили тип  у устройства {0}", dev.FormingTextForProgress(AdapterAdres));
                        break;
                    case ZBUS_NOTICES_OWN.WAIT_TYPE_READ:
                        str = string.Format("Ждем получения типа у устройства {0}", dev.FormingTextForProgress(AdapterAdres));
                        break;
                    case ZBUS_NOTICES_OWN.WAIT_STATE_READ:
                        str = string.Format("Ждем получения состояния у устройства {0}", dev.FormingTextForProgress(AdapterAdres));
                        break;
                    case ZBUS_NOTICES_OWN.WAIT_UART:
                        str = string.Format("Ждем получения версии прошивки у устройства {0}", dev.FormingTextForProgress(AdapterAdres));
                        break;
                    case ZBUS_NOTICES_OWN.TYPE_READ:
                        // TYPE_READ produces the same message as WAIT_UART.
                        str = string.Format("Ждем получения версии прошивки у устройства {0}", dev.FormingTextForProgress(AdapterAdres));
                        break;
                    case ZBUS_NOTICES_OWN.WAIT_IDENT_BEG:
                        // For WAIT_IDENT_BEG the message depends on the action. Writes report
                        // CurrentAnswer pages sent out of GetCountCommandAll, while other actions
                        // get a plain wait message.
                        if (command != SELECTED_ACTION.WRITE_CONFIG && command != SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                            str = string.Format("Ждем получения описания назначений UART у устройства {0} (конфигурируемый адаптер)", dev.FormingTextForProgress(AdapterAdres));
                        else
                            str = string.Format("Отправляю страницы конфигурации на запись для устройства {0};  всего: {1}; отправлено: {2} ", dev.FormingTextForProgress(AdapterAdres), GetCountCommandAll(), CurrentAnswer);

                        break;
                    case ZBUS_NOTICES_OWN.WAIT_ALL_CONFSIZE:
                        {
                            // Both branches show CurrentAnswer out of GetCountCommandAll. With 10
                            // configuration pages and 3 answers, a read shows 10 and 3, a write
                            // shows 11 and 3, and a write with verify shows 20 and 3.
                            if (command == SELECTED_ACTION.WRITE_CONFIG || command == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                                str = string.Format("Ждем получения страниц конфигурации для устройства {0}; всего: {1};  получено: {2}", dev.FormingTextForProgress(AdapterAdres), GetCountCommandAll(), CurrentAnswer);
                            else
                                str = string.Format("Ждем получения страниц конфигурации у устройства {0}; всего {1}; получено: {2}", dev.FormingTextForProgress(AdapterAdres), GetCountCommandAll(), CurrentAnswer);


                        }
                        break;

                    case ZBUS_NOTICES_OWN.SAVECOMPLETE:
                    case ZBUS_NOTICES_OWN.INITCOMPLETE:
                        {

                            // Completion text for SAVECOMPLETE and INITCOMPLETE depends only on
                            // whether the action is one of the two writes, not on which state was
                            // reached.
                            if (command == SELECTED_ACTION.WRITE_CONFIG || command == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                                str = string.Format("Конфигурации записана успешно у устройства {0}", dev.FormingTextForProgress(AdapterAdres));
                            else
                                str = string.Format("Информация о конфигурации получена успешно у устройства {0}", dev.FormingTextForProgress(AdapterAdres));
                        }
                        break;
                    case ZBUS_NOTICES_OWN.ERROR_SAVECOMPLETE:
                    case ZBUS_NOTICES_OWN.ERROR_INITCOMPLETE:
                        {

                            // The error states follow the same write-versus-read split as the
                            // success states above.
                            if (command == SELECTED_ACTION.WRITE_CONFIG || command == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                                str = string.Format("Конфигурации записана с ошибками у устройства {0}", dev.FormingTextForProgress(AdapterAdres));
                            else
                                str = string.Format("Информация о конфигурации получена с ошибками у устройства {0}", dev.FormingTextForProgress(AdapterAdres));

                        }
                        break;
                    case ZBUS_NOTICES_OWN.MASK_INITCOMPLETE:
                    case ZBUS_NOTICES_OWN.MASK_DO_INITCOMPLETE:
                        {

                            // Masked-device states give a message saying the device is masked,
                            // with separate wording for writes and reads.
                            if (command == SELECTED_ACTION.WRITE_CONFIG || command == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                                str = string.Format(" Конфигурации не может быть записана поскольку устройство {0} маскировано ", dev.FormingTextForProgress(AdapterAdres));
                            else
                                str = string.Format("Информация о конфигурации не может быть получена, поскольку устройство {0} маскировано ", dev.FormingTextForProgress(AdapterAdres));
                        }
                        break;
                    case ZBUS_NOTICES_OWN.CONFCOMMANDSEND:
                        str = string.Format("Ожидание перехода в режим конфигурирования устройства {0}  ", dev.FormingTextForProgress(AdapterAdres));
                        break;
                    case ZBUS_NOTICES_OWN.CONFCOMMANDSEND2:
                        str = string.Format("Запрос полного стирания конфигурационного файла устройства {0}  ", dev.FormingTextForProgress(AdapterAdres));
                        break;
                     // CONFCOMMANDSEND_REPEAT produces the same message as CONFCOMMANDSEND.
                     case ZBUS_NOTICES_OWN.CONFCOMMANDSEND_REPEAT:
                        str = string.Format("Ожидание перехода в режим конфигурирования устройства {0}  ", dev.FormingTextForProgress(AdapterAdres));
                        break;

                    case ZBUS_NOTICES_OWN.CONFCOMMANDRESEIVED:
                        // Unlike WAIT_IDENT_BEG, this state reports pages sent for every action,
                        // not only for writes.
                        str = string.Format("Отправляю страницы конфигурации на запись для устройства {0}  всего: {1} отправлено: {2} ", dev.FormingTextForProgress(AdapterAdres), GetCountCommandAll(), CurrentAnswer);
                        break;
                         case ZBUS_NOTICES_OWN.CONFCOMMANDRESEIVED2:
                        str = string.Format("Ожидание полного стирания конфигурационного файла устройства {0}  ", dev.FormingTextForProgress(AdapterAdres));
                        break;
                    case ZBUS_NOTICES_OWN.WAIT_AFTER_RESET_SEND:
                        str = string.Format("Ожидаем завершения  инициализации устройства {0} после сброса ", dev.FormingTextForProgress(AdapterAdres));
                        break;
                 
                }
                return str;
            }
            // Reached only when dev is null; no state is read.
            return "Устройство не найдено";
        }

    }
}
