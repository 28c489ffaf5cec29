using System.Windows.Forms;
using Log;
using ZBase;
using System.Xml.Serialization;
using KAU.Core.PluginFramework;
using KAU.Core;
using KAU.Core.Helper;
using KAU.Core.Win32;
using KAU.Core.Controls;
using PelreVik.GL;
using System.Runtime.Serialization.Json;
using PelreVik.PHE.AMInputForm;

namespace PelreVik
{
    /// <summary>
    /// AM界面实现
    /// </summary>
    public class AMInputForm : PHEForm
    {
        public AMInputForm()
            : base()
        {
        }
    }
}
