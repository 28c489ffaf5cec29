using System.Windows;
using System.Windows.Controls;
using Fenralin.KAUConfig.Controls.Properties;

namespace Fenralin.KAUConfig.Controls.Controls.Devices
{
    public partial class IPGCtrl 
    {
        public IPGCtrl()
        {
            InitializeComponent();
        }
    }
}
