namespace PelreVik
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.MenuBar = new System.Windows.Forms.MenuStrip();
            this.FileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NewPHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NewZeusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NewModBusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NewDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ConnectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ServerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ReadWriteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UserPropToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.KCHUToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.WindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // MenuBar
            // 
            this.MenuBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FileToolStripMenuItem,
            this.ConnectToolStripMenuItem,
            this.ServiceToolStripMenuItem,
            this.WindowToolStripMenuItem});
            this.MenuBar.Location = new System.Drawing.Point(0, 0);
            this.MenuBar.MdiWindowListItem = this.WindowToolStripMenuItem;
            this.MenuBar.Name = "MenuBar";
            this.MenuBar.Size = new System.Drawing.Size(1008, 24);
            this.MenuBar.TabIndex = 0;
            // 
            // FileToolStripMenuItem
            // 
            this.FileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewToolStripMenuItem,
            this.OpenToolStripMenuItem,
            this.SaveToolStripMenuItem,
            this.SaveAsToolStripMenuItem,
            this.ExitToolStripMenuItem});
            this.FileToolStripMenuItem.Name = "FileToolStripMenuItem";
            this.FileToolStripMenuItem.Text = "Файл";
            // 
            // NewToolStripMenuItem
            // 
            this.NewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewPHToolStripMenuItem,
            this.NewZeusToolStripMenuItem,
            this.NewModBusToolStripMenuItem,
            this.NewDeviceToolStripMenuItem});
            this.NewToolStripMenuItem.Name = "NewToolStripMenuItem";
            this.NewToolStripMenuItem.Text = "Создать";
            // 
            // NewPHToolStripMenuItem
            // 
            this.NewPHToolStripMenuItem.Name = "NewPHToolStripMenuItem";
            this.NewPHToolStripMenuItem.Text = "Сеть прибора \"Посейдон-Н\"";
            this.NewPHToolStripMenuItem.Click += new System.EventHandler(this.NewPHToolStripMenuItem_Click);
            // 
            // NewZeusToolStripMenuItem
            // 
            this.NewZeusToolStripMenuItem.Name = "NewZeusToolStripMenuItem";
            this.NewZeusToolStripMenuItem.Text = "Центральный блок \"Зевс\"";
            this.NewZeusToolStripMenuItem.Click += new System.EventHandler(this.NewZeusToolStripMenuItem_Click);
            // 
            // NewModBusToolStripMenuItem
            // 
            this.NewModBusToolStripMenuItem.Name = "NewModBusToolStripMenuItem";
            this.NewModBusToolStripMenuItem.Text = "Адаптер ModBus";
            this.NewModBusToolStripMenuItem.Click += new System.EventHandler(this.NewModBusToolStripMenuItem_Click);
            // 
            // NewDeviceToolStripMenuItem
            // 
            this.NewDeviceToolStripMenuItem.Name = "NewDeviceToolStripMenuItem";
            this.NewDeviceToolStripMenuItem.Text = "Устройство...";
            this.NewDeviceToolStripMenuItem.Click += new System.EventHandler(this.NewDeviceToolStripMenuItem_Click);
            // 
            // OpenToolStripMenuItem
            // 
            this.OpenToolStripMenuItem.Name = "OpenToolStripMenuItem";
            this.OpenToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.OpenToolStripMenuItem.Text = "Открыть...";
            this.OpenToolStripMenuItem.Click += new System.EventHandler(this.OpenToolStripMenuItem_Click);
            // 
            // SaveToolStripMenuItem
            // 
            this.SaveToolStripMenuItem.Name = "SaveToolStripMenuItem";
            this.SaveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.SaveToolStripMenuItem.Text = "Сохранить";
            this.SaveToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // SaveAsToolStripMenuItem
            // 
            this.SaveAsToolStripMenuItem.Name = "SaveAsToolStripMenuItem";
            this.SaveAsToolStripMenuItem.Text = "Сохранить как...";
            this.SaveAsToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // ExitToolStripMenuItem
            // 
            this.ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
            this.ExitToolStripMenuItem.Text = "Выход";
            this.ExitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
            // 
            // ConnectToolStripMenuItem
            // 
            this.ConnectToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ServerToolStripMenuItem,
            this.ReadWriteToolStripMenuItem});
            this.ConnectToolStripMenuItem.Name = "ConnectToolStripMenuItem";
            this.ConnectToolStripMenuItem.Text = "Соединение";
            // 
            // ServerToolStripMenuItem
            // 
            this.ServerToolStripMenuItem.Name = "ServerToolStripMenuItem";
            this.ServerToolStripMenuItem.Text = "Активное соединение...";
            this.ServerToolStripMenuItem.Click += new System.EventHandler(this.ServerToolStripMenuItem_Click);
            // 
            // ReadWriteToolStripMenuItem
            // 
            this.ReadWriteToolStripMenuItem.Name = "ReadWriteToolStripMenuItem";
            this.ReadWriteToolStripMenuItem.Text = "Работа с устройствами...";
            this.ReadWriteToolStripMenuItem.Click += new System.EventHandler(this.ReadWriteToolStripMenuItem_Click);
            // 
            // ServiceToolStripMenuItem
            // 
            this.ServiceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.UserPropToolStripMenuItem,
            this.KCHUToolStripMenuItem});
            this.ServiceToolStripMenuItem.Name = "ServiceToolStripMenuItem";
            this.ServiceToolStripMenuItem.Text = "Сервис";
            // 
            // UserPropToolStripMenuItem
            // 
            this.UserPropToolStripMenuItem.Name = "UserPropToolStripMenuItem";
            this.UserPropToolStripMenuItem.Text = "Смена пароля...";
            this.UserPropToolStripMenuItem.Click += new System.EventHandler(this.UserPropToolStripMenuItem_Click);
            // 
            // KCHUToolStripMenuItem
            // 
            this.KCHUToolStripMenuItem.Name = "KCHUToolStripMenuItem";
            this.KCHUToolStripMenuItem.Text = "Настройка КЧУ...";
            this.KCHUToolStripMenuItem.Click += new System.EventHandler(this.KCHUToolStripMenuItem_Click);
            // 
            // WindowToolStripMenuItem
            // 
            this.WindowToolStripMenuItem.Name = "WindowToolStripMenuItem";
            this.WindowToolStripMenuItem.Text = "Окно";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.MenuBar);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.MenuBar;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Олимп-конфигуратор";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.MenuBar.ResumeLayout(false);
            this.MenuBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip MenuBar;
        private System.Windows.Forms.ToolStripMenuItem FileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NewPHToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NewZeusToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NewModBusToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NewDeviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem OpenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SaveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SaveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ExitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ConnectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ServerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ReadWriteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ServiceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem UserPropToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem KCHUToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem WindowToolStripMenuItem;
    }
}
