using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PelreVik
{
    /// <summary>
    /// Простая раскладка окна редактора устройства, у которого нет своего дизайна:
    /// адрес и описание сверху, таблицы данных устройства на вкладках, кнопки ОК/Отмена снизу.
    /// Таблицы показываются через DataView, поэтому правка в них сразу пишется в строки набора данных.
    /// </summary>
    public class DeviceEditLayout
    {
        public readonly NumericUpDown AddressNumericUpDown = new NumericUpDown();
        public readonly TextBox DescriptionTextBox = new TextBox();
        public readonly TabControl TablesTabControl = new TabControl();
        public readonly Panel ButtonsPanel = new Panel();
        public readonly Button OKBtn = new Button();
        public readonly Button CancelBtn = new Button();
        private readonly Form form;

        /// <summary>
        /// Изменение данных в таблицах или описании
        /// </summary>
        public event EventHandler Changed;

        public DeviceEditLayout(Form form, string title, bool independent)
        {
            this.form = form;
            form.SuspendLayout();
            form.Text = title;
            form.ClientSize = new Size(720, 440);
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ShowInTaskbar = false;

            Panel top = new Panel();
            top.Dock = DockStyle.Top;
            top.Size = new Size(form.ClientSize.Width, 34);
            Label adrLabel = new Label();
            adrLabel.Text = "Адрес:";
            adrLabel.AutoSize = true;
            adrLabel.Location = new Point(8, 10);
            AddressNumericUpDown.Location = new Point(60, 7);
            AddressNumericUpDown.Width = 60;
            AddressNumericUpDown.Minimum = 0;
            AddressNumericUpDown.Maximum = 255;
            AddressNumericUpDown.ReadOnly = true;
            Label descLabel = new Label();
            descLabel.Text = "Описание:";
            descLabel.AutoSize = true;
            descLabel.Location = new Point(135, 10);
            DescriptionTextBox.Location = new Point(205, 7);
            DescriptionTextBox.Width = 500;
            DescriptionTextBox.MaxLength = 20;
            DescriptionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            DescriptionTextBox.TextChanged += delegate { OnChanged(); };
            top.Controls.AddRange(new Control[] { adrLabel, AddressNumericUpDown, descLabel, DescriptionTextBox });

            TablesTabControl.Dock = DockStyle.Fill;

            ButtonsPanel.Dock = DockStyle.Bottom;
            ButtonsPanel.Size = new Size(form.ClientSize.Width, 38);
            OKBtn.Text = "ОК";
            OKBtn.Size = new Size(80, 26);
            OKBtn.Location = new Point(form.ClientSize.Width - 180, 6);
            OKBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            CancelBtn.Text = "Отмена";
            CancelBtn.Size = new Size(80, 26);
            CancelBtn.Location = new Point(form.ClientSize.Width - 92, 6);
            CancelBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            CancelBtn.DialogResult = DialogResult.Cancel;
            ButtonsPanel.Controls.Add(OKBtn);
            ButtonsPanel.Controls.Add(CancelBtn);
            form.CancelButton = CancelBtn;
            if (independent)
            {
                //окно, открытое как независимое, не закрывается по кнопке ОК
                ButtonsPanel.Visible = false;
            }

            form.Controls.Add(TablesTabControl);
            form.Controls.Add(top);
            form.Controls.Add(ButtonsPanel);
            form.ResumeLayout(false);
        }

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Вкладка с таблицей строк, выбранных фильтром (скрытые столбцы - ключи устройства)
        /// </summary>
        public DataGridView AddRows(string caption, DataTable table, string filter, params string[] hidden)
        {
            DataView view = new DataView(table, filter, "", DataViewRowState.CurrentRows);
            view.AllowNew = false;
            view.AllowDelete = false;
            return AddGrid(caption, view, hidden);
        }

        /// <summary>
        /// Вкладка с таблицей объектов или строк
        /// </summary>
        public DataGridView AddGrid(string caption, object source, params string[] hidden)
        {
            TabPage page = new TabPage(caption);
            DataGridView grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            MethodInvoker hide = delegate
            {
                foreach (string name in hidden)
                {
                    if (grid.Columns.Contains(name))
                        grid.Columns[name].Visible = false;
                }
                //двоичные поля (тексты и идентификаторы в байтах) в таблице не правятся
                foreach (DataGridViewColumn col in grid.Columns)
                {
                    if (col.ValueType == typeof(byte[]))
                        col.Visible = false;
                }
            };
            grid.DataBindingComplete += delegate { hide(); };
            grid.DataError += delegate(object sender, DataGridViewDataErrorEventArgs e)
            {
                e.ThrowException = false;
                MessageBox.Show("Недопустимое значение: " + e.Exception.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            };
            grid.CellValueChanged += delegate { OnChanged(); };
            page.Controls.Add(grid);
            TablesTabControl.TabPages.Add(page);
            grid.DataSource = source;
            hide();
            return grid;
        }

        /// <summary>
        /// Заменяет столбец таблицы выпадающим списком значений (source; для пар - valueMember/displayMember)
        /// </summary>
        public static void ComboColumn(DataGridView grid, string name, object source, string valueMember, string displayMember)
        {
            if (grid.Columns.Count == 0)
            {
                //столбцы ещё не созданы привязкой - заменим, когда будут
                AfterColumns(grid, delegate { ComboColumn(grid, name, source, valueMember, displayMember); });
                return;
            }
            if (!grid.Columns.Contains(name) || grid.Columns[name] is DataGridViewComboBoxColumn)
                return;
            DataGridViewColumn old = grid.Columns[name];
            DataGridViewComboBoxColumn col = new DataGridViewComboBoxColumn();
            col.Name = name;
            col.HeaderText = old.HeaderText;
            col.DataPropertyName = old.DataPropertyName;
            col.FlatStyle = FlatStyle.Flat;
            col.DataSource = source;
            if (valueMember != null)
            {
                col.ValueMember = valueMember;
                col.DisplayMember = displayMember;
            }
            int index = old.Index;
            grid.Columns.Remove(old);
            grid.Columns.Insert(index, col);
        }

        /// <summary>
        /// Выполняет действие над столбцами таблицы сейчас или, если привязка их ещё не создала, после неё
        /// </summary>
        public static void AfterColumns(DataGridView grid, MethodInvoker action)
        {
            if (grid.Columns.Count > 0)
            {
                action();
                return;
            }
            DataGridViewBindingCompleteEventHandler handler = null;
            handler = delegate
            {
                if (grid.Columns.Count == 0)
                    return;
                grid.DataBindingComplete -= handler;
                action();
            };
            grid.DataBindingComplete += handler;
        }

        /// <summary>
        /// Вкладка выбора групп из groups (по фильтру); выбранные группы - строки links с адресом adr в столбце adrColumn
        /// </summary>
        public CheckedListBox AddGroupList(string caption, DataTable groups, string groupsFilter, DataTable links, string adrColumn, ulong adr)
        {
            TabPage page = new TabPage(caption);
            CheckedListBox list = new CheckedListBox();
            list.Dock = DockStyle.Fill;
            list.CheckOnClick = true;
            foreach (DataRow grow in groups.Select(groupsFilter, "number ASC"))
            {
                string num = grow["number"].ToString();
                int i = list.Items.Add(num + ": " + grow["text"]);
                list.SetItemChecked(i, FindRow(links, adrColumn + " = " + adr.ToString() + " AND group = " + num) != null);
            }
            list.ItemCheck += delegate { OnChanged(); };
            page.Controls.Add(list);
            TablesTabControl.TabPages.Add(page);
            return list;
        }

        /// <summary>
        /// Запись выбора групп из AddGroupList в строки links
        /// </summary>
        public static void SaveGroupList(CheckedListBox list, DataTable links, string adrColumn, ulong adr)
        {
            for (int i = 0; i < list.Items.Count; i++)
            {
                string num = list.Items[i].ToString().Split(':')[0];
                DataRow row = FindRow(links, adrColumn + " = " + adr.ToString() + " AND group = " + num);
                if (list.GetItemChecked(i) && row == null)
                {
                    AddRow(links, adrColumn, adr, "group", num);
                }
                else if (!list.GetItemChecked(i) && row != null)
                {
                    row.Delete();
                }
            }
        }

        /// <summary>
        /// Убирает все вкладки (перед повторным заполнением)
        /// </summary>
        public void ClearTables()
        {
            foreach (TabPage page in TablesTabControl.TabPages)
            {
                page.Dispose();
            }
            TablesTabControl.TabPages.Clear();
        }

        /// <summary>
        /// Завершает редактирование во всех таблицах, чтобы значения попали в строки
        /// </summary>
        public void EndEdit()
        {
            foreach (TabPage page in TablesTabControl.TabPages)
            {
                foreach (Control ctrl in page.Controls)
                {
                    DataGridView grid = ctrl as DataGridView;
                    if (grid == null || grid.DataSource == null)
                        continue;
                    grid.EndEdit();
                    form.BindingContext[grid.DataSource].EndCurrentEdit();
                }
            }
        }

        /// <summary>
        /// Первая строка таблицы по фильтру или null
        /// </summary>
        public static DataRow FindRow(DataTable table, string filter)
        {
            DataRow[] rows = table.Select(filter);
            return rows.Length > 0 ? rows[0] : null;
        }

        /// <summary>
        /// Добавляет строку: пары "столбец, значение"; остальные столбцы получают значение по умолчанию своего типа
        /// (0, false, пустая строка), чтобы редакторы могли читать их без проверки на DBNull
        /// </summary>
        public static DataRow AddRow(DataTable table, params object[] values)
        {
            DataRow row = table.NewRow();
            for (int i = 0; i + 1 < values.Length; i += 2)
            {
                row[(string)values[i]] = values[i + 1];
            }
            foreach (DataColumn col in table.Columns)
            {
                if (col.AutoIncrement || !row.IsNull(col))
                    continue;
                if (col.DataType == typeof(string))
                    row[col] = "";
                else if (col.DataType.IsValueType)
                    row[col] = Activator.CreateInstance(col.DataType);
                else if (col.DataType.IsArray && !col.AllowDBNull)
                    row[col] = Array.CreateInstance(col.DataType.GetElementType(), 0);
            }
            table.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Строка устройства в таблице devices: находит или заводит её
        /// </summary>
        public static DataRow DeviceRow(DataSet data, ulong adr, string type, string level_id)
        {
            DataTable devices = data.Tables["devices"];
            DataRow row = FindRow(devices, "address = " + adr.ToString());
            if (row == null)
            {
                row = AddRow(devices, "address", adr, "type", type, "level_id", level_id);
            }
            return row;
        }

        /// <summary>
        /// Показ строки устройства: описание и (для Е-исполнения) вкладка сетевых параметров
        /// </summary>
        public DataRow ShowDevice(DataSet data, ulong adr, string type, string level_id, bool eform)
        {
            DataRow drow = DeviceRow(data, adr, type, level_id);
            AddressNumericUpDown.Value = adr & 0xFF;
            DescriptionTextBox.Text = drow.IsNull("Description") ? "" : drow["Description"].ToString();
            if (eform)
            {
                DataTable tcp = data.Tables["tcp_ip"];
                if (FindRow(tcp, "address = " + adr.ToString()) == null)
                {
                    //значения по умолчанию как в PHEForm.SetIPDefaultValue
                    AddRow(tcp, "address", adr, "IPAdres", "0.0.0.0", "Maska", "255.255.255.0", "Shlus", "0.0.0.0",
                        "PortIn", 7500, "PortOut", 6500);
                }
                AddRows("Сетевые параметры", tcp, "address = " + adr.ToString(), "address");
            }
            return drow;
        }

        /// <summary>
        /// Сохранение правки: таблицы и описание устройства
        /// </summary>
        public void Save(DataRow drow)
        {
            EndEdit();
            if (drow != null && drow.RowState != DataRowState.Deleted && drow.RowState != DataRowState.Detached)
            {
                drow["Description"] = DescriptionTextBox.Text;
                //числовое значение IP-адреса следует за его строкой
                DataRow tcp = FindRow(drow.Table.DataSet.Tables["tcp_ip"], "address = " + drow["address"].ToString());
                if (tcp != null && !tcp.IsNull("IPAdres"))
                {
                    tcp["IPValue"] = MainForm.GetUintIP(tcp["IPAdres"].ToString());
                }
            }
        }
    }
}
