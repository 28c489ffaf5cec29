using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

using ZBUS;

namespace PelreVik
{
	public partial class ServerForm : BaseForm
	{
        /// <summary>
        /// Параметр - номер кнопки. 1 - UploadPrj, 2 JurnalReadStart /
        /// В разных потоках можно управлять кнопками панелей
        /// </summary>
        /// <param name="num_button">1 - Upload, 2 JR </param>
        /// <param name="flag">true - enable</param>
        private void SetEnabledButton(int num_button, bool flag)
        {
            switch (num_button)
            {
                case 1:
                    if (UploadProjectBtn.InvokeRequired)
                    {
                        UploadProjectBtn.Invoke(outerSetEnabledButton, num_button, flag);
                        return;
                    }
                    UploadProjectBtn.Enabled = flag;
                    return;

                case 2:
                    if (JurnalReadStart.InvokeRequired)
                    {
                        JurnalReadStart.Invoke(outerSetEnabledButton, num_button, flag);
                        return;
                    }
                    JurnalReadStart.Enabled = flag;
                    return;
                    
                default:
                    return;
            }
        }


        private void SafeAddEntry(string str, int pos = 0)
		{
			if (this.logListBox.InvokeRequired)
			{
				this.logListBox.Invoke(this.outerAddEntry, new object[]
				{
					str,
					pos
				});
				return;
			}
			this.AddEntry(str, pos);
		}

		private void AddEntry(string str, int pos)
		{
			string text = string.Format("{0:00}.{1:00}.{2:00}  {3:00}:{4:00}:{5:00}", new object[]
			{
				DateTime.Now.Day,
				DateTime.Now.Month,
				DateTime.Now.Year,
				DateTime.Now.Hour,
				DateTime.Now.Minute,
				DateTime.Now.Second
			});
			if (pos == 0)
			{
				this.logListBox.Items.Add(text + "   " + str);
			}
			else
			{
				this.logListBox.Items[this.logListBox.Items.Count + pos] = text + "   " + str;
			}
			this.logListBox.SetSelected(this.logListBox.Items.Count - 1, true);
		}

		private void SafeCloseProgressForm()
		{
			if (this._pf.InvokeRequired)
			{
				this._pf.Invoke(this.outerCloseProgressForm);
				return;
			}
			this.CloseProgressForm();
		}

		private void CloseProgressForm()
		{
			if (this._pf != null)
			{
				this._pf.Close();
			}
		}

		private void RsrvSafeCloseProgressForm()
		{
			if (this.rsrv_pf != null && !this.rsrv_pf.IsDisposed)
			{
				if (this.rsrv_pf.InvokeRequired)
				{
					this.rsrv_pf.Invoke(this.rsrv_outerCloseProgressForm);
					return;
				}
				this.RsrvCloseProgressForm();
			}
		}

		private void RsrvCloseProgressForm()
		{
			if (this.rsrv_pf != null)
			{
				this.rsrv_pf.Close();
			}
		}

		/// <summary>
		/// Окна сообщений окна и его потоков показывает поток окна (под Mono окно сообщения из другого потока
		/// останавливает X11 вместе с окном соединения)
		/// </summary>
		private static class MessageBox
		{
			public static DialogResult Show(IWin32Window owner, string text, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
			{
				if (((Control)owner).InvokeRequired)
				{
					return (DialogResult)((Control)owner).Invoke(new Func<IWin32Window, string, string, MessageBoxButtons, MessageBoxIcon, DialogResult>(Show), owner, text, caption, buttons, icon);
				}
				return System.Windows.Forms.MessageBox.Show(owner, text, caption, buttons, icon);
			}
		}

		private byte[] SafeGetLogin()
		{
			if (base.InvokeRequired)
			{
				return (byte[])base.Invoke(this.outerGetLogin);
			}
			return this.GetLogin();
		}

		private byte[] GetLogin()
		{
			byte[] result = null;
			GetLoginForm getLoginForm = new GetLoginForm();
			if (getLoginForm.ShowDialog() == DialogResult.OK)
			{
				result = getLoginForm.Login;
			}
			return result;
		}

