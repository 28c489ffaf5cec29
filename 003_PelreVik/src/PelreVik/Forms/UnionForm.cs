using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelreVik
{
    /// <summary>
    /// Создание (UnionForm()) или переименование (UnionForm(id)) объединения пользователей ЦБ "Зевс".
    /// Вызывающий заносит в Data копию данных до показа и забирает её после ОК.
    /// </summary>
    public class UnionForm : Form
    {
        private Label NameLabel;
        private TextBox NameTextBox;
        private Button OKBtn;
        private Button CancelBtn;
        private int unionID = -1;

        public CfgDataSet Data = new CfgDataSet();

        public UnionForm()
        {
            InitializeComponent();
            this.Text = "Новое объединение";
        }

        public UnionForm(int id) : this()
        {
            unionID = id;
            this.Text = "Объединение";
        }

        private void InitializeComponent()
        {
            this.NameLabel = new Label();
            this.NameTextBox = new TextBox();
            this.OKBtn = new Button();
            this.CancelBtn = new Button();
            this.SuspendLayout();
            this.NameLabel.AutoSize = true;
            this.NameLabel.Location = new Point(12, 15);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Text = "Название:";
            this.NameTextBox.Location = new Point(90, 12);
            this.NameTextBox.MaxLength = 20;
            this.NameTextBox.Name = "NameTextBox";
            this.NameTextBox.Size = new Size(182, 20);
            this.NameTextBox.TabIndex = 0;
            this.OKBtn.Location = new Point(106, 45);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new Size(80, 25);
            this.OKBtn.TabIndex = 1;
            this.OKBtn.Text = "ОК";
            this.OKBtn.Click += new EventHandler(this.OKBtn_Click);
            this.CancelBtn.DialogResult = DialogResult.Cancel;
            this.CancelBtn.Location = new Point(192, 45);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new Size(80, 25);
            this.CancelBtn.TabIndex = 2;
            this.CancelBtn.Text = "Отмена";
            this.AcceptButton = this.OKBtn;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new Size(284, 82);
            this.Controls.Add(this.NameLabel);
            this.Controls.Add(this.NameTextBox);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UnionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.UnionForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void UnionForm_Load(object sender, EventArgs e)
        {
            CfgDataSet.unionsRow row = Data.unions.FindByID(unionID);
            if (row != null)
            {
                NameTextBox.Text = row.name;
            }
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            string name = NameTextBox.Text.Trim();
            if (name.Length == 0)
            {
                MessageBox.Show(this, "Введите название объединения", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            CfgDataSet.unionsRow row = Data.unions.FindByID(unionID);
            if (row == null)
            {
                int id = 1;
                foreach (CfgDataSet.unionsRow r in Data.unions)
                {
                    id = Math.Max(id, r.ID + 1);
                }
                row = Data.unions.NewunionsRow();
                row.ID = id;
                row.name = name;
                Data.unions.AddunionsRow(row);
            }
            else
            {
                row.name = name;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
