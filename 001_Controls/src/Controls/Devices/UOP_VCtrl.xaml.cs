/*
 * Code-behind for the UOP_V panel; it only loads its layout.
 */
using System.Windows.Controls;

namespace Fenralin.KAUConfig.Controls.Controls.Devices
{
    public partial class UOP_VCtrl 
    {
        public UOP_VCtrl()
        {
            InitializeComponent();
        }
    }
}
