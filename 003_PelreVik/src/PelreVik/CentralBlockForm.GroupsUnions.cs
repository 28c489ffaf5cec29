/*
 * Maintains the many-to-many links in a configuration dataset between groups, user unions and
 * users. Adding a group to a union checks that both exist, records the union-group link, then
 * gives the group to each union member through user_groups, with a cap of 20 links per user;
 * members flagged all_groups are skipped. The removal methods undo these links. Each operation
 * commits the dataset with AcceptChanges, calls SetChanges and refreshes a view through
 * UsersGroupsUpdate or UsersUnionsUpdate.
 */
using System;
using System.Windows.Forms;

namespace PelreVik
{
    public partial class CentralBlockForm : Form
    {
        #region Add/Delete operations with Grp, UsrGroup and Union
        /// <summary>
        /// Returns false when the group or union is missing, or when the user cancels at the
        /// over-limit prompt. Otherwise it returns true, even if some members were skipped for
        /// being at the cap.
        /// </summary>
        private bool AddGroupToUnion(ushort group, int id)
        {
            // Checking group
            CfgDataSet.groups_gRow cur_grp = _cbdata.groups_g.FindBynumber(group);
            if (cur_grp == null)
            {
                PelreVikMain.AddUserLogEntry("CentralBlockForm: Ошибка! Группа с номером " + group.ToString() + " не существует");
                MessageBox.Show("Группа с номером " + group.ToString() + " не существует.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Checking Union
            CfgDataSet.unionsRow cur_un = _cbdata.unions.FindByID(id);
            if (cur_un == null)
            {
                PelreVikMain.AddUserLogEntry("CentralBlockForm: Ошибка! Объединение пользователей не существует");
                MessageBox.Show("Объединение не существует.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            //// Adding (if not exists) linking row between group  and union
            CfgDataSet.union_groupsRow[] row1 = (CfgDataSet.union_groupsRow[])_cbdata.union_groups.Select("((union = " + id.ToString() + ") AND ( groups = " + group.ToString() + "))");

            if (row1 == null || row1.Length == 0)
            {
                CfgDataSet.union_groupsRow new_union_group = _cbdata.union_groups.Newunion_groupsRow();
                new_union_group.groups = group;
                new_union_group.union = id;
                _cbdata.union_groups.Addunion_groupsRow(new_union_group);
                _cbdata.AcceptChanges();
                SetChanges();
            }

            //// Create user_groups rows for each user in union
            CfgDataSet.unions_usersRow[] union_row = (CfgDataSet.unions_usersRow[])_cbdata.unions_users.Select("(union = " + id.ToString() + ")");

            // primary check for groups overlimit 
            foreach (CfgDataSet.unions_usersRow uurow in union_row)
            {
                // A member whose password has no users row, or whose all_groups flag is set, is
                // left out of both passes.
                CfgDataSet.usersRow user_row = _cbdata.users.FindBypassword(uurow.user);
                // In the filter, the password sits inside single quotes, and any quote in it is
                // doubled so it does not end the string literal.
                if (user_row != null && !user_row.all_groups)
                {
                    // Is user over limit?
                    CfgDataSet.user_groupsRow[] user_groups = (CfgDataSet.user_groupsRow[])
                                                            _cbdata.user_groups.Select("user_pwd = '" + user_row.password.Replace("'", "''") + "'");
                    // The count covers every group link the user already has. A user at 20 or more
                    // triggers one prompt for the whole union. OK breaks out of the scan, so later
                    // over-limit users are not asked about. Cancel ends the method before any user
                    // link is added.
                    if (user_groups.Length >= 20)
                    {
                        if (MessageBox.Show("Для некоторых пользователей кол-во групп превышает допустимое. " +
                                            "Привязки для них созданы не будут. Продолжать ?", "Внимание!",
                                            MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                            break;
                        else
                        {
                            PelreVikMain.AddUserLogEntry("CentralBlockForm: Отмена создания привязок к группе " + group.ToString());
                            return false;
                        }
                    }
                }
            }

            //// Secondary check for groups overlimit and add link between user and group
            foreach (CfgDataSet.unions_usersRow uurow in union_row)
            {
                CfgDataSet.usersRow user_row = _cbdata.users.FindBypassword(uurow.user);
                // skip if user has all groups
                if (user_row != null && !user_row.all_groups)
                {
                    // Is user over limit?
                    CfgDataSet.user_groupsRow[] user_groups = (CfgDataSet.user_groupsRow[])
                                                              _cbdata.user_groups.Select("user_pwd = '" + user_row.password.Replace("'", "''") + "'");
                    // The count is taken again here. For example, a user with 19 links gets this
                    // group as the 20th, while a user already at 20 is skipped without a message.
                    if (user_groups.Length < 20)
                    {
                        // The row is looked up by password and group. An existing link is left as
                        // it is, so members who already have the group are not duplicated.
                        CfgDataSet.user_groupsRow row = _cbdata.user_groups.FindByuser_pwdgroup(uurow.user, group);

                        if (row == null)
                        {
                            // Adding
                            CfgDataSet.user_groupsRow new_user_group = _cbdata.user_groups.Newuser_groupsRow();
                            new_user_group.group = group;
                            new_user_group.user_pwd = uurow.user;
                            _cbdata.user_groups.Adduser_groupsRow(new_user_group);
                            _cbdata.AcceptChanges();
                            SetChanges();
                            // 25.02.17 - to update UsersGroups
                            UsersGroupsUpdate();
                        }

                    }
                }
            }
            // Refreshes once more so the view is updated even when no user link was added.
            UsersGroupsUpdate();

            return true;
        }

        /// <summary>
        /// Удалить cвязь между группой и пользователем
        /// </summary>
        private void RemoveUserGroup(ushort group, string pwd)
        {
            // Finds the single user_groups row keyed by password and group. Delete marks it, and
            // AcceptChanges then drops it from the table.
            CfgDataSet.user_groupsRow row = _cbdata.user_groups.FindByuser_pwdgroup(pwd, group);
            row.Delete();
            _cbdata.AcceptChanges();
            SetChanges();
            // 25.02.17 - to update UsersGroups
            UsersGroupsUpdate();
        }

        /// <summary>
        /// Удалить cвязь между группой и объединением
        /// + линки для пользователей из "user_groups" - строки таблицы групп
        /// </summary>
        private void RemoveUnionGroup(ushort group, int union)
        {
            // 1. Удалить линки для пользователей из "user_groups" - строки таблицы групп
            CfgDataSet.unions_usersRow[] union_row = (CfgDataSet.unions_usersRow[])
                                                        _cbdata.unions_users.Select("(union = " + union.ToString() + ")");
            // Every member of the union loses its link to this group, whichever way that link was
            // created.
            foreach (CfgDataSet.unions_usersRow uurow in union_row)
            {
                CfgDataSet.user_groupsRow row = _cbdata.user_groups.FindByuser_pwdgroup(uurow.user, group);
                if (row != null)
                {
                    // Delete only marks the row. It is dropped from the table by the AcceptChanges
                    // call after the loop.
                    row.Delete();
                }
            }
            //2. Удалить линк между union и group
            CfgDataSet.union_groupsRow[] union_group_row = (CfgDataSet.union_groupsRow[])
                                                            _cbdata.union_groups.Select("((union = " + union.ToString() + ") AND ( groups = " + group.ToString() + "))");
            if (union_group_row != null && union_group_row.Length > 0)
            {
                // Only the first matching union-group row is removed, and Removeunion_groupsRow
                // takes it out of the table directly.
                _cbdata.union_groups.Removeunion_groupsRow(union_group_row[0]);
            }
            // Commits the marked user-link deletions and the union-group removal in one step.
            _cbdata.AcceptChanges();
            SetChanges();
            // 25.02.17 - to update UsersGroups
            UsersGroupsUpdate();

        }

        /// <summary>
        /// Удалить cвязь между пользователем и объединением
        /// + линки для этого пользователя из "user_groups" - строки таблицы групп
        /// </summary>
        private void RemoveUserFromUnion(string pwd, int id)
        {
            // 1. Удалить cвязь между пользователем и объединением
            // + линки для этого пользователя из "user_groups" - строки таблицы групп
            CfgDataSet.unions_usersRow row = _cbdata.unions_users.FindByunionuser(id, pwd);
            // An unknown union and user pair changes no rows, but the dataset is still committed
            // and the view refreshed.
            if (row != null)
            {
                // DeleteAllUnionGroup is called while the membership row is still present, before
                // it is marked deleted.
                DeleteAllUnionGroup(row, _cbdata);
                row.Delete();
            }
            _cbdata.AcceptChanges();
            SetChanges();
            // Refreshes the unions view, not the groups view used by the other removals.
            UsersUnionsUpdate();
        }
        #endregion
        /// <summary>
        /// Standard Windows Forms disposal. The designer's components container is disposed only
        /// when disposing is true, and then the base form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