		private void SafeUpdateUserNode(byte[] userdata)
		{
            const int I_9_OUT_ACCESS = 0x80;  // разрешен доступ по запросу на выдачу наружу
			string pwd = System.Text.Encoding.GetEncoding(1251).GetString(userdata, 0, 14);
            pwd = pwd.TrimEnd("\0".ToCharArray ());
			string ID = System.Text.Encoding.GetEncoding(1251).GetString(userdata, 14, 6);
			string access = ZBUSBase.GetZeusUserStringByCode((ZEUS_USER_ACCESS)(userdata[20] & 127));
			bool allGroups = ((userdata[20] & 128) == I_9_OUT_ACCESS);
			ushort[] groups = new ushort[20];
			for (int i = 0; i < groups.Length; i++)
			{
				groups[i] = (ushort)((userdata[21 + i * 2 + 1] << 8) + (int)userdata[21 + i * 2]);
			}
			this.SafeUpdateUserNode(ID, pwd, groups, access, allGroups);
		}

		private void SafeUpdateUserNode(string pwd, string ID, ushort[] groups, string access, bool allgroups)
		{
			if (this.RealUsersTreeView.InvokeRequired)
			{
				this.RealUsersTreeView.Invoke(this.outerUpdateUserNode, new object[]
				{
					pwd,
					ID,
					groups,
					access,
					allgroups
				});
				return;
			}
			this.UpdateUserNode(pwd, ID, groups, access, allgroups);
		}

		// Проверяется на составление настоящей матрицы доступа - при нарушении от контроллера приходит ответный пакет 
		private void UpdateUserNode(string pwd, string ID, ushort[] groups, string access, bool allgroups)
		{
			PelreVikMain.AddUserLogEntry(string.Format("UpdateUserNode ID {0}", ID));
			if (pwd == null || pwd.Length < 6)
			{
				PelreVikMain.AddUserLogEntry(string.Format("UpdateUserNode throw new ArgumentException  ID {0}", ID));
				throw new ArgumentException();
			}

			TreeNode[] enumerator = this.RealUsersTreeView.Nodes.Find(pwd, true);
			TreeNode nd = null;
			if (enumerator != null && enumerator.Length > 0)
			{
				nd = enumerator[0];
			}
			if (nd == null)
			{
				nd = new TreeNode();
				nd.Name = pwd;
				this.RealUsersTreeView.Nodes.Add(nd);
				PelreVikMain.AddUserLogEntry(string.Format("UpdateUserNode вставляем новую  ID {0}", ID));
			}
			if (ID != null)
			{
				nd.Text = ID + ": ";
			}
			else
			{
				nd.Text = "Пользователь Зевс: ";
			}
			if (access != null)
			{
				nd.Text += access;
			}
			else
			{
				nd.Text = (nd.Text ?? "");
			}
			Console.WriteLine("UpdateUserNode: " + nd.Text);
			nd.Nodes.Clear();
			if (allgroups)
			{
				TreeNode treeNode = new TreeNode("ВСЕ ГРУППЫ");
				nd.Nodes.Add(treeNode);
			}
			else if (groups != null)
			{
				ushort[] array = groups;
				TreeNode treeNode2;
				for (int i = 0; i < array.Length; i++)
				{
					ushort num = array[i];
					if (num != 0)
					{
						treeNode2 = new TreeNode(num.ToString());
						treeNode2.Name = num.ToString();
						nd.Nodes.Add(treeNode2);
					}
				}
			}
			if(ID != null)
            {
                TreeNode[] findNode;
                findNode = null;
                if (LoadedUsersTreeView.Visible)
                    findNode = this.LoadedUsersTreeView.Nodes.Find(pwd, true);
                if( KLOLoadedUsersTreeView.Visible)
                    findNode = this.KLOLoadedUsersTreeView.Nodes.Find(pwd, true);
                if (findNode == null || findNode.Length == 0)
                {
                    nd.BackColor = Color.FromArgb(254, 180, 180);

                    PelreVikMain.AddUserLogEntry(string.Format
                        ("UpdateUserNode не нашли  ID {0}", ID));
                }
                else
                {
                    PelreVikMain.AddUserLogEntry(string.Format
                        ("UpdateUserNode  нашли  ID {0}", ID));
                    if (nd.Text == findNode[0].Text && nd.Nodes.Count == findNode[0].Nodes.Count)
                    {
                        if (nd.Text == "ВСЕ ГРУППЫ" && findNode[0].Nodes[0].Text == "ВСЕ ГРУППЫ")
                        {
                            findNode[0].BackColor = Color.PaleGreen;
                            nd.BackColor = Color.PaleGreen;
                            PelreVikMain.AddUserLogEntry(string.Format
                                ("UpdateUserNode совпадение все группы  ID {0}", ID));
                        }
                        else
                        {
                            int i = 0;
                            for (i = 0; i < nd.Nodes.Count; i++)
                            {
                                if (nd.Nodes[i].Name != findNode[0].Nodes[i].Name)
                                    break;
                            }
                            if( i == nd.Nodes.Count)
                            { 
                                findNode[0].BackColor = Color.PaleGreen;
                                nd.BackColor = Color.PaleGreen;
                                PelreVikMain.AddUserLogEntry(string.Format
                                    ("UpdateUserNode совпадение все группы по одной ID {0}", ID));
                                return;
                            }
                        }
                    }
                    PelreVikMain.AddUserLogEntry(string.Format
                        ("UpdateUserNode нашли отличия  ID {0}", ID));

                    findNode[0].BackColor = Color.Yellow;
                    nd.BackColor = Color.Yellow;
                }
            }
		}

