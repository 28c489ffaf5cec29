/*
 * A dialog for editing a DB object. It watches only the UseK property and adjusts the limits of
 * the K and KAU address inputs: with UseK on, K starts at 1 and the address is capped at 30; with
 * it off, K may be 0 and the address may reach 64. The limits change only when UseK changes after
 * the window opens.
 */
using System.ComponentModel;
using System.Windows;
using Fenralin.KAUConfig.Controls.Classes.Structure;
using UniLib;

namespace Fenralin.KAUConfig.Controls.Windows
{

    public partial class DBConfigWindow
    {
        public DBConfigWindow(DB dbau)
        {
            InitializeComponent();

            DBAU = dbau;
            DBAU.PropertyChanged += DBAUOnPropertyChanged;
            DataContext = DBAU;
        }
        protected override void OnSourceInitialized(System.EventArgs e)
        {
            IconHelper.RemoveIcon(this);
        }

        private void DBAUOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "UseK")
            {
                return;
            }

            if (DBAU.UseK)
            {
                iupK.Minimum = 1;
                // The stored address is lowered to 30 before the input's maximum drops to 30, so
                // the bound value stays within range.
                if (DBAU.KAUAddress > 30)
                {
                    DBAU.KAUAddress = 30;
                }
                iupKAU.Maximum = 30;
            }
            else
            {
                iupKAU.Maximum = 64;
                iupK.Minimum = 0;
            }
        }

        public DB DBAU { get; set; }
        /// <summary>
        /// Setting DialogResult to true makes ShowDialog report acceptance to the caller.
        /// </summary>
        private void BtnOK_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

    }
}
