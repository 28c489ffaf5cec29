/*
 * Code-behind for the MAKSU panel; it only loads its layout.
 */
namespace Fenralin.KAUConfig.Controls.Controls.Devices
{
    public partial class MAKSUCtrl 
    {
        public MAKSUCtrl()
        {
            InitializeComponent();
        }
    }
}
