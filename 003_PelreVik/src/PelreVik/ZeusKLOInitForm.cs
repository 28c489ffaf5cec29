/*
 * Dialog that collects a start and final zone and a start and final group, read and written as
 * ushort properties. The constructor shows the reference text as a tooltip on the form and on its
 * labels and spin boxes, and logs its creation. Each change to a start value then moves the
 * matching final box to a window of 240 values beginning at that start.
 */
using System;
using System.Windows.Forms;

namespace PelreVik
{
    public partial class ZeusKLOInitForm : Form
    {
        public ZeusKLOInitForm(string reference)
        {
            InitializeComponent();
            InfoToolTip.SetToolTip(this, reference);
            foreach (Control c in this.Controls)
            {
                // Compares the exact runtime type name, so only plain Button instances are
                // skipped.
                if (c.GetType().Name != "Button")
                {
                    InfoToolTip.SetToolTip(c, reference);
                    InfoToolTip.AutoPopDelay = 60000;
                }
                
            }
            StartGroupNumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            StartZoneNumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            FinalGroupNumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            FinalZoneNumericUpDown.MouseWheel += new MouseEventHandler(MainForm.DisableAddresMouseWheel);
            PelreVikMain.AddUserLogEntry("ZeusKLOInitForm: создание");
        }

        private void StartZoneNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // The final zone range becomes start to start+239. For start 100 the final box accepts
            // 100 to 339, and a lower current final value is raised to 100.
            FinalZoneNumericUpDown.Minimum = StartZoneNumericUpDown.Value;
            FinalZoneNumericUpDown.Maximum = FinalZoneNumericUpDown.Minimum + (decimal)239;
            PelreVikMain.AddUserLogEntry("ZeusKLOInitForm: изменена стартовая зона " + StartZoneNumericUpDown.Value.ToString());
        }

        private void StartGroupNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            FinalGroupNumericUpDown.Minimum = StartGroupNumericUpDown.Value;
            FinalGroupNumericUpDown.Maximum = FinalGroupNumericUpDown.Minimum + (decimal)239;
            PelreVikMain.AddUserLogEntry("ZeusKLOInitForm: изменена стартовая группа " + StartGroupNumericUpDown.Value.ToString());
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {

        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {

        }
    }
}
