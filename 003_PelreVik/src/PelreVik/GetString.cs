/*
 * Turns program enums, device rows and task state into user-facing Russian text, DataTable filter
 * expressions, report file names and titles, progress-label messages and tree-node captions, and
 * provides helpers for the byte-structured device address, where dividing an address by 256 gives
 * its parent. All members are static and keep no state of their own; a few read or write
 * application settings, write to the user log through PelreVikMain, or show a save dialog. The
 * type-group tests such as isPoType and isAdapterType are reused by the wait-time, zone and
 * caption helpers. CorrAddresIfNotMainInFile shortens addresses for the write-tree captions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZBUS;
using System.Windows.Forms;
using System.IO;

namespace PelreVik
{
    /// <summary>
    /// Класс с функциями заполнения строк
    /// </summary>
    class GetString
    {
        /// <summary>
        /// Shorthand for the three-argument overload with no device row and parent address 0, so it
        /// gives useful results only for codes that need neither; PlRezFroOffset must not come
        /// through here, because that branch reads dev_row.
        /// </summary>
        public static string GetStringByQueryDataSetString(QueryDataSetString code)
        {
            // With a null row and 0, AdressOneTYpeChildrn yields the first byte level, ((address >
            // 0) AND (address < 256)).
            return GetStringByQueryDataSetString(code, null, (ulong)0);
        }

        /// <summary>
        /// Builds a filter expression in the DataTable.Select syntax for the devices table, picking
        /// the text by code. Type names come from ZBUSBase.GetTypeStringByCode, so the filters
        /// match however that method spells each panel type. A code with no case returns an empty
        /// string, which DataTable.Select treats as no filter at all.
        /// </summary>
        public static string GetStringByQueryDataSetString(QueryDataSetString code, CfgDataSet.devicesRow dev_row, ulong parentAdr)
        {
            string res = "";
            switch (code)
            {
                case QueryDataSetString.PlAllTypeUndoAdapter:
                    // Top-level panels only: address 1..255, level_id one of the two fixed values,
                    // and type one of the six panel types that isPoType also accepts.
                    res = string.Format("(address < 256) AND (address > 0) AND  ((level_id = '{0}') OR (level_id = '{1}')) AND ((type = '{2}' OR type = '{3}' OR type = '{4}' OR type = '{5}' OR type = '{6}' OR type = '{7}')) ", "PH_PANEL_MATE", "ZEUS_CB_MATE", ZBUSBase.GetTypeStringByCode(DEVICES.PH_PANEL), ZBUSBase.GetTypeStringByCode(DEVICES.PHE_PANEL), ZBUSBase.GetTypeStringByCode(DEVICES.PH_C_PANEL), ZBUSBase.GetTypeStringByCode(DEVICES.PHE_C_PANEL), ZBUSBase.GetTypeStringByCode(DEVICES.PH_E_PANEL), ZBUSBase.GetTypeStringByCode(DEVICES.PHE_E_PANEL));
                    break;
                case QueryDataSetString.PlAllType:
                    // Same six panel types with address below 256, but with no lower bound and no
                    // level_id check, so rows at address 0 also match.
                    res = string.Format("(address < 256) AND (type = '{0}' OR type = '{1}'  OR type = '{2}' OR type = '{3}' OR type = '{4}' OR type = '{5}') ", ZBUSBase.GetTypeStringByCode(DEVICES.PH_PANEL), ZBUSBase.GetTypeStringByCode(DEVICES.PHE_PANEL), ZBUSBase.GetTypeStringByCode(DEVICES.PH_C_PANEL), ZBUSBase.GetTypeStringByCode(DEVICES.PHE_C_PANEL), ZBUSBase.GetTypeStringByCode(DEVICES.PH_E_PANEL), ZBUSBase.GetTypeStringByCode(DEVICES.PHE_E_PANEL));
                    break;
                case QueryDataSetString.PlRezFroOffset:
                    // Looks up one panel at a fixed offset of 30 above the given row's address,
                    // restricted to the six panel types and one level_id; dev_row must be non-null
                    // here or the property access throws. For dev_row.address 2 the filter asks
                    // for address = 32.
                    res = string.Format("(address = {0}) AND (type = '{1}' OR type = '{2}' OR type = '{3}' OR type = '{4}' OR type = '{5}' OR type = '{6}') AND (level_id = '{7}')",
                     30 + dev_row.address, ZBUSBase.GetTypeStringByCode(DEVICES.PH_PANEL), ZBUSBase.GetTypeStringByCode(DEVICES.PHE_PANEL),
                     ZBUSBase.GetTypeStringByCode(DEVICES.PH_C_PANEL), ZBUSBase.GetTypeStringByCode(DEVICES.PHE_C_PANEL),
                     ZBUSBase.GetTypeStringByCode(DEVICES.PH_E_PANEL), ZBUSBase.GetTypeStringByCode(DEVICES.PHE_E_PANEL), "PH_PANEL_MATE");
                    break;
                case QueryDataSetString.AdressOneTYpeSmall:
                    // Every address in 1..255, the first byte level, with no type restriction.
                    res = string.Format("(address < 256) AND (address > 0)");

                    break;
                case QueryDataSetString.AdressOneTYpeChildrn:

                    // A given row's address takes precedence over parentAdr; parentAdr is used
                    // only when dev_row is null.
                    ulong adr = (dev_row != null) ? dev_row.address : parentAdr;
                    // Direct children of adr lie in adr*256+1 .. adr*256+255, and shifting by 8
                    // gives those bounds. For adr 3 the filter is ((address > 768) AND (address <
                    // 1024)), which leaves out 768 itself; deeper descendants have larger
                    // addresses and do not match.
                    res = "((address > " + (adr << 8) + ") AND (address < " + ((adr + 1) << 8) + "))";
                    break;
            }
            return res;
        }

        /// <summary>
        /// Overload taking the parent address directly. Only AdressOneTYpeChildrn uses parentadr;
        /// every other code falls back to the null-row form, so PlRezFroOffset cannot be served
        /// here either.
        /// </summary>
        public static string GetStringByQueryDataSetString(QueryDataSetString code, ulong parentadr)
        {
            string res = "";           
            switch (code)
            {
                case (QueryDataSetString.AdressOneTYpeChildrn):
                    // Same bounds as the row-based branch. For example, parentadr 2 yields
                    // ((address > 512) AND (address < 768)).
                    res = "((address > " + (parentadr << 8) + ") AND (address < " + ((parentadr + 1) << 8) + "))";


                    break;
                default:
                    // Delegating with a null row keeps the panel-type filters in one place instead
                    // of repeating them here.
                    res =GetStringByQueryDataSetString(code, null, (ulong)0);
                    break;

               
            }

            return res;
        }

        #region Перечисление Выбранной Задачи
        /// <summary>
        /// Returns the caption for an action chosen on the form. Checked-object and selected-object
        /// config reads share one text.
        /// </summary>
        public static string GetStringBySELECTED_ACTION(SELECTED_ACTION code)
        {

            string res = "";
            switch (code)
            {
                //Нет выбранного действия
                case SELECTED_ACTION.NOT_SELECTED:
                    res = "Нет действия";

                    break;

                //Прочитать конфигурацию всю
                case SELECTED_ACTION.READ_CONFIG_ALL:
                    res = "Читать полностью";

                    break;

                //Прочитать конфигурацию выбранных объектов
                case SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT:
                case SELECTED_ACTION.READ_CONFIG_SELECTED_OBJECT:
                    res = "Читать выбранные устройства";

                    break;

                //Прочитать общий журнал
                case SELECTED_ACTION.READ_JURNAL:
                    res = "Читать общий журнал событий";


                    break;

                //Прочитать версию выбранного устройства
                case SELECTED_ACTION.READ_VERSION:
                    res = "Прочитать версию выбранного прибора";


                    break;

                //Прочитать журнал неисправностей
                case SELECTED_ACTION.READ_JURNAL_FAULT:
                    res = "Читать журнал неисправностей";


                    break;

                //Прочитать журнал пожаров
                case SELECTED_ACTION.READ_JURNAL_FIRE:
                    res = "Читать журнал пожаров";


                    break;

                //Прочитать журнал отключений
                case SELECTED_ACTION.READ_JURNAL_MASK:
                    res = "Читать журнал отключений";


                    break;

                //Прочитать журнал автоматики
                case SELECTED_ACTION.READ_JURNAL_A:
                    res = "Читать журнал автоматики";


                    break;

                //Запросить у сервера прочитать конфиг с устройства
                case SELECTED_ACTION.START_ZBUSSERVER:
                    res = "Начать опрос";


                    break;

                //Запустить подключение к ведомому адресу
                case SELECTED_ACTION.CHANGE_LISTENERADRES:
                    res = "Подключиться к адресу";


                    break;
                //Запрос записать конфигурацию
                case SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI:
                    res = "Запись с проверкой";


                    break;

                case SELECTED_ACTION.WRITE_CONFIG:
                    res = "Запись без проверки";


                    break;

                // No text is set for this action, so it returns the empty initial value, as does
                // any action without a case.
                case SELECTED_ACTION.READ_VOLT_TEMP:



                    break;
                default:

                    break;


            }


            return res;

        }

        /// <summary>
        /// Вернет описание текущего действия для отчета
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetStringBySELECTED_REPORT(SELECTED_REPORT code)
        {

            // Only the listed report kinds get text. History and WRITE_TreeDevice, which the
            // file-name and title helpers do handle, fall through here and yield an empty string.
            string res = "";
            switch (code)
            {
                //Нет выбранного действия
                case SELECTED_REPORT.NOT_SELECTED:
                    res = "Нет действия";

                    break;

                //Общий журнал событий
                case SELECTED_REPORT.READ_JURNAL:
                    res = "Общий журнал событий";

                    break;

                //Список устройств
                case SELECTED_REPORT.READ_TrereDevice:
                    res = "Устройства";

                    break;

                //Журнал неисправностей
                case SELECTED_REPORT.READ_JURNAL_FAULT:
                    res = "Журнал неисправностей";


                    break;

                //Журнал пожаров
                case SELECTED_REPORT.READ_JURNAL_FIRE:
                    res = "Журнал пожаров";


                    break;

                //Журнал отключений
                case SELECTED_REPORT.READ_JURNAL_MASK:
                    res = "Журнал отключений";


                    break;

                //Журнал автоматики
                case SELECTED_REPORT.READ_JURNAL_A:
                    res = "Журнал автоматики";


                    break;
            }


            return res;

        }
        #endregion

        #region Перечисление Состояния Устройства
        /// <summary>
        /// Maps three device states to status text. The strings keep their own leading or trailing
        /// space, so callers that join them get the spacing from here. Any other state gives an
        /// empty string.
        /// </summary>
        public static string GetStringByStateDev(StateDev code)
        {

            string res = "";
            switch (code)
            {
                //Потеряно соедиение
                case StateDev.OFFLINE:
                    res = "Потеря связи ";
                    break;
                //замаскировано
                case StateDev.MASKED:
                    res = " Маскировано";

                    break;

                //Неисправность
                case StateDev.FAULED:
                    res = " Неисправность";

                    break;


            }


            return res;

        }
        #endregion

        #region Перечисление Состояния Чтения/Записи конфигурации

        /// <summary>
        /// Describes the outcome of a configuration read for a device, and of the WRITED... states.
        /// Type_Error, InterfaceParam_Error and NOT_WRITED have no case here and return an empty
        /// string; GetStringByStateWriteProg covers them.
        /// </summary>
        public static string GetStringByStateProg(StateProg code)
        {

            string res = "";
            switch (code)
            {
                case StateProg.NOT_EXIST:
                    res = "Полученное  из файла конфигурации устройство отсутствует в списке устройств родительскогоб полученном от устройства";
                    break;

                case StateProg.NEW_DEVICE_NOT_READER:
                    res = "Чтение не производилось. В списке дочерних устройств полученных от устройства есть "
                        + " тот, описание которого отсутствует в файле конфигурации.";
                    break;

                case StateProg.NEW_DEVICE_OK:
                     res = "Чтение произведено. В списке дочерних устройств полученных от устройства есть "
                         + " тот, описание которого отсутствует в файле конфигурации.";
                    break;


                case StateProg.NEW_DEVICE_READER_ERROR:
                    res = "Чтение не произведено из-за неполадок с устойствами. В списке дочерних устройств полученных от устройства есть "
                        + " тот, описание которого отсутствует в файле конфигурации.";
                    break;

                case StateProg.NOT_READED:
                    res = "Чтение не производилось.";
                    break;

                case StateProg.READED_ERROR:
                    res = "Чтение не произведено из-за неполадок с устойствами.";
                    break;

                case StateProg.READED_NOT_EQUAL:
                    res = "Чтение произведено. Значения свойств полученные из файла не совпали с полученными от устройства";
                    break;

                case StateProg.READED_OK:
                    res = "Чтение произведено успешно.";
                    break;

                case StateProg.WRITED:
                    res = "Запись не производилась.";
                    break;

                case StateProg.WRITED_ERROR:
                    res = "Запись не произведена из-за возникших ошибок";
                    break;

                case StateProg.WRITED_VERIFI_NO:
                    res = "Запись произведен успешно. Верификация не прошла или не производилась.";
                    break;

                case StateProg.WRITED_VERIFI_YES:
                    res = "Запись произведен успешно. Верификация произведена.";
                    break;

            }


            return res;

        }

        /// <summary>
        /// Write-side counterpart of GetStringByStateProg. The read states share the same text, and
        /// this method adds Type_Error, InterfaceParam_Error and NOT_WRITED. WRITED and
        /// WRITED_VERIFI_NO are worded differently here, so the text shown for a write result
        /// depends on which of the two methods a caller uses.
        /// </summary>
        public static string GetStringByStateWriteProg(StateProg code)
        {

            string res = "";
            switch (code)
            {
                case StateProg.NOT_EXIST:
                    res = "Полученное  из файла конфигурации устройство отсутствует в списке устройств родительскогоб полученном от устройства";
                    break;

                case StateProg.NEW_DEVICE_NOT_READER:
                    res = "Чтение не производилось. В списке дочерних устройств полученных от устройства есть "
                        + " тот, описание которого отсутствует в файле конфигурации.";
                    break;

                case StateProg.NEW_DEVICE_OK:
                    res = "Чтение произведено. В списке дочерних устройств полученных от устройства есть "
                         + " тот, описание которого отсутствует в файле конфигурации.";
                    break;


                case StateProg.NEW_DEVICE_READER_ERROR:
                    res = "Чтение не произведено из-за неполадок с устойствами. В списке дочерних устройств полученных от устройства есть "
                        + " тот, описание которого отсутствует в файле конфигурации.";
                    break;

                case StateProg.NOT_READED:
                    res = "Чтение не производилось.";
                    break;

                case StateProg.READED_ERROR:
                    res = "Чтение не произведено из-за неполадок с устойствами.";
                    break;

                case StateProg.READED_NOT_EQUAL:
                    res = "Чтение произведено. Значения свойств полученные из файла не совпали с полученными от устройства";
                    break;

                case StateProg.READED_OK:
                    res = "Чтение произведено успешно.";
                    break;
                case StateProg.Type_Error:
                    res = "Запись не производилась. Тип не соответствует указанному в конфигурации";
                    break;
                case StateProg.InterfaceParam_Error:
                    res = "Запись не производилась. Ошибка при задании интерфейсных параметров.";
                    break;
                case StateProg.WRITED:
                    res = "Запись произведена успешно. Верификация не производилась.";
                    break;

                case StateProg.NOT_WRITED:
                    res = "Запись не производилась.";
                    break;

                case StateProg.WRITED_ERROR:
                    res = "Запись не произведена из-за возникших ошибок";
                    break;

                case StateProg.WRITED_VERIFI_NO:
                    res = "Запись произведен . Верификация не прошла .";
                    break;

                case StateProg.WRITED_VERIFI_YES:
                    res = "Запись произведена успешно. Верификация произведена.";
                    break;

            }


            return res;

        }


        #endregion

        #region Для Форм ввода Адреса Листенера

        /// <summary>
        /// Caption for the listener-address form and for the run/cancel command buttons; a flag
        /// without a case returns an empty string.
        /// </summary>
        public static string GetTextFlagByCode(FlagSetText flag)
        {
            string str="";
            switch (flag)
            {
                case FlagSetText.AdresListenDo: str = "Подключиться"; break;
                case FlagSetText.AdresListenUnDo: str = "Отключиться"; break;
                case FlagSetText.CancelCommand: str = "Прервать"; break;
                case FlagSetText.DoCommand: str = "Выполнить"; break;

            }

            return str;
        }
        #endregion 

        #region Для образование имени файла по умолчанию для отчета nameFile.htm
        /// <summary>
        /// Вернет короткое имя файла с расширением. htm или txt
        /// </summary>
        /// <param name="code"></param>
        /// <param name="rez"></param>
        /// <returns></returns>
        public static string GetDefaultSmalNameFileForReport(SELECTED_REPORT code, bool rez)
        {

            // With rez true, four journal reports get a "Rez" suffix before the extension; for
            // example, READ_JURNAL_A gives jur_a_cRez.htm instead of jur_a_c.htm. The fire
            // journal, the device tree and the write report ignore rez. NOT_SELECTED and kinds
            // without a case give an empty name, and History alone gets a .txt extension.
            string nameFile = "";




            switch (code)
            {
                case SELECTED_REPORT.NOT_SELECTED:
                    nameFile = "";


                    break;

                case SELECTED_REPORT.History:
                    nameFile = "history.txt";

                    break;

                case SELECTED_REPORT.READ_JURNAL:
                    if (rez)
                        nameFile = "jur_all_pRez.htm";
                    else
                    nameFile = "jur_all_p.htm";

                    break;

                case SELECTED_REPORT.READ_JURNAL_A:
                    if (rez)
                        nameFile = "jur_a_cRez.htm";
                    else
                    nameFile = "jur_a_c.htm";

                    break;

                case SELECTED_REPORT.READ_JURNAL_FAULT:
                    if (rez)
                        nameFile = "jur_fault_cRez.htm";
                    else
                    nameFile = "jur_fault_c.htm";


                    break;

                case SELECTED_REPORT.READ_JURNAL_FIRE:
                    nameFile = "jur_fire_c.htm";


                    break;

                case SELECTED_REPORT.READ_JURNAL_MASK:
                    if (rez)
                        nameFile = "jur_mask_cRez.htm";
                    else
                    nameFile = "jur_mask_c.htm";

                    break;

                case SELECTED_REPORT.READ_TrereDevice:
                    nameFile = "jur_tree_c.htm";

                    break;

                case SELECTED_REPORT.WRITE_TreeDevice:
                    nameFile = "write_report.htm";

                    break;
            }

        

            return nameFile;
        }
        /// <summary>
        /// Вернет короткое имя файла с расширением. htm или txt
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetDefaultSmalNameFileForReport(SELECTED_REPORT code)
        {

            // Same table as the two-argument overload called with rez false, so a new report kind
            // needs a case in both overloads for the names to agree.
            string nameFile = "";




            switch (code)
            {
                case SELECTED_REPORT.NOT_SELECTED:
                    nameFile = "";


                    break;

                case SELECTED_REPORT.History:
                    nameFile = "history.txt";

                    break;

                case SELECTED_REPORT.READ_JURNAL:
                    nameFile = "jur_all_p.htm";

                    break;

                case SELECTED_REPORT.READ_JURNAL_A:
                    nameFile = "jur_a_c.htm";

                    break;

                case SELECTED_REPORT.READ_JURNAL_FAULT:
                    nameFile = "jur_fault_c.htm";


                    break;

                case SELECTED_REPORT.READ_JURNAL_FIRE:
                    nameFile = "jur_fire_c.htm";


                    break;

                case SELECTED_REPORT.READ_JURNAL_MASK:
                    nameFile = "jur_mask_c.htm";

                    break;

                case SELECTED_REPORT.READ_TrereDevice:
                    nameFile = "jur_tree_c.htm";

                    break;

                case SELECTED_REPORT.WRITE_TreeDevice:
                    nameFile = "write_report.htm";

                    break;
            }



            return nameFile;
        }
        #endregion

        #region Для заголовка HTML страницы
        /// <summary>
        /// Получить заголовок для отчета
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetTitleForReport(SELECTED_REPORT code)
        {
            // Plain page title for each report kind; several titles keep leading or trailing
            // spaces as written. NOT_SELECTED and kinds without a case return an empty string.
            string res = "";
            switch (code)
            {
                case SELECTED_REPORT.NOT_SELECTED:
                    res = "";


                    break;

                case SELECTED_REPORT.History:
                    res = " Сеанс работы с устройствами ";

                    break;

                case SELECTED_REPORT.READ_JURNAL:
                    res = " Общий журнал событий  ";

                    break;

                case SELECTED_REPORT.READ_JURNAL_A:
                    res = " Журнал активных отключениц автоматики/ блокировок пуска";

                    break;

                case SELECTED_REPORT.READ_JURNAL_FAULT:
                    res = "Журнал неисправностей";


                    break;

                case SELECTED_REPORT.READ_JURNAL_FIRE:
                    res = " Журнал активных пожаров";


                    break;

                case SELECTED_REPORT.READ_JURNAL_MASK:
                    res = " Журнал активных отключений устройств (масок)";

                    break;

                case SELECTED_REPORT.READ_TrereDevice:
                    res = "Список устройств";

                    break;
                case SELECTED_REPORT.WRITE_TreeDevice:
                    res = "Результат записи конфигурации";

                    break;
            }



            return res;
        }

        /// <summary>
        /// Title chosen by a raw byte instead of by SELECTED_REPORT. 0 and every value above 1 give
        /// an empty string, and 1 gives a fixed caption.
        /// </summary>
        public static string GetTitleForReport(byte code)
        {
            string res = "";
            switch (code)
            {
                case 0:
                    res = "";


                    break;

                case 1:
                    res = " Изменения при загрузку КШ-Ю ";

                    break;



            }



            return res;
        }

        /// <summary>
        /// Подзаголовок для загловка <h1></h1>
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetTitle1ForReport(SELECTED_REPORT code)
        {
            // Heading text for the report page. Each entry is the title followed by an HTML line
            // break and a fixed system caption, so the result contains markup and belongs inside
            // an HTML element rather than plain text.
            string res = "";
            switch (code)
            {
                case SELECTED_REPORT.NOT_SELECTED:
                    res = "";


                    break;

                case SELECTED_REPORT.History:
                    res = " Сеанс работы с устройствами <br /> СИСТЕМА ПОЖАРОТУШЕНИЯ  «ПОСЕЙДОН-Н»";

                    break;

                case SELECTED_REPORT.READ_JURNAL:
                    res = " Общий журнал событий  <br /> СИСТЕМА ПОЖАРОТУШЕНИЯ  «ПОСЕЙДОН-Н»";

                    break;

                case SELECTED_REPORT.READ_JURNAL_A:
                    res = " Журнал активных отключениц автоматики/ блокировок пуска <br /> СИСТЕМА ПОЖАРОТУШЕНИЯ  «ПОСЕЙДОН-Н»";

                    break;

                case SELECTED_REPORT.READ_JURNAL_FAULT:
                    res = "Журнал неисправностей <br /> СИСТЕМА ПОЖАРОТУШЕНИЯ  «ПОСЕЙДОН-Н»";


                    break;

                case SELECTED_REPORT.READ_JURNAL_FIRE:
                    res = " Журнал активных пожаров <br /> СИСТЕМА ПОЖАРОТУШЕНИЯ  «ПОСЕЙДОН-Н»";


                    break;

                case SELECTED_REPORT.READ_JURNAL_MASK:
                    res = " Журнал активных отключений устройств (масок) <br /> СИСТЕМА ПОЖАРОТУШЕНИЯ  «ПОСЕЙДОН-Н»";

                    break;

                case SELECTED_REPORT.READ_TrereDevice:
                    res = "Список устройств <br /> СИСТЕМА ПОЖАРОТУШЕНИЯ  «ПОСЕЙДОН-Н»";

                    break;
                case SELECTED_REPORT.WRITE_TreeDevice:
                    // Only the write report is stamped. It uses the current local date and time in
                    // the current culture's long formats, so two calls can return different
                    // strings and the text depends on the machine's regional settings.
                    string curDateTime = string.Format(" [ {0} {1} ] ", System.DateTime.Now.ToLongDateString(), System.DateTime.Now.ToLongTimeString());
                    res = string.Format("{0} Результат записи конфигурации  <br /> СИСТЕМА ПОЖАРОТУШЕНИЯ  «ПОСЕЙДОН-Н»",curDateTime);

                    break;
            }



            return res;
        }

        /// <summary>
        /// Status line shown before the report prompt. 0 means success, and any other value,
        /// negative ones included, counts as an error; the question text is appended after either
        /// message.
        /// </summary>
        public static string GetResultWriteString(int res)
        {
            string str = " Сформировать отчет ? ";

            string sourc = "";
            if (res == 0)
                sourc = "Запись произведена успешно";
            else
                sourc = " Возникли ошибки во время записи ";

            return sourc + str;

        }

        #endregion

        /// <summary>
        /// Converts a raw notice byte to ZBUS_NOTICES. A cast from byte to an enum does not check
        /// that the value names a member, so an undefined code comes back as that raw number rather
        /// than as UNKNOWN.
        /// </summary>
        public static ZBUS_NOTICES getMessageByCode(byte code)
        {
            try
            {
                return (ZBUS_NOTICES)code;
            }
            catch (Exception)
            {
                return ZBUS_NOTICES.UNKNOWN;
            }

        }

        /// <summary>
        /// Вернет номер запросаа для AskSNDevice
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public static ZBUS_COMMANDS GetZBUSCommandFromTask(SELECTED_ACTION task)
        {
            // Maps an action to the bus command sent for it. Only READ_VERSION has one
            // (CMD_CFG_GET_SN); every other action returns CMD_UNKNOWN.
            ZBUS_COMMANDS code = ZBUS_COMMANDS.CMD_UNKNOWN;
            switch (task)
            {
                case SELECTED_ACTION.READ_VERSION:
                    code = ZBUS_COMMANDS.CMD_CFG_GET_SN;


                    break;

                   
            }
           
                return code;
        }

        /// <summary>
        /// Moves an address between its form behind an adapter and its form without the adapter.
        /// With down, the adapter address is ORed in as a new byte above the highest used byte;
        /// without down, the highest byte is cut off. When isadapter is true the address is
        /// returned unchanged. Every call, including the unchanged case, logs the old and new
        /// address.
        /// </summary>
        public static ulong CorrAddresIfAdapterExist(ulong AdapterAddress
            , ulong address,  bool isadapter, bool down)
        {
            ulong resad = address;

           

            if (!isadapter)
            {
                if (down)
                {
                    if (address > 0 && address < 256)
                    {
                        // Example going down with AdapterAddress 5: address 0x12 becomes 0x0512,
                        // and address 0x0312 falls in the next range and becomes 0x050312.
                        address = (ulong)address | (AdapterAddress << 8);

                    }
                    else if (address > 256 && address < 65536)
                    {
                        address = (ulong)address | (AdapterAddress << 16);

                    }
                    else if (address > 65536 && address < 16777216)
                    {
                        address = (ulong)address | (AdapterAddress << 24);

                    }
                    else if (address > 16777216 && address < 4294967296)
                    {
                        address = (ulong)address | (AdapterAddress << 32);

                    }
                    else
                    {
                        // Addresses of 2^32 and above land here. So do 0 and the exact values 256,
                        // 65536, 16777216 and 4294967296, which the ranges above exclude; all of
                        // them get the adapter byte at bit 40.
                        address = (ulong)address | (AdapterAddress << 40);

                    }


                }
                else
                {
                    // Example going up: 0x12 becomes 0, 0x0512 becomes 0x12, and 0x050312 becomes
                    // 0x0312. Each mask keeps every byte below the top one.
                    if (address > 0 && address < 256)
                    {
                        address = 0x00;

                    }
                    else if (address > 256 && address < 65536)
                    {
                        address &= 0xFF;

                    }
                    else if (address > 65536 && address < 16777216)
                    {
                        address = (ulong)address & 0xFFFF;

                    }
                    else if (address > 16777216 && address < 4294967296)
                    {
                        address = (ulong)address & 0xFFFFFF;

                    }
                    else if (address > 4294967296 && address < 1099511627776)
                    {
                        address = (ulong)address & 0xFFFFFFFF;

                    }
                    else
                    {
                        // Addresses of 2^40 and above land here, together with the boundary values
                        // the ranges above exclude (0, 256, 65536 and so on). All are masked to
                        // their low five bytes, which leaves a boundary value such as 256
                        // unchanged.
                        address = (ulong)address & 0xFFFFFFFFFF;

                    }

                }

            }

            // Both values go through ZBUSBase.GetAddressString, so a call that changes nothing
            // still leaves a log entry showing the same address twice.
            PelreVikMain.AddUserLogEntry(string.Format(" Пересчет адреса был {0} стал {1}", ZBUSBase.GetAddressString(resad), ZBUSBase.GetAddressString(address)));

            return address;
        }

        /// <summary>
        /// Корректировка адреса потомка при замене устройства при записи путем исключения 
        /// старшего 
        /// </summary>
        /// <param name="homeAddressOld">Адрес устройства которое писали конфигурацией</param>
        /// <param name="address">Адрес корректируемого устройства</param>
        /// <param name="down">Идем по дереву вниз. Отсекаем адрес</param>
        /// <returns></returns>
        public static ulong CorrAddresIfNotMainInFile(ulong homeAddressOld,ulong address, bool down)
        {
            // m2 ends as the smallest power of 256 above homeAddressOld, that is 256 raised to the
            // number of bytes it uses; it stays 1 when homeAddressOld is 0.
            ulong m2 = 1;
            ulong j2 = 1;
                ulong nowAdr = 0;
            while (homeAddressOld / m2 != 0)
                {
                    m2 *= 256;
                }

            // j2 is the same measure for address: 256 raised to the number of bytes address uses.
            while (address / j2 != 0)
                {
                    j2 *=  256;
                }


            // nowAdr is the home address without its last byte, which is the part restored when
            // going up.
            nowAdr =  homeAddressOld / 256;
                if (down)
                {
                    // Going down keeps the low bytes of address that remain once the home
                    // address's leading bytes are dropped. Example: home 0x0305 gives m2 65536,
                    // and address 0x030507 gives j2 16777216; the modulus is 16777216*256/65536 =
                    // 65536, so the result is 0x0507.
                    address %= j2 * 256 / m2;
                }
                else
                {
                    // Going up places nowAdr back on top of address. Example: home 0x0305 and
                    // address 0x0507 give j2 65536 and nowAdr 3, so the result is 0x0507 + 3*65536
                    // = 0x030507, which undoes the down example.
                    address += nowAdr * j2;
                }

            return address;
        }

        /// <summary>
        /// Tests whether parentAdr is an ancestor of adr at any depth by stripping the last byte of
        /// adr until it reaches 0. Example: with parent 3 and adr 0x030507, it first compares
        /// 0x0305 and then 3, which matches. An address is not its own child, adr 0 is never a
        /// child, and parentAdr 0 matches every nonzero adr.
        /// </summary>
        public static bool isChildrn(ulong parentAdr,ulong adr)
        {
            bool res = false;
            while (adr  != 0)
            {
                if ((adr / 256) == parentAdr)
                {
                    res = true;
                    break;
                }

                adr /= 256;
            }


            return res;
        }

        /// <summary>
        /// True only for ZEUS_PANEL.
        /// </summary>
        public static bool isZeusType(ZBUS.DEVICES sn)
        {
            bool res = false;
            if (sn == DEVICES.ZEUS_PANEL)
                res = true;


            return res;
        }
        /// <summary>
        /// The six panel types, the same set that the PlAllType filters list by type string.
        /// </summary>
        public static bool isPoType(ZBUS.DEVICES sn)
        {
            bool res = false;
            if (sn == DEVICES.PH_PANEL || sn == DEVICES.PHE_PANEL
                || sn == DEVICES.PH_C_PANEL || sn == DEVICES.PHE_C_PANEL
                || sn == DEVICES.PH_E_PANEL || sn == DEVICES.PHE_E_PANEL)
                res = true;


            return res;
        }

        /// <summary>
        /// True for the two router types; WaitReadAfterSave gives them the shorter wait.
        /// </summary>
        public static bool isCuType(ZBUS.DEVICES sn)
        {
            bool res = false;
            if (sn == DEVICES.PH_E_ROUTER || sn == DEVICES.PH_ROUTER)
                res = true;

           
            return res;
        }

        /// <summary>
        /// True for the relay output, voltage output and input types. isHasZone lists the same
        /// three types directly instead of calling this method.
        /// </summary>
        public static bool isAmType(ZBUS.DEVICES sn)
        {
            bool res = false;
			if (sn == DEVICES.PH_OUTPUT_RELAY || sn == DEVICES.PH_OUTPUT_VOLTAGE || sn == DEVICES.PH_INPUT)
				res = true;
			return res;
        }

        /// <summary>
        /// The four FEM types; isHasZone builds on this group.
        /// </summary>
        public static bool isMaptType(ZBUS.DEVICES sn)
        {
            bool res = false;
            if (sn == DEVICES.FEM_FOAM || sn == DEVICES.FEM_GAS 
                || sn == DEVICES.FEM_WATER || sn == DEVICES.FEM_STORY)
                res = true;


            return res;
        }

        /// <summary>
        /// The two pump-station types; WaitReadAfterSave gives them the longest wait.
        /// </summary>
        public static bool isBunsType(ZBUS.DEVICES sn)
        {
            bool res = false;
            if (sn == DEVICES.PUMP_STATION_3 || sn == DEVICES.PUMP_STATION_6)
                res = true;


            return res;
        }

        /// <summary>
        /// Three adapter types count here. isHasZone includes only MODBUS_ADAPTER_RW among them,
        /// and the caption helpers use this test to decide on the adapter prefix.
        /// </summary>
        public static bool isAdapterType(ZBUS.DEVICES t)
        {
            bool res = false;
            if (t == DEVICES.MODBUS_ADAPTER_RO || t == DEVICES.MODBUS_ADAPTER_RW
                || t == DEVICES.MODBUS_ADAPTERMB_RW)
                res = true;



            return res;
        }

        /// <summary>
        /// исходя из состояния и ошибки давать признак завершения процесса чтения конфигурации
        /// </summary>
        /// <param name="stP"></param>
        /// <param name="sussess"></param>
        /// <returns></returns>
        public static bool isReady(StateProg stP, bool sussess)
        {
            // A read counts as finished when the state agrees with the outcome: success with
            // NEW_DEVICE_OK or READED_OK, or failure with NEW_DEVICE_READER_ERROR or READED_ERROR.
            // A state that contradicts sussess, such as READED_OK with false, returns false, as
            // does any other state.
            bool res = false;
            if (sussess)
            {
                if (stP == StateProg.NEW_DEVICE_OK)
                    res = true;

                if(stP==StateProg.READED_OK )
					res = true;
            }

            if (!sussess)
            {
                if (stP == StateProg.NEW_DEVICE_READER_ERROR)
                    res = true;

                if (stP == StateProg.READED_ERROR   )
                    res = true;
            }
            return res;
        }

        public static bool isHasZone(BaseDevice dev)
        {
            bool res = false;
            // Zone-bearing types are the FEM group, the two line-controller types, the three
            // input/output types, both pump stations and the read-write adapter. dev must be
            // non-null, because DevType is read before any check.
            if (isMaptType(dev.DevType) || dev.DevType == DEVICES.HOCHIKI_LC
                || dev.DevType == DEVICES.UNITEST_LC || dev.DevType == DEVICES.PH_OUTPUT_VOLTAGE
                || dev.DevType == DEVICES.PH_OUTPUT_RELAY || dev.DevType == DEVICES.PH_INPUT
                || dev.DevType == DEVICES.PUMP_STATION_6 || dev.DevType == DEVICES.PUMP_STATION_3
                || dev.DevType == DEVICES.MODBUS_ADAPTER_RW)
                res = true;

            
            return res;
        }
        /// <summary>
        /// Возвращает признак пожарных сообщений
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static bool isFireNotices(ZBUS.NOTICES code)
        {
            // Returns true for NO_NOTICES and the three FIRE levels; every other notice returns
            // false.
            bool res = false;
            switch (code)
            {
                case ZBUS.NOTICES.NO_NOTICES:
                case ZBUS.NOTICES.FIRE_1:
                case ZBUS.NOTICES.FIRE_2:
                case ZBUS.NOTICES.FIRE_3:
                    res = true;
                    break;



            }
            return res;
        }

        /// <summary>
        /// Перечень типов ShIOBin по которым у выхода возможен тип управления (данных соответственно)=1
        /// 34->PH_SH_IO,35->PH_SH_IO_F,88->PH_SH_IO_F1
        /// </summary>
        /// <param name="typ"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public static bool ishasOutTyp(byte typ, byte k)
        {
            // True only when k is 1 and typ is one of the three codes listed in the summary. The
            // 34/35 branch and the 88 branch give the same result.
            bool re = false;
            switch (typ)
            {
                //  34->PH_SH_IO,
                //  35->PH_SH_IO_F,
                case 34:
                case 35:



                    if (k == 1)
                    {
                        re = true;
                    }
                    break;

                case 88:
                    if (k == 1)
                    {
                        re = true;
                    }

                    break;
                default:
                    break;

            }

            return re;
        }

        /// <summary>
        /// Проверяет является ли действие запросом журнала и возвращает состояние чтения журанал. Иначе NULL
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public static ActiveStateJur isJurnalReadTask(BaseAction task)
        {
            // Returns the journal-state object, of the kind that matches the journal being read,
            // for the device at index 0 of the task's list. It returns null when the command is
            // not a journal read or when no device is found at index 0. task must be non-null.
            ActiveStateJur TekStateMJ=  null;

            BaseDevice DevCurrent = null;


            switch (task.Command)
            {
                //Прочитать журнал неисправностей
                case SELECTED_ACTION.READ_JURNAL_FAULT:


                    DevCurrent = task.GetRefDevFromList(0);
                    if (DevCurrent != null)
                    {
                        TekStateMJ = DevCurrent.MJur;
                    }



                    break;

                //Прочитать журнал отключений
                case SELECTED_ACTION.READ_JURNAL_MASK:


                    DevCurrent = task.GetRefDevFromList(0);
                    if (DevCurrent != null)
                    {
                        TekStateMJ = DevCurrent.MaskJurr;
                    }

                    break;

                //Прочитать журнал пожаров

                case SELECTED_ACTION.READ_JURNAL_FIRE:


                    DevCurrent = task.GetRefDevFromList(0);
                    if (DevCurrent != null)
                    {
                        TekStateMJ = DevCurrent.FJur;
                    }




                    break;

                //Прочитать журнал автоматики

                case SELECTED_ACTION.READ_JURNAL_A:

                    DevCurrent = task.GetRefDevFromList(0);
                    if (DevCurrent != null)
                    {
                        TekStateMJ = DevCurrent.AbJur;
                    }




                    break;

                //Прочитать общий журнал

                case SELECTED_ACTION.READ_JURNAL:

                    // The general journal uses CommonJur; every other branch reads its own journal
                    // property from the same first device.
                    DevCurrent = task.GetRefDevFromList(0);



                    if (DevCurrent != null)
                    {
                        TekStateMJ = DevCurrent.CommonJur;
                    }


                    break;


                    


                default:

                    break;


            }


            return TekStateMJ;
        }

        /// <summary>
        /// Вернет количество выходных управляемых реле для Хочики
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte GetKolOut(HOCHIKIDEVICES obj)
        {
            // Table of controlled output counts for each device model. Models without a case, and
            // those listed with 0, have no outputs.
            byte kol = 0;
            switch (obj)
            {
                 case HOCHIKIDEVICES.ALG_E:
                                          
                    kol = 0;

                    break;

                case HOCHIKIDEVICES.CHQ_AB:

                    kol =1;

                    break;

                 case  HOCHIKIDEVICES.CHQ_B:

                    kol = 2;

                    break;

                 case HOCHIKIDEVICES.CHQ_BS_WS:

                    kol = 1;

                    break;
                    
                 case HOCHIKIDEVICES.CHQ_CP_HCP_E:

                    kol = 0;

                    break;

                 case HOCHIKIDEVICES.CHQ_MZ:

                    kol = 0;

                    break;

                 case HOCHIKIDEVICES.CHQ_R:

                    kol = 2;

                    break;

                 case HOCHIKIDEVICES.CHQ_S:

                    kol = 0;

                    break;

                 case HOCHIKIDEVICES.CHQ_SIO:

                    kol = 1;

                    break;

                 case HOCHIKIDEVICES.CHQ_Z_IS:

                    kol = 0;

                    break;

                 case HOCHIKIDEVICES.ACA_E:

                    kol = 0;

                    break;

                 case HOCHIKIDEVICES.ACB_E_ATG_E:

                    kol = 0;

                    break;

                 case HOCHIKIDEVICES.AIE_E:

                    kol = 0;

                    break;
                default:
                    kol = 0;
                    break;

            }

            return kol;
        }

        /// <summary>
        /// Вернет количество выходных управляемых реле для Unitest
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte GetKolOut(UNITESTDEVICES obj)
        {
            // Same kind of table for the second device family. Models without a case get 0, and
            // A16_Tk_3 has the most outputs, with 3.
            byte kol = 0;
            switch (obj)
            {
                 case UNITESTDEVICES.A16_Ipr:

                    kol =1;

                    break;

                 case UNITESTDEVICES.A16_Tk:

                    kol = 1;

                    break;

                 case UNITESTDEVICES.A16_Tk_3:

                    kol = 3;

                    break;

                 case UNITESTDEVICES.A16_UOP_B:

                    kol = 1;

                    break;

                 case UNITESTDEVICES.A16_Uop:

                    kol = 1;

                    break;

                 case UNITESTDEVICES.Ip101:

                    kol = 1;

                    break;

                 case UNITESTDEVICES.Ip212:

                    kol = 1;

                    break;

                 case UNITESTDEVICES.Ip435:

                    kol = 1;

                    break;

                 case UNITESTDEVICES.Makc_U:

                    kol = 2;

                    break;

               
                default:
                    kol = 0;
                    break;

            }

            return kol;
        }


        /// <summary>
        /// Примерный расчет номера свободной зоны в конфигурации
        /// </summary>
        /// <param name="sdata"></param>
        /// <param name="fadr">Адрес который не учитывается при поиске среди БУНС</param>
        /// <param name="isfree"></param>
        /// <returns></returns>
        public static object[] ZoneOtherDevice(CfgDataSet sdata, ulong fadr, bool isfree)
        {
            object[] resZones;



            int iRes = 0;
            // Allocates one slot per zone plus a leading 0 entry, so the array is always large
            // enough. Slots that are not filled stay null, so callers get a trailing run of nulls
            // rather than a shorter array.
            resZones = new object[sdata.zones_f.Rows.Count + 1];
            resZones[iRes++] = (ushort)0;

           


            // Zones are visited in ascending number order, so the collected numbers keep that
            // order. A zone counts as used as soon as one table refers to it, and each continue
            // skips the remaining tables.
            foreach (CfgDataSet.zones_fRow zrow in sdata.zones_f.Select("", "number ASC"))
            {

                //Для всех  известных устройств для зоновых устройств

                //для бунс - Площадки.
                CfgDataSet.ph_bunsRow[] bunsRow = (CfgDataSet.ph_bunsRow[])sdata.ph_buns.Select("(zone = " + zrow.number + ") AND (address <> " + fadr.ToString() + ")");

                // Pump-station rows are checked with the row at fadr excluded, so the station
                // whose zone is being chosen does not occupy its own zone.
                if (bunsRow.Length > 0)
                {
                    // When looking for used zones the number is recorded; when looking for free
                    // zones the used zone is skipped.
                    if (!isfree)
                        resZones[iRes++] = zrow.number;



                    continue;
                }

                //для мапт - ШС.
                CfgDataSet.ph_maptRow[] fem_foamRow = (CfgDataSet.ph_maptRow[])sdata.ph_mapt.Select("(zone = " + zrow.number + ")");

                // The FEM table and the input/output table are checked without an address
                // exclusion. In the two line-controller tables, only rows with isinput true make a
                // zone used.
                if (fem_foamRow.Length > 0)
                {
                    if (!isfree)
                        resZones[iRes++] = zrow.number;

                    continue;

                }

                //для ТКО. 
                CfgDataSet.ph_amin_ioRow[] amin_ioRow = (CfgDataSet.ph_amin_ioRow[])sdata.ph_amin_io.Select("(zone = " + zrow.number + ") ");

                if (amin_ioRow.Length > 0)
                {
                    if (!isfree)
                        resZones[iRes++] = zrow.number;



                    continue;
                }

                //для Хочик. 
                CfgDataSet.hochiki_ioRow[] hochiki_ioRow = (CfgDataSet.hochiki_ioRow[])sdata.hochiki_io.Select("(zone = " + zrow.number + ")  AND (isinput = true )");

                if (hochiki_ioRow.Length > 0)
                {
                    if (!isfree)
                        resZones[iRes++] = zrow.number;

                    continue;
                }

                //для Унитест. 
                CfgDataSet.unitest_ioRow[] unitest_ioRow = (CfgDataSet.unitest_ioRow[])sdata.unitest_io.Select("(zone = " + zrow.number + ")  AND (isinput = true )");

                if (unitest_ioRow.Length > 0)
                {
                    if (!isfree)
                        resZones[iRes++] = zrow.number;

                    continue;
                }


                // Reached only when no table uses the zone. Example: with zones 1, 2 and 3 and
                // zone 2 referenced by a FEM row, isfree true gives {0, 1, 3, null} and isfree
                // false gives {0, 2, null, null}.
                if (isfree)
                    resZones[iRes++] = zrow.number;

            }


            // resZones always has at least one element, so every used-zone query writes this log
            // entry; the text is built by getDataTextObj over the whole array, trailing nulls
            // included.
            if ((isfree == false) && (resZones.Length > 0))
            {
                PelreVikMain.AddUserLogEntry(string.Format("ZoneOtherDevice Проверяли зону контроля Бунс с адресом {0}. На данный момент заняты зоны {1} ",
                    fadr, ZBUS.StaticFunction.getDataTextObj(resZones)));


            }




            return resZones;

        }

        /// <summary>
        /// Время ожидания чтения после записи. Если 0 то не нужно.
        /// </summary>
        /// <param name="devType"></param>
        /// <returns></returns>
        public static int WaitReadAfterSave(ZBUS.DEVICES devType)
        {
            // The wait is 100 for routers, panels and adapters and 200 for pump stations. The pump
            // check comes second, so it would win for a type in both groups. All other types get
            // 0, which per the summary means no wait.
            int time = 0;
            //Необходимо время для того чтоб устройство вошло в рабочий режим.
            if (
                GetString.isCuType(devType)
                || GetString.isPoType(devType)
                || GetString.isAdapterType(devType))
            {
                time = 100;

            }
            if (
               devType == ZBUS.DEVICES.PUMP_STATION_6
               || devType == ZBUS.DEVICES.PUMP_STATION_3)
            {

                time = 200;

            }

            return time;
        }
        /// <summary>
        /// Function to decoding threshold to use for sensor
        /// </summary>
        /// <param name="type">Sensor type</param>
        /// <param name="value">Encoded value of threshold</param>
        /// <returns>Decoded threshold</returns>
        public static double DecodeSensorThreshold(HOCHIKIDEVICES type, byte value)
        {
            // Converts the raw threshold byte with a linear formula chosen by model; models
            // without a case give 0.
            switch (type)
            {
                case HOCHIKIDEVICES.ALG_E:
                case HOCHIKIDEVICES.ACA_E:
                    // Scales 0..255 to 0..5.1; for example, 255 gives 5.1 and 100 gives 2.0.
                    return value * 5.1 / 255;
                case HOCHIKIDEVICES.ACB_E_ATG_E:
                    // value / 2 is integer division on the byte, so odd values lose the half: 101
                    // gives 50 - 20 = 30, 0 gives -20, and 255 gives 107.
                    return value / 2 - 20;
                case HOCHIKIDEVICES.AIE_E:
                    // Scales 0..255 to 0..2.55; for example, 200 gives 2.0.
                    return value * 2.55 / 255;

                default:
                    return 0;
            }
        }
        /// <summary>
        /// Function to decoding gradient to use for sensor
        /// </summary>
        /// <param name="type">Sensor type</param>
        /// <param name="value">Encoded value of gradient</param>
        /// <returns>Decoded gradient</returns>
        public static double DecodeSensorGradient(HOCHIKIDEVICES type, byte value)
        {
            switch (type)
            {
                case HOCHIKIDEVICES.ACB_E_ATG_E:
                    // Integer division again, so 7 gives 3 rather than 3.5. Every other model
                    // gives 0.
                    return value / 2;
                
                default:
                    return 0;
            }
        }
        public static CfgDataSet.devicesRow FindDeviceForModbusConfig(CfgDataSet target, ulong device_address, byte typDev)
        {
            CfgDataSet.devicesRow RowRes = null;
            // FindByaddress is the typed-dataset lookup on the devices key and returns null when
            // no row has that address.
            RowRes = target.devices.FindByaddress(device_address);
            // A type mismatch only queues a warning message, with the address printed in hex; the
            // row is still returned, so callers that need a matching type have to compare it
            // themselves.
            if ((RowRes != null) && ((byte)ZBUSBase.GetCodeByTypeString(RowRes.type) != typDev))
            {
                PelreVikMain.AddMessage(string.Format("{0} FindDeviceForModbusConfig-> для {1:x} не совпал тип c {2} у устройства  {3} {4}", "_DRV_WARNING_ ", device_address, typDev, RowRes.type, ZBUSBase.GetCodeByTypeString(RowRes.type)));
            }

            return RowRes;
        }

        /// <summary>
        /// Определяет загружена ли зона по типу устройства
        /// </summary>
        /// <param name="target">конфигурация целиком</param>
        /// <param name="devOne">Устройство которому должна соответствоать всть зоны в конфигурации. Если дочерних нет, то все равно заполнена</param>
        /// <param name="zone_number">ззона очередная</param>
        /// <returns>Код типа прибора, загруженного в данную зону</returns>
        public static short FindTypZone(CfgDataSet target, CfgDataSet.devicesRow devOne,short zone_number)
        {
            Zone_Type_in_ModBus Typfin = Zone_Type_in_ModBus.Zone_Not;

            return (short)Typfin;
        }

        /// <summary>
        /// Searching inputted device(address) in list
        /// </summary>
        /// <param name="address"></param>
        /// <param name="lst"></param>
        /// <returns>null, if found outside else - return pointer </returns>
        public static BaseDevice FindInList(ulong address,List<BaseDevice> lst)
        {
            BaseDevice resDevice = null;

            // Linear scan in list order that returns the first device whose FullAdress equals
            // address, or null when none does; lst must be non-null.
            for (int k = 0; k < lst.Count; k++)
            {
                if (lst[k].FullAdress == address)
                {
                    resDevice = lst[k];
                    break;
                }

            }
            
            return resDevice;
        }

        /// <summary>
        /// Puts addRecord at the head of the queue by building a new queue: addRecord first, then
        /// every item dequeued from Qtarget in its original order. Because Qtarget is passed by
        /// ref, the caller's variable then points to the new queue, while the old queue object is
        /// left empty for any other reference that still holds it.
        /// </summary>
        public static void AddInBeginQueue(ref Queue<CommandSend> Qtarget, CommandSend addRecord)
        {
            Queue<CommandSend> qrez = new Queue<CommandSend>();
            // The count is taken before the loop because each Dequeue shrinks Qtarget as items
            // move across.
            int k = Qtarget.Count;
            qrez.Enqueue(addRecord);
            for (int i = 0; i < k; i++)
            {
                Qtarget.Peek();
                qrez.Enqueue(Qtarget.Dequeue());
            }
            Qtarget = qrez;
        }

        /// <summary>
        /// Проверяет соответствие типов и последних адресов в списке
        /// </summary>
        /// <param name="lstOsn"></param>
        /// <param name="lstRez"></param>
        /// <returns></returns>
        public static bool CompareBaseDeviceLst(List<ChildrnDeviceFind> lstOsn, List<ChildrnDeviceFind> lstRez)
        {
            // Checks that every device in lstOsn has a partner in lstRez with the same last
            // address byte and the same type; higher address bytes are ignored. The test runs one
            // way only: extra entries in lstRez do not matter, and several lstOsn entries may
            // match the same lstRez entry. An empty lstOsn returns true, and the first entry
            // without a partner ends the search with false.
            bool suss = true;
            bool find = false;
            //Отсечь по совпадению типа и них подчиненности адрес    

            for (int i = 0; i < lstOsn.Count; i++)
            {
                find = false;

                for (int k = 0; k < lstRez.Count; k++)
                {
                    if (lstOsn[i].Adress % 256 == lstRez[k].Adress % 256 && lstOsn[i].DevType == lstRez[k].DevType)
                    {
                        find = true;
                        break;
                    }


                }


                if (find == false)
                {
                    suss = false;
                    break;
                }
            }
            return suss;

        }

        /// <summary>
        /// Returns progress text for the stage flag of the running task: 1 identifying the device,
        /// 2 request sent, 3 answer received or preparation done, 4 waiting for journal pages, 5
        /// journal finished, 6 stopped by an error, 7 stopped by the operator. Any other flag
        /// returns an empty string.
        /// </summary>
        public static string GetTextForProgressLabel(int flag, BaseAction task)
        {
            string str = "";
            // Any exception while the text is built, for example a null task or device at stages 2
            // to 7, is passed to PelreVikMain.AddException, and the method returns whatever str
            // held before, usually empty.
            try
            {
                switch (flag)
                {

                    case 1:
                        // Only stage 1 checks task and its current device for null. Its fallback
                        // text depends on whether the command is a real operation or only a
                        // listener change or no action.
                        if (task != null)
                        {
                            if (task.DevCurrent != null)
                            {
                                str = String.Format("Идентификация устройства по адресу   {0} ",
                                   ZBUSBase.GetAddressString(task.DevCurrent.FullAdress));


                            }
                            else
                            {
                                if (task.Command != SELECTED_ACTION.CHANGE_LISTENERADRES &&
                                            task.Command != SELECTED_ACTION.NOT_SELECTED)
                                {
                                    str = "Нет запрошенных устройств";
                                }
                                else
                                {
                                    str = string.Format("Нет запрошенных операций");

                                }

                            }


                        }
                        else
                        {
                            str = string.Format("Нет запрошенных операций");


                        }


                        break;


                    case 2:

                        // The if-blocks test commands that exclude each other, so at most one of
                        // them sets str; a command with none, such as CHANGE_LISTENERADRES, leaves
                        // str empty.
                        if (task.Command == SELECTED_ACTION.READ_VERSION)
                        {

                            // Version requests name the device at CurrentDeviceInList, while the
                            // other stage-2 branches use DevCurrent.
                            str = String.Format("Запрос версии прошивки по адресу   {0}"
                                , ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress));
                        }

                        if (task.Command == SELECTED_ACTION.READ_JURNAL_FAULT)
                        {

                            str = String.Format("Запрос числа записей в журнале неисправности для адреса  {0}",
                                ZBUSBase.GetAddressString(task.DevCurrent.FullAdress));
                        }

                        if (task.Command == SELECTED_ACTION.READ_JURNAL_FIRE)
                        {
                            str = String.Format("Запрос числа записей в журнале пожаров для адреса  {0}",
                                ZBUSBase.GetAddressString(task.DevCurrent.FullAdress));
                        }



                        if (task.Command == SELECTED_ACTION.READ_JURNAL_MASK)
                        {

                            str = String.Format("Запрос числа записей в журнале отключений для адреса  {0}",
                                ZBUSBase.GetAddressString(task.DevCurrent.FullAdress));
                        }


                        if (task.Command == SELECTED_ACTION.READ_JURNAL_A)
                        {

                            str = String.Format("Запрос числа записей в журнале автоматики для адреса  {0}",
                                ZBUSBase.GetAddressString(task.DevCurrent.FullAdress));

                        }

                        if (task.Command == SELECTED_ACTION.READ_JURNAL)
                        {

                            str = String.Format("Запрос текущей позиции в общем  журнале  для адреса {0}",
                                ZBUSBase.GetAddressString(task.DevCurrent.FullAdress));

                        }

                        if (task.Command == SELECTED_ACTION.READ_CONFIG_ALL
                            || task.Command == SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT
                            || task.Command == SELECTED_ACTION.READ_CONFIG_SELECTED_OBJECT

                            || task.Command == SELECTED_ACTION.WRITE_CONFIG
                            || task.Command == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                        {

                            str = String.Format("Запрос типа устройства для адреса {0}",
                                ZBUSBase.GetAddressString(task.DevCurrent.FullAdress));


                        }


                        break;


                    case 3:


                        if (task.Command == SELECTED_ACTION.READ_VERSION)
                        {

                            str = String.Format("Получена версии прошивки от адреса   {0}"
                                , ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress));
                        }

                        if (task.Command == SELECTED_ACTION.READ_JURNAL_FAULT)
                        {

                            str = String.Format("Получена число записей в журнале неисправности {1} от адреса   {0}",
                                ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                                task.GetRefDevFromList(task.CurrentDeviceInList).MJur.KolPage);
                        }


                        if (task.Command == SELECTED_ACTION.READ_JURNAL_FIRE)
                        {
                            str = String.Format("Получена число записей в журнале пожаров {1} от адреса   {0}",
                                ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                                task.GetRefDevFromList(task.CurrentDeviceInList).FJur.KolPage);
                        }

                        if (task.Command == SELECTED_ACTION.READ_JURNAL_A)
                        {

                            str = String.Format("Получена число записей в журнале автоматики {1} от адреса   {0}",
                                ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                                task.GetRefDevFromList(task.CurrentDeviceInList).AbJur.KolPage);
                        }

                        if (task.Command == SELECTED_ACTION.READ_JURNAL_MASK)
                        {

                            str = String.Format("Получена число записей в журнале отключений {1} от адреса   {0}",
                                ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                                task.GetRefDevFromList(task.CurrentDeviceInList).MaskJurr.KolPage);
                        }

                        if (task.Command == SELECTED_ACTION.READ_JURNAL)
                        {

                            // At stage 3 the general journal shows KolPage, while stages 4 to 7
                            // show CommonJur.MAX_SIZE_JUR as the page total.
                            str = String.Format("Получена текущая позиция в общем журнале  {1} от адреса   {0}",
                                ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                                task.GetRefDevFromList(task.CurrentDeviceInList).CommonJur.KolPage);
                
                        }

                        if (task.Command == SELECTED_ACTION.READ_CONFIG_ALL
                           || task.Command == SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT
                           || task.Command == SELECTED_ACTION.READ_CONFIG_SELECTED_OBJECT)
                        {

                            str = String.Format("Подготовка к чтению страниц конфигурации для {0} проведена", 
                                ZBUSBase.GetAddressString(task.DevCurrent.FullAdress));
                        }

                        if (task.Command == SELECTED_ACTION.WRITE_CONFIG
                           || task.Command == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                        {

                            str = String.Format("Подготовка к записи страниц конфигурации для {0} проведена",
                                ZBUSBase.GetAddressString(task.DevCurrent.FullAdress));
                        }

                        break;


                    // Stage 4 has texts only for the five journal reads; config reads and writes
                    // get an empty string here.
                    case 4:

                        if (task.Command == SELECTED_ACTION.READ_JURNAL)
                        {

                            str = String.Format("Ожидания окончания чтения общего журнала (всего страниц {1})  от адреса   {0}"
                                , ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress)
                                , (task.GetRefDevFromList(task.CurrentDeviceInList).CommonJur.MAX_SIZE_JUR));
                        }

                        if (task.Command == SELECTED_ACTION.READ_JURNAL_FAULT)
                        {

                            str = String.Format("Ожидания окончания чтения журнала неисправности (всего страниц {1})  от адреса   {0}",
                                ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                                task.GetRefDevFromList(task.CurrentDeviceInList).MJur.KolPage);
                        }


                        if (task.Command == SELECTED_ACTION.READ_JURNAL_FIRE)
                        {
                            str = String.Format("Ожидания окончания чтения журнала пожаров (всего страниц {1})  от адреса   {0}",
                                ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                               task.GetRefDevFromList(task.CurrentDeviceInList).FJur.KolPage);
                        }
                        if (task.Command == SELECTED_ACTION.READ_JURNAL_MASK)
                        {
                            str = String.Format("Ожидания окончания чтения журнала отключений (всего страниц {1})  от адреса   {0}",
                                ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                               task.GetRefDevFromList(task.CurrentDeviceInList).MaskJurr.KolPage);
                        }

                        if (task.Command == SELECTED_ACTION.READ_JURNAL_A)
                        {

                            str = String.Format("Ожидания окончания чтения журнала автоматикии (всего страниц {1})  от адреса   {0}",
                               ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                               task.GetRefDevFromList(task.CurrentDeviceInList).AbJur.KolPage);
                        }


                        break;


                    // Stage 5 reports success for journal reads only; a successful config read or
                    // write produces no text at this stage.
                    case 5:

                        if (task.Command == SELECTED_ACTION.READ_JURNAL)
                        {

                            str = String.Format("Чтения общего журнала завершено успешно(всего страниц {1})  от адреса   {0}",
                                ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                                task.GetRefDevFromList(task.CurrentDeviceInList).CommonJur.MAX_SIZE_JUR);
                        }

                        if (task.Command == SELECTED_ACTION.READ_JURNAL_FAULT)
                        {

                            str = String.Format("Чтения журнала неисправности завершено успешно (всего страниц {1})  от адреса   {0}",
                                ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                                task.GetRefDevFromList(task.CurrentDeviceInList).MJur.KolPage);
                        }

                        if (task.Command == SELECTED_ACTION.READ_JURNAL_A)
                        {

                            str = String.Format("Чтения журнала автоматики завершено успешно (всего страниц {1})  от адреса   {0}",
                                ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                                task.GetRefDevFromList(task.CurrentDeviceInList).AbJur.KolPage);
                        }

                        if (task.Command == SELECTED_ACTION.READ_JURNAL_FIRE)
                        {

                            str = String.Format("Чтения журнала пожаров завершено успешно (всего страниц {1})  от адреса   {0}",
                               ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                               task.GetRefDevFromList(task.CurrentDeviceInList).FJur.KolPage);
                        }
                        if (task.Command == SELECTED_ACTION.READ_JURNAL_MASK)
                        {

                            str = String.Format("Чтения журнала отключений завершено успешно (всего страниц {1})  от адреса   {0}",
                               ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                               task.GetRefDevFromList(task.CurrentDeviceInList).MaskJurr.KolPage);
                        }


                        break;


                    // Stages 6 and 7 also cover config reads and writes. Reads name the device at
                    // CurrentDeviceInList, and writes name DevCurrent.
                    case 6:

                        if (task.Command == SELECTED_ACTION.READ_JURNAL)
                        {

                            str = String.Format("Чтения общего журнала завершено из-за возникшей ошибки(всего страниц {1})  от адреса   {0}",
                                ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                                task.GetRefDevFromList(task.CurrentDeviceInList).CommonJur.MAX_SIZE_JUR);
                        }

                        if (task.Command == SELECTED_ACTION.READ_JURNAL_FAULT)
                        {

                            str = String.Format("Чтения журнала неисправности завершено из-за возникшей ошибки (всего страниц {1})  от адреса   {0}"
                            , ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                                task.GetRefDevFromList(task.CurrentDeviceInList).MJur.KolPage);
                        }
                        if (task.Command == SELECTED_ACTION.READ_JURNAL_MASK)
                        {

                            str = String.Format("Чтения журнала отключений завершено из-за возникшей ошибки (всего страниц {1})  от адреса   {0}"
                            , ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                                task.GetRefDevFromList(task.CurrentDeviceInList).MaskJurr.KolPage);
                        }


                        if (task.Command == SELECTED_ACTION.READ_JURNAL_FIRE)
                        {

                            str = String.Format("Чтения журнала пожаров завершено из-за возникшей ошибки (всего страниц {1})  от адреса   {0}",
                               ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                               task.GetRefDevFromList(task.CurrentDeviceInList).FJur.KolPage);
                        }
                        if (task.Command == SELECTED_ACTION.READ_JURNAL_A)
                        {

                            str = String.Format("Чтения журнала автоматики завершено из-за возникшей ошибки (всего страниц {1})  от адреса   {0}",
                               ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                               task.GetRefDevFromList(task.CurrentDeviceInList).AbJur.KolPage);
                        }

                        if (task.Command == SELECTED_ACTION.READ_CONFIG_ALL
                             || task.Command == SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT
                             || task.Command == SELECTED_ACTION.READ_CONFIG_SELECTED_OBJECT)
                        {

                            str = String.Format("Чтения конфигурации завершено из-за возникшей ошибки  от адреса   {0}"
                            , ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress)
                             );
                        }

                        if (task.Command == SELECTED_ACTION.WRITE_CONFIG
                             || task.Command == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                        {

                            str = String.Format("Запись конфмгурации завершена из-за возникшей ошибки   от адреса   {0} ",
                                ZBUSBase.GetAddressString(task.DevCurrent.FullAdress));
                        }


                        break;


                    case 7:

                        if (task.Command == SELECTED_ACTION.READ_JURNAL)
                        {

                            str = String.Format("Чтения общего журнала завершено по требованию оператора(всего страниц {1})  от адреса   {0}",
                                ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                                task.GetRefDevFromList(task.CurrentDeviceInList).CommonJur.MAX_SIZE_JUR);
                        }

                        if (task.Command == SELECTED_ACTION.READ_JURNAL_FAULT)
                        {

                            str = String.Format("Чтения журнала неисправности завершено по требованию оператора (всего страниц {1})  от адреса   {0}"
                            , ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                                task.GetRefDevFromList(task.CurrentDeviceInList).MJur.KolPage);
                        }

                        if (task.Command == SELECTED_ACTION.READ_JURNAL_A)
                        {

                            str = String.Format("Чтения журнала автоматики завершено по требованию оператора (всего страниц {1})  от адреса   {0}",
                               ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                               task.GetRefDevFromList(task.CurrentDeviceInList).AbJur.KolPage);
                        }

                        if (task.Command == SELECTED_ACTION.READ_JURNAL_FIRE)
                        {

                            str = String.Format("Чтения журнала пожаров завершено по требованию оператора (всего страниц {1})  от адреса   {0}",
                               ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                               task.GetRefDevFromList(task.CurrentDeviceInList).FJur.KolPage);
                        }
                        if (task.Command == SELECTED_ACTION.READ_JURNAL_MASK)
                        {

                            str = String.Format("Чтения журнала отключений завершено по требованию оператора (всего страниц {1})  от адреса   {0}"
                            , ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress),
                                task.GetRefDevFromList(task.CurrentDeviceInList).MaskJurr.KolPage);
                        }

                        if (task.Command == SELECTED_ACTION.READ_CONFIG_ALL
                             || task.Command == SELECTED_ACTION.READ_CONFIG_CHECKED_OBJECT
                             || task.Command == SELECTED_ACTION.READ_CONFIG_SELECTED_OBJECT)
                        {

                            str = String.Format("Чтения конфигурации завершено по требованию оператора от адреса   {0}"
                            , ZBUSBase.GetAddressString(task.GetRefDevFromList(task.CurrentDeviceInList).FullAdress));
                        }

                        if (task.Command == SELECTED_ACTION.WRITE_CONFIG
                             || task.Command == SELECTED_ACTION.WRITE_CONFIG_AND_VERIFI)
                        {

                            str = String.Format("Запись конфмгурации завершена по требованию оператора  от адреса   {0} ",
                            ZBUSBase.GetAddressString(task.DevCurrent.FullAdress));
                        }
                        break;


                }




            }
            catch (Exception ex)
            {


                PelreVikMain.AddException(ex);


            }

            return str;
        }


        /// <summary>
        /// Форматирует строку для TreeNode
        /// </summary>
        /// <param name="AdapterAddress"></param>
        /// <param name="fullAddress"></param>
        /// <param name="dType"></param>
        /// <param name="dop_str">Дополнительная строка название.</param>
        /// <returns></returns>
        public static string FormingTextForAdresAndDescription(ulong AdapterAddress, ulong fullAddress,
            ZBUS.DEVICES dType,string dop_str)
        {
            // The caption is the device address, prefixed with the decimal adapter number and a
            // colon when AdapterAddress is nonzero, unless the node is the adapter itself (same
            // address and an adapter type). Example: AdapterAddress 5 with a non-adapter device
            // gives "5:" before the address string, followed by " -> " and dop_str.
            string str = ZBUSBase.GetAddressString(fullAddress);
            if (AdapterAddress > 0)
                if (AdapterAddress != fullAddress || !GetString.isAdapterType(dType))
                {
                    str = AdapterAddress.ToString() + ":" + ZBUSBase.GetAddressString(fullAddress);
                }
            str += string.Format(" -> {0}", dop_str);
            return str;
        }
        /// <summary>
        /// Форматирует строку для TreeNode без типа
        /// </summary>
        /// <param name="AdapterAddress"></param>
        /// <param name="fullAddress"></param>
        /// <param name="dType"></param>
        /// <returns></returns>
        public static string FormingNameForNode(ulong AdapterAddress, ulong fullAddress,
            ZBUS.DEVICES dType)
        {
            // Uses the same prefix rule as FormingTextForAdresAndDescription but omits the
            // description, so both captions show a device's address the same way.
            string str = ZBUSBase.GetAddressString(fullAddress);
            if (AdapterAddress > 0)
                if (AdapterAddress != fullAddress || !GetString.isAdapterType(dType))
                {
                    str = AdapterAddress.ToString() + ":" + ZBUSBase.GetAddressString(fullAddress);
                }
           
            return str;
        }

        /// <summary>
        /// Builds the short node name for the write tree and, when sp is given, appends the raw
        /// address in hex followed by that name. Under an adapter home device, every other device
        /// gets the home's last byte as a prefix and keeps its full address; otherwise the address
        /// is shortened with CorrAddresIfNotMainInFile going down. The device type is added as its
        /// numeric code.
        /// </summary>
        public static string FormingNameForWriteNode(DEVICES homeType, ulong selectForHomeDeviceAdress,
           ulong Address, ZBUS.DEVICES dType, StringBuilder sp)
        {
            string str = "";

            // sdv starts as the home device's last byte for the prefix, and the branches then
            // reuse it for the displayed address.
            ulong sdv = selectForHomeDeviceAdress % 256;
            if (isAdapterType(homeType) && (selectForHomeDeviceAdress != Address))
            {
                str = sdv.ToString() + ":";
                sdv = Address;

            }
            else
            {
                // Example: home 0x0305 and address 0x030507 display 0x0507, with the home's
                // leading byte removed.
                sdv = CorrAddresIfNotMainInFile(selectForHomeDeviceAdress, Address, true);
            }

            str += ZBUSBase.GetAddressString(sdv);


            str += string.Format(":{0}", (byte)dType);

            if (sp != null)
            {
                sp.AppendFormat(" {0:x} ({1})", Address, str);

            }

            return str;
        }
        /// <summary>
        /// Text variant of FormingNameForWriteNode. The adapter prefix also applies at the home
        /// adapter's own address when dType is not an adapter type, the type is shown as its type
        /// string, and sp receives only the caption in parentheses.
        /// </summary>
        public static string FormingTextForWriteNode(DEVICES homeType, ulong selectForHomeDeviceAdress,
           ulong Address, ZBUS.DEVICES dType, StringBuilder sp)
        {
            string str = "";

            ulong sdv = selectForHomeDeviceAdress % 256;
            if (isAdapterType(homeType)
                && (selectForHomeDeviceAdress != Address || !GetString.isAdapterType(dType)))
            {
                str = sdv.ToString() + ":";
                sdv = Address;
            }
            else
            {
                sdv = CorrAddresIfNotMainInFile(  selectForHomeDeviceAdress,Address, true);
            }
            str += ZBUSBase.GetAddressString(sdv);

            str += string.Format(":{0}", ZBUSBase.GetTypeStringByCode(dType));

            if (sp != null)
            {
                sp.AppendFormat(" ({0})", str);

            }

            return str;
        }
        /// <summary>
        /// Формирует номер индекса Image для чтения
        /// </summary>
        /// <param name="stP"></param>
        /// <returns></returns>
        public static int SelectImageIndexForStateProg(StateProg stP)
        {
            // Image index for read states: 0..4 and 6..8 in the order of the cases, with 5 not
            // produced here. Any other state, write states included, gives -1.
            int index = -1;
            switch (stP)
            {
                case StateProg.NOT_READED: index = 0; break;
                case StateProg.READED_ERROR: index = 1; break;
                case StateProg.READED_NOT_EQUAL: index = 2; break;
                case StateProg.READED_OK: index = 3; break;
                case StateProg.NOT_EXIST: index = 4; break;


                case StateProg.NEW_DEVICE_NOT_READER: index = 6; break;
                case StateProg.NEW_DEVICE_READER_ERROR: index = 7; break;
                case StateProg.NEW_DEVICE_OK: index = 8; break;
            }

            return index;
           

        }
        /// <summary>
        /// Формирует номер индекса Image для записи
        /// </summary>
        /// <param name="stP"></param>
        /// <returns></returns>
        public static int SelectImageIndexForStateWriteProg(StateProg stP)
        {
            // Image index for write states. The numbering does not follow the case order (WRITED
            // 3, Type_Error 2, the two verify states 4 and 5). InterfaceParam_Error and every read
            // state give -1.
            int index = -1;
            switch (stP)
            {
                case StateProg.NOT_WRITED: index = 0; break;
                case StateProg.WRITED_ERROR: index = 1; break;
                case StateProg.WRITED_VERIFI_NO: index = 4; break;
                case StateProg.WRITED_VERIFI_YES: index = 5; break;
                case StateProg.WRITED: index = 3; break;
                case StateProg.Type_Error: index = 2; break;
                
            }

            return index;
        }

        /// <summary>
        /// Finds the tree node keyed by the address and reports whether it is struck out. The key
        /// is the decimal address, with the decimal adapter number written directly in front when
        /// AdapterAddress is nonzero; adapter 5 and address 18 give "518". Find searches every
        /// level by node Name and the first hit is used. A device with no node counts as struck
        /// out, and a node without its own NodeFont counts as not struck out.
        /// </summary>
        public static bool isDeviceStrickOut(byte AdapterAddress, ulong address, TreeView NTree)
        {
            bool res = false;
            string prefAdr = "";
            if (AdapterAddress == 0)
                prefAdr = address.ToString();
            else
                prefAdr = AdapterAddress.ToString() + address.ToString();

            TreeNode[] searchTnode = NTree.Nodes.Find(prefAdr, true);



            TreeNode tnSerach = null;
            if (searchTnode != null && searchTnode.Length > 0)
                tnSerach = searchTnode[0];

            if (tnSerach != null)
            {
                if (tnSerach.NodeFont != null)
                {
                    if (tnSerach.NodeFont.Strikeout == true)
                    {
                        res = true;
                    }

                }
            }
            else
            {
                res = true;
            }

            return res;
        }


        /// <summary>
        /// Variant based on a set: strickedAll maps a parent address to the last bytes of its
        /// struck-out children. It returns true only when the parent has an entry and address % 256
        /// is in that list. A null map, a missing parent or a null list give false.
        /// </summary>
        public static bool isDeviceStrickOut(ulong ParentAddress, ulong address,
            SortedList<ulong,List<byte> > strickedAll)
        {
            bool res = false;
            List<byte> targLst=null;


            if ((strickedAll != null) && (strickedAll.ContainsKey(ParentAddress)))
            {
                strickedAll.TryGetValue(ParentAddress, out targLst);
                byte targ = (byte)(address%256);
                if (targLst != null)
                {



                    for (int k=0;k<targLst.Count;k++)
                    {
                        if (targ == targLst[k])
                        {

                            res = true;
                            break;

                        }

                    }
                }
               
            }



            return res;
        }

        /// <summary>
        /// Вернет название шлейфа МАПТ по его номеру.
        /// </summary>
        /// <param name="num_sh"></param>
        /// <returns></returns>
        public static string NameOpisShForMapt(int num_sh)
        {


            // Line names for numbers 1..14: four ОП, then eight ШС, then two ПТ, in that order.
            // Any other number gives an empty string.
            string res = "";
            switch (num_sh)
            {

                case 1:

                    res = "ОП1";
                    break;

                case 2:

                    res = "ОП2";
                    break;

                case 3:

                    res = "ОП3";
                    break;

                case 4:

                    res = "ОП4";
                    break;

                case 5:

                    res = "ШС1";
                    break;


                case 6:

                    res = "ШС2";
                    break;


                case 7:

                    res = "ШС3";
                    break;


                case 8:

                    res = "ШС4";
                    break;

                case 9:

                    res = "ШС5";
                    break;


                case 10:

                    res = "ШС6";
                    break;


                case 11:

                    res = "ШС7";
                    break;


                case 12:

                    res = "ШС8";
                    break;

                case 13:

                    res = "ПТ1";
                    break;


                case 14:

                    res = "ПТ2";
                    break;

            }

            return res;
        }

        /// <summary>
        /// Builds the report path into flnm from settings: the default report folder with a
        /// separator ensured at its end, then the incoming flnm, then name prefixed with the
        /// configured start text. Example: folder "reports", prefix "A_", empty flnm and name
        /// "jur_a_c.htm" give "reports" plus the separator plus "A_jur_a_c.htm". An empty folder
        /// setting adds no folder part.
        /// </summary>
        public static bool NameFile(string name, ref string flnm)
        {


            string path = "";
            string defpath = PelreVik.Properties.Settings.Default.ReportPathTextBox;
            string beginName = PelreVik.Properties.Settings.Default.BeginNameReport;

            if (defpath.Length > 0)
            {
                if (defpath[defpath.Length - 1] == Path.DirectorySeparatorChar)
                {
                    path = defpath;
                }
                else
                {
                    path = defpath + Path.DirectorySeparatorChar;
                }
            }

            if (beginName.Length > 0)
            {
                name = beginName  + name;
            }

            flnm = path + flnm;


            flnm = flnm + name;



            PelreVikMain.AddUserLogEntry(string.Format("ReadWriteForm: путь  по умолчаuию {0} имя файла отчета  {1}", 
                path, flnm));

            bool res = true;
            // Returns false only when the joined name is empty, that is when every part was empty;
            // the path is not checked on disk.
            if ((flnm == null) || (flnm.Length == 0))
            {
                res = false;
            }


            return res;
        }

        /// <summary>
        /// Запрашивает у пользователя куда сохранить файл. Возвращает полный путь к нему. Null - отмена операции
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetTargetFileNameFromReport(SELECTED_REPORT code)
        {
            // Shows a save dialog and returns the chosen full path, or null when the user does not
            // confirm.
            SaveFileDialog FileSD = new SaveFileDialog();


            FileSD.AddExtension = true;
            FileSD.CheckFileExists = false;
            FileSD.CheckPathExists = true;

            // History reports are offered as text files, and every other report kind as html.
            if (code != SELECTED_REPORT.History)
            {
                FileSD.DefaultExt = "html";
                FileSD.Filter = "Файлы отчетов (*.html)|*.html|Все файлы (*.*)|*.*";
            }
            else
            {
                FileSD.DefaultExt = "txt";
                FileSD.Filter = "Файлы отчетов (*.txt)|*.txt|Все файлы (*.*)|*.*";
            }

            FileSD.InitialDirectory = PelreVik.Properties.Settings.Default.ReportPathTextBox;

            FileSD.Title = "Открыть";


            FileSD.ValidateNames = true;


            // ShowDialog blocks until the dialog closes; any result other than OK is treated as a
            // cancel.
            if (FileSD.ShowDialog() == DialogResult.OK)
            {
                // With AutoSaveSelectedPath on, the chosen folder becomes the default report
                // folder, which NameFile and the next dialog's InitialDirectory read; this method
                // only assigns the in-memory setting.
                if (PelreVik.Properties.Settings.Default.AutoSaveSelectedPath)
                {
                    string pathshort = System.IO.Path.GetDirectoryName(FileSD.FileName);

                    PelreVik.Properties.Settings.Default.ReportPathTextBox = pathshort;
                   
                    
                }
                return FileSD.FileName;
            }
            else
            {
                return null;

            }
        }
        

    }
}