		private void SafeClearUsersTree()
		{
			if (this.RealUsersTreeView.InvokeRequired)
			{
				this.RealUsersTreeView.Invoke(this.outerClearRealUsersTree, null);
				return;
			}
			this.ClearUsersTree();
		}

		private void ClearUsersTree()
		{
			this.RealUsersTreeView.Nodes.Clear();
		}

		private TreeNode SafeGetRealUsersSelectedNode()
		{
			if (this.RealUsersTreeView.InvokeRequired)
			{
				return this.RealUsersTreeView.Invoke(this.outerGetRealUsersTreeSelectedNode) as TreeNode;
			}
			return this.GetRealUsersSelectedNode();
		}

		private TreeNode GetRealUsersSelectedNode()
		{
			return this.RealUsersTreeView.SelectedNode;
		}

		private int SafeGetRealUsersCount()
		{
			if (this.RealUsersTreeView.InvokeRequired)
			{
				return (int)this.RealUsersTreeView.Invoke(this.outerGetRealUsersTreeLength);
			}
			return this.GetRealUsersCount();
		}

		private int GetRealUsersCount()
		{
			return this.RealUsersTreeView.Nodes.Count;
		}

		private string SafeGetSelectedUserSourceDevice()
		{
			if (UsersSourceComboBox.InvokeRequired)
			{
				return (string)this.UsersSourceComboBox.Invoke(this.outerGetSelectedUserSourceDevice);
			}
			return this.GetSelectedUserSourceDevice();
		}

		private string GetSelectedUserSourceDevice()
		{
			return (string)this.UsersSourceComboBox.Items[this.UsersSourceComboBox.SelectedIndex];
		}


		private bool IsDeviceConfigurable(DEVICES type)
		{
			switch (type)
			{
				case DEVICES.PH_PANEL:
				case DEVICES.PHE_PANEL:
				case DEVICES.ZEUS_PANEL:
				case DEVICES.HOCHIKI_LC:
				case DEVICES.REMOTE_TABLE:
				case DEVICES.PHE_C_PANEL:
				case DEVICES.PHE_E_PANEL:
				case DEVICES.PH_ROUTER:
				case DEVICES.PUMP_STATION_6:
				case DEVICES.FEM_GAS:
				case DEVICES.PH_E_ROUTER:
				case DEVICES.ZEUS_LC:
				case DEVICES.UNITEST_LC:
				case DEVICES.MODBUS_ADAPTER_RW:
				case DEVICES.FEM_WATER:
				case DEVICES.FEM_FOAM:
				case DEVICES.FEM_STORY:
				case DEVICES.PUMP_STATION_3:
				case DEVICES.PH_OUTPUT_VOLTAGE:
				case DEVICES.PH_OUTPUT_RELAY:
				case DEVICES.PH_INPUT:
				case DEVICES.PH_C_PANEL:
				case DEVICES.PH_E_PANEL:
					return true;
			}
			return false;
		}

