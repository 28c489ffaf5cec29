/*
 * Code-behind for the TK3Ctrl panel; it only loads its layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fenralin.KAUConfig.Controls.Controls.Devices
{
    public partial class TK3Ctrl 
    {
        public TK3Ctrl()
        {
            InitializeComponent();
        }
    }
}
