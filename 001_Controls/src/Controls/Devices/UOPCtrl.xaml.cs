/*
 * Code-behind for the UOP panel; it only loads its layout.
 */
namespace Fenralin.KAUConfig.Controls.Controls.Devices
{
    public partial class UOPCtrl 
    {
        public UOPCtrl()
        {
            InitializeComponent();
        }
    }
}
