/*
 * Code-behind for the DIP device panel. After loading its layout it collapses the value and dust
 * labels and text boxes, so they take no space.
 */
using System.Windows;
using System.Windows.Controls;
using Fenralin.KAUConfig.Controls.Classes;
using Fenralin.KAUConfig.Controls.Classes.Structure;
using Fenralin.KAUConfig.Controls.Enums;
using UniLib;
using UniLib.Enums;

namespace Fenralin.KAUConfig.Controls.Controls.Devices
{
    public partial class DIPCtrl
    {
        public DIPCtrl()
        {
            InitializeComponent();
            lblValue.Visibility = lblDust.Visibility = txtValue.Visibility = txtDust.Visibility = Visibility.Collapsed;
        }
    }
}