		private void CreateSlaveNode(TreeNode parent, ulong parentadr, ulong adapter_addr)
		{
			string expression = "((address > " + (parentadr << 8).ToString() + ") AND (address < " + (parentadr + 1uL << 8).ToString() + "))";
			CfgDataSet.devicesRow[] array = (CfgDataSet.devicesRow[])this.srvdata.devices.Select(expression);
			CfgDataSet.devicesRow[] array2 = array;
			for (int i = 0; i < array2.Length; i++)
			{
				CfgDataSet.devicesRow devicesRow = array2[i];
				TreeNode treeNode = null;
				bool flag = true;
				if (adapter_addr == 0uL)
				{
					treeNode = new TreeNode(ZBUSBase.GetAddressString(devicesRow.address) + ": " + devicesRow.type);
					treeNode.Name = devicesRow.address.ToString();
                    Calvanex.Snew tag = new Calvanex.Snew();
					tag.DevType = ZBUSBase.GetCodeByTypeString(devicesRow.type);
					treeNode.Tag = tag;
				}
				else
				{
					treeNode = new TreeNode(adapter_addr.ToString() + ": " + ZBUSBase.GetAddressString(devicesRow.address) + ": " + devicesRow.type);
                    Calvanex.Snew tag2 = new Calvanex.Snew();
					tag2.DevType = ZBUSBase.GetCodeByTypeString(devicesRow.type);
					treeNode.Tag = tag2;
					treeNode.Name = adapter_addr.ToString() + devicesRow.address.ToString();
					if (tag2.DevType == DEVICES.PH_PANEL || tag2.DevType == DEVICES.PHE_PANEL || tag2.DevType == DEVICES.PH_C_PANEL || tag2.DevType == DEVICES.PHE_C_PANEL || tag2.DevType == DEVICES.PH_E_PANEL || tag2.DevType == DEVICES.PHE_E_PANEL)
					{
						if (devicesRow.address > 30uL)
						{
							flag = false;
						}
					}
				}
				if (flag)
				{
					this.CreateSlaveNode(treeNode, devicesRow.address, adapter_addr);
					parent.Nodes.Add(treeNode);
				}
			}
		}

