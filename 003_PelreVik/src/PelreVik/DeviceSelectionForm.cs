/*
 * Shows a dialog listing device kinds that can be created, in grouped large-icon view, and reports
 * the user's choice as an array of ZBUS.DEVICES codes. Selecting any item enables OK. Pressing OK
 * or double-clicking an item calls SetSelDevice, which turns each selected list position into a
 * device code, logs the chosen kinds, and sets DialogResult to OK so the dialog closes.
 * SelectedDevice then returns the array that the last such call built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelreVik
{
    public class DeviceSelectionForm : Form
    {
        /// <summary>
        /// Written only by SetSelDevice, so it stays null on a fresh form until the user confirms;
        /// after Cancel, SelectedDevice yields null.
        /// </summary>
        ZBUS.DEVICES[] seldevice;

        public DeviceSelectionForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer's component container, which owns LargeImageList, before the base
        /// form releases its controls.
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Адресные устройства \"HOCHIKI\"", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Устройства СПБ \"Посейдон-Н-ПТ\"", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup3 = new System.Windows.Forms.ListViewGroup("Устройства СОТС \"Зевс\"", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("КШ HOCHIKI", 0);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("МА \"Посейдон-Н-АМ(п)\"", 1);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("МА \"Посейдон-Н-АМ(р)\"", 2);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("МА \"Посейдон-Н-АМ(в)\"", 3);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("ВТ \"Посейдон-Н-Т\"", 4);
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("ППКУП(БУП) \"Посейдон-Н-СП(Б)-Г\"", 5);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("ППКУП(БУП) \"Посейдон-Н-СП(Б)-В\"", 6);
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("ППКУП(БУП) \"Посейдон-Н-СП(Б)-П\"", 7);
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("БУП \"Посейдон-Н-СБ-ЭП\"", 8);
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem("БУНС \"БУНС-Н\"", 9);
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem("Концентратор \"Посейдон-Н-К\"", 10);
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem("Концентратор \"Посейдон-Н-К-E\"", 10);
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem("КЛО \"Зевс-КЛО\"", 11);
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem("ВТ \"Зевс-Т\"", 4);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceSelectionForm));
            this.DeviceSelectionLabel = new System.Windows.Forms.Label();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.OKBtn = new System.Windows.Forms.Button();
            this.DeviceSelectionListView = new System.Windows.Forms.ListView();
            this.LargeImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // DeviceSelectionLabel
            // 
            this.DeviceSelectionLabel.AutoSize = true;
            this.DeviceSelectionLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DeviceSelectionLabel.Location = new System.Drawing.Point(12, 9);
            this.DeviceSelectionLabel.Name = "DeviceSelectionLabel";
            this.DeviceSelectionLabel.Size = new System.Drawing.Size(120, 13);
            this.DeviceSelectionLabel.TabIndex = 0;
            this.DeviceSelectionLabel.Text = "Выберите устройство:";
            // 
            // CancelBtn
            // 
            this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelBtn.Location = new System.Drawing.Point(357, 435);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 1;
            this.CancelBtn.Text = "Отмена";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // OKBtn
            // 
            this.OKBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKBtn.Enabled = false;
            this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKBtn.Location = new System.Drawing.Point(276, 435);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(75, 23);
            this.OKBtn.TabIndex = 2;
            this.OKBtn.Text = "ОК";
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // DeviceSelectionListView
            // 
            this.DeviceSelectionListView.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.DeviceSelectionListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DeviceSelectionListView.FullRowSelect = true;
            listViewGroup1.Header = "Адресные устройства \"HOCHIKI\"";
            listViewGroup1.Name = "HOCHIKIDevicesListViewGroup";
            listViewGroup2.Header = "Устройства СПБ \"Посейдон-Н-ПТ\"";
            listViewGroup2.Name = "PoseidonHDevicesListViewGroup";
            listViewGroup3.Header = "Устройства СОТС \"Зевс\"";
            listViewGroup3.Name = "IntruderAlarmDevicesListViewGroup";
            this.DeviceSelectionListView.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2,
            listViewGroup3});
            this.DeviceSelectionListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.DeviceSelectionListView.HideSelection = false;
            listViewItem1.Group = listViewGroup2;
            listViewItem1.StateImageIndex = 0;
            listViewItem1.ToolTipText = "КШ HOCHIKI";
            listViewItem2.Group = listViewGroup2;
            listViewItem2.StateImageIndex = 0;
            listViewItem2.ToolTipText = "МА \"Посейдон-Н-АМ(п)\"";
            listViewItem3.Group = listViewGroup2;
            listViewItem3.StateImageIndex = 0;
            listViewItem3.ToolTipText = "МА \"Посейдон-Н-АМ(р)\"";
            listViewItem4.Group = listViewGroup2;
            listViewItem4.StateImageIndex = 0;
            listViewItem4.ToolTipText = "МА \"Посейдон-Н-АМ(в)\"";
            listViewItem5.Group = listViewGroup2;
            listViewItem5.StateImageIndex = 0;
            listViewItem5.ToolTipText = "ВТ \"Посейдон-Н-Т\"";
            listViewItem6.Group = listViewGroup2;
            listViewItem6.StateImageIndex = 0;
            listViewItem6.ToolTipText = "ППКУП(БУП) \"Посейдон-Н-СП(Б)-Г\"";
            listViewItem7.Group = listViewGroup2;
            listViewItem7.StateImageIndex = 0;
            listViewItem7.ToolTipText = "ППКУП(БУП) \"Посейдон-Н-СП(Б)-В\"";
            listViewItem8.Group = listViewGroup2;
            listViewItem8.StateImageIndex = 0;
            listViewItem8.ToolTipText = "ППКУП(БУП) \"Посейдон-Н-СП(Б)-П\"";
            listViewItem9.Group = listViewGroup2;
            listViewItem9.StateImageIndex = 0;
            listViewItem9.ToolTipText = "БУП \"Посейдон-Н-СБ-ЭП\"";
            listViewItem10.Group = listViewGroup2;
            listViewItem10.StateImageIndex = 0;
            listViewItem10.ToolTipText = "БУНС \"БУНС-Н\"";
            listViewItem11.Group = listViewGroup2;
            listViewItem11.StateImageIndex = 0;
            listViewItem11.ToolTipText = "Концентратор \"Посейдон-Н-К\"";
            listViewItem12.Group = listViewGroup2;
            listViewItem12.StateImageIndex = 0;
            listViewItem12.ToolTipText = "Концентратор \"Посейдон-Н-К-E\"";
            listViewItem13.Group = listViewGroup3;
            listViewItem13.StateImageIndex = 0;
            listViewItem13.ToolTipText = "КЛО \"Зевс-КЛО\"";
            listViewItem14.Group = listViewGroup3;
            listViewItem14.StateImageIndex = 0;
            listViewItem14.ToolTipText = "ВТ \"Зевс-Т\"";
            this.DeviceSelectionListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12,
            listViewItem13,
            listViewItem14});
            this.DeviceSelectionListView.LargeImageList = this.LargeImageList;
            this.DeviceSelectionListView.Location = new System.Drawing.Point(12, 25);
            this.DeviceSelectionListView.Name = "DeviceSelectionListView";
            this.DeviceSelectionListView.ShowItemToolTips = true;
            this.DeviceSelectionListView.Size = new System.Drawing.Size(420, 404);
            this.DeviceSelectionListView.TabIndex = 3;
            this.DeviceSelectionListView.UseCompatibleStateImageBehavior = false;
            this.DeviceSelectionListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DeviceSelectionListView_MouseDoubleClick);
            this.DeviceSelectionListView.SelectedIndexChanged += new System.EventHandler(this.DeviceSelectionListView_SelectedIndexChanged);
            // 
            // LargeImageList
            // 
            this.LargeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("LargeImageList.ImageStream")));
            this.LargeImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.LargeImageList.Images.SetKeyName(0, "hochiki_logo_32.png");
            this.LargeImageList.Images.SetKeyName(1, "AM(п)_32.png");
            this.LargeImageList.Images.SetKeyName(2, "AM(p)_32.png");
            this.LargeImageList.Images.SetKeyName(3, "AM(в)_32.png");
            this.LargeImageList.Images.SetKeyName(4, "ВТ_32.png");
            this.LargeImageList.Images.SetKeyName(5, "СП(Б)-Г_32_2.png");
            this.LargeImageList.Images.SetKeyName(6, "СП(Б)-В_32.png");
            this.LargeImageList.Images.SetKeyName(7, "СП(Б)-П_32.png");
            this.LargeImageList.Images.SetKeyName(8, "СБ-ЭП.png");
            this.LargeImageList.Images.SetKeyName(9, "BUNS_321.png");
            this.LargeImageList.Images.SetKeyName(10, "К_32.png");
            this.LargeImageList.Images.SetKeyName(11, "КЛО32.png");
            this.LargeImageList.Images.SetKeyName(12, "АЛПУ_32.png");
            this.LargeImageList.Images.SetKeyName(13, "AОБ_32.png");
            this.LargeImageList.Images.SetKeyName(14, "AРБ_32.png");
            // 
            // DeviceSelectionForm
            // 
            this.AcceptButton = this.OKBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(444, 470);
            this.Controls.Add(this.DeviceSelectionListView);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.DeviceSelectionLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "DeviceSelectionForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Создание нового устройства";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// One entry per selected item, in SelectedIndices order, or null if no confirming action
        /// has run yet.
        /// </summary>
        public ZBUS.DEVICES[] SelectedDevice
        {
            get
            {
                return seldevice;
            }
        }

        /// <summary>
        /// Keeps OK enabled only while at least one item is selected; the designer creates the
        /// button disabled, so it stays unusable until the first selection.
        /// </summary>
        private void DeviceSelectionListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView lv = (ListView)sender;
            if (lv.SelectedIndices.Count > 0)
                OKBtn.Enabled = true;
            else
                OKBtn.Enabled = false;
        }

        /// <summary>
        /// Double-clicking with a selection confirms at once; setting DialogResult closes the
        /// dialog the same way the OK button does.
        /// </summary>
        private void DeviceSelectionListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListView lv = (ListView)sender;
            if (lv.SelectedIndices.Count > 0)
            {
                SetSelDevice(lv);
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// OKBtn also carries DialogResult.OK from the designer. The count check here still makes
        /// sure the array is only built for a non-empty selection.
        /// </summary>
        private void OKBtn_Click(object sender, EventArgs e)
        {
            if (DeviceSelectionListView.SelectedIndices.Count > 0)
            {
                SetSelDevice(DeviceSelectionListView);
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Maps each selected item by its position in the list, not by its text. Reordering or
        /// inserting items in InitializeComponent therefore shifts the mapping, and the switch must
        /// be changed to match. For example, the eleventh item (index 10) gives PH_ROUTER and the
        /// twelfth (index 11) gives PH_E_ROUTER, although both show image 10.
        /// </summary>
        private void SetSelDevice(ListView lv)
        {
            try
            {
                seldevice = new ZBUS.DEVICES[lv.SelectedIndices.Count];
                string TraceMessage = "DeviceSelectionForm: Для создания выбраны устройства: ";
                for (int i = 0; i < lv.SelectedIndices.Count; i++)
                {
                    // Indices 4 and 13 both map to REMOTE_TABLE; they differ only in the list
                    // group they appear under. Any position without a case becomes UNKNOWN.
                    switch (lv.SelectedIndices[i])
                    {
                        case 0:
                            seldevice[i] = ZBUS.DEVICES.HOCHIKI_LC;
                            break;
                        case 1:
                            seldevice[i] = ZBUS.DEVICES.PH_OUTPUT_VOLTAGE;
                            break;
                        case 2:
                            seldevice[i] = ZBUS.DEVICES.PH_OUTPUT_RELAY;
                            break;
                        case 3:
                            seldevice[i] = ZBUS.DEVICES.PH_INPUT;
                            break;
                        case 4:
                            seldevice[i] = ZBUS.DEVICES.REMOTE_TABLE;
                            break;
                        case 5:
                            seldevice[i] = ZBUS.DEVICES.FEM_GAS;
                            break;
                        case 6:
                            seldevice[i] = ZBUS.DEVICES.FEM_WATER;
                            break;
                        case 7:
                            seldevice[i] = ZBUS.DEVICES.FEM_FOAM;
                            break;
                        case 8:
                            seldevice[i] = ZBUS.DEVICES.FEM_STORY;
                            break;
                        case 9:
                            seldevice[i] = ZBUS.DEVICES.PUMP_STATION_6;
                            break;
                        case 10:
                            seldevice[i] = ZBUS.DEVICES.PH_ROUTER;
                            break;
                        case 11:
                            seldevice[i] = ZBUS.DEVICES.PH_E_ROUTER;
                            break;
                        case 12:
                            seldevice[i] = ZBUS.DEVICES.ZEUS_LC;
                            break;
                        case 13:
                            seldevice[i] = ZBUS.DEVICES.REMOTE_TABLE;
                            break;
                        case 14:
                            seldevice[i] = ZBUS.DEVICES.ZEUS_LOCAL_PANEL;
                            break;
                        case 15:
                            seldevice[i] = ZBUS.DEVICES.ZEUS_RELAY_BOARD_8;
                            break;
                        case 16:
                            seldevice[i] = ZBUS.DEVICES.ZEUS_AOB;
                            break;
                        default:
                            seldevice[i] = ZBUS.DEVICES.UNKNOWN;
                            break;
                    }
                    // Each code is converted to its display string and followed by ", ", so the
                    // logged message ends with a trailing separator.
                    TraceMessage += ZBUS.ZBUSBase.GetTypeStringByCode(seldevice[i]) + ", ";
                }
                PelreVikMain.AddUserLogEntry(TraceMessage);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the calling handler still sets
                // DialogResult to OK with whatever seldevice holds at that point.
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Owns non-control components such as LargeImageList and is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label DeviceSelectionLabel;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.ListView DeviceSelectionListView;
        private System.Windows.Forms.ImageList LargeImageList;
    }
}
