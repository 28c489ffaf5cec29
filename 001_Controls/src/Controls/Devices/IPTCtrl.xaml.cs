/*
 * Code-behind for the IPT device panel; it only loads its layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fenralin.KAUConfig.Controls.Controls.Devices
{
    public partial class IPTCtrl 
    {
        public IPTCtrl()
        {
            InitializeComponent();
        }
    }
}