		private void UpdateData()
		{
			this.UsersSourceComboBox.Items.Clear();
			this.TargetNetworkTree.Nodes.Clear();
			this.AdapterAddress = 0uL;
			TreeNode treeNode = null;
			CfgDataSet.modbus_adapterRow[] array = (CfgDataSet.modbus_adapterRow[])this.srvdata.modbus_adapter.Select("(address < 256) AND (address > 0)", "address ASC");
			if (array.Length > 0)
			{
				this.AdapterAddress = array[0].address;
				string text = ZBUSBase.GetAddressString(this.AdapterAddress) + ": " + array[0].type;
				treeNode = new TreeNode(text);
                Calvanex.Snew tag = new Calvanex.Snew();
				tag.DevType = ZBUSBase.GetCodeByTypeString(array[0].type);
				treeNode.Tag = tag;
				treeNode.Name = array[0].address.ToString();
				this.TargetNetworkTree.Nodes.Add(treeNode);
			}
			CfgDataSet.devicesRow[] array2 = null;
			string expression = "(address < 256) AND (address > 0)";
			if (this.AdapterAddress == 0uL)
			{
				expression += "AND (LEN(level_id) = 0)";
			}
			array2 = (CfgDataSet.devicesRow[])this.srvdata.devices.Select(expression);
			CfgDataSet.devicesRow[] array3 = array2;
			for (int i = 0; i < array3.Length; i++)
			{
				CfgDataSet.devicesRow devicesRow = array3[i];
				string text2 = ZBUSBase.GetAddressString(devicesRow.address) + ": " + devicesRow.type;
				if (this.AdapterAddress > 0uL)
				{
					bool flag = true;
					text2 = this.AdapterAddress.ToString() + ": " + text2;
					TreeNode treeNode2 = new TreeNode(text2);
                    Calvanex.Snew tag2 = new Calvanex.Snew();
					tag2.DevType = ZBUSBase.GetCodeByTypeString(devicesRow.type);
					treeNode2.Tag = tag2;
					treeNode2.Name = this.AdapterAddress.ToString() + devicesRow.address.ToString();
					if (tag2.DevType == DEVICES.PH_PANEL || tag2.DevType == DEVICES.PHE_PANEL || tag2.DevType == DEVICES.PH_C_PANEL || tag2.DevType == DEVICES.PHE_C_PANEL || tag2.DevType == DEVICES.PH_E_PANEL || tag2.DevType == DEVICES.PHE_E_PANEL)
					{
						if (devicesRow.address > 30uL)
						{
							flag = false;
						}
					}
					if (flag)
					{
						this.CreateSlaveNode(treeNode2, devicesRow.address, this.AdapterAddress);
						treeNode.Nodes.Add(treeNode2);
					}
				}
				else
				{

					TreeNode treeNode3 = new TreeNode(text2);
                    Calvanex.Snew tag3 = new Calvanex.Snew();
					tag3.DevType = ZBUSBase.GetCodeByTypeString(devicesRow.type);
					treeNode3.Tag = tag3;
					treeNode3.Name = (devicesRow.address).ToString();
					this.CreateSlaveNode(treeNode3, devicesRow.address, this.AdapterAddress);
					this.TargetNetworkTree.Nodes.Add(treeNode3);
				}
			}
			this.TargetNetworkTree.ExpandAll();
			foreach (TreeNode treeNode4 in this.TargetNetworkTree.Nodes)
			{
				treeNode4.Checked = true;
				foreach (TreeNode treeNode5 in treeNode4.Nodes)
				{
					treeNode5.Checked = true;
					foreach (TreeNode treeNode6 in treeNode5.Nodes)
					{
						treeNode6.Checked = true;
						foreach (TreeNode treeNode7 in treeNode6.Nodes)
						{
							treeNode7.Checked = true;
						}
					}
				}
			}
			this.RealUsersTreeView.Nodes.Clear();
			this.LoadedUsersTreeView.Nodes.Clear();
            this.KLOLoadedUsersTreeView.Nodes.Clear();
            this.KLOLoadedUsersTreeView.Visible = false;

			this.opisKlo.Clear();
			foreach (CfgDataSet.devicesRow devicesRow2 in this.srvdata.devices)
			{
				CfgDataSet.zeus_kloRow zeus_kloRow = null;
				int num = -1;
				if(devicesRow2.type == ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_PANEL))
                {
                    // Зевс-ЦБ 10.10.1
					num = this.UsersSourceComboBox.Items.Add("Зевс-ЦБ " + ZBUSBase.GetAddressString(devicesRow2.address));
                    UsersSourceComboBox.SelectedIndex = num;
                }
                else if(devicesRow2.type == ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_LC))
                {
                    num = this.UsersSourceComboBox.Items.Add("Зевс-КЛО " + ZBUSBase.GetAddressString(devicesRow2.address));
					zeus_kloRow = this.srvdata.zeus_klo.FindByaddress(devicesRow2.address);
                }
                
