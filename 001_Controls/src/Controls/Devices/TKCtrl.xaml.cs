/*
 * Code-behind for the TKCtrl panel; it only loads its layout.
 */
using System.Windows.Controls;

namespace Fenralin.KAUConfig.Controls.Controls.Devices
{
    public partial class TKCtrl 
    {
        public TKCtrl()
        {
            InitializeComponent();
        }
    }
}
