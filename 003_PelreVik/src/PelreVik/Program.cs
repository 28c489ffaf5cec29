using System;
using System.Windows.Forms;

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
            Application.Run(new MainForm());
        }
    }
}
