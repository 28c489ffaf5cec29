using System;
using System.IO;
using System.Windows.Forms;
using Fenralin.Logging;

namespace PelreVik
{
    static class Program
    {
        /// <summary>
        /// Точка входа программы "Олимп-конфигуратор"
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Log.SetWorkDir(Properties.Settings.Default.LogPath + Path.DirectorySeparatorChar);
            Application.Run(new MainForm());
        }
    }
}