				if (num != -1)
				{
					int group_start = 0;
					int group_final = 0;
					if (zeus_kloRow != null)
					{
						group_start = (int)zeus_kloRow.group_start;
						group_final = (int)zeus_kloRow.group_final;
					}
					OpisNodeKlo item = new OpisNodeKlo(devicesRow2.address, group_start, group_final, num);
					this.opisKlo.Add(item);
				}
			}
            StringBuilder opisUser = new StringBuilder(" Описание разбивки пользователей по кло ");
			foreach (CfgDataSet.usersRow usersRow in this.srvdata.users)
			{
				List<int> conn_klo = new List<int>();
                opisUser.AppendFormat (" [{0} - ", usersRow.ID);
				TreeNode treeNode8 = new TreeNode(usersRow.ID + ": " + usersRow.access);
				treeNode8.Name = usersRow.password;
				treeNode8.BackColor = Color.FromArgb(254, 180, 180);
                PelreVikMain.AddUserLogEntry(string.Format
                    ("UpdateData добавляем в список  ID {0}", usersRow.ID));
				if (usersRow.all_groups)
				{
					treeNode8.Nodes.Add("ВСЕ ГРУППЫ");
					foreach (OpisNodeKlo current in this.opisKlo)
					{
						conn_klo.Add(current.indexCombo);
                        opisUser.AppendFormat ( " {0} klo ({1:x}) , ", current.indexCombo, current.AddressKlo);
                    }
				}
				else
				{
					CfgDataSet.user_groupsRow[] array4 = usersRow.Getuser_groupsRows();
					CfgDataSet.user_groupsRow[] array5 = array4;
					for (int j = 0; j < array5.Length; j++)
					{
						CfgDataSet.user_groupsRow user_groupsRow = array5[j];
						TreeNode treeNode9 = new TreeNode("Группа " + user_groupsRow.groups_gRow.number.ToString() + ": " + user_groupsRow.groups_gRow.text);
						treeNode9.Name = user_groupsRow.groups_gRow.number.ToString();
						treeNode8.Nodes.Add(treeNode9);
						foreach (OpisNodeKlo current2 in this.opisKlo)
						{
							if (current2.NumFirstGroup <= (int)user_groupsRow.groups_gRow.number && current2.NumLastGroup >= (int)user_groupsRow.groups_gRow.number && !conn_klo.Contains(current2.indexCombo))
							{
								conn_klo.Add(current2.indexCombo);
                                opisUser.AppendFormat ( " {0} ({1:x}) , ", current2.indexCombo,   current2.AddressKlo);
                            }
						}
					}
				}
				treeNode8.Tag = conn_klo;
                opisUser.AppendFormat(" ] ");
                this.LoadedUsersTreeView.Nodes.Add(treeNode8);
			}
            PelreVikMain.AddUserLogEntry(opisUser.ToString ());
            this.LoadedUsersTreeView.Visible = true;
            this.SetEnabledButton(1, true); // UploadProject можно нажать
            devicesConfigModeList = new bool[srvdata.devices.Rows.Count];
            PelreVikMain.AddUserLogEntry (string.Format ("Число устройств перехода в режим конфигурирования от которых будем ждать {0}",
                this.srvdata.devices.Rows.Count));
            this.SetEnabledButton(1, true);
            this.SetEnabledButton(2, true);
        }

        private void ChangeDeviceInclude(TreeNode node)
        {
            if (node.NodeFont != null)
            {
                if (node.NodeFont.Strikeout)
                {
                    if (node.Parent != null)
                    {
                        if (node.Parent.NodeFont == null || (node.Parent.NodeFont != null && !node.Parent.NodeFont.Strikeout))
                        {
                            node.NodeFont = new Font(node.NodeFont, FontStyle.Regular);
                        }
                    }
                    else
                    {
                        node.NodeFont = new Font(node.NodeFont, FontStyle.Regular);
                    }
                }
                else
                {
                    node.NodeFont = new Font(node.NodeFont, FontStyle.Strikeout);
                }
            }
            else
            {
                node.NodeFont = new Font(this.TargetNetworkTree.Font, FontStyle.Strikeout);
            }
            foreach (TreeNode n in node.Nodes)
            {
                n.Checked = node.Checked;
            }
            if (node.Nodes != null)
            {
                foreach (TreeNode tn in node.Nodes)
                {
                    this.ChangeDeviceInclude(tn);
                }
            }
        }
    }
}
