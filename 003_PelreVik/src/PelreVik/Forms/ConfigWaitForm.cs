using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace PelreVik
{
    /// <summary>
    /// Ожидание при конфигурировании с резервированием, когда основной прибор работает в резервном режиме
    /// (ServerForm.TimerConfigThread): ОК - продолжить в рабочем режиме, Отмена - остановить конфигурирование.
    /// </summary>
    public class ConfigWaitForm : Form
    {
        private Label MessageLabel;
        private Button OKBtn;
        private Button CancelBtn;
        private System.Windows.Forms.Timer WaitTimer;

        /// <summary> событие паузы потока конфигурирования: установлено извне (остановка) - окно закрывается </summary>
        public ManualResetEvent timermre = null;

        public ConfigWaitForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.MessageLabel = new Label();
            this.OKBtn = new Button();
            this.CancelBtn = new Button();
            this.WaitTimer = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            this.MessageLabel.Location = new Point(12, 9);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new Size(360, 60);
            this.MessageLabel.Text = "Основной прибор работает в резервном режиме.\r\nДождитесь перехода приборов в рабочий режим и нажмите \"ОК\".\r\n\"Отмена\" - остановить конфигурирование.";
            this.OKBtn.DialogResult = DialogResult.OK;
            this.OKBtn.Location = new Point(196, 78);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new Size(85, 25);
            this.OKBtn.TabIndex = 0;
            this.OKBtn.Text = "ОК";
            this.CancelBtn.DialogResult = DialogResult.Cancel;
            this.CancelBtn.Location = new Point(287, 78);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new Size(85, 25);
            this.CancelBtn.TabIndex = 1;
            this.CancelBtn.Text = "Отмена";
            this.WaitTimer.Interval = 500;
            this.WaitTimer.Tick += new EventHandler(this.WaitTimer_Tick);
            this.AcceptButton = this.OKBtn;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new Size(384, 115);
            this.Controls.Add(this.MessageLabel);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigWaitForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Ожидание";
            this.TopMost = true;
            this.Shown += new EventHandler(this.ConfigWaitForm_Shown);
            this.ResumeLayout(false);
        }

        private void ConfigWaitForm_Shown(object sender, EventArgs e)
        {
            WaitTimer.Start();
        }

        private void WaitTimer_Tick(object sender, EventArgs e)
        {
            if ((timermre != null) && timermre.WaitOne(0))
            {
                WaitTimer.Stop();
                this.DialogResult = DialogResult.Cancel;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                WaitTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
