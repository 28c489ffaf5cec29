/*
 * Loads and saves a login and password as an XML file in the current working directory, named
 * after the running assembly followed by "Setting.xml". WriteDataConfig builds a Settings root
 * holding Login and Password elements, and ReadDataConfig walks the root's children by name to
 * fill a DataProperties. Both directions pass the password through the same per-character XOR, so
 * text that is written and then read back comes out unchanged. Either method logs an exception
 * through LogEx instead of rethrowing it.
 */
namespace PelreVik
{
    using Fenralin.Logging;
    using System;
    using System.IO;
    using System.Reflection;
    using System.Xml;

    internal class ConfigXML
    {
        private const short KEY = 0x2d7;
        private readonly string _aplname = Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// Returns null only when the file is absent. If loading or parsing throws, the exception
        /// is logged and the properties filled so far are returned, possibly still empty.
        /// </summary>
        internal DataProperties ReadDataConfig()
        {
            DataProperties properties = new DataProperties();
            try
            {
                LogEx.AddInfo("Чтение XML файла конфигурации.");
                string currentDirectory = Directory.GetCurrentDirectory();
                // The path depends on the process working directory, so it can differ from the
                // executable's folder.
                if (!File.Exists(Path.Combine(currentDirectory, this._aplname + "Setting.xml")))
                {
                    return null;
                }
                XmlDocument document = new XmlDocument();
                document.Load(Path.Combine(currentDirectory, this._aplname + "Setting.xml"));
                XmlNode node = document.DocumentElement;
                if (node != null)
                {
                    // Elements other than Login and Password are ignored, and a repeated element
                    // overwrites the earlier value.
                    foreach (XmlElement current in node.ChildNodes)
                    {
                        string name = current.Name;
                        if (name == null)
                        {
                            continue;
                        }
                        if (name == "Login")
                        {
                            properties.Login = current.InnerText;
                        }
                        else if (name == "Password")
                        {
                            // Empty text stays empty without passing through XorCrypt, which
                            // matches how WriteDataConfig stores an empty password.
                            properties.Password = (current.InnerText != string.Empty) ? XorCrypt(current.InnerText, (short) 0x2d7) : string.Empty;
                        }
                    }
                }
                LogEx.AddInfo("Чтение XML файла конфигурации. УСПЕХ!!!");
            }
            catch (Exception exception)
            {
                LogEx.AddException(exception);
            }
            return properties;
        }

        internal void WriteDataConfig(DataProperties dp)
        {
            try
            {
                string currentDirectory = Directory.GetCurrentDirectory();
                LogEx.AddInfo("Сохранение настроек подключения.");
                XmlDocument document = new XmlDocument();
                XmlElement node = document.CreateElement("Settings");
                document.AppendChild(node);
                XmlNode newChild = document.DocumentElement;
                XmlElement element2 = document.CreateElement("Login");
                element2.InnerText = dp.Login;
                if (newChild != null)
                {
                    newChild.AppendChild(element2);
                }
                XmlElement element3 = document.CreateElement("Password");
                element3.InnerText = (dp.Password == string.Empty) ? string.Empty : XorCrypt(dp.Password, (short) 0x2d7);
                if (newChild != null)
                {
                    newChild.AppendChild(element3);
                }
                // Replaces any existing file with a file that holds only these two elements.
                document.Save(Path.Combine(currentDirectory, this._aplname + "Setting.xml"));
                LogEx.AddInfo("Сохранение настроек подключения. УСПЕХ!!!!");
            }
            catch (Exception exception)
            {
                LogEx.AddException(exception);
            }
        }

        private static void ExistCreateFolder(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Each character code is XORed with key and appended. Applying the method twice with the
        /// same key restores the input, so reading and writing share it. For example, 'A' (0x41)
        /// XOR 0x2D7 gives 0x296, and 0x296 XOR 0x2D7 gives 0x41 again.
        /// </summary>
        private static string XorCrypt(string text, short key)
        {
            string str = string.Empty;
            for (int i = 0; i < text.Length; i++)
            {
                int utf = Convert.ToInt32(text[i]);
                utf ^= key;
                str = str + Char.ConvertFromUtf32(utf);
            }
            return str;
        }
    }
}
