/*
 * Handles device editing for the central block form. DevicePanel_DeviceAction takes create,
 * delete, view, selection-reset, readdress and firmware-version actions from the device panels,
 * checks them against per-type and per-line limits, and writes the result into the devices table
 * of _cbdata before calling SetChanges and redrawing. Device rows are keyed by a full address
 * whose low byte is the bus address and whose upper bytes are the parent's full address, so a
 * block at fulladr owns the range ((fulladr << 8), (fulladr + 1) << 8). CentralBlockForm_Shown
 * sets curadr, which the limit queries use, and makes sure the block's own devices and zeus_cb
 * rows exist. The other handlers lay out the panels, switch task modes and clear the device tool
 * selection.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZBUS;
namespace PelreVik
{
  public partial class CentralBlockForm : Form
  {
    /// <summary>
    /// Builds fadr from the panel's bus address. On the vertical panel the device sits under this
    /// block, at (fulladr &lt;&lt; 8) + adr: fulladr 0x0102 with adr 5 gives 0x010205. On any other
    /// panel adr is used as it is. Every exception raised inside is caught and logged, including
    /// the throw for an unknown tool button, so this event handler never passes an exception on.
    /// </summary>
    void DevicePanel_DeviceAction(DevicePanel target, int adr, DevicePanel.DeviceActions action)
    {
      
      try
      {
        DevicePictureBox pb;
        CfgDataSet.devicesRow cr = null;
        ulong fadr = (ulong)adr;
        if (target == VerticalNetTableLayoutPanel)
        {
          fadr = (fulladr << 8) + (ulong)adr;
        }
        target.fadr = fadr;
        switch (action)
        {
          case DevicePanel.DeviceActions.CREATE:
            // Creation only acts while a device tool button is selected. _seldev holds that
            // button, and it decides the device type and level_id.
            if (_seldev != null)
            {
              cr = _cbdata.devices.NewdevicesRow();
              cr.address = fadr;

              if (_seldev == AddKloToolStripButton)
              {
                PelreVikMain.AddUserLogEntry("CentralBlockForm: создание КЛО на адресе " + fadr.ToString());
                String q;
                q = "type = '" + ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_LC) + "'";
                // The KLO limit counts every ZEUS_LC row in the table, not only the ones in this
                // block.
                if (_cbdata.devices.Select(q).Length >= MAX_KLO_COUNT)
                {
                  MessageBox.Show("Достигнут лимит устройств \"Зевс-КЛО\" в системе.\r\nНевозможно добавить новое устройство", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                  PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - исчерпан лимит КЛО в системе");
                  return;
                }
                // Addresses above MAX_KLO_COUNT form the block's second line, full addresses
                // strictly between (curadr << 8) + MAX_KLO_COUNT and (curadr + 1) << 8. A KLO may
                // go there only if no remote table in this block sits above MAX_BT_COUNT. Even
                // then, its adr may not exceed MAX_BT_COUNT.
                if (adr > MAX_KLO_COUNT)
                {
                  q = "address > " + ((curadr << 8) + MAX_BT_COUNT).ToString() + " AND address < " + ((curadr + 1) << 8).ToString() + " AND type = '" + ZBUSBase.GetTypeStringByCode(DEVICES.REMOTE_TABLE) + "'";
                  if (_cbdata.devices.Select(q).Length != 0)
                  {
                    MessageBox.Show("На адресе > 30 есть ВТ\r\nНевозможно перенести Кло во 2 линию", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка -На адресе > 30 есть ВТ Невозможно перенести Кло во 2 линию");
                    return;
                  }
                  if (adr > MAX_BT_COUNT)
                  {
                    MessageBox.Show("Кло может располагаться в диапазоне адресов  от 1 до 30  \r\nНевозможно добавить новое устройство", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - попытка добавить Кло на недопустимый номер");
                    return;
                  }
                }
                cr.type = ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_LC);
                PelreVikMain.AddUserLogEntry("CentralBlockForm: успешно");
                target.SetDevice(adr, DEVICES.ZEUS_LC);
                cr.level_id = ZEUS_MASTER_ID_STRING;
                // Only the KLO branch sets NumPR, taking the value MainForm.GetLastNumPr returns
                // for ZEUS_LC.
                uint numpr = MainForm.GetLastNumPr(false, DEVICES.ZEUS_LC);
                cr.NumPR = numpr;
              }
              else if (_seldev == AddVtToolStripButton)
              {
                PelreVikMain.AddUserLogEntry("CentralBlockForm: создание ВТ на адресе " + fadr.ToString());
                String q;
                q = "type = '" + ZBUSBase.GetTypeStringByCode(DEVICES.REMOTE_TABLE) + "'";
                // Like the KLO limit, this counts remote tables across the whole table.
                if (_cbdata.devices.Select(q).Length >= MAX_BT_COUNT)
                {
                  MessageBox.Show("Достигнут лимит устройств \"Зевс-ВТ\" в системе.\r\nНевозможно добавить новое устройство", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                  PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - исчерпан лимит BT в системе");
                  return;
                }
                // The cap on the second line depends on whether a KLO already sits there. With a
                // KLO present, the line takes up to MAX_KLO_COUNT devices; otherwise it takes up
                // to MAX_BT_COUNT. The count that follows includes devices of every type in that
                // range.
                if (adr > MAX_KLO_COUNT)
                {
                  q = "address > " + ((curadr << 8) + MAX_KLO_COUNT).ToString() + " AND address < " + ((curadr + 1) << 8).ToString() + " AND type = '" + ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_LC) + "'";
                  int maxcount = 0;
                  if (_cbdata.devices.Select(q).Length != 0)
                  {
                    maxcount = MAX_KLO_COUNT;
                  }
                  else
                  {
                    maxcount = MAX_BT_COUNT;
                  }
                  q = string.Format("(address > {0}) AND (address < {1})", ((curadr << 8) + MAX_KLO_COUNT), ((curadr + 1) << 8));
                  if (_cbdata.devices.Select(q).Length >= maxcount)
                  {
                    MessageBox.Show("Достигнут лимит устройств в линии.\r\nНевозможно добавить новое устройство", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - исчерпан лимит устройств в системе");
                    return;
                  }
                }

                cr.type = ZBUSBase.GetTypeStringByCode(DEVICES.REMOTE_TABLE);
                PelreVikMain.AddUserLogEntry("CentralBlockForm: успешно");
                target.SetDevice(adr, DEVICES.REMOTE_TABLE);
                cr.level_id = ZEUS_MASTER_ID_STRING;
              }
              else if (_seldev == PHToolStripButton)
              {
                // Both panel types get ZEUS_MATE_ID_STRING as level_id. KLO, remote table and both
                // Modbus adapters get ZEUS_MASTER_ID_STRING.
                cr.level_id = ZEUS_MATE_ID_STRING;
                cr.type = ZBUSBase.GetTypeStringByCode(DEVICES.PHE_PANEL);
                target.SetDevice(adr, DEVICES.PHE_PANEL);
              }
              else if (_seldev == ZeusToolStripButton)
              {
                cr.level_id = ZEUS_MATE_ID_STRING;
                cr.type = ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_PANEL);
                target.SetDevice(adr, DEVICES.ZEUS_PANEL);
              }
              else if (_seldev == AdapterKStripButton)
              {
                cr.level_id = ZEUS_MASTER_ID_STRING;
                cr.type = ZBUSBase.GetTypeStringByCode(DEVICES.MODBUS_ADAPTER_RW);
                target.SetDevice(adr, DEVICES.MODBUS_ADAPTER_RW);
              }
              else if (_seldev == AdapterNStripButton)
              {
                cr.level_id = ZEUS_MASTER_ID_STRING;
                cr.type = ZBUSBase.GetTypeStringByCode(DEVICES.MODBUS_ADAPTER_RO);
                target.SetDevice(adr, DEVICES.MODBUS_ADAPTER_RO);
              }
              else
              {
                // An unrecognised selected button aborts the action before the row is added, and
                // the catch below logs it.
                throw new Exception();
              }
              
            }
            // The new row is committed at once with AcceptChanges, so it does not stay in the
            // Added state.
            _cbdata.devices.AdddevicesRow(cr);
            _cbdata.devices.AcceptChanges();
            SetChanges();
            PelreVikMain.AddUserLogEntry("CenterBlokForm: создано устройство " + cr.type + " по адресу " + cr.address.ToString());
           

            break;

          case DevicePanel.DeviceActions.DELETE:
            // The row is looked up by fadr, but DeleteDevice is given the bare adr.
            cr = _cbdata.devices.FindByaddress(fadr);
            if (cr == null) break;
            // On the horizontal panel, adr equal to curadr is the block's own entry, and that
            // entry cannot be removed.
            if (target != VerticalNetTableLayoutPanel && adr == curadr)
            {
              MessageBox.Show("Недопустимая операция", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
              PelreVikMain.AddUserLogEntry("CentralBlockForm: попытка удаления самого себя");
              return;
            }
            if (MessageBox.Show("Удалить устройство?", "Предупреждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
              DeleteDevice(adr);
              PelreVikMain.AddUserLogEntry("CenterBlokForm: удалено устройство с адреса " + fadr.ToString());
            }
            this.Invalidate(true);
            break;
          case DevicePanel.DeviceActions.LOAD:
          // Here cr stays null, so the refresh after the switch does not run. The exact type-name
          // test skips toolbar items of any other kind, including subclasses of ToolStripButton.
          case DevicePanel.DeviceActions.RESET_SELECTION:
            if (target == VerticalNetTableLayoutPanel)
            {
              VerticalNetTableLayoutPanel.SelectionMode = false;
            }
            else
            {
              HorizontalNetTableLayoutPanel.SelectionMode = false;
            }
            foreach (var addonb in DeviceToolStrip.Items)
            {
              if (addonb.GetType().Name == "ToolStripButton")
              {
                ((ToolStripButton)addonb).Checked = false;
              }
            }
            _seldev = null;
            this.Invalidate(true);
            PelreVikMain.AddUserLogEntry("CentralBlokForm: сброс режима выделения устройства");
            break;
          case DevicePanel.DeviceActions.SAVE:
          case DevicePanel.DeviceActions.VIEW:
            cr = _cbdata.devices.FindByaddress(fadr);
            if (cr == null) break;
            ZBUS.DEVICES t = ZBUSBase.GetCodeByTypeString(cr.type);
            // The device is marked red on the panel. UpdateDeviceData then gets the type code, the
            // full address and the firmware number from the row.
            target.SetFontColor(adr, Color.Red);
            UpdateDeviceData(t, fadr, cr.NumPR);

            // The row is read again after UpdateDeviceData, so the log entry and the click refresh
            // below use whatever row is stored at fadr at that point.
            cr = _cbdata.devices.FindByaddress(fadr);

            PelreVikMain.AddUserLogEntry("CenterForm: просмотр настроек устройства " + cr.type + " по адресу " + fadr);
            break;
          case DevicePanel.DeviceActions.CHANGE_ADRES:
            // Readdressing is offered only for devices nested under this block on the vertical
            // panel.
            if (target != VerticalNetTableLayoutPanel) break;
            cr = _cbdata.devices.FindByaddress(fadr);
            if (cr == null) break;
            DEVICES devicetype = ZBUSBase.GetCodeByTypeString(cr.type);
            // The highest allowed new address starts at MAX_BT_COUNT. It drops to MAX_KLO_COUNT
            // when the vertical panel's control at column 1, row 4 is disabled. A remote table in
            // a block with no KLO in the second line may instead go up to MAX_KLO_COUNT +
            // MAX_BT_COUNT.
            int adrmax = MAX_BT_COUNT;
            Control ctrl;
            ctrl = VerticalNetTableLayoutPanel.GetControlFromPosition(1, 4);
            if (!ctrl.Enabled)
            {
              adrmax = MAX_KLO_COUNT;
            }
            if (devicetype == DEVICES.REMOTE_TABLE && adrmax == MAX_BT_COUNT)
            {
              String q = "address > " + ((curadr << 8) + MAX_KLO_COUNT).ToString() + " AND address < " + ((curadr + 1) << 8).ToString() + " AND type = '" + ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_LC) + "'";
              if (_cbdata.devices.Select(q).Length == 0)
              {
                adrmax = MAX_KLO_COUNT + MAX_BT_COUNT;
              }
            }

            // The dialog receives the current address, the type string and the allowed range from
            // 1 to adrmax.
            PelreVik.Common_forms.NewNumerForm fnum = new PelreVik.Common_forms.NewNumerForm(adr, cr.type, 1, adrmax);
            if (fnum.ShowDialog() != DialogResult.OK) break;

            // flagadr collects the checks for moving a KLO from the first line (adr <=
            // MAX_KLO_COUNT) into the second. The checks do not stop at the first failure, so
            // several error messages can appear one after another.
            bool flagadr = true;
            if (devicetype == DEVICES.ZEUS_LC && fnum.NewAdres > MAX_KLO_COUNT && adr <= MAX_KLO_COUNT)
            {
              // This counts KLOs with full addresses in ((curadr << 8), (curadr << 8) +
              // MAX_KLO_COUNT]. A count of exactly one means the KLO being moved is the last one
              // in the first line.
              String q = string.Format("(address <= {0}) AND (address > {1}) AND type = '{2}'", (curadr << 8) + MAX_KLO_COUNT, curadr << 8, ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_LC));
              if (_cbdata.devices.Select(q).Length == 1)
              {
                MessageBox.Show("В 1 линии должен быть хотя бы 1 КЛО.\r\nНевозможно перенести Кло во 2 линию", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка -В 1 линии должен быть хотя бы 1 КЛО. Невозможно перенести Кло во 2 линию");
                flagadr = false;
              }
            }
            if (devicetype == DEVICES.ZEUS_LC && fnum.NewAdres > MAX_KLO_COUNT && adr <= MAX_KLO_COUNT)
            {
              String q = string.Format("(address > {0}) AND (address < {1})", ((curadr << 8) + MAX_KLO_COUNT), ((curadr + 1) << 8));
              // The move is refused when the second line already holds more than MAX_KLO_COUNT
              // devices of any type.
              if (_cbdata.devices.Select(q).Length > MAX_KLO_COUNT)
              {
                MessageBox.Show("Достигнут лимит устройств в линии.\r\nНевозможно перенести Кло во 2 линию", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка - Невозможно перенести Кло во 2 линию");
                flagadr = false;
              }
              // A remote table above MAX_BT_COUNT in this block also blocks the move, the same
              // check that creating a KLO there makes.
              q = "address > " + ((curadr << 8) + MAX_BT_COUNT).ToString() + " AND address < " + ((curadr + 1) << 8).ToString() + " AND type = '" + ZBUSBase.GetTypeStringByCode(DEVICES.REMOTE_TABLE) + "'";
              if (_cbdata.devices.Select(q).Length != 0)
              {
                flagadr = false;
                MessageBox.Show("На адресе > 30 есть ВТ\r\nНевозможно перенести Кло во 2 линию", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                PelreVikMain.AddUserLogEntry("CentralBlockForm: ошибка -На адресе > 30 есть ВТ Невозможно перенести Кло во 2 линию");
              }
            }

            // If the address is unchanged or any check failed, the action ends without touching
            // the table.
            if (fnum.NewAdres == adr || !flagadr) break;
            int newadr = fnum.NewAdres;
            // The new full address is formed under fulladr, the same way fadr was.
            ulong newfadr = (fulladr << 8) + (ulong)newadr;
            CfgDataSet.devicesRow chkdevice = _cbdata.devices.FindByaddress(newfadr);
            // An address that is already taken is refused; the two devices are not swapped.
            if (chkdevice != null)
            {
              MessageBox.Show("Адрес занят", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
              break;
            }
            cr.address = newfadr;
            String qdev;
            // Devices nested under the moved one keep their low byte and move under the new
            // address. Everything strictly between fadr << 8 and (fadr + 1) << 8 is rewritten
            // under newfadr. Example: when 0x010205 moves to 0x010207, a child at 0x01020503
            // becomes 0x01020703.
            qdev = "(address > " + (fadr << 8) + ") AND (address < " + ((fadr + 1) << 8) + ")";
            CfgDataSet.devicesRow[] drows = (CfgDataSet.devicesRow[])_cbdata.devices.Select(qdev);
            foreach (CfgDataSet.devicesRow p in drows)
            {
              int tmp = (int)(p.address & 0xFF);
              ulong bb = (newfadr << 8) + (ulong)tmp;
              p.address = bb;
            }
            PelreVikMain.AddUserLogEntry(String.Format("Произошло изменение адреса устройства {0} с {1:x} на {2:x}", cr.type, fadr, newfadr));
            // The changed key values are committed with one AcceptChanges after the loop.
            _cbdata.devices.AcceptChanges();
            SetChanges();
            this.Invalidate(true);
            UpdateData();
            break;
          case DevicePanel.DeviceActions.CHANGE_PR:
            
            // Firmware version changes are limited to the vertical panel. They are saved only when
            // the dialog returns OK with a different number.
            if (target == VerticalNetTableLayoutPanel)
            {
              cr = _cbdata.devices.FindByaddress(fadr);
              if (cr != null)
              {
                DEVICES type = ZBUSBase.GetCodeByTypeString(cr.type);
                PelreVik.Common_forms.ChangeViewPrForm fpr = new PelreVik.Common_forms.ChangeViewPrForm(type, cr.NumPR);
                if (fpr.ShowDialog() == DialogResult.OK)
                {
                  if (fpr.oldPr != fpr.newPr)
                  {
                    cr.NumPR = fpr.newPr;
                    PelreVikMain.AddUserLogEntry(string.Format("Произошло изменение версии прошивки {0}  {1:x} с {2} на {3}", cr.type, fadr, fpr.oldPr, fpr.newPr));
                    _cbdata.devices.AcceptChanges();
                    SetChanges();
                    this.Invalidate(true);
                    UpdateData();
                  }
                }
              }
            }
            break;
        }
        // Any action that found or created a row replays a left click for adr on the vertical
        // panel through devpb_MouseClick, with DrawOnly raised for the duration. The picture box
        // carries adr cast to a byte and, if the row is still live, its device type. Early returns
        // above skip this step.
        if (cr != null)
        {
          VerticalNetTableLayoutPanel.DrawOnly = true;
          pb = new DevicePictureBox((byte)adr);
          if (cr.RowState != DataRowState.Detached && cr.RowState != DataRowState.Deleted)
          {
            pb.DeviceType = ZBUSBase.GetCodeByTypeString(cr.type);
          }
          VerticalNetTableLayoutPanel.devpb_MouseClick(pb, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
          VerticalNetTableLayoutPanel.DrawOnly = false;
        }
        this.Invalidate(true);
      }
      catch (Exception er)
      {
        // The exception is recorded through PelreVikMain.AddException and not rethrown. Table
        // changes made before the failure stay in place.
        PelreVikMain.AddException(er);

      }
    }

    /// <summary>
    /// Lays out the form, then sets curadr from fulladr. If no devices row exists for this block,
    /// it adds and commits a ZEUS_PANEL row with an empty level_id and the Modbus adapter address.
    /// If no zeus_cb row exists, it adds one with both relays set to NO_USE, zero delays and
    /// durations and modification CB_331. That zeus_cb row is not committed here, so it stays Added
    /// until AcceptChanges is called on the dataset.
    /// </summary>
    private void CentralBlockForm_Shown(object sender, EventArgs e)
    {
      CentralBlockForm_Resize(sender, e);

      curadr = (int)fulladr;
      CfgDataSet.devicesRow cr = _cbdata.devices.FindByaddress(fulladr);
      if (cr == null)
      {
        cr = _cbdata.devices.NewdevicesRow();
        cr.address = fulladr;
        cr.level_id = "";
        cr.type = ZBUSBase.GetTypeStringByCode(DEVICES.ZEUS_PANEL);
        cr.adapter_address = modbus_adapter_address;
        _cbdata.devices.AdddevicesRow(cr);
        _cbdata.devices.AcceptChanges();
      }
      CfgDataSet.zeus_cbRow zcb = _cbdata.zeus_cb.FindByaddress(fulladr);
      if (zcb == null)
      {
        zcb = _cbdata.zeus_cb.Newzeus_cbRow();
        zcb.address = fulladr;
        zcb.algorithm1 = ZBUSBase.GetAlgorithmStringByCode(ZEUS_RELAY_ALGORITHMS.NO_USE);
        zcb.algorithm2 = ZBUSBase.GetAlgorithmStringByCode(ZEUS_RELAY_ALGORITHMS.NO_USE);
        zcb.delay1 = 0;
        zcb.delay2 = 0;
        zcb.duration1 = 0;
        zcb.duration2 = 0;
        zcb.modification = ZBUSBase.GetZeusCBStringByTypeCode(ZEUS_CB_TYPE.CB_331);
        _cbdata.zeus_cb.Addzeus_cbRow(zcb);
      }
      UpdateData();
      PelreVikMain.AddUserLogEntry("CentralBlockForm: показ, адрес " + fulladr.ToString());
    }

    private void CentralBlockForm_Resize(object sender, EventArgs e)
    {
      // Layout is skipped entirely while the form is minimized.
      if (this.WindowState == FormWindowState.Minimized) return;
      // cw is the width beside the hardware panel, measured before the last line of this method
      // resizes HardwareCommonPanel. The users page splits cw into two columns around the button
      // column. With cw 800 and a button 84 wide, the tab control gets (800 - 100) / 2 = 350, the
      // buttons start at 358 and the groups tree at (800 + 100) / 2 = 450, leaving 8 pixels on
      // each side of the buttons.
      int cw = this.Width - HardwareCommonPanel.Width;
      UsersUnionTabControl.Width = (cw - (RemoveGroupButton.Width + 8 + 8)) / 2;
      UsersUnionTabControl.Height = UsersPanel.Height - 60;
      GroupsTreeView.Width = (cw - (RemoveGroupButton.Width + 40)) / 2;
      GroupsTreeView.Scrollable = true;
      GroupsTreeView.Height = UsersPanel.Height - 60;
      GroupsTreeView.Location = new Point((cw + (RemoveGroupButton.Width + 8 + 8)) / 2, 30);

      OKBtn.Location = new Point(OKBtn.Location.X, this.Height - 70);
      CancelBtn.Location = new Point(CancelBtn.Location.X, this.Height - 70);


      RemoveGroupButton.Location = new Point(UsersUnionTabControl.Width + 8, RemoveGroupButton.Location.Y);
      AddGroupButton.Location = new Point(UsersUnionTabControl.Width + 8, AddGroupButton.Location.Y);
      // The add, edit and delete buttons are stacked upward from 60 pixels above the panel's
      // bottom, with 6-pixel gaps, and the label sits above the stack.
      AddUserButton.Location = new Point(UsersUnionTabControl.Width + 8, UsersPanel.Height - AddUserButton.Height - EditUserButton.Height - DeleteUserButton.Height - 18 - 60);
      EditUserButton.Location = new Point(UsersUnionTabControl.Width + 8, UsersPanel.Height - EditUserButton.Height - DeleteUserButton.Height - 12 - 60);
      DeleteUserButton.Location = new Point(UsersUnionTabControl.Width + 8, UsersPanel.Height - DeleteUserButton.Height - 6 - 60);
      UsersLabel.Location = new Point(UsersUnionTabControl.Width + 10, UsersPanel.Height - UsersLabel.Height - AddUserButton.Height - EditUserButton.Height - DeleteUserButton.Height - 24 - 60);

      // The unions page repeats the same two-column split, but its right tree is positioned using
      // RemoveGroupButton's width.
      UnionsTreeView.Width = (cw - (RemoveUserUnionButton.Width + 8 + 8)) / 2;
      UnionsTreeView.Height = UnionPanel.Height - 60;
      UsersUnionTreeView.Width = (cw - (RemoveUserUnionButton.Width + 40)) / 2;
      UsersUnionTreeView.Height = UnionPanel.Height - 60;
      UsersUnionTreeView.Location = new Point((cw + (RemoveGroupButton.Width + 8 + 8)) / 2, 30);
      RemoveUserUnionButton.Location = new Point(UnionsTreeView.Width + 8, RemoveUserUnionButton.Location.Y);
      AddUserUnionButton.Location = new Point(UnionsTreeView.Width + 8, AddUserUnionButton.Location.Y);
      NewUnionButton.Location = new Point(UnionsTreeView.Width + 8, UnionPanel.Height - NewUnionButton.Height - DeleteUnionButton.Height - EditUnionButton.Height - 18 - 60);
      EditUnionButton.Location = new Point(UnionsTreeView.Width + 8, UnionPanel.Height - DeleteUnionButton.Height - EditUnionButton.Height - 12 - 60);
      DeleteUnionButton.Location = new Point(UnionsTreeView.Width + 8, UnionPanel.Height - DeleteUnionButton.Height - 6 - 60);
      UnionLabel.Location = new Point(UnionsTreeView.Width + 11, UnionPanel.Height - UnionLabel.Height - NewUnionButton.Height - DeleteUnionButton.Height - EditUnionButton.Height - 24 - 60);

      // The splitter leaves room for TaskToolStrip plus 10 pixels.
      MainSplitContainer.SplitterDistance = MainSplitContainer.Height - TaskToolStrip.Height - 10;

      WarningLabel.Location = new Point(WarningLabel.Location.X, MainSplitContainer.SplitterDistance - 50);
      HardwareCommonPanel.Size = MainSplitContainer.Size;
    }

    private void CentralBlockForm_ResizeBegin(object sender, EventArgs e)
    {
      // Both net panels stay hidden during a drag resize and are shown again in ResizeEnd.
      VerticalNetTableLayoutPanel.Visible = false;
      HorizontalNetTableLayoutPanel.Visible = false;
    }

    private void CentralBlockForm_ResizeEnd(object sender, EventArgs e)
    {
      VerticalNetTableLayoutPanel.Visible = true;
      HorizontalNetTableLayoutPanel.Visible = true;
    }

    private void TaskToolStripButton_Click(object sender, EventArgs e)
    {
      // The task buttons act like a radio group: clicking the active mode does nothing, and
      // otherwise only the clicked button stays checked. The loop casts every item, so
      // TaskToolStrip must contain only ToolStripButton items.
      ToolStripButton tsb = (ToolStripButton)sender;
      if (tsb.Checked) return;
      foreach (ToolStripButton item in TaskToolStrip.Items)
      {
        if (item == tsb)
        {
          item.Checked = true;
        }
        else
        {
          item.Checked = false;
        }
      }
      // Panels are switched while the split container's layout is suspended. The device toolbar is
      // enabled only in hardware mode.
      this.MainSplitContainer.SuspendLayout();
      switch (tsb.Name)
      {
        case "HWToolStripButton":
          UserHardwareCommonPanel.Visible = false;
          ZonesGroupsCommonPanel.Visible = false;
          ZonesGroupsListView.Visible = false;
          UsersPanel.Visible = false;
          UnionPanel.Visible = false;

          HardwareCommonPanel.Visible = true;
          HardwareTabControl.Visible = true;
          DeviceToolStrip.Enabled = true;
          PelreVikMain.AddUserLogEntry("CentralBlockForm: переход в режим оборудования");
          break;
        case "UsersToolStripButton":
          UserHardwareCommonPanel.Visible = true;
          UnionPanel.Visible = false;
          ZonesGroupsCommonPanel.Visible = false;
          ZonesGroupsListView.Visible = false;

          HardwareCommonPanel.Visible = false;
          HardwareTabControl.Visible = false;
          DeviceToolStrip.Enabled = false;
          UsersPanel.Visible = true;
          UsersGroupsUpdate();
          label3.Text = "Пользователи";
          label4.Text = "Группы";
          PelreVikMain.AddUserLogEntry("CentralBlockForm: переход в режим пользователей");
          break;
        case "UnionsToolStripButton":
          UserHardwareCommonPanel.Visible = false;
          ZonesGroupsCommonPanel.Visible = false;
          ZonesGroupsListView.Visible = false;

          HardwareCommonPanel.Visible = false;
          HardwareTabControl.Visible = false;
          UsersPanel.Visible = false;
          DeviceToolStrip.Enabled = false;
          UnionPanel.Visible = true;
          UsersUnionsUpdate();
          label3.Text = "Объединения";
          label4.Text = "Группы";
          PelreVikMain.AddUserLogEntry("CentralBlockForm: переход в режим объединения пользователей");
          break;
        case "ZonesToolStripButton":
        // Zones and groups share one panel and one refresh; only the log entry differs.
        case "GroupsToolStripButton":
          UserHardwareCommonPanel.Visible = false;
          HardwareCommonPanel.Visible = false;
          HardwareTabControl.Visible = false;
          UsersPanel.Visible = false;
          UnionPanel.Visible = false;

          ZonesGroupsCommonPanel.Visible = true;
          ZonesGroupsListView.Visible = true;
          DeviceToolStrip.Enabled = false;

          ZonesGroupsUpdate();


          if (tsb.Name == "ZonesToolStripButton")
          {
            PelreVikMain.AddUserLogEntry("CentralBlockForm: переход в режим зон");

          }
          else
          {
            PelreVikMain.AddUserLogEntry("CentralBlockForm: переход в режим групп");

          }

          break;
      }
      this.MainSplitContainer.ResumeLayout();
      // Running Resize again lays out the newly shown panel. ResizeEnd makes both net panels
      // visible again, whichever mode was chosen.
      CentralBlockForm_Resize(sender, e);
      CentralBlockForm_ResizeEnd(sender, e);
    }

    private void CentralBlockForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Accepts all pending changes in the whole dataset, including the zeus_cb row added in
      // Shown. Closing is never cancelled here.
      _cbdata.AcceptChanges();
      PelreVikMain.AddUserLogEntry("CentralBlockForm: сохранение данных по закрытию формы");

    }

    private void CentralBlockForm_KeyDown(object sender, KeyEventArgs e)
    {
      // Escape clears the device tool selection the same way RESET_SELECTION does and restores the
      // default cursor on both panels. Unlike RESET_SELECTION, it leaves SelectionMode unchanged
      // and does not redraw.
      if (e.KeyCode == Keys.Escape)
      {
        PelreVikMain.AddUserLogEntry("CentralBlockForm: нажата кнопка Escape");

        foreach (var addonb in DeviceToolStrip.Items)
        {
          if (addonb.GetType().Name == "ToolStripButton")
          {
            ((ToolStripButton)addonb).Checked = false;

          }
        }
        _seldev = null;
        HorizontalNetTableLayoutPanel.Cursor = Cursors.Default;
        VerticalNetTableLayoutPanel.Cursor = Cursors.Default;
      }
    }
  }
}
