/*
 * Builds HTML reports on this form and handles its context menus and owner-drawn address tree.
 * DoReport picks the source (one of five journals of the main or PLAT device, or the device tree)
 * and gets a file name. It then calls Jurnal_WriteFileBeg to create the document and its header
 * rows, and fills the table with Jurnal_WriteFile or Tree_WriteFile. It closes with EndTable,
 * EndDocument and OutDocument, in that order. Report_WriteFile adds result rows after a
 * configuration write to a document opened with the WRITE_TreeDevice header, and button1_Click
 * produces a sample of that layout. The number of cells in each data row must match the columns
 * set by the header.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using ZBUS;
using SpReports;

namespace PelreVik
{

    /// <summary>
    /// Класс для формы работы с журналами и прорграммой PLAT
    /// </summary>
    public partial class ReadWriteForm : BaseForm
    {
        #region Кнопки

        /// <summary>
        /// Формирует отчеты в формате html по журналу, списку или программе PLAT
        /// flag_file=2 : отчет будет сформирован в файл, имя которого будет задавать пользователь 
        /// </summary>
        /// <param name="currentWorkReport"></param>
        /// <param name="flag_file"></param>
        public void DoReport(SELECTED_REPORT currentWorkReport, Int32 flag_file)
        {
            // Holds the journal chosen for the report; it stays null when no device or journal is
            // found, and then the journal branch ends without writing or logging anything.
            ActiveStateJur tmpAJ = null;
            string fileNameForSave = "";
            string logEntry = "";
            // Set when the report comes from the PLAT program's device instead of the main one; it
            // is passed to GetString so that the default file name differs between the two
            // sources.
            bool flDopReport = false;

            // Every exception in this method goes to PelreVikMain.AddException and is not
            // rethrown, so a report that fails part way leaves no "report formed" log entry.
            try
            {

                // The three root nodes of the trees carry their devices in Tag; a missing root
                // node gives a null device, which the branches below test before use.
                BaseDevice devPl = homeNodeOsnPHTree != null ? (BaseDevice)homeNodeOsnPHTree.Tag : null;
                BaseDevice devTP = homeNodeTree != null ? (BaseDevice)homeNodeTree.Tag : null;
                BaseDevice devPLT = homeNodeResPHTree != null ? (BaseDevice)homeNodeResPHTree.Tag : null;
                SpReports.HtmlWrite hr = null;

                // Only the five journal kinds and READ_TrereDevice produce output; any other
                // SELECTED_REPORT value leaves logEntry empty, so the method then does nothing
                // visible.
                switch (currentWorkReport)
                {
                    case SELECTED_REPORT.READ_JURNAL:
                    case SELECTED_REPORT.READ_JURNAL_FAULT:
                    case SELECTED_REPORT.READ_JURNAL_FIRE:
                    case SELECTED_REPORT.READ_JURNAL_MASK:
                    case SELECTED_REPORT.READ_JURNAL_A:
                        tmpAJ = null;
                        // By default the journals of the main device are reported; the currently
                        // selected tree node can switch the source to the PLAT device.
                        TreeNode selectNode = SelectNodeTree.SelectedNode;
                        BaseDevice tmpD = devPl;

                        //есди сформировать отчет для прочитанного журнала прог PLAT
                        if ((selectNode != null) && (devPLT != null) &&
                            ((selectNode.Tag as BaseDevice).FullAdress == (devPLT.FullAdress)))
                        {
                            // The selected node's device has the same FullAdress as the PLAT root,
                            // so its journal is used and the PLAT variant of the file name is
                            // chosen.
                            tmpD = devPLT;
                            flDopReport = true;
                        }

                        if (tmpD != null)
                        {
                            // Maps the report kind to one of the device's five journal properties,
                            // e.g. READ_JURNAL_FIRE takes FJur and READ_JURNAL_A takes AbJur.
                            switch (currentWorkReport)
                            {
                                case SELECTED_REPORT.READ_JURNAL:
                                    tmpAJ = tmpD.CommonJur;
                                    break;
                                case SELECTED_REPORT.READ_JURNAL_A:
                                    tmpAJ = tmpD.AbJur;
                                    break;
                                case SELECTED_REPORT.READ_JURNAL_FAULT:
                                    tmpAJ = tmpD.MJur;
                                    break;
                                case SELECTED_REPORT.READ_JURNAL_FIRE:
                                    tmpAJ = tmpD.FJur;
                                    break;
                                case SELECTED_REPORT.READ_JURNAL_MASK:
                                    tmpAJ = tmpD.MaskJurr;
                                    break;
                            }
                        }

                        if (tmpAJ != null)
                        {
                            // A report is built only from a fully received journal; otherwise the
                            // user sees a warning and logEntry stays empty, so nothing is logged.
                            if (!tmpAJ.isJurReseived())
                            {
                                // Если журнал не прочитан до конца
                                MessageBox.Show(string.Format("Чтение журнала не было завершено.\r\n {1}", fileNameForSave,
                                    "Перед формированием отчета дождитесь завершения его чтения либо прервите процесс")
                                    , "Предупреждение", MessageBoxButtons.OK);
                            }
                            else
                            {

                                // Clears the report flag and disables both save buttons before
                                // writing; this method does not enable them again.
                                flag_do_report = false;
                                btnsaveReports.Enabled = false;//пересформировать отчет
                                btnsaveReportAs.Enabled = false;
                                // NameFile fills fileNameForSave from the default short name for
                                // this report kind and source; with flag_file equal to 2 the name
                                // chosen by the user replaces it.
                                GetString.NameFile(GetString.GetDefaultSmalNameFileForReport(
                                    currentWorkReport, flDopReport), ref fileNameForSave);

                                if (flag_file == 2)
                                {
                                    fileNameForSave = MainForm.GetTargetFileNameFromUser("html", Properties.Settings.Default.ReportPathTextBox,
                                        GetString.GetDefaultSmalNameFileForReport(currentWorkReport, flDopReport));
                                }

                                    // A null or empty name, for example from a cancelled file
                                    // dialog, counts as refusal and only the refusal entry is
                                    // logged.
                                    if (fileNameForSave != null && fileNameForSave.Length > 0)
                                    {
                                        // Holding the journal object's lock while its rows are
                                        // read keeps any other code that locks the same journal
                                        // waiting until the whole table is written.
                                        lock (tmpAJ)
                                        {
                                            // hr comes back null when the user declines to
                                            // overwrite an existing file, and then the row-writing
                                            // and output steps are skipped.
                                            Jurnal_WriteFileBeg(currentWorkReport, fileNameForSave, out hr);
                                            if (hr != null)
                                            {
                                                Jurnal_WriteFile(currentWorkReport, devPl, tmpAJ, hr);
                                                // The table and document must be closed before
                                                // OutDocument writes the finished HTML to
                                                // fileNameForSave.
                                                hr.EndTable();
                                                hr.EndDocument();
                                                hr.OutDocument(fileNameForSave);
                                                hr = null;
                                            }
                                        }
                                        logEntry = string.Format(" Отчет {0} сформирован в файле {1}",
                                            "" + GetString.GetStringBySELECTED_REPORT(currentWorkReport),
                                                  fileNameForSave);
                                    }
                                    else
                                    {
                                        logEntry = string.Format(" От формирования отчета {0} отказались "
                                         , currentWorkReport);
                                    }
                                
                            }
                        }
                        break;
                    // The device-tree report needs the tree's root device; it always uses the
                    // default file name and does not consult flag_file.
                    case SELECTED_REPORT.READ_TrereDevice:
                        if (devTP != null)
                        {
                            flag_do_report = false;
                            btnsaveReports.Enabled = false;//пересформировать отчет
                            btnsaveReportAs.Enabled = false;
                            GetString.NameFile(GetString.GetDefaultSmalNameFileForReport(
                                currentWorkReport), ref fileNameForSave);
                            // As in the journal branch, an empty name leads only to the refusal
                            // log entry.
                            if ((fileNameForSave != null) && (fileNameForSave.Length > 0))
                            {
                                Jurnal_WriteFileBeg(currentWorkReport, fileNameForSave, out hr);
                                if (hr != null)
                                {
                                    // Tree_WriteFile writes rows with five cells, matching the
                                    // two-level header that Jurnal_WriteFileBeg builds for
                                    // READ_TrereDevice.
                                    Tree_WriteFile(currentWorkReport, hr);
                                    hr.EndTable();
                                    hr.EndDocument();
                                    hr.OutDocument(fileNameForSave);
                                    hr = null;
                                }
                                logEntry = string.Format(" Отчет {0} сформирован в файле {1}",
                                    "" + GetString.GetStringBySELECTED_REPORT(currentWorkReport),
                                          fileNameForSave);

                            }
                            else
                            {
                                logEntry = string.Format(" От формирования отчета {0} отказались "
                                , currentWorkReport);
                            }
                        }
                        break;
                }
                // A non-empty entry is written both to the user log and to this form's own list
                // through SafeAddEntry.
                if (logEntry.Length > 0)
                {
                    PelreVikMain.AddUserLogEntry(logEntry);
                    SafeAddEntry(logEntry, 0);
                }
            }
            catch (Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Метод сохраняет в отчет шапку html файла для отчета по журналу
        /// </summary>
        /// <param name="currentWorkReport"></param>
        /// <param name="fileNameForSave"></param>
        /// <param name="hr"></param>
        /// <returns>Если false нельзя записать файл</returns>
        public bool Jurnal_WriteFileBeg(SELECTED_REPORT currentWorkReport, string fileNameForSave, out  SpReports.HtmlWrite hr)
        {
            string title = "";
            string title1 = "";
            hr = null;
            // True means the caller may write into hr; it turns false when the user refuses to
            // overwrite or the document cannot be opened.
            bool retStatus = true;

            try
            {
                // title names the document, and title1 becomes the caption of the table.
                title = GetString.GetTitleForReport(currentWorkReport);
                title1 = GetString.GetTitle1ForReport(currentWorkReport);
               
                // An existing file is overwritten only after the user confirms: Yes deletes it
                // first; No returns false with hr still null.
                if ((fileNameForSave != null) && File.Exists(fileNameForSave))
                {
                    if (MessageBox.Show(this, string.Format("Файл отчета {0} уже существовал, он будет перезаписан. Продолжить ?",
                        fileNameForSave), "Предупреждение", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        PelreVikMain.AddUserLogEntry(string.Format("Старый файл удален {0}", fileNameForSave));
                        File.Delete(fileNameForSave);
                    }
                    else
                    {
                        retStatus = false;
                    }
                }
                if (retStatus)
                {
                    // hader is the first header row and hader1 an optional second one; for each
                    // index i, cells[i] and rows[i] become the last two WriteCell arguments, so
                    // each array must be at least as long as its list.
                    List<string> hader = null;
                    List<string> hader1 = null;
                    byte[] cells = null;
                    byte[] rows = null;
                    byte[] cells1 = null;
                    byte[] rows1 = null;

                    #region Заголовок таблицы
                    switch (currentWorkReport)
                    {
                        // Two-level header: the rows values 3 and 2 of the two top cells add up to
                        // the five cells of hader1, the same five columns that Tree_WriteFile
                        // writes per device.
                        case SELECTED_REPORT.READ_TrereDevice:
                            hader = new List<string>() { "Устройство", "Состояние" };
                            hader1 = new List<string>() { "Адрес ([A].[П].[К].A2)", "Тип устройства", "Версия", "Актуальность", "Работоспособность" };
                            cells = new byte[] { 1, 1 };
                            rows = new byte[] { 3, 2 };
                            cells1 = new byte[] { 1, 1, 1, 1, 1 };
                            rows1 = new byte[] { 1, 1, 1, 1, 1 };
                            break;
                        // Same five-column layout as the read report, with write result and
                        // details as the last two columns, matching the rows written by
                        // Report_WriteFile.
                        case SELECTED_REPORT.WRITE_TreeDevice:
                            hader = new List<string>();
                            hader = new List<string>() { "Устройство", "Результат"};
                            hader1 = new List<string>() { "Адрес ([A].[П].[К].A2)", "Тип устройства", "Версия", "Результат записи", " Уточнения" };
                            cells = new byte[] { 1, 1 };
                            rows = new byte[] { 3, 2 };
                            cells1 = new byte[] { 1, 1, 1, 1, 1 };
                            rows1 = new byte[] { 1, 1, 1, 1, 1 };
                            break;
                        // Journal reports get a single header row of seven columns, matching the
                        // seven cells that Jurnal_WriteFile writes per record; hader1 is null, so
                        // cells1 and rows1 are not read.
                        default:
                            hader = new List<string>() { "№ ", "Дата", "Время", "Зона", "Адрес ([К].[A2].[A1].[A0])", "Тип устройства" };
                            hader.Add("Событие");
                            hader1 = null;
                            cells = new byte[] { 1, 1, 1, 1, 1, 1, 1 };
                            rows = new byte[] { 1, 1, 1, 1, 1, 1, 1 };
                            cells1 = new byte[] { 1, 1, 1, 1, 1 };
                            rows1 = new byte[] { 1, 1, 1, 1, 1 };
                            break;
                    }
                    #endregion

                    // The writer is created for the target file; StartDocument must succeed before
                    // any table is started.
                    hr = new SpReports.HtmlWrite(fileNameForSave);

                    // On failure the user sees a message and the method returns false.
                    if (!hr.StartDocument(title))
                    {
                        MessageBox.Show(string.Format("При открытии файла {0} произошла ошибка.\r\n {1}",
                        fileNameForSave, "Либо запускается второй экземпляр приложения, либо отсутствуют права на запись файлов")
                        , "Ошибка", MessageBoxButtons.OK);
                        retStatus = false;

                        return retStatus;
                    }

                    // Starts the table with title1 as caption and a white background colour.
                    hr.StartTable(title1, "#FFFFFF");

                    #region Запись шапки
                    if (hader != null)
                    {
                        hr.StartRow();
                        // Each heading is written centred with the bold flag set and its own pair
                        // of values from cells and rows.
                        for (int i = 0; i < hader.Count; i++)
                        {
                            hr.WriteCell(hader[i], HorizontalAlignment.Center,
                                true, cells[i], rows[i]);
                        }
                        hr.EndRow();
                    }
                    if (hader1 != null)
                    {
                        hr.StartRow();

                        for (int i = 0; i < hader1.Count; i++)
                        {
                            hr.WriteCell(hader1[i], HorizontalAlignment.Center,
                                true, cells1[i], rows1[i]);
                        }
                        hr.EndRow();
                    }
                    #endregion
                }
            }
            catch (Exception e)
            {
                PelreVikMain.AddException(e);
            }
         
            return retStatus;
        }

        /// <summary>
        /// Запись журнала в файл отчета
        /// </summary>
        /// <param name="currentWorkReport">тип формируемого отчета по журналу</param>
        /// <param name="devPl">устройство которое читали</param>
        /// <param name="currJur">считанный журнал</param>
        /// <param name="hr">класс для создания документа html</param>
        public void Jurnal_WriteFile(SELECTED_REPORT currentWorkReport, BaseDevice devPl,
            ActiveStateJur currJur, SpReports.HtmlWrite hr)
        {
            
            // A null journal writes nothing at all.
            if (currJur != null)
            {
                 // Summary line before the rows: current date and time first (placeholders 2 and
                 // 3), then the page count KolPage and the count of read rows KolRow.
                 hr.WriteText(string.Format("{2} {3} Всего страниц в журнале {0}  Из них прочитано {1}",
                        currJur.KolPage, currJur.KolRow, DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString()),
                        HorizontalAlignment.Left);
   
            if (currJur.KolRow > 0)
            {
                // Journal rows are fetched with i + 1, so the indexes passed to GetJurRow run from
                // 1 to KolRow.
                for (int i = 0; i < currJur.KolRow; i++)
                {
                    ActiveStateJurRow ajr = currJur.GetJurRow(i + 1);
                    int n_ajr = ajr.N_str;
                    int zone = ajr.Zone;
                    // Date printed as day.month.year, e.g. 7 March 2021 gives "07.03.2021"; d2
                    // pads to at least two digits but keeps the full year.
                    string s_date = string.Format("{2:d2}.{1:d2}.{0:d2}", ajr.DT.Year, ajr.DT.Month, ajr.DT.Day);
                    string s_time = string.Format("{0:d2}:{1:d2}:{2:d2}", ajr.DT.Hour, ajr.DT.Minute, ajr.DT.Second);

                    string f_adress = "";
                    if (ajr.CU != 0)
                    {
                        f_adress = string.Format("{0}.{1}.{2}.{3}", ajr.CU, ajr.A2, ajr.A1, ajr.A0);
                    }
                    else
                    {
                        f_adress = string.Format("{0}.{1}.{2}", ajr.A2, ajr.A1, ajr.A0);
                    }
                    string dop_str = "";
                    // Opening text put in front of the extra code's description, so that it
                    // appears on a new line in brackets.
                    string event_str = "\r\n(";
                    try
                    {
                        // The event code is cast to NOTICES and looked up; if the lookup throws,
                        // the code is logged as unknown and the event cell stays empty.
                        ZBUS.NOTICES a = (ZBUS.NOTICES)ajr.Event_kod;
                        dop_str = ZBUS.ZBUSBase.GetNoticeStringByCode(a);
                    }
                    catch (Exception)
                    {
                        PelreVikMain.AddUserLogEntry(string.Format("Неизвестный код сообщения {0}",
                            ajr.Event_kod));
                    }
                    // A non-zero extra code is appended after the event text, e.g. event text A
                    // and extra text B give "A\r\n(B)".
                    if (ajr.Kod_dop != 0)
                    {
                        try
                        {
                            ZBUS.NOTICES a = (ZBUS.NOTICES)ajr.Kod_dop;
                            dop_str += event_str;
                            dop_str += ZBUS.ZBUSBase.GetNoticeStringByCode(a);
                            dop_str += ")";
                        }
                        catch (Exception)
                        {
                            PelreVikMain.AddUserLogEntry(string.Format("Неизвестный код сообщения {0}",
                                ajr.Kod_dop));
                        }

                    }

                    // Zone 0 is shown as "-"; any other zone as its number.
                    string dop_str1 = "-";
                    if (zone != 0)
                    {
                        dop_str1 = zone.ToString();
                    }


                    ZBUS.DEVICES tm = ajr.Typ_dev;
                    // For a non-zero device type the short name from GetSmallStringByCode_J is
                    // used; when the type is zero, the next step puts the fourth field of the raw
                    // record, in brackets, into the cell.
                    string typ_dev = tm != 0 ? ZBUS.ZBUSBase.GetSmallStringByCode_J(tm) :
                                ZBUS.ZBUSBase.GetSmallStringByCode_J(ZBUS.DEVICES.PH_PANEL);
                    //Для устройств не определенных типов выдаю тип из записи в формат(устройства от ЛМ потомков)
                    if (tm == 0)
                    {
                        typ_dev = string.Format("({0})", ajr.Row[3]);//тип блока ДЕТСТВ заполнен не верно
                    }

                    // Seven cells in the order of the journal header: number, date, time, zone,
                    // address, device type, event.
                    hr.WriteRow(new string[]{n_ajr.ToString(),s_date, s_time,
                                                                dop_str1, f_adress,
                                                                typ_dev, dop_str}
                                );
                }
            }
        }
        }



        /// <summary>
        /// Запись списка устройств в html файл для отчета по списку устройств
        /// </summary>
        /// <param name="currentWorkReport"></param>
        /// <param name="hr"></param>
        public void Tree_WriteFile(SELECTED_REPORT currentWorkReport, SpReports.HtmlWrite hr)
        {
            // AllDeviceInTree appends its own text to tmp while collecting the devices, and that
            // text goes to the user log.
            var tmp = new StringBuilder("Tree_WriteFile-> Устройства,  которых надо добавлять :");
            List<BaseDevice> list = AllDeviceInTree(true, tmp);
            PelreVikMain.AddUserLogEntry(tmp.ToString());

            if (list != null)
            {
                // A null or empty list writes neither the summary line nor any rows, so the table
                // keeps only its header.
                if (list.Count > 0)
                {
                    int kolDevReaded = 0;
                    for (int a = 0; a < list.Count; a++)
                    {
                        // A device counts as read when its StatProg is READED_OK or NEW_DEVICE_OK.
                        if ((list[a].StatProg == StateProg.READED_OK) || (list[a].StatProg == StateProg.NEW_DEVICE_OK))
                        {
                            kolDevReaded++;
                        }
                    }
                    hr.WriteText(string.Format("{2} {3} Всего устройств {0}  Из них прочитано {1}",
                        list.Count(), kolDevReaded, DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString()),
                        HorizontalAlignment.Left);


                    for (int i = 0; i < list.Count; i++)
                    {
                        // Address fields are printed from last to first, skipping zero bytes and
                        // joining the rest with dots, e.g. fields {5, 0, 2, 1} give "1.2.5".
                        byte[] daddr = StaticFunction.getAddressFields(list[i].FullAdress);
                        var str = new StringBuilder();
                        for (int j = daddr.Length - 1; j >= 0; j--)
                        {
                            if (daddr[j] != 0)
                            {
                                if (str.Length > 0)
                                {
                                    str.AppendFormat(".{0}", daddr[j]);
                                }
                                else
                                {
                                    str.AppendFormat("{0}", daddr[j]);
                                }
                            }
                        }
                        string f_adress1 = str.ToString();

                        string f_typ1 = ZBUS.ZBUSBase.GetTypeStringByCode(list[i].DevType);
                        // Version printed as "prefix,version".
                        string f_ver1 = string.Format("{0},{1}", list[i].ver.VersijaPrefix,
                                    list[i].ver.Versija);

                        string str_stat = "";
                        // NOT_DEFINED leaves the device-state column empty.
                        if (list[i].StatDev != StateDev.NOT_DEFINED)
                        {
                            str_stat = GetString.GetStringByStateDev(list[i].StatDev);
                        }
                        string f_stat1 = "";
                        f_stat1 = GetString.GetStringByStateProg(list[i].StatProg);

                        // Five cells in the order of the READ_TrereDevice header.
                        hr.WriteRow(new string[]{
                                                                f_adress1,f_typ1,f_ver1,
                                                                f_stat1,str_stat});
                    }
                }

            }
        }

        /// <summary>
        /// Запись файла отчета после записи конфигурации устройства
        /// </summary>
        /// <param name="task"></param>
        /// <param name="hr"></param>
        /// <param name="task_dop">устройства которым перезаписал тип ПЧ либо СИ</param>
        public void Report_WriteFile(BaseAction task, SpReports.HtmlWrite hr, BaseAction task_dop)
        {
            try
            {
                // task_dop is optional; when null it adds no devices.
                int kolTask_Dop = task_dop == null? 0 : task_dop.GetDevCount();
                // Nothing at all is written when task has no devices, even if task_dop holds some.
                if (task.GetDevCount() > 0)
                {
                    int write_ok = 0;
                    StringBuilder str;
                    // One combined index covers both lists: with 3 devices in task and 2 in
                    // task_dop, i = 4 takes task_dop's device 1.
                    for (int i = 0; i < task.GetDevCount() + kolTask_Dop; i++)
                    {
                        BaseDevice bd = i < task.GetDevCount() ? task.GetRefDevFromList(i):
                            task_dop.GetRefDevFromList(i- task.GetDevCount());
                        // WRITED_VERIFI_YES and WRITED both count as a successful write.
                        if ((bd.StatWriteProg == StateProg.WRITED_VERIFI_YES)
                            || (bd.StatWriteProg == StateProg.WRITED))
                        {
                            write_ok++;
                        }
                    }
                    // Summary line: date, time, total devices of both lists and the number written
                    // successfully.
                    hr.WriteText(string.Format("{2} {3} Всего устройств выбранных для записи конфигурации: {0}"
                           + "  Из них успешно записано:  {1}",
                        task.GetDevCount() + kolTask_Dop, write_ok, DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString()),
                        HorizontalAlignment.Left);


                    for (int i = 0; i < task.GetDevCount() + kolTask_Dop; i++)
                    {

                        BaseDevice bd = i < task.GetDevCount() ? task.GetRefDevFromList(i) :
                            task_dop.GetRefDevFromList(i - task.GetDevCount());

                        // Same address layout as in Tree_WriteFile: non-zero fields from last to
                        // first, joined by dots.
                        byte[] daddr = StaticFunction.getAddressFields(bd.FullAdress);
                        str = new StringBuilder();
                        for (int j = daddr.Length - 1; j >= 0; j--)
                        {
                            if (daddr[j] != 0)
                            {
                                if (str.Length > 0)
                                {
                                    str.AppendFormat(".{0}", daddr[j]);
                                }
                                else
                                {
                                    str.AppendFormat("{0}", daddr[j]);
                                }
                            }
                        }
                        string f_adress1 = str.ToString();

                        string f_typ1 = ZBUS.ZBUSBase.GetTypeStringByCode(bd.DevType);
                        // A device without version data gets an empty version cell.
                        string f_ver1 = bd.ver ==null? "": string.Format("{0},{1}", bd.ver.VersijaPrefix,
                                    bd.ver.Versija);
                        string str_stat = "";
                        if (bd.StatDev != StateDev.NOT_DEFINED)
                        {
                            str_stat = GetString.GetStringByStateDev(bd.StatDev);
                        }
                        // Status cell: device state (empty when NOT_DEFINED), a space, then the
                        // text of the write result.
                        string f_stat1 = "" + str_stat + " ";
                        f_stat1 += GetString.GetStringByStateWriteProg(bd.StatWriteProg);

                        string dop_str = "  ";
                        // The last column defaults to two spaces; with verification errors it
                        // first holds the number of keys, which key 0 below can replace.
                        if (bd.ErrorVerifiSizeConfCount() > 0)
                        {
                            uint[] keys = bd.GetErrorVerifiConfSizeKeyAll();
                            if (keys != null)
                            {
                                str = new StringBuilder(
                                    string.Format("Число страниц, для которых не пройдена верификация {0} :\n\r", keys.Length)
                                     );
                                dop_str = str.ToString();

                                for (int a = 0; a < keys.Length; a++)
                                {
                                    byte[] errBuf = bd.GetOneErrorVerifiConfSize(keys[a]);
                                    // Key 0 carries device-level data, not a page: one non-zero
                                    // byte means the device reported that type code; if the cast
                                    // or lookup throws, the UNKNOWN type text stays.
                                    if ((keys[a] == 0) && (errBuf != null) && (errBuf.Length > 0))
                                    {
                                        if ((errBuf[0] != 0) && (errBuf.Length == 1))
                                        {
                                            string tmpTypeDev = ZBUSBase.GetTypeStringByCode(DEVICES.UNKNOWN);
                                            try
                                            {
                                                ZBUS.DEVICES tmpD = (ZBUS.DEVICES)errBuf[0];
                                                tmpTypeDev = ZBUSBase.GetTypeStringByCode(tmpD);
                                            }
                                            catch (Exception )
                                            {

                                            }
                                            dop_str = string.Format("от устройствп получен тип {0}", tmpTypeDev);
                                        }
                                        else
                                        {
                                            // A zero first byte in a two-byte buffer for key 0
                                            // marks an error in the device's interface parameters.
                                            if ((errBuf[0] == 0) && (errBuf.Length == 2))
                                            {
                                                dop_str = string.Format("ошибка задания интерфейсных параметров устройства ");
                                            }
                                        }
                                    }
                                }
                            }
                        }


                        // Main row of the device, with the five columns of the WRITE_TreeDevice
                        // header.
                        hr.WriteRow(new string[]{
                                                                f_adress1,f_typ1,f_ver1,
                                                                f_stat1,dop_str});

                        // Page errors under non-zero keys follow the main row, one extra row per
                        // page.
                        if (bd.ErrorVerifiSizeConfCount() > 0)
                        {
                            uint[] keys = bd.GetErrorVerifiConfSizeKeyAll();
                            if (keys != null)
                            {
                                // The error rows are counted first, so that the empty cell can be
                                // given their number as its fourth argument.
                                int notZeroErrorCount = 0;
                                for (int a = 0; a < keys.Length; a++)
                                {
                                    byte[] errBuf = bd.GetOneErrorVerifiConfSize(keys[a]);
                                    if ((keys[a] != 0) && (errBuf != null) && (errBuf.Length > 0))
                                    {
                                        notZeroErrorCount++;
                                    }
                                }

                                for (int a = 0; a < keys.Length; a++)
                                {
                                    byte[] errBuf = bd.GetOneErrorVerifiConfSize(keys[a]);
                                    if ((keys[a] != 0) && (errBuf != null) && (errBuf.Length > 0))
                                    {
                                        // A key holds volume and page: key 515 gives volume 2 (515
                                        // / 256) and page 3 (515 % 256), followed by the buffer's
                                        // bytes as text.
                                        dop_str = string.Format(" Том {0} Страница {1} {2} \n\r",
                                            keys[a] / 256, keys[a] % 256, StaticFunction.getDataText(errBuf));
                                        hr.StartRow();
                                        // The empty cell with notZeroErrorCount as its fourth
                                        // argument is written only at index 0 of keys; every error
                                        // row then gets a text cell with 1 and 4 as its last two
                                        // arguments.
                                        if (a == 0)
                                        {
                                            hr.WriteCell("", HorizontalAlignment.Left, false, notZeroErrorCount, 1);
                                        }
                                        hr.WriteCell(dop_str,HorizontalAlignment.Left,false,1,4);

                                        hr.EndRow();
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown, so the caller may still close and output
                // the document.
                PelreVikMain.AddException(e);
            }

        }

#endregion
        #region Подменю
        private void tSMenuItemDoConnect_Click(object sender, EventArgs e)
        {
            // Records the sender and event types in the user log before acting.
            PelreVikMain.AddUserLogEntry(string.Format("DoConnect_Click-> {0} {1}",
                sender.GetType(), e.GetType()));
            // The connection is made only when ChangeConnectAdress returns true.
            if(ChangeConnectAdress())
            {
                DoConnectAdress();
            }

        }

        private void tSMItemUndoConnect_Click(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry(string.Format("UndoConnect_Click-> {0} {1}",
                sender.GetType(), e.GetType()));
            // Logged first, then the connection is undone.
            UnDoConnect();
       }

        private void tSMenuItemGetVer_Click(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry(string.Format("GetVer_Click->{0} {1}",
                sender.GetType(), e.GetType()));
            // The command goes into the shared currentCommand field before DoSelectedCommand is
            // called.
            currentCommand = SELECTED_ACTION.READ_VERSION;
            DoSelectedCommand();
        }

        private void cMenuStripTreeNode_Click(object sender, EventArgs e)
        {
            // This handler only writes to the user log.
            PelreVikMain.AddUserLogEntry(string.Format("cMenuStripTreeNode_Click-> {0} {1}",
                sender.GetType(), e.GetType()));
        }

        private void DoReadJurFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same pattern as the version command, but the log entry is written after the command
            // has run.
            currentCommand = SELECTED_ACTION.READ_JURNAL_FAULT;
            DoSelectedCommand();
            PelreVikMain.AddUserLogEntry(string.Format("DoReadJurFToolStripMenuItem_Click-> {0} {1}",
                sender.GetType(), e.GetType()));
       }
        
        #endregion //подменю

        #region Дерево адресов
        private void SelectNodeTree_MouseUp(object sender, MouseEventArgs e)
        {
            // Only the right button opens a context menu.
            if (e.Button == MouseButtons.Right)
            {
                // select node
                Point p = new Point(e.X, e.Y);
                TreeNode node = SelectNodeTree.GetNodeAt(p);

                if (node != null)
                {
                    // Select the clicked node
                    SelectNodeTree.SelectedNode = node;
                    // The clicked node is selected first, so the menu commands act on it; the
                    // device type in its Tag picks the menu, with the six panel types getting
                    // cMStripNodePLat.
                    ZBUS.DEVICES iDraw= (node.Tag as BaseDevice).DevType;
                    switch (iDraw)
                    {
                        case DEVICES.PH_PANEL:
                        case DEVICES.PH_C_PANEL:
                        case DEVICES.PH_E_PANEL:
                        case DEVICES.PHE_PANEL:
                        case DEVICES.PHE_C_PANEL:
                        case DEVICES.PHE_E_PANEL:
                            cMStripNodePLat.Show(SelectNodeTree, p);
                            break;
                        default:
                            cMenuStripTreeNode.Show(SelectNodeTree, p);
                            break;
                    }
                    
                }
            }
        }

        private void SelectNodeTree_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Nodes without their own font use the tree's font.
            Font nodeFont = e.Node.NodeFont;
            if (nodeFont == null) nodeFont = ((TreeView)sender).Font;
            // Inflating by zero gives a copy of the node bounds with the same size.
            Rectangle rec = Rectangle.Inflate(e.Bounds, 0, 0);
            Point p = new Point(rec.Location.X, rec.Location.Y);
            // The text is measured and the box adjusted, e.g. 60x13 becomes 58x15; r2 is then
            // 57x14 moved by one pixel, so the highlight fill sits inside the red frame drawn on
            // r1.
            Size s = TextRenderer.MeasureText(e.Node.Text, nodeFont);
            s.Width -= 2; s.Height += 2;
    
            Rectangle r1 = new Rectangle(p, s);
            Rectangle r2 = r1;
            r2.X += 1; r2.Y += 1;
            r2.Size = new Size(r2.Width - 1, r2.Height - 1);

            // A selected node gets a highlight fill and white text; others get black text on the
            // existing background.
            if ((e.State & TreeNodeStates.Selected) != 0)
            {
                SolidBrush b = new SolidBrush(SystemColors.Highlight);
                e.Graphics.FillRectangle(b, r2);
                TextRenderer.DrawText(e.Graphics, e.Node.Text, nodeFont, p, Color.White);
            }
            else
            {
                TextRenderer.DrawText(e.Graphics, e.Node.Text, nodeFont, p, Color.Black);
            }

            // The home node gets a red frame on top of the normal drawing, whether it is selected
            // or not.
            if (homeNodeSelectTree == e.Node)
            {
                Pen p1 = new Pen(Brushes.Red);
                e.Graphics.DrawRectangle(p1, r1);
            }
        }

        private void SelectNodeTree_MouseDown(object sender, MouseEventArgs e)
        {
            // A left click selects a node only when the point lies inside that node's Bounds.
            if (e.Button == MouseButtons.Left)
            {
                TreeNode tN = SelectNodeTree.GetNodeAt(e.X, e.Y);
                if (tN != null)
                {
                    if (tN.Bounds.Contains(e.X, e.Y))
                    {
                        SelectNodeTree.SelectedNode = tN;
                    }
                }
            }
        }

        private void SelectNodeTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selecting an address is possible only when a home node exists and another node is
            // selected.
            if ((homeNodeSelectTree != null) && (homeNodeSelectTree != SelectNodeTree.SelectedNode))
            {
                btnSelectAddress.Enabled = true;
            }
            else
            {
                btnSelectAddress.Enabled = false;
            }
        }
        #endregion

        #region window functions
        private void button1_Click(object sender, EventArgs e)
        {
            // Writes a sample write-report file with placeholder texts, using the same header and
            // row calls as Report_WriteFile.
            var fileNameForSave = "";

            GetString.NameFile(GetString.GetDefaultSmalNameFileForReport(SELECTED_REPORT.WRITE_TreeDevice), ref fileNameForSave);
            if ((fileNameForSave != null) && (fileNameForSave.Length > 0))
            {
                SpReports.HtmlWrite tmp;
                Jurnal_WriteFileBeg(SELECTED_REPORT.WRITE_TreeDevice, fileNameForSave, out tmp);
                if (tmp != null)
                {
                    tmp.WriteRow(new string[]{
                                                            "f_adress1","f_typ1","f_ver1",
                                                            "f_stat1","dop_str1"});
                    tmp.WriteRow(new string[]{
                                                            "f_adress1","f_typ1","f_ver1",
                                                            "f_stat1","dop_str1"});
                    // A blank cell with 4 and 1 as its last arguments, followed by four text rows
                    // each with 1 and 4, the pattern Report_WriteFile uses for four page errors.
                    tmp.StartRow();
                    tmp.WriteCell("", HorizontalAlignment.Left, false, 4, 1);
                    tmp.WriteCell("dop_str", HorizontalAlignment.Left, false, 1, 4);
                    tmp.EndRow();
                    tmp.StartRow();
                    tmp.WriteCell("dop_str", HorizontalAlignment.Left, false, 1, 4);
                    tmp.EndRow();
                    tmp.StartRow();
                    tmp.WriteCell("dop_str", HorizontalAlignment.Left, false, 1, 4);
                    tmp.EndRow();
                    tmp.StartRow();
                    tmp.WriteCell("dop_str", HorizontalAlignment.Left, false, 1, 4);
                    tmp.EndRow();

                    tmp.WriteRow(new string[]{
                                                            "f_adress1","f_typ1","f_ver1",
                                                            "f_stat1","dop_str1"});
                    tmp.WriteRow(new string[]{
                                                            "f_adress1","f_typ1","f_ver1",
                                                            "f_stat1","dop_str1"});
                    tmp.WriteRow(new string[]{
                                                            "f_adress1","f_typ1","f_ver1",
                                                            "f_stat1","dop_str1"});

                    tmp.EndTable();
                    tmp.EndDocument();
                    tmp.OutDocument(fileNameForSave);
                    tmp = null;
                }
                // This entry goes only to the user log, not to SafeAddEntry.
                string logEntry = string.Format(" Отчет {0} сформирован в файле {1}",
                   "" + GetString.GetStringBySELECTED_REPORT(SELECTED_REPORT.WRITE_TreeDevice),
                         fileNameForSave);
                PelreVikMain.AddUserLogEntry(logEntry);
            }
        }

        /// <summary>Событие формы</summary>
        private void ReadWriteForm_Load(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Delegate types named after their signatures, e.g. intboolparamedelegate takes an int and
        /// a bool and returns nothing, and string2ushortarrstringbool takes two strings, a ushort
        /// array, a string and a bool.
        /// </summary>
        private delegate byte[] bytearrdelegate();
        private delegate void intboolparamedelegate(int param1, bool param2);
        private delegate int intreturndelegate();
        private delegate void string2ushortarrstringbool(string param1, string param2, ushort[] param3, string param4, bool param5);
        private delegate void stringintparamdelegate(string param1, int param2);
        private delegate void stringparamdelegate(string param);
        private delegate string stringreturndelegate();
        private delegate TreeNode treenodevoiddelegate();
        private delegate void voidparamdelegate();

    }
}
