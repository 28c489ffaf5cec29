/*
 * Shows a grid of DevicePictureBox cells, numbered from 1 in row-major order, and turns left
 * clicks and context-menu choices on them into DeviceAction events that carry a cell's Address and
 * a DeviceActions value. Callers fill cells through the SetDevice, SetDopText, SetFontColor and
 * SetErrorColor overloads, which find a cell by its name, the number as text. DrawFonCell repaints
 * every cell's background from the CfgDataSet in DeviceData, keyed by fadr with its low byte
 * replaced by the cell number. Only the (rows, columns) constructor builds cells and wires menu
 * clicks; ClearPanel detaches those handlers and drops the dataset.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ZBUS;
using MODBUS;
using System.ComponentModel;
using PelreVik.Properties;

namespace PelreVik
{
    public class DevicePanel : TableLayoutPanel
    {
        /// <summary>
        /// Values are bit flags combined with | and tested with &amp;; DO_COMMAND_LIST (240) is
        /// VIEW|CREATE|CHANGE_ADRES|CHANGE_PR together, and 241 and 242 add SAVE or LOAD to it, so
        /// a mask test against 240 succeeds only when all four of those bits are set.
        /// </summary>
        public enum DeviceActions
        {
            NONE=0,
            SAVE=1,
            LOAD=2,
            DELETE=4,
            RESET_SELECTION=8,
            VIEW=16,
            CREATE=32,
            CHANGE_ADRES=64,
            CHANGE_PR=128,
            DO_COMMAND_LIST=240,
            DELETE_ONE_WARNING=241,
            DO_COMMAND_LIST_AND_DELETE=242,
            COPY=256,
            CONFIG=512,
            FIRST=1024,
            CONFLOAD=2048,
            CLEAR=4096,
         }
        /// <summary>
        /// Copied into a cell's AddressBase by SetDopText, SetFontColor and the SetDevice
        /// overloads, so a change here reaches only cells set afterwards.
        /// </summary>
        public byte first_numberView = 0;
        /// <summary>
        /// Receives the panel, the Address of the cell the action came from, and the requested
        /// action.
        /// </summary>
        public delegate void DeviceEventHandler(DevicePanel target,int adr,DeviceActions action);
        /// <summary>
        /// The menu-item handlers invoke it without a null check, so a subscriber must be attached
        /// before the context menu is used; the click handler instead returns early when there is
        /// none.
        /// </summary>
        public event DeviceEventHandler DeviceAction;

        /// <summary>
        /// Raised from the shared menu's Opening event with that menu as sender, so a subscriber
        /// can read its SourceControl or set Cancel to stop it showing.
        /// </summary>
        public event CancelEventHandler ContextMenuOpening;


        DeviceActions enactions = DeviceActions.NONE;
        /// <summary>
        /// The setter syncs menu items with the flags, but only DELETE, LOAD, RESET_SELECTION and
        /// SAVE control an item; the ChangeAdres and ChangePRNumer items are not touched here. E.g.
        /// SAVE|LOAD (3) enables copy and paste and disables delete and reset-selection.
        /// </summary>
        public DeviceActions EnabledActions
        {
            get
            {
                return enactions;
            }
            set
            {
                enactions = value;
                if((enactions & DeviceActions.DELETE) == DeviceActions.DELETE)
                {
                    DeleteDeviceToolStripMenuItem.Enabled = true;
                }
                else
                {
                    DeleteDeviceToolStripMenuItem.Enabled = false;
                }
                if ((enactions & DeviceActions.LOAD) == DeviceActions.LOAD)
                {
                    LoadFromFileToolStripMenuItem.Enabled = true;
                }
                else
                {
                    LoadFromFileToolStripMenuItem.Enabled = false;
                }
                if ((enactions & DeviceActions.RESET_SELECTION) == DeviceActions.RESET_SELECTION)
                {
                    ResetSelectionToolStripMenuItem.Enabled = true;
                }
                else
                {
                    ResetSelectionToolStripMenuItem.Enabled = false;
                }
                if ((enactions & DeviceActions.SAVE) == DeviceActions.SAVE)
                {
                    SaveToFileToolStripMenuItem.Enabled = true;
                }
                else
                {
                    SaveToFileToolStripMenuItem.Enabled = false;
                }
             }
        }

        bool _selMode = false;
        /// <summary>
        /// When true, a left click on a cell with no known device type raises CREATE; the up-arrow
        /// cursor marks the mode.
        /// </summary>
        public bool SelectionMode
        {
            get
            {
                return _selMode;
            }
            set
            {
                _selMode = value;
                if(_selMode)
                {
                    Cursor = Cursors.UpArrow;
                }
                else
                {
                    Cursor = Cursors.Default;
                }
            }
        }
        /// <summary>
        /// When true, a left click only repaints the grid with the clicked cell highlighted and
        /// raises no action.
        /// </summary>
        public bool DrawOnly = false;
        /// <summary>
        /// Base address for DrawFonCell lookups; only its upper bits matter, because the low byte
        /// is replaced by each cell's number.
        /// </summary>
        public ulong fadr;
        /// <summary>
        /// Starts as an empty dataset, so DrawFonCell finds no rows and paints plainly until
        /// DeviceData is assigned.
        /// </summary>
        CfgDataSet device_data = new CfgDataSet();
        #region Конструктор
        /// <summary>
        /// Builds only the context menu and disables the four flag-controlled items; no cells are
        /// created and no item clicks are wired, so the (rows, columns) overload is the one that
        /// yields a usable grid.
        /// </summary>
        public DevicePanel()
        {
            InitializeComponent();
            EnabledActions = DeviceActions.NONE;
        }

        /// <summary>
        /// Lays the grid out with equal percentage rows and columns filling the parent, then adds
        /// one DevicePictureBox per cell, all sharing the single context menu.
        /// </summary>
        public DevicePanel(int rows, int columns)
        : this()
        {
            // Item clicks are wired here rather than in InitializeComponent; ClearPanel removes
            // exactly these subscriptions.
            SaveToFileToolStripMenuItem.Click += new EventHandler(SaveToFileToolStripMenuItem_Click);
            LoadFromFileToolStripMenuItem.Click += new EventHandler(LoadFromFileToolStripMenuItem_Click);
            DeleteDeviceToolStripMenuItem.Click += new EventHandler(DeleteDeviceToolStripMenuItem_Click);
            ResetSelectionToolStripMenuItem.Click += new EventHandler(ResetSelectionToolStripMenuItem_Click);
            ChangeAdresToolStripMenuItem.Click += new EventHandler(ChangeAdresToolStripMenuItem_Click);
            ChangePRNumerToolStripMenuItem.Click += new EventHandler(ChangePRNumerToolStripMenuItem_Click);
            BackColor = Color.White;
            CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            ColumnCount = columns;
            for (int i=0;i<columns;i++)
            {
                ColumnStyles.Add(new ColumnStyle(SizeType.Percent,100F/(float)columns));
            }
            RowCount = rows;
            for (int i = 0; i < rows; i++)
            {
                RowStyles.Add(new RowStyle(SizeType.Percent, 100F / (float)rows));
            }
            Dock = DockStyle.Fill;

            //Заполняем форму кнопками
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    // Row-major numbering from 1: with 8 columns, row 2 column 3 gets 2*8+3+1 =
                    // 20. The byte cast keeps numbers within 0–255, so a 256th cell would be
                    // numbered 0.
                    byte num = (byte)(i * columns + j+1);
                    DevicePictureBox devpb = new DevicePictureBox(num);
                    // The name is the number as text, which is how the Set* methods locate a cell
                    // with Controls.Find.
                    devpb.Name = num.ToString();
                    devpb.ContextMenuStrip = DevicesContextMenuStrip;
                    devpb.MouseClick += new MouseEventHandler(devpb_MouseClick);
                    // Adding in row-major order makes Controls[i] the cell numbered i+1, which
                    // DrawFonCell relies on.
                    Controls.Add(devpb, j, i);
                }
            }
        }
        #endregion
        #region IDevicePanel Members

        /// <summary>
        /// Assigning a new non-null dataset first empties the current one with Clear, so any other
        /// holder of the old instance sees empty tables; assigning null keeps the old contents.
        /// </summary>
        public CfgDataSet DeviceData
        {
            get
            {
                return device_data;
            }
            set
            {
                if ((device_data != null) && (value != null))
                {
                    device_data.Clear();
                }
                device_data = value;
            }
        }

        /// <summary>
        /// Detaches handlers, clears the layout styles and drops the dataset, but the cells stay in
        /// Controls. DrawFonCell dereferences the dataset, so DeviceData must be set again before
        /// the next repaint.
        /// </summary>
        public void ClearPanel()
        {
            PelreVikMain.AddUserLogEntry("ClearPanel");
            // The foreach casts every child to DevicePictureBox, so the panel must contain no
            // other controls.
            foreach (DevicePictureBox c in Controls)
            {
                if (c != null)
                {
                    // Removing a freshly created delegate works because delegates compare equal by
                    // target and method.
                    c.MouseClick -= new MouseEventHandler(devpb_MouseClick);
                }
            }
            SaveToFileToolStripMenuItem.Click -= new EventHandler(SaveToFileToolStripMenuItem_Click);
            LoadFromFileToolStripMenuItem.Click -= new EventHandler(LoadFromFileToolStripMenuItem_Click);
            DeleteDeviceToolStripMenuItem.Click -= new EventHandler(DeleteDeviceToolStripMenuItem_Click);
            ResetSelectionToolStripMenuItem.Click -= new EventHandler(ResetSelectionToolStripMenuItem_Click);
            ChangeAdresToolStripMenuItem.Click -= new EventHandler(ChangeAdresToolStripMenuItem_Click);
            ChangePRNumerToolStripMenuItem.Click -= new EventHandler(ChangePRNumerToolStripMenuItem_Click);
            ColumnStyles.Clear();
            RowStyles.Clear();
            device_data = null;
        }

        #endregion

#region Context Menu

        /// <summary>
        /// Each menu handler finds the clicked cell through the item's owning ContextMenuStrip and
        /// its SourceControl, then raises DeviceAction with that cell's Address; the initial 1 is
        /// overwritten.
        /// </summary>
        void SaveToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int adr = 1;
            ToolStripMenuItem t = sender as ToolStripMenuItem;
            ContextMenuStrip m = (t.Owner as ContextMenuStrip);
            DevicePictureBox dpb = m.SourceControl as DevicePictureBox;
            adr = dpb.Address;
            DeviceAction.Invoke(this, adr, DeviceActions.SAVE);
        }
        
        void LoadFromFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int adr = 1;
            ToolStripMenuItem t = sender as ToolStripMenuItem;
            ContextMenuStrip m = (t.Owner as ContextMenuStrip);
            DevicePictureBox dpb = m.SourceControl as DevicePictureBox;
            adr = dpb.Address;
            DeviceAction.Invoke(this, adr, DeviceActions.LOAD);
       }

        void DeleteDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int adr = 1;
            ToolStripMenuItem t = sender as ToolStripMenuItem;
            ContextMenuStrip m = (t.Owner as ContextMenuStrip);
            DevicePictureBox dpb = m.SourceControl as DevicePictureBox;
            adr = dpb.Address;
            DeviceAction.Invoke(this, adr, DeviceActions.DELETE);
        }
        void ResetSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int adr = 1;
            ToolStripMenuItem t = sender as ToolStripMenuItem;
            ContextMenuStrip m = (t.Owner as ContextMenuStrip);
            DevicePictureBox dpb = m.SourceControl as DevicePictureBox;
            adr = dpb.Address;
            DeviceAction.Invoke(this, adr, DeviceActions.RESET_SELECTION);
        }
        void ChangeAdresToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int adr = 1;
            ToolStripMenuItem t = sender as ToolStripMenuItem;
            ContextMenuStrip m = (t.Owner as ContextMenuStrip);
            DevicePictureBox dpb = m.SourceControl as DevicePictureBox;
            adr = dpb.Address;
            DeviceAction(this, adr, DeviceActions.CHANGE_ADRES);
        }
        void ChangePRNumerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int adr = 1;
            ToolStripMenuItem t = sender as ToolStripMenuItem;
            ContextMenuStrip m = (t.Owner as ContextMenuStrip);
            DevicePictureBox dpb = m.SourceControl as DevicePictureBox;
            adr = dpb.Address;
            DeviceAction.Invoke(this, adr, DeviceActions.CHANGE_PR);
        }

#endregion
        /// <summary>
        /// Acts only on left clicks and only with a DeviceAction subscriber. It repaints first, so
        /// the highlight moves even in DrawOnly mode, then raises VIEW when any of the ZBUS,
        /// HOCHIKI or UNITEST types is set, or CREATE for an empty cell in selection mode;
        /// otherwise nothing is raised. MBDeviceType plays no part here.
        /// </summary>
        public void devpb_MouseClick(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) != MouseButtons.Left)
            {
                return;
            }
            if (DeviceAction == null)
            {
                return;
            }

            DevicePictureBox d = sender as DevicePictureBox;
            int adr = d.Address;
            DrawFonCell(adr);
            if (DrawOnly)
            {
                //Ммм ни чего не делаем
                return;
            }
            if (d.DeviceType != ZBUS.DEVICES.UNKNOWN)
            {
                DeviceAction.Invoke(this, adr, DeviceActions.VIEW);
                return;
            }
            if (d.HDeviceType != HOCHIKIDEVICES.UNKNOWN)
            {
                DeviceAction.Invoke(this, adr, DeviceActions.VIEW);
                return;
            }
            if (d.UDeviceType != UNITESTDEVICES.UNKNOWN)
            {
                DeviceAction.Invoke(this, adr, DeviceActions.VIEW);
                return;
            }
            if(_selMode)
            {
                DeviceAction.Invoke(this, adr, DeviceActions.CREATE);
            }
        }

        /// <summary>
        /// Recomputes every cell's background in one pass; adr is the 1-based number of the cell to
        /// highlight, and a value outside the grid highlights none. Per cell: an error code gives
        /// red; no devices row gives gold or plain; a highlighted cell with a row gives gold;
        /// otherwise the device type decides whether the cell is greyed.
        /// </summary>
        public void DrawFonCell(int adr)
        {
            for (int i = 0; i < Controls.Count; i++)
            {

                // Key is fadr with its low byte cleared plus i+1, e.g. fadr 0x534 and i 2 give
                // 0x503.
                CfgDataSet.devicesRow devrow = device_data.devices.FindByaddress((fadr & 0xFFFFFFFFFFFFFF00) + (uint)(i + 1));
                DevicePictureBox d = Controls[i] as DevicePictureBox;
                // A nonzero ErrorOneIP, stored by SetErrorColor(adr, errorIP), overrides
                // highlighting and configuration.
                if(d.ErrorOneIP!=0)
                {
                    Controls[i].BackColor = Color.Red;
                    continue;
                }
                if (devrow != null)
                {
                    // A highlighted cell that has a devices row is gold regardless of its type or
                    // zone settings.
                    if (i == (adr - 1))
                    {
                        Controls[i].BackColor = Color.Gold;
                        continue;
                    }
                    // For the listed types the cell is greyed (ControlDark) when its type-specific
                    // row is missing or assigns no zone; any other type is painted plain.
                    switch (ZBUS.ZBUSBase.GetCodeByTypeString(devrow.type))
                    {
                        case ZBUS.DEVICES.FEM_GAS:
                        case ZBUS.DEVICES.FEM_WATER:
                        case ZBUS.DEVICES.FEM_FOAM:
                        case ZBUS.DEVICES.FEM_STORY:
                            {
                                // Zone 0 in the ph_mapt row, or no row at all, greys the cell.
                                CfgDataSet.ph_maptRow typerow = device_data.ph_mapt.FindByaddress((fadr & 0xFFFFFFFFFFFFFF00) + (uint)(i + 1));
                                if (typerow != null)
                                {
                                    if (typerow.zone == 0)
                                    {
                                        Controls[i].BackColor = SystemColors.ControlDark;
                                    }
                                    else
                                    {
                                        if (i == (adr - 1))
                                        {
                                            Controls[i].BackColor = Color.Gold;
                                        }
                                        else
                                        {
                                            Controls[i].BackColor = SystemColors.Control;
                                        }
                                    }

                                }
                                else
                                {
                                    Controls[i].BackColor = SystemColors.ControlDark;
                                }
                                break;
                            }
                       case ZBUS.DEVICES.PH_INPUT:
                            {
                                // Takes the rows for io_num 1 to 8 at this address; anything other
                                // than exactly 8 such rows greys the cell.
                                CfgDataSet.ph_amin_ioRow[] typerow = (CfgDataSet.ph_amin_ioRow[])device_data.ph_amin_io.Select("address = " + ((fadr & 0xFFFFFFFFFFFFFF00) + (uint)(i + 1)) + " AND io_num > 0 AND io_num < 9");
                                if (typerow != null)
                                {
                                    if (typerow.Length == 8)
                                    {

                                        bool isZone = false;
                                        int count_disable = 0;
                                        // Greyed when an enabled input has zone 0 or all eight are
                                        // disabled. E.g. inputs 1–7 disabled and input 8 enabled
                                        // with zone 3 give count_disable 7 and no zone-0 hit, so
                                        // the cell is plain; with input 8 at zone 0 the loop
                                        // breaks with isZone true.
                                        for (int j = 0; j < typerow.Length; j++)
                                        {
                                            if (typerow[j].enabled && typerow[j].zone == 0)
                                            {
                                                isZone = true;
                                                break;
                                            }
                                            if (typerow[j].enabled == false)
                                            {
                                                count_disable++;
                                            }

                                        }
                                        if (isZone || count_disable == 8)
                                        {
                                            Controls[i].BackColor = SystemColors.ControlDark;
                                        }
                                        else
                                        {
                                            if (i == (adr - 1))
                                            {
                                                Controls[i].BackColor = Color.Gold;
                                            }
                                            else
                                            {
                                                Controls[i].BackColor = SystemColors.Control;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Controls[i].BackColor = SystemColors.ControlDark;
                                    }


                                }
                                else
                                {
                                    Controls[i].BackColor = SystemColors.ControlDark;
                                }
                                break;
                            }
                        case DEVICES.PUMP_STATION_6:
                        case ZBUS.DEVICES.PUMP_STATION_3:
                            {
                                // Same rule as the FEM types, applied to the ph_buns row.
                                CfgDataSet.ph_bunsRow typerow = device_data.ph_buns.FindByaddress((fadr & 0xFFFFFFFFFFFFFF00) + (uint)(i + 1));
                                if (typerow != null)
                                {
                                    if (typerow.zone == 0)
                                    {
                                        Controls[i].BackColor = SystemColors.ControlDark;
                                    }
                                    else
                                    {
                                        if (i == (adr - 1))
                                        {
                                            Controls[i].BackColor = Color.Gold;
                                        }
                                        else
                                        {
                                            Controls[i].BackColor = SystemColors.Control;
                                        }
                                    }

                                }
                                else
                                {
                                    Controls[i].BackColor = SystemColors.ControlDark;
                                }
                                break;
                            }

                       default:
                            {
                                if (i == (adr - 1))
                                {
                                    Controls[i].BackColor = Color.Gold;
                                }
                                else
                                {
                                    Controls[i].BackColor = SystemColors.Control;
                                }
                                break;
                            }
                    }
                }
                else
                {
                    if (i == (adr - 1))
                    {
                        Controls[i].BackColor = Color.Gold;
                    }
                    else
                    {
                        Controls[i].BackColor = SystemColors.Control;
                    }

                }

            }
        }


        /// <summary>
        /// Without a ContextMenuOpening subscriber the menu opens unchanged.
        /// </summary>
        private void DevicesContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (ContextMenuOpening != null)
            {
                ContextMenuOpening.Invoke(sender, e);
            }

        }

        /// <summary>
        /// Invalidate(true) repaints the panel and all its cells once the menu closes.
        /// </summary>
        private void DevicesContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            this.Invalidate(true);

        }
        /// <summary>
        /// Colours the panel itself, not a cell, from the low two bits: bit 0 gives cyan and wins
        /// over bit 1, which gives red, so 3 gives cyan, 2 red and 4 the default. Negative values
        /// always reach the default, since % 2 yields 0 or -1 for them.
        /// </summary>
        public void SetErrorColor(int errorIP)
        {
            if (errorIP % 2 == 1)
            {
                BackColor = Color.Cyan;
                return;
            }
            if (errorIP / 2 % 2 == 1)
            {
                BackColor = Color.Red;
                return;
            }
            BackColor = Control.DefaultBackColor;
        }

        #region SetDevice
        /// <summary>
        /// Only stores the code on the matching cell; the red background appears at the next
        /// DrawFonCell. An unknown address is ignored because Find returns an empty array.
        /// </summary>
        public void SetErrorColor(int adr, uint errorIP)
        {

            Control[] ctrl = Controls.Find(adr.ToString(), true);
            if (ctrl != null)
            {
                if (ctrl.Length > 0)
                {
                    (ctrl[0] as DevicePictureBox).ErrorOneIP = errorIP ;
                }
            }
        }

        /// <summary>
        /// Routes through the three-argument overload with no extra text and logs any exception
        /// instead of letting it propagate.
        /// </summary>
        public void SetDevice(int adr, ZBUS.DEVICES devtype)
        {
            try
            {
                SetDevice(adr, devtype, null);
            }
            catch(Exception ex)
            {
                PelreVikMain.AddException(ex);
            }
        }

        /// <summary>
        /// Sets the cell's extra text lines and refreshes its AddressBase; does nothing for an
        /// address with no cell.
        /// </summary>
        public void SetDopText(int adr,List<string> dop_text)
        {
            Control[] ctrl = Controls.Find(adr.ToString(), true);
            if (ctrl != null)
            {
                if (ctrl.Length > 0)
                {
                    (ctrl[0] as DevicePictureBox).SetDopText(dop_text);
                    (ctrl[0] as DevicePictureBox).AddressBase = first_numberView;
                }

            }
        }

        /// <summary>
        /// Also applies dop_text, which the two-argument overload passes as null.
        /// </summary>
        public void SetDevice(int adr, ZBUS.DEVICES devtype, List<string> dop_text)
        {
            Control[] ctrl = Controls.Find(adr.ToString(), true);
            if ((ctrl != null) && (ctrl.Length > 0))
            {
                (ctrl[0] as DevicePictureBox).DeviceType = devtype;
                (ctrl[0] as DevicePictureBox).SetDopText(dop_text);
                (ctrl[0] as DevicePictureBox).AddressBase = first_numberView;
            }
        }

        #region IDevicePanel Members

        /// <summary>
        /// Sets the MODBUS and ZBUS types together; the click handler looks only at the ZBUS one of
        /// these two.
        /// </summary>
        public void SetDevice(int adr, ZBUS.DEVICES devtype,MODBUSDEVICES m_dev_type)
        {
            Control[] ctrl = Controls.Find(adr.ToString(), true);
            if ((ctrl != null) && (ctrl.Length > 0))
            {
                (ctrl[0] as DevicePictureBox).MBDeviceType = m_dev_type;
                (ctrl[0] as DevicePictureBox).DeviceType = devtype;
                (ctrl[0] as DevicePictureBox).AddressBase = first_numberView;
            }
        }
        #endregion

        #region IDevicePanel Members


        /// <summary>
        /// Sets only the HOCHIKI type, leaving the cell's other types as they were.
        /// </summary>
        public void SetDevice(int adr, HOCHIKIDEVICES devtype)
        {
            Control[] ctrl = Controls.Find(adr.ToString(), true);
            if ((ctrl != null) && (ctrl.Length > 0))
            {
                (ctrl[0] as DevicePictureBox).HDeviceType = devtype;
                (ctrl[0] as DevicePictureBox).AddressBase = first_numberView;
            }
        }
        public void SetDevice(int adr, UNITESTDEVICES devtype)
        {
            Control[] ctrl = Controls.Find(adr.ToString(), true);
            if ((ctrl != null) && (ctrl.Length > 0))
            {
                (ctrl[0] as DevicePictureBox).UDeviceType = devtype;
                (ctrl[0] as DevicePictureBox).AddressBase = first_numberView;
            }
        }
        #endregion
        /// <summary>
        /// Changes one cell's text colour; the background is left to DrawFonCell.
        /// </summary>
        public void SetFontColor(int adr, Color color)
        {
            Control[] ctrl = Controls.Find(adr.ToString(), true);
            if ((ctrl != null) && (ctrl.Length > 0))
            {
                (ctrl[0] as DevicePictureBox).FontColor = color;
                (ctrl[0] as DevicePictureBox).AddressBase = first_numberView;
            }
        }
        #endregion

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// One menu instance serves every cell, so handlers use SourceControl to tell which cell
        /// opened it.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip DevicesContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem SaveToFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem LoadFromFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DeleteDeviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ResetSelectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ChangeAdresToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ChangePRNumerToolStripMenuItem;

        /// <summary>
        /// components owns the context menu, so disposing the panel disposes the menu too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates the shared menu and its six items and wires only Opening and Closed; item clicks
        /// are wired by the grid constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DevicePanel));
            this.DevicesContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SaveToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LoadFromFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DeleteDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ResetSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChangeAdresToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChangePRNumerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DevicesContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // DevicesContextMenuStrip
            // 
            this.DevicesContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SaveToFileToolStripMenuItem,
            this.LoadFromFileToolStripMenuItem,
            this.DeleteDeviceToolStripMenuItem,
            this.ResetSelectionToolStripMenuItem,
            this.ChangeAdresToolStripMenuItem,
            this.ChangePRNumerToolStripMenuItem});
            this.DevicesContextMenuStrip.Name = "DevicesContextMenuStrip";
            this.DevicesContextMenuStrip.Size = new System.Drawing.Size(237, 136);
            this.DevicesContextMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.DevicesContextMenuStrip_Closed);
            this.DevicesContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.DevicesContextMenuStrip_Opening);
            // 
            // SaveToFileToolStripMenuItem
            // 
            this.SaveToFileToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("SaveToFileToolStripMenuItem.Image")));
            this.SaveToFileToolStripMenuItem.Name = "SaveToFileToolStripMenuItem";
            this.SaveToFileToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
            this.SaveToFileToolStripMenuItem.Text = "Копировать ";
            this.SaveToFileToolStripMenuItem.ToolTipText = "Сохранить или скопировать";
            // 
            // LoadFromFileToolStripMenuItem
            // 
            this.LoadFromFileToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("LoadFromFileToolStripMenuItem.Image")));
            this.LoadFromFileToolStripMenuItem.Name = "LoadFromFileToolStripMenuItem";
            this.LoadFromFileToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
            this.LoadFromFileToolStripMenuItem.Text = "Вставить ";
            this.LoadFromFileToolStripMenuItem.ToolTipText = "Загрузить  или вставить ";
            // 
            // DeleteDeviceToolStripMenuItem
            // 
            this.DeleteDeviceToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("DeleteDeviceToolStripMenuItem.Image")));
            this.DeleteDeviceToolStripMenuItem.Name = "DeleteDeviceToolStripMenuItem";
            this.DeleteDeviceToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
            this.DeleteDeviceToolStripMenuItem.Text = "Удалить устройство";
            this.DeleteDeviceToolStripMenuItem.ToolTipText = "Удалить устройство";
            // 
            // ResetSelectionToolStripMenuItem
            // 
            this.ResetSelectionToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("ResetSelectionToolStripMenuItem.Image")));
            this.ResetSelectionToolStripMenuItem.Name = "ResetSelectionToolStripMenuItem";
            this.ResetSelectionToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
            this.ResetSelectionToolStripMenuItem.Text = "Сбросить выделение";
            this.ResetSelectionToolStripMenuItem.ToolTipText = "Сбросить выделение";
            // 
            // ChangeAdresToolStripMenuItem
            // 
            this.ChangeAdresToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("ChangeAdresToolStripMenuItem.Image")));
            this.ChangeAdresToolStripMenuItem.Name = "ChangeAdresToolStripMenuItem";
            this.ChangeAdresToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
            this.ChangeAdresToolStripMenuItem.Text = "Изменить адрес устройства";
            this.ChangeAdresToolStripMenuItem.ToolTipText = "Изменить адрес устройства";
            // 
            // ChangePRNumerToolStripMenuItem
            // 
            this.ChangePRNumerToolStripMenuItem.Image = global::PelreVik.Properties.Resources.Smis;
            this.ChangePRNumerToolStripMenuItem.Name = "ChangePRNumerToolStripMenuItem";
            this.ChangePRNumerToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
            this.ChangePRNumerToolStripMenuItem.Text = "Выбрать вариант прошивки";
            // 
            // DevicePanel
            // 
            this.DevicesContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
