namespace PelreVik.Common_forms
{
    partial class AddAllSelectRecordForm
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel14 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.button5 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.FindDeviceForZone = new System.Windows.Forms.Button();
            this.DelDevice = new System.Windows.Forms.Button();
            this.AddDevice = new System.Windows.Forms.Button();
            this.ClearDeviceList = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.Numberbox = new System.Windows.Forms.TextBox();
            this.button3 = new System.Windows.Forms.Button();
            this.SortDevicesLst = new System.Windows.Forms.Button();
            this.LoadDeviceList = new System.Windows.Forms.Button();
            this.SaveDeviceList = new System.Windows.Forms.Button();
            this.panel11 = new System.Windows.Forms.Panel();
            this.SortEventLst = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.ClearEventList = new System.Windows.Forms.Button();
            this.AddEvent = new System.Windows.Forms.Button();
            this.DelEvent = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.DeviceListBox = new System.Windows.Forms.ListBox();
            this.panel12 = new System.Windows.Forms.Panel();
            this.EventlistBox = new System.Windows.Forms.ListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.DevicesTreeViewSource = new System.Windows.Forms.TreeView();
            this.panel8 = new System.Windows.Forms.Panel();
            this.EventList = new System.Windows.Forms.ListBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.OkButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.panel14.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel13.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel11.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel12.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel14
            // 
            this.panel14.Controls.Add(this.panel4);
            this.panel14.Controls.Add(this.panel5);
            this.panel14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel14.Location = new System.Drawing.Point(0, 0);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(825, 657);
            this.panel14.TabIndex = 5;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.panel7);
            this.panel4.Controls.Add(this.panel1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(825, 628);
            this.panel4.TabIndex = 26;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.panel13);
            this.panel7.Controls.Add(this.panel2);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel7.Location = new System.Drawing.Point(367, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(458, 628);
            this.panel7.TabIndex = 26;
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.panel10);
            this.panel13.Controls.Add(this.panel11);
            this.panel13.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel13.Location = new System.Drawing.Point(0, 0);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(100, 628);
            this.panel13.TabIndex = 21;
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.button5);
            this.panel10.Controls.Add(this.button4);
            this.panel10.Controls.Add(this.FindDeviceForZone);
            this.panel10.Controls.Add(this.DelDevice);
            this.panel10.Controls.Add(this.AddDevice);
            this.panel10.Controls.Add(this.ClearDeviceList);
            this.panel10.Controls.Add(this.label2);
            this.panel10.Controls.Add(this.Numberbox);
            this.panel10.Controls.Add(this.button3);
            this.panel10.Controls.Add(this.SortDevicesLst);
            this.panel10.Controls.Add(this.LoadDeviceList);
            this.panel10.Controls.Add(this.SaveDeviceList);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel10.Location = new System.Drawing.Point(0, 0);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(100, 365);
            this.panel10.TabIndex = 26;
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(6, 334);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(75, 23);
            this.button5.TabIndex = 26;
            this.button5.Text = "Развернуть";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(6, 307);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 25;
            this.button4.Text = "Свернуть";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // FindDeviceForZone
            // 
            this.FindDeviceForZone.Location = new System.Drawing.Point(6, 259);
            this.FindDeviceForZone.Name = "FindDeviceForZone";
            this.FindDeviceForZone.Size = new System.Drawing.Size(75, 23);
            this.FindDeviceForZone.TabIndex = 24;
            this.FindDeviceForZone.Text = "Зона";
            this.FindDeviceForZone.UseVisualStyleBackColor = true;
            this.FindDeviceForZone.Click += new System.EventHandler(this.FindDeviceForZone_Click);
            // 
            // DelDevice
            // 
            this.DelDevice.Location = new System.Drawing.Point(6, 224);
            this.DelDevice.Name = "DelDevice";
            this.DelDevice.Size = new System.Drawing.Size(75, 23);
            this.DelDevice.TabIndex = 10;
            this.DelDevice.Text = "<=";
            this.DelDevice.UseVisualStyleBackColor = true;
            this.DelDevice.Click += new System.EventHandler(this.DelDevice_Click);
            // 
            // AddDevice
            // 
            this.AddDevice.Location = new System.Drawing.Point(6, 195);
            this.AddDevice.Name = "AddDevice";
            this.AddDevice.Size = new System.Drawing.Size(75, 23);
            this.AddDevice.TabIndex = 9;
            this.AddDevice.Text = "=>";
            this.AddDevice.UseVisualStyleBackColor = true;
            this.AddDevice.Click += new System.EventHandler(this.AddDevice_Click);
            // 
            // ClearDeviceList
            // 
            this.ClearDeviceList.Location = new System.Drawing.Point(6, 166);
            this.ClearDeviceList.Name = "ClearDeviceList";
            this.ClearDeviceList.Size = new System.Drawing.Size(75, 23);
            this.ClearDeviceList.TabIndex = 13;
            this.ClearDeviceList.Text = "Очистить";
            this.ClearDeviceList.UseVisualStyleBackColor = true;
            this.ClearDeviceList.Click += new System.EventHandler(this.ClearDeviceList_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 13);
            this.label2.TabIndex = 21;
            this.label2.Text = "Смещение";
            // 
            // Numberbox
            // 
            this.Numberbox.Enabled = false;
            this.Numberbox.Location = new System.Drawing.Point(3, 22);
            this.Numberbox.Name = "Numberbox";
            this.Numberbox.ReadOnly = true;
            this.Numberbox.Size = new System.Drawing.Size(95, 20);
            this.Numberbox.TabIndex = 22;
            this.Numberbox.TabStop = false;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(6, 50);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 23;
            this.button3.Text = "Задать";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // SortDevicesLst
            // 
            this.SortDevicesLst.Location = new System.Drawing.Point(6, 79);
            this.SortDevicesLst.Name = "SortDevicesLst";
            this.SortDevicesLst.Size = new System.Drawing.Size(75, 23);
            this.SortDevicesLst.TabIndex = 19;
            this.SortDevicesLst.Text = "Сортировка";
            this.SortDevicesLst.UseVisualStyleBackColor = true;
            this.SortDevicesLst.Click += new System.EventHandler(this.SortDevicesLst_Click);
            // 
            // LoadDeviceList
            // 
            this.LoadDeviceList.Location = new System.Drawing.Point(6, 108);
            this.LoadDeviceList.Name = "LoadDeviceList";
            this.LoadDeviceList.Size = new System.Drawing.Size(75, 23);
            this.LoadDeviceList.TabIndex = 16;
            this.LoadDeviceList.Text = "Загрузить";
            this.LoadDeviceList.UseVisualStyleBackColor = true;
            this.LoadDeviceList.Click += new System.EventHandler(this.LoadDeviceList_Click);
            // 
            // SaveDeviceList
            // 
            this.SaveDeviceList.Location = new System.Drawing.Point(6, 137);
            this.SaveDeviceList.Name = "SaveDeviceList";
            this.SaveDeviceList.Size = new System.Drawing.Size(75, 23);
            this.SaveDeviceList.TabIndex = 15;
            this.SaveDeviceList.Text = "Сохранить";
            this.SaveDeviceList.UseVisualStyleBackColor = true;
            this.SaveDeviceList.Click += new System.EventHandler(this.SaveDeviceList_Click);
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.SortEventLst);
            this.panel11.Controls.Add(this.button1);
            this.panel11.Controls.Add(this.button2);
            this.panel11.Controls.Add(this.ClearEventList);
            this.panel11.Controls.Add(this.AddEvent);
            this.panel11.Controls.Add(this.DelEvent);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel11.Location = new System.Drawing.Point(0, 368);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(100, 260);
            this.panel11.TabIndex = 27;
            // 
            // SortEventLst
            // 
            this.SortEventLst.Enabled = false;
            this.SortEventLst.Location = new System.Drawing.Point(13, 3);
            this.SortEventLst.Name = "SortEventLst";
            this.SortEventLst.Size = new System.Drawing.Size(70, 23);
            this.SortEventLst.TabIndex = 20;
            this.SortEventLst.Text = "Сортировка";
            this.SortEventLst.UseVisualStyleBackColor = true;
            this.SortEventLst.Visible = false;
            this.SortEventLst.Click += new System.EventHandler(this.SortEventLst_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(13, 59);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(70, 23);
            this.button1.TabIndex = 17;
            this.button1.Text = "Сохранить";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(13, 31);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(70, 23);
            this.button2.TabIndex = 18;
            this.button2.Text = "Загрузить";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // ClearEventList
            // 
            this.ClearEventList.Location = new System.Drawing.Point(13, 87);
            this.ClearEventList.Name = "ClearEventList";
            this.ClearEventList.Size = new System.Drawing.Size(70, 23);
            this.ClearEventList.TabIndex = 14;
            this.ClearEventList.Text = "Очистить";
            this.ClearEventList.UseVisualStyleBackColor = true;
            this.ClearEventList.Click += new System.EventHandler(this.ClearDeviceList_Click);
            // 
            // AddEvent
            // 
            this.AddEvent.Location = new System.Drawing.Point(13, 115);
            this.AddEvent.Name = "AddEvent";
            this.AddEvent.Size = new System.Drawing.Size(70, 23);
            this.AddEvent.TabIndex = 11;
            this.AddEvent.Text = "=>";
            this.AddEvent.UseVisualStyleBackColor = true;
            this.AddEvent.Click += new System.EventHandler(this.AddEvent_Click);
            // 
            // DelEvent
            // 
            this.DelEvent.Location = new System.Drawing.Point(13, 143);
            this.DelEvent.Name = "DelEvent";
            this.DelEvent.Size = new System.Drawing.Size(70, 23);
            this.DelEvent.TabIndex = 12;
            this.DelEvent.Text = "<=";
            this.DelEvent.UseVisualStyleBackColor = true;
            this.DelEvent.Click += new System.EventHandler(this.DelEvent_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.panel12);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(108, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(350, 628);
            this.panel2.TabIndex = 25;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.DeviceListBox);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(350, 368);
            this.panel3.TabIndex = 28;
            // 
            // DeviceListBox
            // 
            this.DeviceListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DeviceListBox.FormattingEnabled = true;
            this.DeviceListBox.Location = new System.Drawing.Point(0, 0);
            this.DeviceListBox.Name = "DeviceListBox";
            this.DeviceListBox.ScrollAlwaysVisible = true;
            this.DeviceListBox.Size = new System.Drawing.Size(350, 368);
            this.DeviceListBox.TabIndex = 8;
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.EventlistBox);
            this.panel12.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel12.Location = new System.Drawing.Point(0, 368);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(350, 260);
            this.panel12.TabIndex = 27;
            // 
            // EventlistBox
            // 
            this.EventlistBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EventlistBox.FormattingEnabled = true;
            this.EventlistBox.Location = new System.Drawing.Point(0, 0);
            this.EventlistBox.Name = "EventlistBox";
            this.EventlistBox.ScrollAlwaysVisible = true;
            this.EventlistBox.Size = new System.Drawing.Size(350, 260);
            this.EventlistBox.Sorted = true;
            this.EventlistBox.TabIndex = 5;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel9);
            this.panel1.Controls.Add(this.panel8);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(825, 628);
            this.panel1.TabIndex = 24;
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.DevicesTreeViewSource);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(0, 0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(825, 368);
            this.panel9.TabIndex = 6;
            // 
            // DevicesTreeViewSource
            // 
            this.DevicesTreeViewSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DevicesTreeViewSource.FullRowSelect = true;
            this.DevicesTreeViewSource.HideSelection = false;
            this.DevicesTreeViewSource.Location = new System.Drawing.Point(0, 0);
            this.DevicesTreeViewSource.Name = "DevicesTreeViewSource";
            this.DevicesTreeViewSource.Size = new System.Drawing.Size(825, 368);
            this.DevicesTreeViewSource.TabIndex = 1;
            this.DevicesTreeViewSource.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.DevicesTreeViewSource_AfterSelect);
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.EventList);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel8.Location = new System.Drawing.Point(0, 368);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(825, 260);
            this.panel8.TabIndex = 5;
            // 
            // EventList
            // 
            this.EventList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EventList.FormattingEnabled = true;
            this.EventList.Location = new System.Drawing.Point(0, 0);
            this.EventList.Name = "EventList";
            this.EventList.ScrollAlwaysVisible = true;
            this.EventList.Size = new System.Drawing.Size(825, 260);
            this.EventList.Sorted = true;
            this.EventList.TabIndex = 4;
            this.EventList.SelectedIndexChanged += new System.EventHandler(this.EventList_SelectedIndexChanged);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.label1);
            this.panel5.Controls.Add(this.panel6);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel5.Location = new System.Drawing.Point(0, 628);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(825, 29);
            this.panel5.TabIndex = 25;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(457, 26);
            this.label1.TabIndex = 2;
            this.label1.Text = "В левых списках выбрать требуемые устройства и  выбрать требуемые события и пере" +
                "нести их в правые, нажать кнопку OK";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.OkButton);
            this.panel6.Controls.Add(this.CloseButton);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel6.Location = new System.Drawing.Point(647, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(178, 29);
            this.panel6.TabIndex = 0;
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.OkButton.Location = new System.Drawing.Point(0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(81, 29);
            this.OkButton.TabIndex = 6;
            this.OkButton.Text = "ОК";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.CloseButton.Location = new System.Drawing.Point(98, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(80, 29);
            this.CloseButton.TabIndex = 7;
            this.CloseButton.Text = "Отмена";
            this.CloseButton.UseVisualStyleBackColor = true;
            // 
            // AddAllSelectRecordForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(825, 657);
            this.Controls.Add(this.panel14);
            this.KeyPreview = true;
            this.Name = "AddAllSelectRecordForm";
            this.Text = "Обобщенный ввод данных";
            this.Load += new System.EventHandler(this.AddAllSelectRecordFprm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AddAllSelectRecordForm_KeyDown);
            this.panel14.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.panel11.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Button DelDevice;
        private System.Windows.Forms.Button AddDevice;
        private System.Windows.Forms.Button ClearDeviceList;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox Numberbox;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button SortDevicesLst;
        private System.Windows.Forms.Button LoadDeviceList;
        private System.Windows.Forms.Button SaveDeviceList;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Button SortEventLst;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button ClearEventList;
        private System.Windows.Forms.Button AddEvent;
        private System.Windows.Forms.Button DelEvent;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.ListBox DeviceListBox;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.ListBox EventlistBox;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.TreeView DevicesTreeViewSource;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.ListBox EventList;
        private System.Windows.Forms.Button FindDeviceForZone;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button4;
    }



}
