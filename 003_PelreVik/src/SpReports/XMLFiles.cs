/*
 * Moves connection settings between the connectParam.xml file beside the running assembly and a
 * SelectComAndAdressForm dialog. ReadSettingsFile loads the file, finds the conninfo root and
 * passes each recognised child value to a dialog setter, skipping values that fail to parse.
 * UpdateSettingsFile does the reverse: it creates the file with an empty conninfo root if it is
 * absent, clears that root, rebuilds every child from the dialog getters and saves. Both methods
 * share the element names, the true/false argument choosing the main or reserve connection, and
 * the 1/2/3 port selectors, so a change to any of these in one method must be matched in the
 * other.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Reflection;
using ZBUSServer;
using PelreVik.Common_forms;
namespace SpReports
{
    class XMLFiles
    {
        /// <summary>
        /// Name only; both public methods join it to the directory of the executing assembly.
        /// </summary>
        private static string nameFil = "connectParam.xml"; 

        //функция чтения файла с настройками подключения
        public static bool ReadSettingsFile(SelectComAndAdressForm dlg)
        {
            // Stays false when the file does not exist, so a missing file returns false without
            // any message.
            bool ret_val = false;
            try
            {
                string execPath = Assembly.GetExecutingAssembly().Location;// Путь к файлу с настройками запущенного приложения   
                // Cutting just after the last separator keeps it, so a location like dir\app.exe
                // becomes dir\connectParam.xml.
                execPath = execPath.Substring(0, execPath.LastIndexOf(Path.DirectorySeparatorChar) + 1) + nameFil;
                if (File.Exists(execPath))
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, Load fetches no external DTDs or entities that the file
                    // refers to.
                    doc.XmlResolver = null;
                    doc.Load(execPath);

                    //чтение корневого узла
                    XmlNodeList xnl = doc.ChildNodes;
                    // The document's children include the declaration and comment nodes, so
                    // everything except the conninfo element is skipped.
                    foreach (XmlNode xmln in xnl)
                    {
                      if (xmln.Name != "conninfo")
                            continue;
                        //просмотр дочерних узлов корневого узла
                        xnl = xmln.ChildNodes;
                        // xnl now holds conninfo's children, but the outer foreach is unaffected
                        // because its enumerator was taken from the original list. Children whose
                        // names match none of the checks below are ignored.
                        foreach (XmlNode xn in xnl)
                        {
                            // Only the text 1 gives true. 0, any other number, or text that
                            // Int32.Parse rejects all give false, and setRezExist is called in
                            // every case.
                            if (xn.Name == "portRezExist")//признак того, что необходимо резервное подключение
                            {
                                bool res = false;
                                try
                                {
                                    int resInt = Int32.Parse(xn.InnerText);
                                    if (resInt == 1)
                                        res = true;
                                }
                                catch (Exception) { }
                                dlg.setRezExist(res);
                                continue;
                            }
                            // Parsed the same way as portRezExist: only 1 sets the flag, and the
                            // setter is always called.
                            if (xn.Name == "chekHistory")//признак того, что  запись в файл input.txt не производится
                            {
                                bool chek = false;
                                try
                                {
                                    int chekInt = Int32.Parse(xn.InnerText);
                                    if (chekInt == 1)
                                        chek = true;
                                }
                                catch (Exception) { }
                                dlg.setCheckHistory(chek);
                                continue;
                            }
                            // The text is passed through as is, so an empty element yields an
                            // empty name.
                            if (xn.Name == "nameFileConf")//Имя файла конфигурации устройства
                            {
                                dlg.SetFileName(xn.InnerText);
                                continue;
                            }
                            if (xn.Name == "nameFileHistoryConf")//Имя файла для записи истории протокола
                            {
                                dlg.SetHistoryFileName(xn.InnerText);
                                continue;
                            }

                            //настроечные параметры основного соединения
                            if (xn.Name == "portInfoOsn")
                            {
                                // Main-connection group: each known child is applied with true as
                                // the first argument, and unknown child names fall through the
                                // switch.
                                XmlNodeList xnd = xn.ChildNodes;
                                foreach (XmlNode xndd in xnd)
                                {
                                    switch (xndd.Name)
                                    {
                                        // TryParse accepts a member name or a number. When it
                                        // fails it sets ct to ConnectType's zero value and returns
                                        // false, and SetCType is still called with that value.
                                        case "cType": ConnectType ct = ConnectType.RS232;
                                            try
                                            {
                                                Enum.TryParse(xndd.InnerText, out ct);
                                            }
                                            catch (Exception) { };
                                            dlg.SetCType(true, ct);
                                            break;
                                        // uint.Parse throws on empty, negative, non-numeric or
                                        // over-range text. The empty catch then skips the setter,
                                        // so the dialog does not receive this field.
                                        case "portCOM": try
                                            {
                                                uint portRS = uint.Parse(xndd.InnerText);
                                                // Selector 1 is the RS 232 port. UpdateSettingsFile
                                                // reads it back with the same number, just as 2 is
                                                // the Ethernet port and 3 the USB device number.
                                                dlg.SetNumPOrt(true, 1, portRS);
                                            }
                                            catch (Exception) { }
                                            break;
                                        case "IPadrOsn": try
                                            {
                                                // The address must be stored as one unsigned
                                                // integer; dotted text fails uint.Parse and is
                                                // skipped.
                                                uint adrIP = uint.Parse(xndd.InnerText);
                                                dlg.SetIPAdr(true, adrIP);
                                            }
                                            catch (Exception) { }
                                            break;
                                        case "portP": try
                                            {
                                                uint portEth = uint.Parse(xndd.InnerText);
                                                dlg.SetNumPOrt(true, 2, portEth);
                                            }
                                            catch (Exception) { }
                                            break;
                                        case "portO": try
                                            {
                                                uint portUsb = uint.Parse(xndd.InnerText);
                                                dlg.SetNumPOrt(true, 3, portUsb);
                                            }
                                            catch (Exception) { }
                                            break;
                                    }
                                }
                            }
                            if (xn.Name == "portInfoRez")
                            {
                                // Mirrors the main group with Rez-suffixed names and false as the
                                // first argument, which directs each value to the reserve
                                // connection.
                                XmlNodeList xnd = xn.ChildNodes;
                                foreach (XmlNode xndd in xnd)
                                {
                                    switch (xndd.Name)
                                    {
                                        case "cTypeRez": ConnectType ct = ConnectType.RS232;
                                            try
                                            {
                                                Enum.TryParse(xndd.InnerText, out ct);
                                            }
                                            catch (Exception) { }
                                            dlg.SetCType(false, ct);
                                            break;
                                        case "portCOMRez": try
                                            {
                                                uint portRS = uint.Parse(xndd.InnerText);
                                                dlg.SetNumPOrt(false, 1, portRS);
                                            }
                                            catch (Exception) { }
                                            break;
                                        case "IPadrOsnRez": try
                                            {
                                                uint adrIP = uint.Parse(xndd.InnerText);
                                                dlg.SetIPAdr(false, adrIP);
                                            }
                                            catch (Exception) { }
                                            break;
                                        case "portPRez": try
                                            {
                                                uint portEth = uint.Parse(xndd.InnerText);
                                                dlg.SetNumPOrt(false, 2, portEth);
                                            }
                                            catch (Exception) { }
                                            break;
                                        case "portORez": try
                                            {
                                                uint portUsb = uint.Parse(xndd.InnerText);
                                                dlg.SetNumPOrt(false, 3, portUsb);
                                            }
                                            catch (Exception) { }
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    // Reached only when the file existed and loaded. Exceptions from the dialog
                    // setters, and any other than the two caught below, propagate to the caller.
                    ret_val =  true;
                }
            }
            catch (FileNotFoundException)
            {
                // Also reached if the file disappears between the Exists check and Load.
                MessageBox.Show("Файл \"connectParam.xml\" не найден или поврежден. Переустановите приложение.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (XmlException)
            {
                // Malformed XML gets the same message as a missing file: not found or damaged,
                // reinstall the application.
                MessageBox.Show("Файл \"connectParam.xml\" не найден или поврежден. Переустановите приложение.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return ret_val;
        }

        //функция создает ненайденный файл настроек подключения
        private static void CreateSettingsFile(string path)
        {  
            // Creates or overwrites the file with a declaration, a comment and an empty conninfo
            // root, which is all UpdateSettingsFile needs to find and fill. Close flushes it to
            // disk.
            XmlTextWriter tw = new XmlTextWriter(Path.Combine(path, nameFil), Encoding.UTF8);
            tw.Formatting = Formatting.Indented;
            //Write the Xml declaration. The attributes are case sensitive.
            tw.WriteStartDocument();
            //Write a comment.
            tw.WriteComment("Calvanex 3.1* connectParam file");
            //Write the root element.
            tw.WriteStartElement("conninfo");
            tw.WriteEndElement();
            tw.Close();
        }

        //функция обновления файла с настройками подключения
        public static void UpdateSettingsFile(SelectComAndAdressForm dlg)
        {
                string execPath = Assembly.GetExecutingAssembly().Location;// Путь к файлу с настройками запущенного приложения   
                execPath = execPath.Substring(0, execPath.LastIndexOf(Path.DirectorySeparatorChar) + 1) + nameFil;

            // When the file is absent, the directory is recomputed without the name and the
            // skeleton is written there. The name is then added back so Load below opens that new
            // file.
            if (!File.Exists(execPath))
            {
                execPath = Assembly.GetExecutingAssembly().Location;
                execPath = execPath.Substring(0, execPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                CreateSettingsFile(execPath);
                execPath += nameFil;
            }
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                // Unlike in ReadSettingsFile, load errors here are not caught and reach the
                // caller.
                doc.Load(execPath);
                //чтение корневого узла
                XmlNodeList xnl = doc.ChildNodes;
                foreach (XmlNode xmln in xnl)
                {
                    // Only a conninfo root is rebuilt; under any other root name nothing changes
                    // and the file is saved as loaded.
                    if (xmln.Name == "conninfo")
                    {
                        XmlNode xn = xmln;
                        // RemoveAll drops the root's children and attributes, so every setting
                        // below is written fresh and nothing from the old file remains.
                        xn.RemoveAll();
                        //настроечные параметры основного соединения
                        XmlElement newelemOut = doc.CreateElement("portInfoOsn");
                        // Here conninfo is the document's root element, so DocumentElement is the
                        // node just cleared. LastChild then refers to the group just appended,
                        // which is how each inner element lands inside portInfoOsn.
                        doc.DocumentElement.AppendChild(newelemOut);
                        XmlElement newelemIn = doc.CreateElement("cType");
                        newelemIn.InnerText = dlg.GetCType(true);
                        doc.DocumentElement.LastChild.AppendChild(newelemIn);
                        newelemIn = doc.CreateElement("portCOM"); //RS 232
                        newelemIn.InnerText = dlg.GetNumPOrt(true, 1);
                        doc.DocumentElement.LastChild.AppendChild(newelemIn);
                        newelemIn = doc.CreateElement("IPadrOsn"); //Ethernet IP adress
                        newelemIn.InnerText = dlg.GetIPAdr(true);
                        doc.DocumentElement.LastChild.AppendChild(newelemIn);
                        newelemIn = doc.CreateElement("portP");//Ethernet port
                        newelemIn.InnerText = dlg.GetNumPOrt(true, 2);
                        doc.DocumentElement.LastChild.AppendChild(newelemIn);
                        newelemIn = doc.CreateElement("portO");//USB deviceNumber
                        newelemIn.InnerText = dlg.GetNumPOrt(true, 3);
                        doc.DocumentElement.LastChild.AppendChild(newelemIn);

                        newelemOut = doc.CreateElement("portRezExist");//признак того, что необходимо резервное подключение
                        // Flags are written as 1 or 0, the only forms ReadSettingsFile turns into
                        // true and false.
                        newelemOut.InnerText = dlg.isRezExist() ? "1" : "0";
                        doc.DocumentElement.AppendChild(newelemOut);


                        //настроечные параметры резервного соединения
                        newelemOut = doc.CreateElement("portInfoRez");
                        doc.DocumentElement.AppendChild(newelemOut);
                        newelemIn = doc.CreateElement("cTypeRez");
                        newelemIn.InnerText = dlg.GetCType(false);
                        doc.DocumentElement.LastChild.AppendChild(newelemIn);
                        newelemIn = doc.CreateElement("portCOMRez"); //RS 232
                        newelemIn.InnerText = dlg.GetNumPOrt(false, 1);
                        doc.DocumentElement.LastChild.AppendChild(newelemIn);
                        newelemIn = doc.CreateElement("IPadrOsnRez"); //Ethernet IP adress
                        newelemIn.InnerText = dlg.GetIPAdr(false);
                        doc.DocumentElement.LastChild.AppendChild(newelemIn);
                        newelemIn = doc.CreateElement("portPRez");//Ethernet port
                        newelemIn.InnerText = dlg.GetNumPOrt(false, 2);
                        doc.DocumentElement.LastChild.AppendChild(newelemIn);
                        newelemIn = doc.CreateElement("portORez");//USB deviceNumber
                        newelemIn.InnerText = dlg.GetNumPOrt(false, 3);
                        doc.DocumentElement.LastChild.AppendChild(newelemIn);


                        // The dialog's text is stored unchanged and is read back by SetFileName.
                        newelemOut = doc.CreateElement("nameFileConf");//Имя файла конфигурации устройства
                        newelemOut.InnerText = dlg.GetFileName() ;
                        doc.DocumentElement.AppendChild(newelemOut);

                        newelemOut = doc.CreateElement("chekHistory");//признак того, что  запись в файл input.txt не производится
                        newelemOut.InnerText = dlg.isCheckHistory() ? "1" : "0";
                        doc.DocumentElement.AppendChild(newelemOut);

                        newelemOut = doc.CreateElement("nameFileHistoryConf");//Имя файла  для записи истории протокола
                        newelemOut.InnerText = dlg.GetHistoryFileName();
                        doc.DocumentElement.AppendChild(newelemOut);
                    }
                }
                // A failed save, such as missing write rights on the file or install folder, only
                // shows a message and returns normally, so the caller gets no sign that the
                // settings were not stored.
                try{
                  doc.Save(execPath);                 
                }
                catch(Exception){
                    MessageBox.Show("Файл \"connectParam.xml\" невозможно изменить. Проверьте права доступа к файлу и папке установки приложения.",
                        "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
        }
    }
}
