/*
 * Edits group and union assignments on the central block form, by buttons and by drag and drop
 * between tree views. A drag runs in four steps. MouseDown on a source tree stores the node under
 * the cursor in dragGroupNode or dragUserNode, plus a threshold rectangle in dragRect. MouseMove
 * starts DoDragDrop once the pointer leaves that rectangle. DragOver on the target tree stores the
 * top-level target in dropUserNode or dropUnionNode. DragDrop reads these fields to add links
 * (Copy) or remove them (Move). The fields are shared across trees, so handlers clear them after
 * each drop or release.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace PelreVik {
    /// <summary>   Форма ЦБ.   </summary>
    public partial class CentralBlockForm : System.Windows.Forms.Form {

        #region Использование мыши в отношении TreeView GroupsTreeView

        /// <summary>   FormGroupsTreeView_Click добавляет группу в дерево   </summary>
        private void AddGroupButton_Click(object sender, EventArgs e)
        {
            // Tab index 0 works on user-to-group links through UsersTreeView; any other tab works
            // on group-to-union links through GroupsUnionTreeView.
            if (UsersUnionTabControl.SelectedIndex == 0) {
                PelreVikMain.AddUserLogEntry("CentralBlockForm: создание привязки к группе");
                if (GroupsTreeView.SelectedNode == null) {
                    MessageBox.Show("Выберите группу!", "Ошибка", MessageBoxButtons.OK);
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - не выбрана группа");
                    return;
                }
                // A group node's Name holds its numeric id; ushort.Parse throws if the Name is not
                // a number in 0..65535.
                ushort group = ushort.Parse(GroupsTreeView.SelectedNode.Name);

                // Only a top-level node of UsersTreeView is a user; a deeper node is a group
                // listed under a user, so it is rejected as a target here.
                if (UsersTreeView.SelectedNode == null || UsersTreeView.SelectedNode.Level > 0) {
                    MessageBox.Show("Выберите пользователя!", "Ошибка", MessageBoxButtons.OK);
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - не выбран пользователь");
                    return;
                }
                string user = UsersTreeView.SelectedNode.Name;

                // The log entry is written only when AddUserGroup reports success, so a refused
                // link leaves no "created" record.
                if(AddUserGroup(group,user))
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: создана привязка к группе " + group.ToString());
            } else {
                // Union branch: the same group check, but the target is a top-level union node of
                // GroupsUnionTreeView and the link goes through AddGroupToUnion.
                PelreVikMain.AddUserLogEntry("CentralBlockForm: создание привязок объединений к группе");
                if (GroupsTreeView.SelectedNode == null) {
                    MessageBox.Show("Выберите группу!", "Ошибка", MessageBoxButtons.OK);
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - не выбрана группа");
                    return;
                }
                ushort group = ushort.Parse(GroupsTreeView.SelectedNode.Name);

                if (GroupsUnionTreeView.SelectedNode == null || GroupsUnionTreeView.SelectedNode.Level > 0) {
                    MessageBox.Show("Выберите объединение!", "Ошибка", MessageBoxButtons.OK);
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - не выбрано объединение");
                    return;
                }
                // Union node Names hold integer ids; Convert.ToInt32 throws on a non-numeric Name.
                int union = Convert.ToInt32(GroupsUnionTreeView.SelectedNode.Name);
                if (AddGroupToUnion(group, union))
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: созданы привязки к группе " + group.ToString());
            }
        }

        /// <summary>   FormGroupsTreeView_Click удалить группу из дерева   </summary>
        private void RemoveGroupButton_Click(object sender, EventArgs e) {
            // Removal works from the assigned side, so the group is picked in the user or union
            // tree, not in GroupsTreeView.
            if (UsersUnionTabControl.SelectedIndex == 0) {
                PelreVikMain.AddUserLogEntry("CentralBlockForm: удаление привязки к группе");
                // Exactly level 1 is required: a group node sits directly under its user node, so
                // its Parent gives the user key.
                if (UsersTreeView.SelectedNode == null || UsersTreeView.SelectedNode.Level != 1) {
                    MessageBox.Show("Выберите группу!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - не указана группа");
                    return;
                }
                // Example: with node "7" under user node "ivan", the call is RemoveUserGroup(7,
                // "ivan").
                ushort group = ushort.Parse(UsersTreeView.SelectedNode.Name);
                string user = UsersTreeView.SelectedNode.Parent.Name;

                RemoveUserGroup(group,user);
                PelreVikMain.AddUserLogEntry("CentralBlockForm: удалена привязка к группе " + group.ToString());
            } else {
                PelreVikMain.AddUserLogEntry("CentralBlockForm: удаление привязкок к группе");
                // In the union tree a level-1 node is a group under its union, whose id is read
                // from Parent.Name.
                if (GroupsUnionTreeView.SelectedNode == null || GroupsUnionTreeView.SelectedNode.Level != 1) {
                    MessageBox.Show("Выберите группу!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - не указана группа");
                    return;
                }
                ushort group = ushort.Parse(GroupsUnionTreeView.SelectedNode.Name);
                int union = Convert.ToInt32(GroupsUnionTreeView.SelectedNode.Parent.Name);
                RemoveUnionGroup(group, union);
                PelreVikMain.AddUserLogEntry("CentralBlockForm: удалены привязки к группе " + group.ToString());
            }
        }

        /// <summary>   инициализация при перетаскивании методом Drag обьектов из дерева групп   </summary>
        private void GroupsTreeView_MouseDown(object sender, MouseEventArgs e) {
            // GetNodeAt returns null over empty space; then dragRect keeps whatever value it
            // already had.
            dragGroupNode = GroupsTreeView.GetNodeAt(e.X, e.Y);
            if (dragGroupNode != null) {
                // The rectangle is SystemInformation.DragSize centred on the press point. Example:
                // a 4x4 drag size at (100,50) gives a rectangle from (98,48), so a move of two
                // pixels or more starts the drag.
                Size dragSize = SystemInformation.DragSize;
                dragRect = new Rectangle(new Point(
                    e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
            }
        }

        /// <summary>
        /// Releasing the button before leaving the threshold rectangle cancels the pending drag and
        /// clears the drop target as well.
        /// </summary>
        private void GroupsTreeView_MouseUp(object sender, MouseEventArgs e) {
            dragRect = Rectangle.Empty;
            dragGroupNode = null;
            dropUserNode = null;
        }

        /// <summary>
        /// The payload "1" carries no meaning; the drop handlers identify the source only through
        /// dragGroupNode.
        /// </summary>
        private void GroupsTreeView_MouseMove(object sender, MouseEventArgs e) {
            if ((e.Button == MouseButtons.Left) && (dragRect != Rectangle.Empty) && !(dragRect.Contains(e.X, e.Y)))
                GroupsTreeView.DoDragDrop("1", DragDropEffects.Copy);
        }

        /// <summary>   перетаскивание групп на дерево пользователей   </summary>
        private void UsersTreeView_DragOver(object sender, DragEventArgs e) {
            // Copy matches the effect allowed by the GroupsTreeView drag; the drop handler
            // proceeds only when the effect is Copy.
            e.Effect = DragDropEffects.Copy;
            // e.X and e.Y are screen coordinates, so they are converted to client coordinates
            // before hit testing.
            dropUserNode = UsersTreeView.GetNodeAt(UsersTreeView.PointToClient(new Point(e.X, e.Y)));
            // Hovering over a group under a user snaps the target to that user, so the drop always
            // names a user node.
            if (dropUserNode != null && dropUserNode.Level > 0)
                dropUserNode = dropUserNode.Parent;
            // Selecting the target highlights it while dragging; a null target clears the
            // selection.
            UsersTreeView.SelectedNode = dropUserNode;

        }

        private void UsersTreeView_DragDrop(object sender, DragEventArgs e) {
            PelreVikMain.AddUserLogEntry("CentralBlockForm: брошен объект в дерево пользователей");
            // All three conditions must hold; a drop over empty space leaves dropUserNode null and
            // nothing is added.
            if (dragGroupNode != null && dropUserNode != null && e.Effect == DragDropEffects.Copy) {
                ushort group = ushort.Parse(dragGroupNode.Name);
                string user = dropUserNode.Name;
                if (AddUserGroup(group, user))
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: создана привязка к группе " + group.ToString());
            }
            // Reset here because DoDragDrop captures the mouse, and the source tree's MouseUp may
            // not clear the fields.
            dragRect = Rectangle.Empty;
            dragGroupNode = null;
            dropUserNode = null;
        }

        /// <summary>   инициализация при перетаскивании методом Drag обьектов из дерева пользователей   </summary>
        private void UsersTreeView_MouseDown(object sender, MouseEventArgs e) {
            // Only group nodes listed under a user can be dragged out of UsersTreeView; pressing
            // on a user node cancels any drag.
            dragUserNode = UsersTreeView.GetNodeAt(e.X, e.Y);
            if (dragUserNode != null) {
                if (dragUserNode.Level == 1) {
                    Size dragSize = SystemInformation.DragSize;
                    dragRect = new Rectangle(new Point(
                        e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
                } else {
                    dragRect = Rectangle.Empty;
                    dragUserNode = null;
                }
            }
        }

        private void UsersTreeView_MouseUp(object sender, MouseEventArgs e) {
            dragRect = Rectangle.Empty;
            dragUserNode = null;
        }

        /// <summary>
        /// Move pairs with GroupsTreeView_DragOver, which accepts only Move, so dropping there
        /// means removing the link.
        /// </summary>
        private void UsersTreeView_MouseMove(object sender, MouseEventArgs e) {
            if ((e.Button == MouseButtons.Left) && (dragRect != Rectangle.Empty) && !(dragRect.Contains(e.X, e.Y)))
                UsersTreeView.DoDragDrop("1", DragDropEffects.Move);
        }

        private void GroupsTreeView_DragOver(object sender, DragEventArgs e) {
            // Move drops come from two sources: level-1 nodes of UsersTreeView and of
            // GroupsUnionTreeView.
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>   перетаскивание пользователя назад   </summary>
        private void GroupsTreeView_DragDrop(object sender, DragEventArgs e) {
            PelreVikMain.AddUserLogEntry("CentralBlockForm: брошен объект в дерево групп");
            // The selected tab tells which source started the drag. On tab 0 it is a user's group
            // node in dragUserNode. Otherwise it is a union's group node in dragGroupNode.
            if (UsersUnionTabControl.SelectedIndex == 0) {
                if (dragUserNode != null && e.Effect == DragDropEffects.Move) {
                    // The dragged node's Name is the group id and its Parent's Name is the user
                    // key, as in RemoveGroupButton_Click.
                    ushort group = ushort.Parse(dragUserNode.Name);
                    string user = dragUserNode.Parent.Name;
                    RemoveUserGroup(group, user);
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: удалена привязка к группе " + group.ToString());
                }
                dragRect = Rectangle.Empty;
                dragUserNode = null;
            } else {
                if (dragGroupNode != null && e.Effect == DragDropEffects.Move) {
                    ushort group = ushort.Parse(dragGroupNode.Name);
                    // Level-1 nodes of GroupsUnionTreeView sit under their union, so the parent
                    // supplies the union id.
                    int union = Convert.ToInt32(dragGroupNode.Parent.Name);
                    RemoveUnionGroup(group, union);
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: удалены привязки к группе " + group.ToString());
                }
                dragRect = Rectangle.Empty;
                dragGroupNode = null;
            }
        }

        #endregion

        #region Использование мыши в отношении TreeView GroupsUnionTreeView

        /// <summary>   перетаскивание групп на дерево объединений пользователей   </summary>
        private void GroupsUnionTreeView_DragOver(object sender, DragEventArgs e) {
            // This tree reuses dropUserNode as its target, but the node it holds is a union, not a
            // user.
            e.Effect = DragDropEffects.Copy;
            dropUserNode = GroupsUnionTreeView.GetNodeAt(GroupsUnionTreeView.PointToClient(new Point(e.X, e.Y)));
            // A drop over a group inside a union snaps to the union node itself.
            if (dropUserNode != null && dropUserNode.Level > 0)
                dropUserNode = dropUserNode.Parent;
            GroupsUnionTreeView.SelectedNode = dropUserNode;
        }

        private void GroupsUnionTreeView_DragDrop(object sender, DragEventArgs e) {
            PelreVikMain.AddUserLogEntry("CentralBlockForm: брошен объект в дерево объединений групп");
            // dragGroupNode comes from a GroupsTreeView drag, whose Copy effect this DragOver
            // accepts.
            if (dragGroupNode != null && dropUserNode != null && e.Effect == DragDropEffects.Copy) {
                ushort group = ushort.Parse(dragGroupNode.Name);
                int union = Convert.ToInt32(dropUserNode.Name);
                if (AddGroupToUnion(group, union))
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: созданы привязки к группе " + group.ToString());
            }
            dragRect = Rectangle.Empty;
            dragGroupNode = null;
            dropUserNode = null;
        }

        /// <summary>   инициализация при перетаскивании методом Drag обьектов из дерева объединений групп   </summary>
        private void GroupsUnionTreeView_MouseDown(object sender, MouseEventArgs e) {
            // This press handler overwrites dragGroupNode, the field GroupsTreeView also uses.
            // Only level-1 group nodes under a union may be dragged.
            dragGroupNode = GroupsUnionTreeView.GetNodeAt(e.X, e.Y);
            if (dragGroupNode != null) {
                if (dragGroupNode.Level == 1) {
                    Size dragSize = SystemInformation.DragSize;
                    dragRect = new Rectangle(new Point(
                        e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
                } else {
                    dragRect = Rectangle.Empty;
                    dragGroupNode = null;
                }
            }
        }

        private void GroupsUnionTreeView_MouseUp(object sender, MouseEventArgs e) {
            dragRect = Rectangle.Empty;
            dragGroupNode = null;
        }

        private void GroupsUnionTreeView_MouseMove(object sender, MouseEventArgs e) {
            // A Move drag here ends in GroupsTreeView_DragDrop's union branch, which removes the
            // group from the union.
            if ((e.Button == MouseButtons.Left) && (dragRect != Rectangle.Empty) && !(dragRect.Contains(e.X, e.Y)))
                GroupsUnionTreeView.DoDragDrop("1", DragDropEffects.Move);
        }
        #endregion

        #region Использование мыши в отношении TreeView UnionTreeView

        /// <summary>   FormNewUnionButton_Click добавляет Union в дерево   </summary>
        private void NewUnionButton_Click(object sender, EventArgs e)
        {
            // The dialog with no id creates a union; the constructor with an id edits an existing
            // one.
            UnionForm fu = new UnionForm();
            // The dialog works on a copy of the current data. AcceptChanges marks every merged row
            // as unchanged, so the dialog's own edits stand apart as changes.
            fu.Data.Merge(_cbdata);
            fu.Data.AcceptChanges();
            // Cancel leaves _cbdata untouched, because the dialog only ever modified its copy.
            if (fu.ShowDialog() == DialogResult.OK) {
                PelreVikMain.AddUserLogEntry("CentralBlockForm: подтверждение создания нового объединения");
                // Merging back applies the dialog's rows to _cbdata, and AcceptChanges then
                // commits them as the new baseline.
                _cbdata.Merge(fu.Data);
                _cbdata.AcceptChanges();
                // SetChanges flags the form as modified, and UsersUnionsUpdate redraws the union
                // trees from the updated data.
                SetChanges();
                UsersUnionsUpdate();
            }
        }

        /// <summary>   FormEditUnionButton_Click редактирует Union в дереве   </summary>
        private void EditUnionButton_Click(object sender, EventArgs e) {
            PelreVikMain.AddUserLogEntry("CentralBlockForm: редактирование объединения");
            TreeNode node = UnionsTreeView.SelectedNode;
            // Only a top-level UnionsTreeView node is a union; level-1 nodes are its members.
            if (node != null && node.Level == 0) {
                UnionForm fu = new UnionForm(Convert.ToInt32(node.Name));
                fu.Data.Merge(_cbdata);
                fu.Data.AcceptChanges();
                if (fu.ShowDialog() == DialogResult.OK) {
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: подтверждение редактирования объединения");
                    _cbdata.Merge(fu.Data);
                    _cbdata.AcceptChanges();
                    SetChanges();
                    UsersUnionsUpdate();
                } else {
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: отказ от внесения изменений");
                }
            } else {
                MessageBox.Show("Выберите объединение!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - объединение не выбрано");
            }
        }

        /// <summary>   FormDeleteUnionButton_Click DeleteS Union из дерева   </summary>
        private void DeleteUnionButton_Click(object sender, EventArgs e) {
            PelreVikMain.AddUserLogEntry("CentralBlockForm: удаление объединения пользователей");
            TreeNode node = UnionsTreeView.SelectedNode;
            if (node != null && node.Level == 0) {
                // The node's Name is the union's ID key in the unions table.
                CfgDataSet.unionsRow un = _cbdata.unions.FindByID(Convert.ToInt32(node.Name));
                if (MessageBox.Show("Объединение пользователей \"" + un.name + "\" будет удалено!\r\nПродолжить?", "Предупреждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    // Delete followed by AcceptChanges removes the row from the table at once, not
                    // just marking it deleted.
                    un.Delete();
                    _cbdata.AcceptChanges();
                    SetChanges();
                    UsersUnionsUpdate();
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: объединение удалено");
                } else
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: отказ от удаления объединения");
            } else {
                MessageBox.Show("Выберите объединение!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - объединение не выбрано");
            }
        }

        /// <summary>   Событие клика   </summary>
        private void UnionsTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
            PelreVikMain.AddUserLogEntry("CentralBlockForm: выбрана ветка " + e.Node.Text);
            // Union nodes enable edit and delete; member nodes enable only removal. Other levels
            // leave the buttons as they were.
            if (e.Node.Level == 0) {
                RemoveUserUnionButton.Enabled = false;
                EditUnionButton.Enabled = true;
                DeleteUnionButton.Enabled = true;
            } else if (e.Node.Level == 1) {
                RemoveUserUnionButton.Enabled = true;
                EditUnionButton.Enabled = false;
                DeleteUnionButton.Enabled = false;
            }
        }

        /// <summary>   Событие клика   </summary>
        private void UsersUnionTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
            PelreVikMain.AddUserLogEntry("CentralBlockForm: выбрана ветка " + e.Node.Text);
            // Any click on the user list enables adding; the selection is checked again when the
            // button is pressed.
            AddUserUnionButton.Enabled = true;
        }

        /// <summary>   FormAddUserUnionButton_Click добавить пользователя в объединение   </summary>
        private void AddUserUnionButton_Click(object sender, EventArgs e) {
            PelreVikMain.AddUserLogEntry("CentralBlockForm: добавление пользователя в объединение");
            if (UsersUnionTreeView.SelectedNode == null) {
                MessageBox.Show("Выберите пользователя!", "Ошибка", MessageBoxButtons.OK);
                PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - не выбран пользователь");
                return;
            }
            // Text is the display name, used only for the log; Name is the key passed to
            // AddUserToUnion.
            string user = UsersUnionTreeView.SelectedNode.Text;
            string userpwd = UsersUnionTreeView.SelectedNode.Name;

            // The target must be a union node at level 0 in UnionsTreeView.
            if (UnionsTreeView.SelectedNode == null || UnionsTreeView.SelectedNode.Level > 0) {
                MessageBox.Show("Выберите объединение!", "Ошибка", MessageBoxButtons.OK);
                PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - не выбрано объединение");
                return;
            }

            string un = UnionsTreeView.SelectedNode.Text;
            int uid = Convert.ToInt32(UnionsTreeView.SelectedNode.Name);
            AddUserToUnion(userpwd, uid);
            PelreVikMain.AddUserLogEntry("CentralBlockForm: пользователь \"" + user + "\" добавлен в объединение \"" + un + "\"");
        }

        /// <summary>   FormRemoveUserUnionButton_Click удалить пользователя в объединении   </summary>
        private void RemoveUserUnionButton_Click(object sender, EventArgs e) {
            PelreVikMain.AddUserLogEntry("CentralBlockForm: удаление пользователя из объединения");
            // A member node sits at level 1 under its union node.
            if (UnionsTreeView.SelectedNode == null || UnionsTreeView.SelectedNode.Level != 1) {
                MessageBox.Show("Выберите пользователя для исключения из объединения.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - не выбран пользователь");
                return;
            }

            string user = UnionsTreeView.SelectedNode.Text;
            string un = UnionsTreeView.SelectedNode.Parent.Text;
            // The member's key comes from its own Name, the union id from its Parent's Name.
            string userpwd = UnionsTreeView.SelectedNode.Name;
            int uid = Convert.ToInt32(UnionsTreeView.SelectedNode.Parent.Name);
            RemoveUserFromUnion(userpwd, uid);
            PelreVikMain.AddUserLogEntry("CentralBlockForm: пользователь \"" + user + "\" исключен из объединения \"" + un + "\"");
        }

        #endregion

        #region Использование мыши в отношении TreeView UsersUnionTreeView

        //перетаскивание пользователя из дерева пользователей в объединении на дерево объединений
        /// <summary>   инициализация при перетаскивании методом Drag обьектов из дерева пользователей в объединении   </summary>
        private void UsersUnionTreeView_MouseDown(object sender, MouseEventArgs e) {
            // Any node of UsersUnionTreeView may start a drag, at any level.
            dragUserNode = UsersUnionTreeView.GetNodeAt(e.X, e.Y);
            if (dragUserNode != null) {
                Size dragSize = SystemInformation.DragSize;
                dragRect = new Rectangle(new Point(
                    e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
            }
        }

        private void UsersUnionTreeView_MouseUp(object sender, MouseEventArgs e) {
            dragRect = Rectangle.Empty;
            dragUserNode = null;
            dropUnionNode = null;
        }

        private void UsersUnionTreeView_MouseMove(object sender, MouseEventArgs e) {
            // Copy pairs with UnionsTreeView_DragOver, so dropping there adds the user to a union.
            if ((e.Button == MouseButtons.Left) && (dragRect != Rectangle.Empty) && !(dragRect.Contains(e.X, e.Y)))
                UsersUnionTreeView.DoDragDrop("1", DragDropEffects.Copy);
        }

        private void UnionsTreeView_DragOver(object sender, DragEventArgs e) {
            e.Effect = DragDropEffects.Copy;
            // A hit on a member snaps to its union, so dropUnionNode is always a union node or
            // null.
            dropUnionNode = UnionsTreeView.GetNodeAt(UnionsTreeView.PointToClient(new Point(e.X, e.Y)));
            if (dropUnionNode != null && dropUnionNode.Level > 0)
                dropUnionNode = dropUnionNode.Parent;
            UnionsTreeView.SelectedNode = dropUnionNode;

        }

        private void UnionsTreeView_DragDrop(object sender, DragEventArgs e) {
            PelreVikMain.AddUserLogEntry("CentralBlockForm: брошен объект в дерево объединений");
            // Requires a source user, a union target and a Copy effect; other drops only reset the
            // shared fields.
            if (dragUserNode != null && dropUnionNode != null && e.Effect == DragDropEffects.Copy) {
                string user = dragUserNode.Name;
                int uid = Convert.ToInt32(dropUnionNode.Name);
                AddUserToUnion(user, uid);
                PelreVikMain.AddUserLogEntry("CentralBlockForm: пользователь \"" + dragUserNode.Text + "\" добавлен в объединение \"" + dropUnionNode.Text + "\"");
            }
            dragRect = Rectangle.Empty;
            dragGroupNode = null;
            dropUserNode = null;
        }


        /// <summary>   инициализация при перетаскивании методом Drag обьектов из дерева пользователей в объединениях   </summary>
        private void UnionsTreeView_MouseDown(object sender, MouseEventArgs e) {
            // Only member nodes at level 1 can be dragged out of a union.
            dragUserNode = UnionsTreeView.GetNodeAt(e.X, e.Y);
            if (dragUserNode != null) {
                if (dragUserNode.Level == 1) {
                    Size dragSize = SystemInformation.DragSize;
                    dragRect = new Rectangle(new Point(
                        e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
                } else {
                    dragRect = Rectangle.Empty;
                    dragUserNode = null;
                }
            }
        }

        private void UnionsTreeView_MouseUp(object sender, MouseEventArgs e) {
            dragRect = Rectangle.Empty;
            dragUserNode = null;
        }

        private void UnionsTreeView_MouseMove(object sender, MouseEventArgs e) {
            // Move pairs with UsersUnionTreeView_DragOver; dropping on the user list removes the
            // membership.
            if ((e.Button == MouseButtons.Left) && (dragRect != Rectangle.Empty) && !(dragRect.Contains(e.X, e.Y)))
                UnionsTreeView.DoDragDrop("1", DragDropEffects.Move);
        }

        private void UsersUnionTreeView_DragOver(object sender, DragEventArgs e) {
            e.Effect = DragDropEffects.Move;
        }

        private void UsersUnionTreeView_DragDrop(object sender, DragEventArgs e) {
            PelreVikMain.AddUserLogEntry("CentralBlockForm: брошен объект в дерево пользователей");
            // The dragged member's own Name gives the user key and its Parent's Name gives the
            // union id.
            if (dragUserNode != null && e.Effect == DragDropEffects.Move) {
                string user = dragUserNode.Name;
                int uid = Convert.ToInt32(dragUserNode.Parent.Name);
                RemoveUserFromUnion(user, uid);
                PelreVikMain.AddUserLogEntry("CentralBlockForm: пользователь \"" + dragUserNode.Text + "\" удален из объединения \"" + dragUserNode.Parent.Text + "\"");
            }
            dragRect = Rectangle.Empty;
            dragUserNode = null;
        }

        #endregion

        #region утилиты работы с данными objectData

        /// <summary>
        /// Withdraws from a user the group links a union grants. It looks up every union_groups row
        /// of the union in uu_row and, for each group, deletes the user's matching user_groups row.
        /// The user keeps any links to groups outside the union. If a user link to one of the
        /// union's groups also existed before joining, it is removed as well. A null row or a union
        /// id of 0 leaves the data unchanged.
        /// </summary>
        public void DeleteAllUnionGroup(CfgDataSet.unions_usersRow uu_row, CfgDataSet _data) {
            //проверка
            if (uu_row != null && uu_row.union != 0) {
                // The filter strings use DataTable.Select expression syntax, with the user key
                // quoted and the ids inserted as numbers.
                string str = "(union = " + uu_row.union.ToString() + ") ";
                CfgDataSet.union_groupsRow[] ug_row = ((CfgDataSet.union_groupsRow[])(_data.union_groups.Select(str)));
                if (ug_row != null && ug_row.Length > 0) {
                    foreach (CfgDataSet.union_groupsRow gu_row in ug_row) {
                        // Example: user "u1" and group 5 give the filter ((user_pwd = 'u1') AND
                        // (group =5)).
                        string sd = "((user_pwd = '" + uu_row.user.ToString() + "') AND (group =" + gu_row.groups.ToString() + "))";
                        CfgDataSet.user_groupsRow[] du_row = (CfgDataSet.user_groupsRow[])(_data.user_groups.Select(sd));
                        // Only the first match is removed, so one row per user and group is
                        // expected.
                        if (du_row != null && du_row.Length > 0)
                            _data.user_groups.Removeuser_groupsRow(du_row[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Grants a user every group of a union by adding user_groups rows for the groups the user
        /// lacks. Existing links are left as they are. The number of groups a user can have is
        /// capped, and reaching the cap stops the loop with a warning.
        /// </summary>
        public void AddAllUnionGroup(CfgDataSet.unions_usersRow uu_row, CfgDataSet _data) {
            if (uu_row != null) {
                // Filters for the union's group rows and for all of the user's current group rows.
                string str = "(union = " + uu_row.union.ToString() + ") ";
                string u_str = "(user_pwd = '" + uu_row.user.ToString() + "')";
                CfgDataSet.user_groupsRow[] uu_rows = (CfgDataSet.user_groupsRow[])(_data.user_groups.Select(u_str));

                // The count starts from the user's current links and rises with each added one, so
                // the cap covers both.
                int nUserGroups = 0;
                if (uu_rows != null)
                    nUserGroups = uu_rows.Length;

                CfgDataSet.union_groupsRow[] ug_row = (CfgDataSet.union_groupsRow[])(_data.union_groups.Select(str));
                if (ug_row != null && ug_row.Length > 0) {
                    foreach (CfgDataSet.union_groupsRow gu_row in ug_row) {
                        string sd = "((user_pwd = '" + uu_row.user.ToString() + "') AND (group =" + gu_row.groups.ToString() + "))";
                        CfgDataSet.user_groupsRow[] du_row = (CfgDataSet.user_groupsRow[])(_data.user_groups.Select(sd));
                        // A group the user already has is skipped and does not count against the
                        // cap.
                        if (du_row == null || du_row.Length == 0) {
                            // The check runs before adding, so a user ends with at most 19 groups.
                            // Example: with 18 links, the first missing group makes 19; at the
                            // next one 19 + 1 reaches 20, the warning shows and the remaining
                            // groups are not added.
                            if (nUserGroups + 1 >= 20) {
                                MessageBox.Show("Для  пользователя кол-во групп превышает допустимое. Привязки для групп объединения будут созданы не все.", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                break;
                            }
                            nUserGroups++;
                            // The row is created from the table's schema and filled in before
                            // Adduser_groupsRow appends it to the table.
                            CfgDataSet.user_groupsRow ud_row = _data.user_groups.Newuser_groupsRow();
                            ud_row.user_pwd = uu_row.user;
                            ud_row.group = gu_row.groups;
                            _data.user_groups.Adduser_groupsRow(ud_row);
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>   Сбросить изменения.   </summary>
        public void ResetChanges() {
            // TrimEnd strips every trailing asterisk, so "Block**" becomes "Block".
            Text = Text.TrimEnd("*".ToCharArray());
        }

        /// <summary>   Создать новое объединение.   </summary>
        public void CreateNewUnion() {
            // Runs the same dialog and merge steps as pressing the new-union button.
            NewUnionButton_Click(this, new EventArgs());
        }

        private void button1_Click(object sender, EventArgs e) {
            // Dumps _cbdata to the console for inspection.
            PrintDataSet(_cbdata, "ZEUSCBForm data");
        }

        /// <summary>   Печать DataSet.   </summary>
        private void PrintDataSet(DataSet ds, string name) {
            // A null dataset prints a single "no data" line.
            if (ds == null) {
                Console.WriteLine("-------" + name + ": no data---------");
                return;
            }

            Console.WriteLine("-------" + name + "----------------");
            DataTable tab;
            int i;
            DataRow row;
            // Each table prints its rows with their RowState and every column's value.
            foreach (DataTable tab_loopVariable in ds.Tables) {
                tab = tab_loopVariable;
                Console.WriteLine("table \"" + tab.TableName + "\":");
                for (i = 0; i <= tab.Rows.Count - 1; i++) {
                    row = tab.Rows[i];
                    Console.WriteLine("--row " + i.ToString() + ": " + Convert.ToString(row.RowState));
                    foreach (DataColumn col in tab.Columns) {
                        // A deleted row has no Current version, and reading it throws, so its
                        // Original values are printed instead.
                        if (row.RowState == DataRowState.Deleted)
                            Console.WriteLine("----" + col.ColumnName + "=" + row[col.ColumnName, DataRowVersion.Original] + "; ");
                        else
                            Console.WriteLine("----" + col.ColumnName + "=" + row[col.ColumnName, DataRowVersion.Current] + "; ");
                    }
                }
            }
            Console.WriteLine("--------------------------------------------");
        }

        /// <summary>   При активации.   </summary>
        private void CentralBlockForm_Activated(object sender, EventArgs e) {
            // Each activation makes this form the one MainForm.CBWindow refers to, so the most
            // recently activated form wins.
            MainForm.CBWindow = this;
        }

        /// <summary>   Имя файла.   </summary>
        static bool NameFile(string name, ref string flnm) {
            // Builds the default folder and file name for an html report from settings, then asks
            // the user through MainForm.GetTargetFileNameFromUser. Returns true with the chosen
            // name in flnm, or false when the user gives none.
            string path = "";
            string path_report = PelreVik.Properties.Settings.Default.ReportPathTextBox;
            string beg_report = PelreVik.Properties.Settings.Default.BeginNameReport;

            // The folder is normalised to end in a backslash. Example: "reports" becomes
            // "reports\", and "reports\" stays as it is; an empty setting leaves the folder empty.
            if ((path_report.Length > 0) && (path_report[path_report.Length - 1] == '\\'))
                path = path_report;
            else if (path_report.Length > 0)
                path = path_report + "\\";

            // Example: with the prefix setting "cb_" and name "summary", the suggested name is
            // "cb_summary".
            if (beg_report.Length > 0)
                name = beg_report + name;

            if (File.Exists(path))
                flnm = path + flnm;

            PelreVikMain.AddUserLogEntry(string.Format("CentralBlokForm: путь  по умолчагию {0} имя файла отчета  {1}", path, flnm));

            bool flag_ret = true;
            // Whatever flnm held before is replaced by the user's choice.
            flnm = MainForm.GetTargetFileNameFromUser(@"html", path, name);
            // A null result means no file was chosen, and the caller receives false.
            if (flnm == null)
                flag_ret = false;

            return flag_ret;
        }

    } //CentralBlockForm

} //CentralBlockForm
