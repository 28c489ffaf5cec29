/*
 * Shows a dialog for choosing a variant code for one device, fed by the caller's device type and
 * current code. The constructor builds the list from the enum that belongs to the device's group
 * and preselects the entry that matches the given code. Each time the selection changes, the
 * chosen item's code is copied into newPr, which the caller reads after the dialog returns. The
 * Cancel button is hidden and disabled and the control box is removed, so OK is the only visible
 * way to close the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ZBUS;

namespace PelreVik.Common_forms
{
    public class ChangeViewPrForm : Form
    {
        /// <summary>
        /// Keeps the code exactly as the caller passed it, even when the constructor rescales its
        /// local copy before matching.
        /// </summary>
        public uint oldPr;
        /// <summary>
        /// Set only by the selection handler, so it stays 0 until a selection is made, and always
        /// stays 0 for a device outside the three handled groups.
        /// </summary>
        public uint newPr;
        /// <summary>
        /// Picks both the list the constructor builds and the item type the selection handler casts
        /// to, so the two switches must list the same devices.
        /// </summary>
        private DEVICES dev;
        private IContainer components;
        private Label label1;
        private ComboBox ModificationPrComboBox;
        private Button OKBtn;
        private Button CancelBtn;
        private Label label2;
        private Label label3;

        public ChangeViewPrForm(DEVICES _dev, uint num)
        {
            // This must run first, because the label and the combo box it creates are used right
            // below.
            this.InitializeComponent();
            // The device has to be set before the combo box gets its data source, because binding
            // can raise SelectedIndexChanged, and that handler switches on dev.
            this.dev = _dev;
            this.label3.Text = ZBUSBase.GetTypeStringByCode(this.dev);
            this.oldPr = num;
            switch (this.dev)
            {
                case DEVICES.ZEUS_LC:
                    // This is the default selection, used when no enum member equals num.
                    ZEUS_PR_KLO_TYPE Type1 = ZEUS_PR_KLO_TYPE.PR_ONE_D_CONT;
                    Array values1 = Enum.GetValues(typeof(ZEUS_PR_KLO_TYPE));
                    List<PR_KLOTypeItem> prKloTypeItemList = new List<PR_KLOTypeItem>();
                    int index1 = 0;
                    while (index1 < values1.Length)
                    {
                        PR_KLOTypeItem prKloTypeItem = new PR_KLOTypeItem((ZEUS_PR_KLO_TYPE)values1.GetValue(index1));
                        prKloTypeItemList.Add(prKloTypeItem);
                        // This compares the numeric enum value with the code that was passed in;
                        // if several members match, the last one wins.
                        if ((uint)prKloTypeItem.Type == num)
                            Type1 = prKloTypeItem.Type;
                        checked { ++index1; }
                    }
                    this.ModificationPrComboBox.DataSource = (object)prKloTypeItemList;
                    this.ModificationPrComboBox.DisplayMember = "Text";
                    this.ModificationPrComboBox.ValueMember = "Type";
                    // The match is made on the Type property, because ValueMember is "Type".
                    this.ModificationPrComboBox.SelectedValue = (object)Type1;
                    break;
                case DEVICES.PH_OUTPUT_VOLTAGE:
                case DEVICES.PH_OUTPUT_RELAY:
                case DEVICES.PH_INPUT:
                    // Codes above 1000 are scaled down by integer division, so 5000 becomes 5 and
                    // 2500 becomes 2, while exactly 1000 is left as it is.
                    if (num > 1000U)
                        num = checked(num / 1000U);
                    ZEUS_PR_AM_TYPE Type2 = ZEUS_PR_AM_TYPE.PR_ONE_T_ASK;
                    Array values2 = Enum.GetValues(typeof(ZEUS_PR_AM_TYPE));
                    List<PR_AMTypeItem> prAmTypeItemList = new List<PR_AMTypeItem>();
                    int index2 = 0;
                    while (index2 < values2.Length)
                    {
                        PR_AMTypeItem prAmTypeItem = new PR_AMTypeItem((ZEUS_PR_AM_TYPE)values2.GetValue(index2));
                        prAmTypeItemList.Add(prAmTypeItem);
                        if ((uint)prAmTypeItem.Type == num)
                            Type2 = prAmTypeItem.Type;
                        checked { ++index2; }
                    }
                    this.ModificationPrComboBox.DataSource = (object)prAmTypeItemList;
                    this.ModificationPrComboBox.DisplayMember = "Text";
                    this.ModificationPrComboBox.ValueMember = "Type";
                    this.ModificationPrComboBox.SelectedValue = (object)Type2;
                    break;
                case DEVICES.FEM_GAS:
                case DEVICES.FEM_WATER:
                case DEVICES.FEM_FOAM:
                    // Any code above 1000 is replaced by 24 before matching, so 1500 and 90000
                    // preselect the same entry.
                    if (num > 1000U)
                        num = 24U;
                    ZEUS_PR_MAPT_TYPE Type3 = ZEUS_PR_MAPT_TYPE.PR_ONE_T_ASK;
                    Array values3 = Enum.GetValues(typeof(ZEUS_PR_MAPT_TYPE));
                    List<PR_MAPTTypeItem> prMaptTypeItemList = new List<PR_MAPTTypeItem>();
                    int index3 = 0;
                    while (index3 < values3.Length)
                    {
                        PR_MAPTTypeItem prMaptTypeItem = new PR_MAPTTypeItem((ZEUS_PR_MAPT_TYPE)values3.GetValue(index3));
                        // In this group the loop only finds the entry to preselect and adds
                        // nothing to the list, which is filled below.
                        if ((uint)prMaptTypeItem.Type == num)
                            Type3 = prMaptTypeItem.Type;
                        checked { ++index3; }
                    }
                    // The list holds exactly these three entries, in this order, whatever the enum
                    // contains.
                    prMaptTypeItemList.Add(new PR_MAPTTypeItem(ZEUS_PR_MAPT_TYPE.PR_ONE_T_ASK));
                    prMaptTypeItemList.Add(new PR_MAPTTypeItem(ZEUS_PR_MAPT_TYPE.PR_T_ASK_SH8));
                    prMaptTypeItemList.Add(new PR_MAPTTypeItem(ZEUS_PR_MAPT_TYPE.PR_T_ASK));
                    this.ModificationPrComboBox.DataSource = (object)prMaptTypeItemList;
                    this.ModificationPrComboBox.DisplayMember = "Text";
                    this.ModificationPrComboBox.ValueMember = "Type";
                    this.ModificationPrComboBox.SelectedValue = (object)Type3;
                    break;
            }
        }

        /// <summary>
        /// Casts the selected item to the item type that the constructor bound for the current
        /// device, then stores its numeric code in newPr.
        /// </summary>
        private void ModificationPrComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (dev)
            {
                case DEVICES.ZEUS_LC:
                    newPr = (uint)((PR_KLOTypeItem)(sender as ComboBox).SelectedItem).Type;
                    break;
                case DEVICES.PH_OUTPUT_VOLTAGE:
                case DEVICES.PH_OUTPUT_RELAY:
                case DEVICES.PH_INPUT:
                    newPr = (uint)((PR_AMTypeItem)(sender as ComboBox).SelectedItem).Type;
                    break;
                case DEVICES.FEM_GAS:
                case DEVICES.FEM_WATER:
                case DEVICES.FEM_FOAM:
                    newPr = (uint)((PR_MAPTTypeItem)(sender as ComboBox).SelectedItem).Type;
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls and wires the selection handler; OK carries DialogResult.OK, so
        /// clicking it closes a modal dialog without further code.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.ModificationPrComboBox = new ComboBox();
            this.OKBtn = new Button();
            this.CancelBtn = new Button();
            this.label2 = new Label();
            this.label3 = new Label();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 71);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(102, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Вариант прошивки";
            this.ModificationPrComboBox.FormattingEnabled = true;
            this.ModificationPrComboBox.Location = new System.Drawing.Point(135, 63);
            this.ModificationPrComboBox.Name = "ModificationPrComboBox";
            this.ModificationPrComboBox.Size = new System.Drawing.Size(428, 21);
            this.ModificationPrComboBox.TabIndex = 1;
            ModificationPrComboBox.SelectedIndexChanged += new System.EventHandler(this.ModificationPrComboBox_SelectedIndexChanged);
            this.OKBtn.DialogResult = DialogResult.OK;
            this.OKBtn.Location = new System.Drawing.Point(488, 119);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(75, 23);
            this.OKBtn.TabIndex = 4;
            this.OKBtn.Text = "OK";
            this.OKBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.DialogResult = DialogResult.Cancel;
            this.CancelBtn.Enabled = false;
            this.CancelBtn.Location = new System.Drawing.Point(252, 119);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 5;
            this.CancelBtn.Text = "Отмена";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Visible = false;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(86, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Тип устройства";
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(132, 19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(10, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "-";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(575, 154);
            this.ControlBox = false;
            this.Controls.Add((Control)this.label3);
            this.Controls.Add((Control)this.label2);
            this.Controls.Add((Control)this.CancelBtn);
            this.Controls.Add((Control)this.OKBtn);
            this.Controls.Add((Control)this.ModificationPrComboBox);
            this.Controls.Add((Control)this.label1);
            this.Name = "ChangeViewPrForm";
            this.Text = "Выбор варианта прошивки";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
