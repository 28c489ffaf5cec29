/*
 * Creates or edits one user record inside a CfgDataSet, where the user's password serves as the
 * key that links the users, unions_users and user_groups tables. The constructor binds the access
 * list and stores the address and activepwd: null means a new record, any other value selects the
 * existing users row with that password. On Shown the union list is filled before UpdateData
 * copies the existing row into the controls. OKBtn_Click validates the input, writes the rows into
 * the dataset and sets DialogResult to OK, and a caller can then read the changed dataset through
 * DeviceData.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZBUS;
using Elnolin;

namespace PelreVik
{
    /// <summary>
    /// Форма создания/редактирования учетной записи.
    /// </summary>
    public partial class UserForm : Form
    {
        #region Переменные.

        /// <summary>
        /// Модель данных.
        /// </summary>
        private CfgDataSet _data = null;
        /// <summary>
        /// Адрес.
        /// </summary>
        private ulong CBAdr;
        /// <summary>
        /// Список объединений.
        /// </summary>
        private List<int> UnionList = new List<int>();
        /// <summary>
        /// Активный пароль.
        /// </summary>
        private string activepwd; 

        #endregion

        #region Свойства.

        /// <summary>
        /// Модель данных.
        /// </summary>
        public CfgDataSet DeviceData
        {
            // Returns the same dataset instance the form edits, so rows added or changed in
            // OKBtn_Click are visible to whoever reads this property after the dialog closes.
            get { return _data; }
        }

        #endregion

        #region Конструкторы.

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public UserForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public UserForm(ulong cbadr, string activepwd)
            : this()
        {
            this.AccessComboBox.MouseWheel
                                    += new MouseEventHandler(MainForm.DisableAddresMouseWheel);

            // One UserAccessItem is built per ZEUS_USER_ACCESS value, in the enum's value order;
            // with DisplayMember "Text" and ValueMember "Access", SelectedValue reads and writes
            // the enum value while the list shows its text.
            Array zeusUserAccesses = Enum.GetValues(typeof(ZEUS_USER_ACCESS));
            List<UserAccessItem> lst = new List<UserAccessItem>();
            for (int i = 0; i < zeusUserAccesses.Length; i++) lst.Add(new UserAccessItem((ZEUS_USER_ACCESS)zeusUserAccesses.GetValue(i)));
            this.AccessComboBox.DataSource = lst;
            this.AccessComboBox.DisplayMember = "Text";
            this.AccessComboBox.ValueMember = "Access";
            // Default for a new user; in edit mode UpdateData replaces it with the stored access.
            this.AccessComboBox.SelectedValue = ZEUS_USER_ACCESS.ZEUS_USER_USER;
            _data = new CfgDataSet();
            CBAdr = cbadr;
            // A null activepwd puts the form in create mode; otherwise it is the password of the
            // record being edited.
            this.activepwd = activepwd;
            PelreVikMain.AddUserLogEntry("UserForm: создание");
        }
        #endregion

        #region Просмотр формы.

        /// <summary>
        /// Обработчик показа формы.
        /// </summary>
        /// <param name="sender">Источник сообщения.</param>
        /// <param name="e">Параметры события.</param>
        private void UserForm_Shown(object sender, EventArgs e)
        {
            // The union list must exist before UpdateData runs, because UpdateData searches
            // UnionList and sets UnionComboBox.SelectedIndex, which needs at least the entry at
            // index 0.
            this.UnionComboListAddAll();
            UpdateData();
            PelreVikMain.AddUserLogEntry("UserForm: показ, адрес " + CBAdr.ToString());
        }

        private void UnionComboListAddAll()
        {
            // Index 0 is the "нет" entry with ID 0, which the rest of the form reads as "no
            // union". UnionComboBox.Items and UnionList grow in step, so index i in one matches
            // index i in the other. Example: unions 5 "Б" and 3 "А" give items ["----- нет -----",
            // "А", "Б"] and UnionList [0, 3, 5]. The method only appends, so both lists must be
            // cleared before a second call.
            this.UnionComboBox.Items.Add("----- нет -----");
            UnionList.Add(0);
            CfgDataSet.unionsRow[] rows = (CfgDataSet.unionsRow[])_data.unions.Select("", "name ASC");

            foreach (CfgDataSet.unionsRow row in rows)
            {
                this.UnionComboBox.Items.Add(row.name);
                UnionList.Add(row.ID);
            }
        }
        #endregion

        #region Обработка событий.


        /// <summary>
        /// Разрешены только цифры.
        /// </summary>
        /// <param name="sender">Источник сообщения.</param>
        /// <param name="e">Параметры события.</param>
        private void UserPwdTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Backspace (0x08), '.' and the digits '0' to '9' pass through; setting Handled drops
            // every other typed character.
            if ((e.KeyChar!=0x08)&&(e.KeyChar!='.'))
                if ((e.KeyChar<'0') || (e.KeyChar>'9')) e.Handled = true;
        }

        /// <summary>
        /// Обработка нажатия клавиши ОК.
        /// </summary>
        /// <param name="sender">Источник сообщения.</param>
        /// <param name="e">Параметры события.</param>
        private void OKBtn_Click(object sender, EventArgs e)
        {
            // The union group updates below go through MainForm.CBWindow, so without it the form
            // shows an error and stays open.
            if (MainForm.CBWindow == null)
            {
                MessageBox.Show("Ошибка при создании пользователя.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            PelreVikMain.AddUserLogEntry("UserForm: сохранение данных пользователя");
            string pwd = "";
            // In edit mode the password comes from activepwd rather than the disabled text box, so
            // the length check and the lookup below use the stored key.
            if (activepwd == null) pwd = UserPwdTextBox.Text;
            else  pwd = activepwd;

            // срабатывает при создании записи о пользователе
            if (activepwd == null)
            {
                //проверка имени пользователя
                if (UserIDTextBox.Text.Trim().Length == 0)
                {
                    MessageBox.Show("Не задано имя пользователя.\r\n", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    PelreVikMain.AddUserLogEntry("UserForm: ошибка - не задано имя пользователся ");
                    return;
                }
                // Both checks trim the name and ignore case, so " Администратор " is rejected as
                // well.
                if (UserIDTextBox.Text.ToLower().Trim() == "администратор" || UserIDTextBox.Text.ToLower().Trim() == "инсталлятор")
                {
                    MessageBox.Show("Введено недопустиимое имя пользователя.\r\n", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    PelreVikMain.AddUserLogEntry("UserForm: ошибка - недопустимое имя пользователся ");
                    return;
                }

                //проверка имени пользователя на уникальность
                for (int i = 0; i < _data.users.Rows.Count; i++)
                {
                    // The ID of every users row is compared after trimming and upper-casing, so
                    // "ivan" and " IVAN" count as the same name.
                    if (_data.users.Rows[i]["ID"].ToString().Trim().ToUpper() == UserIDTextBox.Text.Trim().ToUpper())
                    {
                        MessageBox.Show("Указанное имя пользователя уже существует.\r\nИмя пользователя должно быть уникальным.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        PelreVikMain.AddUserLogEntry("UserForm: ошибка - имя пользователся уже существует");
                        return;
                    }
                }
            }
            //проверка длины пароля
            if (pwd.Length != 6)
            {
                // The password box has a MaxLength of 6, so in create mode only a shorter entry
                // fails here.
                MessageBox.Show("Пароль должен иметь длину 6 символов.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                PelreVikMain.AddUserLogEntry("UserForm: ошибка - короткий пароль");
                return;
            }
            // The result of this password lookup, together with activepwd, chooses one of four
            // cases: create with a free password, create with a taken one, edit with no row found,
            // or edit with the row found.
            CfgDataSet.usersRow rowuser = _data.users.FindBypassword(pwd);
            //проверка пароля на уникальность и создание новой записи
            if ((activepwd == null) && (rowuser == null))
            {
                rowuser = _data.users.NewusersRow();
                // The access level is stored as the item's display text, not as the enum value;
                // UpdateData turns it back into the enum with ZBUSBase.GetZeusUserCodeByString.
                rowuser.access = ((UserAccessItem)AccessComboBox.SelectedItem).Text;
                rowuser.all_groups = AllGroupsCheckBox.Checked;
                rowuser.ID = UserIDTextBox.Text.Trim();
                rowuser.password = UserPwdTextBox.Text;
                rowuser.cb_address = CBAdr;
                
                CfgDataSet.unions_usersRow rowunion = null;
                try
                {
                    rowunion = _data.unions_users.Newunions_usersRow();
                }
                catch (Exception )
                {
                }
                // The link row refers to the user by the trimmed password and to the union by the
                // ID at the selected combo index.
                rowunion.user = UserPwdTextBox.Text.Trim();
                rowunion.union = UnionList[UnionComboBox.SelectedIndex];

                _data.users.AddusersRow(rowuser);            
                // Only a real union (ID not 0) gets a link row; choosing "нет" adds the user row
                // alone.
                if (UnionList[UnionComboBox.SelectedIndex] != 0)
                   _data.unions_users.Addunions_usersRow(rowunion);
                if (AllGroupsCheckBox.Checked == false)
                {
                    // Раз "все группы" не разрешены, то нужно добавить объединение в список объединений пользователя
                    MainForm.CBWindow.AddAllUnionGroup(rowunion, _data);
                }

                // Setting DialogResult closes the modal dialog; every error path returns without
                // setting it, so the form stays open for correction.
                this.DialogResult = DialogResult.OK;
                PelreVikMain.AddUserLogEntry("UserForm: данные успешно обновлены");
                return;
            }
            else if ((activepwd == null) && (rowuser != null))
            {
                // No DialogResult is set here, so the dialog stays open and the user can enter
                // another password.
                MessageBox.Show("Указанный пароль пользователя уже существует.\r\nПароль пользователя должен быть уникальным.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                PelreVikMain.AddUserLogEntry("UserForm: ошибка - пароль уже существует");
    
            }
            else if ((activepwd != null) && (rowuser == null))
            {
                PelreVikMain.AddUserLogEntry("UserForm: ошибка - запись не найдена");
                // The exception is not caught here and leaves the Click handler.
                throw new Exception("Учетная запись не найдена");
            }
            else if ((activepwd != null) && (rowuser != null))
            {
                // Only the access level and the all-groups flag change in edit mode; the ID and
                // password boxes were disabled by UpdateData.
                rowuser.access = ((UserAccessItem)AccessComboBox.SelectedItem).Text;
                rowuser.all_groups = AllGroupsCheckBox.Checked;

                // Only the first link row of this user is checked. When its union differs from the
                // selection, its groups are first passed to DeleteAllUnionGroup and the row is
                // then marked Deleted.
                CfgDataSet.unions_usersRow[] ur = (CfgDataSet.unions_usersRow[])_data.unions_users.Select("(user = '" + activepwd + "')");
                if (ur.Length > 0)
                {
                    if (UnionList[UnionComboBox.SelectedIndex] != ur[0].union)
                    {
                        MainForm.CBWindow.DeleteAllUnionGroup(ur[0], _data);
                        ur[0].Delete();         // Ручное удаления в связи с отличиями mysql и access
                    }
                }

                // DataTable.Select returns current rows by default, so a link deleted just above
                // is no longer found. Example: the old union is 3 and the new one is 5, so the old
                // link is deleted, this array is empty and a link to 5 is added. If the union is
                // unchanged, the old link is found again and nothing is added. If the new choice
                // is "нет", no link is added.
                CfgDataSet.unions_usersRow[] union_users = (CfgDataSet.unions_usersRow[])_data.unions_users.Select("(user = '" + activepwd + "')");
                if (((union_users != null) && (union_users.Length == 0)) || ((union_users.Length > 0) && (union_users[0].union != UnionList[UnionComboBox.SelectedIndex])))
                {
                    if (UnionList[UnionComboBox.SelectedIndex] != 0)
                    {
                        CfgDataSet.unions_usersRow rowunion = _data.unions_users.Newunions_usersRow();
                        rowunion.union = UnionList[UnionComboBox.SelectedIndex];
                        rowunion.user = activepwd;

                        _data.unions_users.Addunions_usersRow(rowunion);
                        if (AllGroupsCheckBox.Checked == false )
                        {
                            // Раз "все группы" не разрешены, то нужно добавить объединение в список объединений пользователя
                            MainForm.CBWindow.AddAllUnionGroup(rowunion, _data);
                        }
                    }
                }

                /* Вывод информации о числе групп */
                CfgDataSet.user_groupsRow[] listgroups = (CfgDataSet.user_groupsRow[])_data.user_groups.Select("user_pwd = '" + activepwd + "'", "group ASC");
                // Only the count of the user's group rows, matched by user_pwd, is written to the
                // log.
                PelreVikMain.AddUserLogEntry(String.Format("UserForm: число групп {0}", listgroups.Length));

                this.DialogResult = DialogResult.OK;
                PelreVikMain.AddUserLogEntry("UserForm: данные успешно созданы");
            }
        }

        /// <summary>
        /// Отображение данных.
        /// </summary>
        private void UpdateData()
        {
            // Index 0 ("нет") stays selected in create mode and in edit mode when the user has no
            // union link or the linked union is not in the list.
            int ind = 0;
            // Если переменная не равна null, значит оформляется форма редактирования записи о пользователе
            if (activepwd != null)
            {
                // The password is the lookup key for the linked tables, so it is shown but locked
                // together with the ID.
                CfgDataSet.usersRow rowuser = _data.users.FindBypassword(activepwd);
                UserIDTextBox.Text = rowuser.ID;
                UserIDTextBox.Enabled = false;
                UserPwdTextBox.Text = rowuser.password;
                UserPwdTextBox.Enabled = false;
                // Setting SelectedValue raises AccessComboBox_SelectedIndexChanged, which may
                // force and lock the check box; the next line then overwrites Checked with the
                // stored value.
                AccessComboBox.SelectedValue = ZBUSBase.GetZeusUserCodeByString(rowuser.access);
                AllGroupsCheckBox.Checked = rowuser.all_groups;

                CfgDataSet.unions_usersRow[] u_user = (CfgDataSet.unions_usersRow[])_data.unions_users.Select("user = '" + activepwd + "'");
                if (u_user.Length > 0)
                {
                    // The search runs from the last index down to 1 and stops at the matching
                    // union ID. If nothing matches, it ends at 0. Example: with UnionList [0, 3,
                    // 5], union 5 gives 2 and union 7 gives 0.
                    ind = UnionComboBox.Items.Count - 1;
                    while (ind > 0)
                    {
                        if (UnionList[ind] == u_user[0].union) break;
                        ind--;
                    }
                }
            }
            this.UnionComboBox.SelectedIndex = ind;
        }

        #endregion

        /// <summary>
        /// Обработчик изменения типа доступа.
        /// </summary>
        /// <param name="sender">Источник сообщения.</param>
        /// <param name="e">Параметры события.</param>
        private void AccessComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The user, protection, operator and administrator levels leave the check box
            // editable. The system operator level forces it on and locks it. Any value not listed
            // here leaves the check box as it is.
            ZEUS_USER_ACCESS access = ((sender as ComboBox).SelectedItem as UserAccessItem).Access;
            switch (access)
            {
                case ZEUS_USER_ACCESS.ZEUS_USER_USER:
                case ZEUS_USER_ACCESS.ZEUS_USER_PROTECTION:
                case ZEUS_USER_ACCESS.ZEUS_USER_OPERATOR:
                case ZEUS_USER_ACCESS.ZEUS_USER_ADMINISTRATOR:
                    AllGroupsCheckBox.Enabled = true;
                    break;
                case ZEUS_USER_ACCESS.ZEUS_USER_SYSTEM_OPERATOR:
                    AllGroupsCheckBox.Checked = true;
                    AllGroupsCheckBox.Enabled = false;
                    break;
            }
            PelreVikMain.AddUserLogEntry("UserForm: изменена группа доступа на " + ZBUSBase.GetZeusUserStringByCode(access));
        }

        /// <summary>
        /// Обработчик нажатия на кнопку добавления объединения.
        /// </summary>
        /// <param name="sender">Источник сообщения.</param>
        /// <param name="e">Параметры события.</param>
        private void AddUnionButton_Click(object sender, EventArgs e)
        {
            if (MainForm.CBWindow == null)
            {
                MessageBox.Show("Ошибка при создании объединения.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The selected item is the union name string, so after the list is rebuilt the earlier
            // choice is restored by matching its name.
            object tmp = UnionComboBox.SelectedItem;
            MainForm.CBWindow.CreateNewUnion();
            // The unions table from CBWindow is merged so that _data also holds the union just
            // created before the list is rebuilt from it.
            _data.Merge(MainForm.CBWindow.DeviceData.unions);
            // Both lists are cleared together because UnionComboListAddAll only appends, and their
            // indexes must stay aligned.
            UnionComboBox.Items.Clear();
            UnionList.Clear();
            UnionComboListAddAll();
            UnionComboBox.SelectedItem = tmp;
        }
    }
}
