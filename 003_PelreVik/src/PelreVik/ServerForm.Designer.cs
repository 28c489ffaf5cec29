namespace PelreVik
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using OLCControls;

    public partial class ServerForm : BaseForm
    {
        private void InitializeComponent()
        {
            components = new Container();
            var manager = new ComponentResourceManager(typeof(ServerForm));

            OpenProjectBtn = new Button();
            SaveLogButton = new Button();
            MainPanel = new Panel();
            MainSplitContainer = new SplitContainer();
            TaskSplitContainer = new SplitContainer();
            tableLayoutPanel1 = new TableLayoutPanel();
            JurnalReadStart = new Button();
            label1 = new Label();
            UploadProjectBtn = new Button();
            PwdTextBox = new EditTextKodeByte();
            UserExitButton = new Button();
            UsePasswordCheckBox = new CheckBox();
            AutoVerificationCheckBox = new CheckBox();
            TasksToolStrip = new ToolStrip();
            HWToolStripButton = new ToolStripButton();
            UsersToolStripButton = new ToolStripButton();
            ExtentSplitContainer = new SplitContainer();
            UsersSplitContainer = new SplitContainer();
            LoadedUsersTreeView = new TreeView();
            KLOLoadedUsersTreeView = new TreeView();
            RealUsersTreeView = new TreeView();
            RealUsersContextMenuStrip = new ContextMenuStrip(components);
            DeleteUserToolStripMenuItem = new ToolStripMenuItem();
            UpdateListToolStripMenuItem = new ToolStripMenuItem();
            TargetNetworkTree = new TreeView();
            panel2 = new Panel();
            ResDevComboBox = new ComboBox();
            ResDevCheckBox = new CheckBox();
            UsersSourceLabel = new Label();
            UsersSourceComboBox = new ComboBox();
            TargetNetworkTreeLabel = new Label();
            panel1 = new Panel();
            logListBox = new ListBox();
            FileConfigTextBox = new EditTextKodeByte();
            WaitTimer = new Timer(components);
            MainPanel.SuspendLayout();
            ((ISupportInitialize)MainSplitContainer).BeginInit();
            MainSplitContainer.Panel1.SuspendLayout();
            MainSplitContainer.Panel2.SuspendLayout();
            MainSplitContainer.SuspendLayout();
            ((ISupportInitialize)TaskSplitContainer).BeginInit();
            TaskSplitContainer.Panel1.SuspendLayout();
            TaskSplitContainer.Panel2.SuspendLayout();
            TaskSplitContainer.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            TasksToolStrip.SuspendLayout();
            ((ISupportInitialize)ExtentSplitContainer).BeginInit();
            ExtentSplitContainer.Panel1.SuspendLayout();
            ExtentSplitContainer.Panel2.SuspendLayout();
            ExtentSplitContainer.SuspendLayout();
            ((ISupportInitialize)UsersSplitContainer).BeginInit();
            UsersSplitContainer.Panel1.SuspendLayout();
            UsersSplitContainer.Panel2.SuspendLayout();
            UsersSplitContainer.SuspendLayout();
            RealUsersContextMenuStrip.SuspendLayout();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            //
            // OpenProjectBtn
            //
            OpenProjectBtn.Dock = DockStyle.Fill;
            OpenProjectBtn.FlatStyle = FlatStyle.Flat;
            OpenProjectBtn.Location = new Point(3, 3);
            OpenProjectBtn.Name = "OpenProjectBtn";
            OpenProjectBtn.Size = new Size(205, 24);
            OpenProjectBtn.TabIndex = 0;
            OpenProjectBtn.Text = "Открыть файл";
            OpenProjectBtn.UseVisualStyleBackColor = true;
            OpenProjectBtn.Click += OpenProjectBtn_Click;
            //
            // SaveLogButton
            //
            SaveLogButton.Dock = DockStyle.Fill;
            SaveLogButton.FlatStyle = FlatStyle.Flat;
            SaveLogButton.Location = new Point(3, 93);
            SaveLogButton.Name = "SaveLogButton";
            SaveLogButton.Size = new Size(205, 24);
            SaveLogButton.TabIndex = 2;
            SaveLogButton.Text = "Сохранить журнал";
            SaveLogButton.UseVisualStyleBackColor = true;
            SaveLogButton.Click += SaveLogButton_Click;
            //
            // MainPanel
            //
            MainPanel.Controls.Add(MainSplitContainer);
            MainPanel.Dock = DockStyle.Fill;
            MainPanel.Location = new Point(0, 0);
            MainPanel.Name = "MainPanel";
            MainPanel.Size = new Size(1069, 658);
            MainPanel.TabIndex = 11;
            //
            // MainSplitContainer
            //
            MainSplitContainer.BorderStyle = BorderStyle.FixedSingle;
            MainSplitContainer.Dock = DockStyle.Fill;
            MainSplitContainer.Location = new Point(0, 0);
            MainSplitContainer.Name = "MainSplitContainer";
            //
            // MainSplitContainer.Panel1
            //
            MainSplitContainer.Panel1.Controls.Add(TaskSplitContainer);
            //
            // MainSplitContainer.Panel2
            //
            MainSplitContainer.Panel2.Controls.Add(ExtentSplitContainer);
            MainSplitContainer.Size = new Size(1069, 658);
            MainSplitContainer.SplitterDistance = 213;
            MainSplitContainer.TabIndex = 1;
            MainSplitContainer.SplitterMoved += MainSplitContainer_SplitterMoved;
            //
            // TaskSplitContainer
            //
            TaskSplitContainer.BorderStyle = BorderStyle.FixedSingle;
            TaskSplitContainer.Dock = DockStyle.Fill;
            TaskSplitContainer.Location = new Point(0, 0);
            TaskSplitContainer.Name = "TaskSplitContainer";
            TaskSplitContainer.Orientation = Orientation.Horizontal;
            //
            // TaskSplitContainer.Panel1
            //
            TaskSplitContainer.Panel1.Controls.Add(tableLayoutPanel1);
            //
            // TaskSplitContainer.Panel2
            //
            TaskSplitContainer.Panel2.Controls.Add(TasksToolStrip);
            TaskSplitContainer.Size = new Size(213, 658);
            TaskSplitContainer.SplitterDistance = 530;
            TaskSplitContainer.TabIndex = 0;
            //
            // tableLayoutPanel1
            //
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(OpenProjectBtn, 0, 0);
            tableLayoutPanel1.Controls.Add(JurnalReadStart, 0, 9);
            tableLayoutPanel1.Controls.Add(label1, 0, 8);
            tableLayoutPanel1.Controls.Add(UploadProjectBtn, 0, 1);
            tableLayoutPanel1.Controls.Add(PwdTextBox, 0, 6);
            tableLayoutPanel1.Controls.Add(UserExitButton, 0, 2);
            tableLayoutPanel1.Controls.Add(UsePasswordCheckBox, 0, 5);
            tableLayoutPanel1.Controls.Add(SaveLogButton, 0, 3);
            tableLayoutPanel1.Controls.Add(AutoVerificationCheckBox, 0, 4);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 10;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.Size = new Size(211, 528);
            tableLayoutPanel1.TabIndex = 1;
            //
            // JurnalReadStart
            //
            JurnalReadStart.Dock = DockStyle.Fill;
            JurnalReadStart.FlatStyle = FlatStyle.Flat;
            JurnalReadStart.Location = new Point(3, 501);
            JurnalReadStart.Name = "JurnalReadStart";
            JurnalReadStart.Size = new Size(205, 24);
            JurnalReadStart.TabIndex = 7;
            JurnalReadStart.Text = "Начать чтение";
            JurnalReadStart.UseVisualStyleBackColor = true;
            JurnalReadStart.Click += JurnalReadStart_Click;
            //
            // label1
            //
            label1.Anchor = AnchorStyles.Left;
            label1.Location = new Point(3, 476);
            label1.Name = "label1";
            label1.Size = new Size(137, 13);
            label1.TabIndex = 8;
            label1.Text = "Читать журналы событий";
            //
            // UploadProjectBtn
            //
            UploadProjectBtn.Dock = DockStyle.Fill;
            UploadProjectBtn.Enabled = false;
            UploadProjectBtn.FlatStyle = FlatStyle.Flat;
            UploadProjectBtn.Location = new Point(3, 33);
            UploadProjectBtn.Name = "UploadProjectBtn";
            UploadProjectBtn.Size = new Size(205, 24);
            UploadProjectBtn.TabIndex = 1;
            UploadProjectBtn.Text = "Конфигурировать";
            UploadProjectBtn.UseVisualStyleBackColor = true;
            UploadProjectBtn.Click += UploadProjectBtn_Click;
            //
            // PwdTextBox
            //
            PwdTextBox.BorderStyle = BorderStyle.FixedSingle;
            PwdTextBox.Dock = DockStyle.Fill;
            PwdTextBox.Enabled = false;
            PwdTextBox.Location = new Point(3, 183);
            PwdTextBox.MaxLength = 6;
            PwdTextBox.Name = "PwdTextBox";
            PwdTextBox.Size = new Size(205, 20);
            PwdTextBox.TabIndex = 5;
            PwdTextBox.TextAlign = HorizontalAlignment.Center;
            PwdTextBox.UseSystemPasswordChar = true;
            //
            // UserExitButton
            //
            UserExitButton.Dock = DockStyle.Fill;
            UserExitButton.Enabled = false;
            UserExitButton.FlatStyle = FlatStyle.Flat;
            UserExitButton.Location = new Point(3, 63);
            UserExitButton.Name = "UserExitButton";
            UserExitButton.Size = new Size(205, 24);
            UserExitButton.TabIndex = 6;
            UserExitButton.Text = "Выход пользователя";
            UserExitButton.UseVisualStyleBackColor = true;
            UserExitButton.Click += UserExitButton_Click;
            //
            // UsePasswordCheckBox
            //
            UsePasswordCheckBox.AutoSize = true;
            UsePasswordCheckBox.Dock = DockStyle.Fill;
            UsePasswordCheckBox.FlatStyle = FlatStyle.Flat;
            UsePasswordCheckBox.Location = new Point(3, 153);
            UsePasswordCheckBox.Name = "UsePasswordCheckBox";
            UsePasswordCheckBox.Size = new Size(205, 24);
            UsePasswordCheckBox.TabIndex = 4;
            UsePasswordCheckBox.Text = "Учитывать пароль:";
            UsePasswordCheckBox.UseVisualStyleBackColor = true;
            UsePasswordCheckBox.CheckedChanged += UsePasswordCheckBox_CheckedChanged;
            //
            // AutoVerificationCheckBox
            //
            AutoVerificationCheckBox.AutoSize = true;
            AutoVerificationCheckBox.Checked = true;
            AutoVerificationCheckBox.CheckState = CheckState.Checked;
            AutoVerificationCheckBox.Dock = DockStyle.Fill;
            AutoVerificationCheckBox.FlatStyle = FlatStyle.Flat;
            AutoVerificationCheckBox.Location = new Point(3, 123);
            AutoVerificationCheckBox.Name = "AutoVerificationCheckBox";
            AutoVerificationCheckBox.Size = new Size(205, 24);
            AutoVerificationCheckBox.TabIndex = 3;
            AutoVerificationCheckBox.Text = "Верификация";
            AutoVerificationCheckBox.UseVisualStyleBackColor = true;
            //
            // TasksToolStrip
            //
            TasksToolStrip.Dock = DockStyle.Fill;
            TasksToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            TasksToolStrip.Items.AddRange(new ToolStripItem[]{HWToolStripButton, UsersToolStripButton});
            TasksToolStrip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            TasksToolStrip.Location = new Point(0, 0);
            TasksToolStrip.Name = "TasksToolStrip";
            TasksToolStrip.Size = new Size(211, 122);
            TasksToolStrip.TabIndex = 0;
            TasksToolStrip.Text = "Задачи";
            //
            // HWToolStripButton
            //
            HWToolStripButton.Checked = true;
            HWToolStripButton.CheckState = CheckState.Checked;
            HWToolStripButton.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            HWToolStripButton.Image = (Image)manager.GetObject("HWToolStripButton.Image");
            HWToolStripButton.ImageAlign = ContentAlignment.MiddleLeft;
            HWToolStripButton.ImageTransparentColor = Color.White;
            HWToolStripButton.Name = "HWToolStripButton";
            HWToolStripButton.Size = new Size(209, 20);
            HWToolStripButton.Text = "Оборудование";
            HWToolStripButton.Click += TasksToolStripButton_Click;
            //
            // UsersToolStripButton
            //
            UsersToolStripButton.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            UsersToolStripButton.Image = (Image)manager.GetObject("UsersToolStripButton.Image");
            UsersToolStripButton.ImageAlign = ContentAlignment.MiddleLeft;
            UsersToolStripButton.ImageTransparentColor = Color.White;
            UsersToolStripButton.Name = "UsersToolStripButton";
            UsersToolStripButton.Size = new Size(209, 20);
            UsersToolStripButton.Text = "Пользователи";
            UsersToolStripButton.Click += TasksToolStripButton_Click;
            //
            // ExtentSplitContainer
            //
            ExtentSplitContainer.BorderStyle = BorderStyle.FixedSingle;
            ExtentSplitContainer.Dock = DockStyle.Fill;
            ExtentSplitContainer.Location = new Point(0, 0);
            ExtentSplitContainer.Name = "ExtentSplitContainer";
            ExtentSplitContainer.Orientation = Orientation.Horizontal;
            //
            // ExtentSplitContainer.Panel1
            //
            ExtentSplitContainer.Panel1.Controls.Add(UsersSplitContainer);
            ExtentSplitContainer.Panel1.Controls.Add(TargetNetworkTree);
            ExtentSplitContainer.Panel1.Controls.Add(panel2);
            //
            // ExtentSplitContainer.Panel2
            //
            ExtentSplitContainer.Panel2.Controls.Add(panel1);
            ExtentSplitContainer.Panel2.Controls.Add(FileConfigTextBox);
            ExtentSplitContainer.Size = new Size(852, 658);
            ExtentSplitContainer.SplitterDistance = 457;
            ExtentSplitContainer.TabIndex = 0;
            //
            // UsersSplitContainer
            //
            UsersSplitContainer.BorderStyle = BorderStyle.FixedSingle;
            UsersSplitContainer.Location = new Point(4, 67);
            UsersSplitContainer.Name = "UsersSplitContainer";
            //
            // UsersSplitContainer.Panel1
            //
            UsersSplitContainer.Panel1.Controls.Add(LoadedUsersTreeView);
            UsersSplitContainer.Panel1.Controls.Add(KLOLoadedUsersTreeView);
            //
            // UsersSplitContainer.Panel2
            //
            UsersSplitContainer.Panel2.Controls.Add(RealUsersTreeView);
            UsersSplitContainer.Size = new Size(563, 384);
            UsersSplitContainer.SplitterDistance = 280;
            UsersSplitContainer.TabIndex = 18;
            UsersSplitContainer.Visible = false;
            //
            // LoadedUsersTreeView
            //
            LoadedUsersTreeView.BorderStyle = BorderStyle.None;
            LoadedUsersTreeView.Dock = DockStyle.Fill;
            LoadedUsersTreeView.FullRowSelect = true;
            LoadedUsersTreeView.HotTracking = true;
            LoadedUsersTreeView.Location = new Point(0, 0);
            LoadedUsersTreeView.Name = "LoadedUsersTreeView";
            LoadedUsersTreeView.Size = new Size(278, 382);
            LoadedUsersTreeView.TabIndex = 0;
            //
            // KLOLoadedUsersTreeView
            //
            KLOLoadedUsersTreeView.BorderStyle = BorderStyle.None;
            KLOLoadedUsersTreeView.Dock = DockStyle.Fill;
            KLOLoadedUsersTreeView.FullRowSelect = true;
            KLOLoadedUsersTreeView.HotTracking = true;
            KLOLoadedUsersTreeView.Location = new Point(0, 0);
            KLOLoadedUsersTreeView.Name = "KLOLoadedUsersTreeView";
            KLOLoadedUsersTreeView.Size = new Size(278, 382);
            KLOLoadedUsersTreeView.TabIndex = 0;
            KLOLoadedUsersTreeView.Visible = false;
            //
            // RealUsersTreeView
            //
            RealUsersTreeView.BorderStyle = BorderStyle.None;
            RealUsersTreeView.ContextMenuStrip = RealUsersContextMenuStrip;
            RealUsersTreeView.Dock = DockStyle.Fill;
            RealUsersTreeView.FullRowSelect = true;
            RealUsersTreeView.HotTracking = true;
            RealUsersTreeView.Location = new Point(0, 0);
            RealUsersTreeView.Name = "RealUsersTreeView";
            RealUsersTreeView.Size = new Size(277, 382);
            RealUsersTreeView.TabIndex = 0;
            RealUsersTreeView.DoubleClick += RealUsersTreeView_DoubleClick;
            RealUsersTreeView.MouseClick += RealUsersTreeView_MouseClick;
            //
            // RealUsersContextMenuStrip
            //
            RealUsersContextMenuStrip.Items.AddRange(new ToolStripItem[]{DeleteUserToolStripMenuItem, UpdateListToolStripMenuItem});
            RealUsersContextMenuStrip.Name = "RealUsersContextMenuStrip";
            RealUsersContextMenuStrip.RenderMode = ToolStripRenderMode.Professional;
            RealUsersContextMenuStrip.Size = new Size(197, 48);
            RealUsersContextMenuStrip.Text = "Контекстное меню";
            //
            // DeleteUserToolStripMenuItem
            //
            DeleteUserToolStripMenuItem.Image = (Image)manager.GetObject("DeleteUserToolStripMenuItem.Image");
            DeleteUserToolStripMenuItem.ImageAlign = ContentAlignment.MiddleLeft;
            DeleteUserToolStripMenuItem.Name = "DeleteUserToolStripMenuItem";
            DeleteUserToolStripMenuItem.Size = new Size(196, 22);
            DeleteUserToolStripMenuItem.Text = "Удалить пользователя";
            DeleteUserToolStripMenuItem.TextAlign = ContentAlignment.MiddleLeft;
            DeleteUserToolStripMenuItem.Click += DeleteUserToolStripMenuItem_Click;
            //
            // UpdateListToolStripMenuItem
            //
            UpdateListToolStripMenuItem.Image = (Image)manager.GetObject("UpdateListToolStripMenuItem.Image");
            UpdateListToolStripMenuItem.Name = "UpdateListToolStripMenuItem";
            UpdateListToolStripMenuItem.Size = new Size(196, 22);
            UpdateListToolStripMenuItem.Text = "Обновить список";
            UpdateListToolStripMenuItem.Click += UpdateListToolStripMenuItem_Click;
            //
            // TargetNetworkTree
            //
            TargetNetworkTree.CheckBoxes = true;
            TargetNetworkTree.Dock = DockStyle.Fill;
            TargetNetworkTree.Location = new Point(0, 66);
            TargetNetworkTree.Name = "TargetNetworkTree";
            TargetNetworkTree.Size = new Size(850, 389);
            TargetNetworkTree.TabIndex = 17;
            TargetNetworkTree.BeforeCheck += TargetNetworkTree_BeforeCheck;
            TargetNetworkTree.AfterCheck += TargetNetworkTree_AfterCheck;
            TargetNetworkTree.NodeMouseClick += TargetNetworkTree_NodeMouseClick;
            //
            // panel2
            //
            panel2.Controls.Add(ResDevComboBox);
            panel2.Controls.Add(ResDevCheckBox);
            panel2.Controls.Add(UsersSourceLabel);
            panel2.Controls.Add(UsersSourceComboBox);
            panel2.Controls.Add(TargetNetworkTreeLabel);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new Size(850, 66);
            panel2.TabIndex = 16;
            //
            // ResDevComboBox
            //
            ResDevComboBox.DropDownStyle = ComboBoxStyle.DropDown;
            ResDevComboBox.FormattingEnabled = true;
            ResDevComboBox.Location = new Point(303, 42);
            ResDevComboBox.Name = "ResDevComboBox";
            ResDevComboBox.Size = new Size(94, 21);
            ResDevComboBox.TabIndex = 18;
            //
            // ResDevCheckBox
            //
            ResDevCheckBox.AutoSize = true;
            ResDevCheckBox.Location = new Point(6, 44);
            ResDevCheckBox.Name = "ResDevCheckBox";
            ResDevCheckBox.Size = new Size(291, 17);
            ResDevCheckBox.TabIndex = 17;
            ResDevCheckBox.Text = "Конфигурировать резервное устройство через порт";
            ResDevCheckBox.UseVisualStyleBackColor = true;
            ResDevCheckBox.Click += ResDevCheckBox_Click;
            //
            // UsersSourceLabel
            //
            UsersSourceLabel.AutoSize = true;
            UsersSourceLabel.Location = new Point(3, 45);
            UsersSourceLabel.Name = "UsersSourceLabel";
            UsersSourceLabel.Size = new Size(279, 13);
            UsersSourceLabel.TabIndex = 16;
            UsersSourceLabel.Text = "Укажите устройство для считывания пользователей:";
            UsersSourceLabel.Visible = false;
            //
            // UsersSourceComboBox
            //
            UsersSourceComboBox.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            UsersSourceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            UsersSourceComboBox.FormattingEnabled = true;
            UsersSourceComboBox.Location = new Point(288, 42);
            UsersSourceComboBox.Name = "UsersSourceComboBox";
            UsersSourceComboBox.Size = new Size(560, 21);
            UsersSourceComboBox.TabIndex = 15;
            UsersSourceComboBox.Visible = false;
            UsersSourceComboBox.SelectedIndexChanged += UsersSourceComboBox_SelectedIndexChanged;
            //
            // TargetNetworkTreeLabel
            //
            TargetNetworkTreeLabel.AutoSize = true;
            TargetNetworkTreeLabel.Location = new Point(3, 8);
            TargetNetworkTreeLabel.Name = "TargetNetworkTreeLabel";
            TargetNetworkTreeLabel.Size = new Size(458, 26);
            TargetNetworkTreeLabel.TabIndex = 14;
            TargetNetworkTreeLabel.Text = "Отметьте галочкой устройства для перезаписи конфигурации.\r\nЗачеркните устройства для удаления из конфигурации системы  (правая кнопка мыши).";
            //
            // panel1
            //
            panel1.Controls.Add(logListBox);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(850, 175);
            panel1.TabIndex = 2;
            //
            // logListBox
            //
            logListBox.Dock = DockStyle.Fill;
            logListBox.FormattingEnabled = true;
            logListBox.HorizontalScrollbar = true;
            logListBox.Location = new Point(0, 0);
            logListBox.Name = "logListBox";
            logListBox.Size = new Size(850, 175);
            logListBox.TabIndex = 3;
            //
            // FileConfigTextBox
            //
            FileConfigTextBox.Dock = DockStyle.Bottom;
            FileConfigTextBox.Location = new Point(0, 175);
            FileConfigTextBox.Name = "FileConfigTextBox";
            FileConfigTextBox.ReadOnly = true;
            FileConfigTextBox.Size = new Size(850, 20);
            FileConfigTextBox.TabIndex = 1;
            //
            // WaitTimer
            //
            WaitTimer.Interval = 15000;
            WaitTimer.Tick += WaitTimer_Tick;
            //
            // ServerForm
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1069, 658);
            Controls.Add(MainPanel);
            Icon = (Icon)manager.GetObject("$this.Icon");
            MinimumSize = new Size(639, 478);
            Name = "ServerForm";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Активное соединение";
            FormClosing += ServerForm_FormClosing;
            Shown += ServerForm_Shown;
            MainPanel.ResumeLayout(false);
            MainSplitContainer.Panel1.ResumeLayout(false);
            MainSplitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)MainSplitContainer).EndInit();
            MainSplitContainer.ResumeLayout(false);
            TaskSplitContainer.Panel1.ResumeLayout(false);
            TaskSplitContainer.Panel2.ResumeLayout(false);
            TaskSplitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)TaskSplitContainer).EndInit();
            TaskSplitContainer.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            TasksToolStrip.ResumeLayout(false);
            TasksToolStrip.PerformLayout();
            ExtentSplitContainer.Panel1.ResumeLayout(false);
            ExtentSplitContainer.Panel2.ResumeLayout(false);
            ExtentSplitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)ExtentSplitContainer).EndInit();
            ExtentSplitContainer.ResumeLayout(false);
            UsersSplitContainer.Panel1.ResumeLayout(false);
            UsersSplitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)UsersSplitContainer).EndInit();
            UsersSplitContainer.ResumeLayout(false);
            RealUsersContextMenuStrip.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
