/*
 * Edits the state table of one ModBus device: the modbus_state_event rows that share this form's
 * DeviceAddress, fulladr and Port, each tying a bit offset (register * 16 + bit) to an event, a
 * bound device and a zone. On load the form fills the event list and zone names by board type,
 * takes every stored row Number out of the free-number pool, counts rows per register in numInReg,
 * draws one grid row per record and appends an empty placeholder row. Grid edits, the context menu
 * and the two dialogs write straight into DeviceData; adding and deleting also update
 * isFreeNumber, numInReg and the register-count box. The grid handlers are detached around the
 * programmatic cell writes made while loading, adding and clearing. OK and Cancel first delete
 * rows whose event is NO_NOTICES; OK then keeps the form open while a row lies at offset 1024 or
 * beyond, a pump station shares an offset with another device type, or two rows repeat one event
 * and binding.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Text;
using Fenralin.Logging;

using PelreVik.Common_forms;

namespace PelreVik
{
    public partial class ModBusDeviceSForm : Form
    {
        /// <summary>
        /// Device kind handed to the constructor; it starts as FIRE_ALERT and the constructor
        /// replaces it.
        /// </summary>
        private MODBUS.MODBUSDEVICES type_dev = MODBUS.MODBUSDEVICES.FIRE_ALERT;

        /// <summary>
        /// Adapter address that AddNewRecordInStateModbus writes, as a byte, into
        /// up_adapter_address of each row it creates. Load sets it to AdapterAddress, or, when
        /// fulladr differs from AdapterAddress, to the address of the first modbus_adapter row
        /// whose address lies between 1 and 255; AddAllEventAdr_Click also passes it to the
        /// bulk-add dialog.
        /// </summary>
        private ulong up_adapter_address = 0;

        /// <summary>
        /// Device-tree dialog opened from the device button column. The finally block of
        /// StateEventsDataGridView_CellClick resets it after every click, and
        /// ChangeDeviceAddressEvent reads the chosen node from it, so that method has to run before
        /// the reset.
        /// </summary>
        public DeviceTreeForm dtf = null;
        /// <summary>
        /// Offset dialog opened from the AddressChange button column; like dtf it is reset in the
        /// finally block of StateEventsDataGridView_CellClick.
        /// </summary>
        public PelreVik.Common_forms.ChangeAdressOffset dtf2 = null;

        /// <summary>
        /// Text a box held when it was last entered, shared by StateAddressTextBox and
        /// StateNumRegTextBox. Their TextChanged handlers put it back when new text fails
        /// validation, so it holds the value of whichever box was entered last.
        /// </summary>
        private string tmp = "0";
        /// <summary>
        /// Type string of the board row found by BoardAddress; Load fills it, and it decides which
        /// event list and which zone table are offered.
        /// </summary>
        public string BoardType = "";
        /// <summary>
        /// Key of the board in DeviceData.devices; when no row matches, Load disables the grid and
        /// loads no events or zones.
        /// </summary>
        public ulong BoardAddress;
        /// <summary>
        /// Used in log lines, as the starting up_adapter_address and as the adapter key in the
        /// StateEventsDataGridView_SortCompare lookups; the other row lookups use fulladr.
        /// </summary>
        public ulong AdapterAddress;
        /// <summary>
        /// ModBus address of the edited device. The FindBy lookups cast it to byte, while the
        /// Select filter strings format its full value.
        /// </summary>
        public ulong DeviceAddress = 1;
        /// <summary>
        /// Port name used in every row filter; FillStateEventTable compares it with "Порт2" and
        /// "Порт3" to find a sibling Slave port.
        /// </summary>
        public string Port = "";
        /// <summary>
        /// Adapter address that forms the adapter_address part of every modbus_state_event key and
        /// filter here, and the address shown for adapter bindings.
        /// </summary>
        public ulong fulladr = 0;
        /// <summary>
        /// Node picked in the previous device-tree dialog; it is handed to the next dialog as
        /// currNewnode.
        /// </summary>
        private MyNodeTree CurrNewNode = null;

        /// <summary>
        /// DataSet edited in place; the device-tree and bulk-add dialogs receive copies made with
        /// DataSet.Copy, so their own edits do not reach it.
        /// </summary>
        private CfgDataSet bd_data;

        /// <summary>
        /// Register index (offset / 16) mapped to the number of grid rows whose offset lies in that
        /// register. Keys whose count falls to zero are removed, so numInReg.Count is the number of
        /// registers in use and the register box shows numInReg.Count * 16. Example: offsets 3, 17
        /// and 20 give {0: 1, 1: 2}, shown as 32.
        /// </summary>
        private SortedList<int, int> numInReg = new SortedList<int, int>();// number of modbus Reg (max 62)  number of row

        /// <summary>
        /// Row Numbers not yet in use, kept in ascending order. Load fills it with 0..4063 and
        /// FillStateEventTable removes each stored Number; FindNewNumber hands out the smallest and
        /// AddOneFindNumber puts deleted ones back in order.
        /// </summary>
        private List<long> isFreeNumber = new List<long>();
        /// <summary>
        /// Zone number mapped to display name, taken from the zone table that matches the board
        /// type; key 0 holds the "Не задано" entry. AddEmptyOrString builds the zone cell from it
        /// and AddAllEventAdr_Click passes it to the bulk-add dialog.
        /// </summary>
        public SortedDictionary<ushort, string> Zone_all;
        /// <summary>
        /// Number of rows stored for the sibling port of the same adapter when that port is also
        /// Slave. The row limit for this port is 4064 minus this value, so the two ports share one
        /// pool of 4064 rows; 1000 rows on the sibling leave 3064 here.
        /// </summary>
        public int MaxStateAdressStringOther = 0;

        /// <summary>
        /// Group of rows sharing one event code, adapter flag, bound device address and A1/A0 pair;
        /// FindDoubleRow gathers the offset and Number of every row in a group.
        /// </summary>
        public class DoubleRow
        {
           /// <summary>
           /// Binding key of the group: adapter flag, bound device address, the A1 and A0
           /// sub-addresses and the numeric event code cod.
           /// </summary>
           public bool isadapter;
           public ulong event_device_address;
           public byte A1;
           public byte A0;
           public byte cod;
            
            /// <summary>
            /// Offsets and row Numbers of the group members, filled side by side so index i of both
            /// lists describes the same row.
            /// </summary>
            public  List<ulong> offset;
           public  List<uint> number;
            /// <summary>
            /// Starts a group with empty lists; the caller appends the first row's offset and
            /// Number.
            /// </summary>
            public DoubleRow(byte _cod,bool _isadapter, ulong adr, byte _A1, byte _A0)
            {
                cod = _cod;
                isadapter = _isadapter;
                event_device_address = adr; 
                A1 = _A1;
                A0 = _A0;
                offset = new List<ulong>();
                number = new List<uint>() ;
            }

            /// <summary>
            /// Compares only the five key fields and ignores the lists, so rows at different
            /// offsets still fall into one group.
            /// </summary>
            public bool isEqualElem(DoubleRow t)
            {
                bool ret = false;

                if (cod == t.cod && isadapter == t.isadapter && event_device_address == t.event_device_address && A1 == t.A1 && A0 == t.A0)
                    ret = true;

                return ret;
            }
        
        }


        /// <summary>
        /// Builds the controls and an empty CfgDataSet. Load reads boards, zones and ModBus tables
        /// from DeviceData, so the caller replaces it through DeviceData and sets the address
        /// fields before the form is shown.
        /// </summary>
        public ModBusDeviceSForm(MODBUS.MODBUSDEVICES type)
        {
            type_dev = type;
            InitializeComponent();
            bd_data = new CfgDataSet();
        }

        public CfgDataSet DeviceData
        {
            get { return bd_data; }
            set { bd_data = value; }
        }

        private void ModBusDeviceForm_Load(object sender, EventArgs e)
        {
            try
            {
                PelreVikMain.AddUserLogEntry(string.Format("ModBusDeviceSForm: открытие формы для устройства ModBus - адрес {0} , адаптер {1} порт {2}", DeviceAddress, AdapterAddress, Port));

                // Every Number from 0 to 4063 starts free; FillStateEventTable then removes the
                // Numbers already stored.
                isFreeNumber = new List<long>();

                for (int i = 0; i < 4064; i++)
                    isFreeNumber.Add(i);

                Zone_all = new SortedDictionary<ushort, string>();

                // The handlers are detached while the boxes and the grid are filled, so these
                // programmatic writes neither log edits nor write back into DeviceData; they are
                // attached again after FillStateEventTable.
                StateAddressTextBox.Enter -= new EventHandler(StateAddressTextBox_Enter);
                StateAddressTextBox.TextChanged -= new EventHandler(StateAddressTextBox_TextChanged);

                StateNumRegTextBox.Enter -= new EventHandler(StateNumRegTextBox_Enter);
                StateNumRegTextBox.TextChanged -= new EventHandler(StateNumRegTextBox_TextChanged);

                StateEventsDataGridView.CellClick -= new DataGridViewCellEventHandler(StateEventsDataGridView_CellClick);
                StateEventsDataGridView.CellValueChanged -= new DataGridViewCellEventHandler(StateEventsDataGridView_CellValueChanged);

                // Without a board row the grid is disabled and neither events nor zones are
                // loaded.
                CfgDataSet.devicesRow drow = DeviceData.devices.FindByaddress(BoardAddress);


                if (drow == null)
                    StateEventsDataGridView.Enabled = false;
                else
                {
                    BoardType = drow.type;

                    // A ZEUS_PANEL board offers every ZBUS.NOTICES value and names zones from
                    // zones_g in ascending number order, using the zone text or, when that is
                    // empty, the number itself.
                    if (ZBUS.ZBUSBase.GetCodeByTypeString(BoardType) == ZBUS.DEVICES.ZEUS_PANEL)
                    {
                        Array events = Enum.GetValues(typeof(ZBUS.NOTICES));
                        for (int i = 0; i < events.Length; i++)
                            StateEventsColumn.Items.Add(ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)events.GetValue(i)));
                        StateEventsDataGridView.Enabled = true;

                        CfgDataSet.zones_gRow[] rows = (CfgDataSet.zones_gRow[])DeviceData.zones_g.Select("", "number ASC");
                        // SortedDictionary.Add throws on a repeated key, so a zone numbered 0 or
                        // two zones with one number end Load in its catch block before the table
                        // is filled.
                        Zone_all.Add(0, "Не задано");
                        foreach (CfgDataSet.zones_gRow row in rows)
                        {
                            if (row.text.Length > 0)
                                Zone_all.Add(row.number, row.text);
                            else
                                Zone_all.Add(row.number, row.number.ToString());
                        }


                    }
                    else if (ZBUS.ZBUSBase.GetCodeByTypeString(BoardType) == ZBUS.DEVICES.PH_PANEL || ZBUS.ZBUSBase.GetCodeByTypeString(BoardType) == ZBUS.DEVICES.PHE_PANEL |
                        ZBUS.ZBUSBase.GetCodeByTypeString(BoardType) == ZBUS.DEVICES.PH_C_PANEL || ZBUS.ZBUSBase.GetCodeByTypeString(BoardType) == ZBUS.DEVICES.PHE_C_PANEL
                        || ZBUS.ZBUSBase.GetCodeByTypeString(BoardType) == ZBUS.DEVICES.PH_E_PANEL || ZBUS.ZBUSBase.GetCodeByTypeString(BoardType) == ZBUS.DEVICES.PHE_E_PANEL)
                    {
                        // The PH panel variants offer the FIRE_EVENTABLE_ADAPTER values, each
                        // turned into text through a cast to ZBUS.NOTICES, and label zones from
                        // zones_f as "Зона n text".
                        Array events = Enum.GetValues(typeof(ZBUS.FIRE_EVENTABLE_ADAPTER));
                        for (int i = 0; i < events.Length; i++)
                            StateEventsColumn.Items.Add(ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)events.GetValue(i)));
                        StateEventsDataGridView.Enabled = true;


                        CfgDataSet.zones_fRow[] rows = (CfgDataSet.zones_fRow[])DeviceData.zones_f.Select("");
                        Zone_all.Add(0, "Не задано");
                        foreach (CfgDataSet.zones_fRow row in rows)
                            Zone_all.Add(row.number, "Зона " + row.number.ToString() + " " + row.text);

                    }
                    else
                    {
                        // Other board types leave the event list empty, and
                        // AddStateEventStripMenuItem_Click then refuses to add rows.
                        StateEventsDataGridView.Enabled = true;
                    }

                }

                // Device rows are keyed by the byte ModBus address, fulladr and Port; with no such
                // row the labels report an undefined connection and both boxes are cleared.
                CfgDataSet.modbus_devicesRow dmrow = DeviceData.modbus_devices.FindByaddressadapter_addressport((byte)DeviceAddress, fulladr, Port);
                if (dmrow != null)
                {
                    PortToolStripLabel.Text = "Подключение: " + Port;
                    AddressToolStripLabel.Text = "Адрес устройства в сети: " + DeviceAddress;
                    // FillStateEventTable overwrites this with the count computed from numInReg
                    // when the device has rows.
                    StateNumRegTextBox.Text = dmrow.state_numreg_table.ToString();

                }
                else
                {
                    PortToolStripLabel.Text = "Подключение: порт не определен";
                    AddressToolStripLabel.Text = "Адрес устройства в сети: не определен";
                    this.Icon = null;
                    this.StateAddressTextBox.Text = "";
                    this.StateNumRegTextBox.Text = "";
                }
                // The register-count box is display only; after loading, adding and deleting its
                // text comes from numInReg.
                StateNumRegTextBox.Enabled = false;

                up_adapter_address = AdapterAddress;

            {
                // When the form is opened for an adapter other than AdapterAddress, the first
                // adapter row whose address lies between 1 and 255 supplies up_adapter_address for
                // new rows.
                if (fulladr != AdapterAddress)
                {
                    string where = "(address < 256) AND (address > 0)";

                    CfgDataSet.modbus_adapterRow[] adap_rows = (CfgDataSet.modbus_adapterRow[])DeviceData.modbus_adapter.Select(where);

                    if (adap_rows != null && adap_rows.Length > 0)
                    {
                        up_adapter_address = adap_rows[0].address;
                    }
                }

                FillStateEventTable();

                StateAddressTextBox.Enter += new EventHandler(StateAddressTextBox_Enter);
                StateAddressTextBox.TextChanged += new EventHandler(StateAddressTextBox_TextChanged);

                StateNumRegTextBox.Enter += new EventHandler(StateNumRegTextBox_Enter);
                StateNumRegTextBox.TextChanged += new EventHandler(StateNumRegTextBox_TextChanged);

                StateEventsDataGridView.CellClick += new DataGridViewCellEventHandler(StateEventsDataGridView_CellClick);
                StateEventsDataGridView.CellValueChanged += new DataGridViewCellEventHandler(StateEventsDataGridView_CellValueChanged);
                // Focus goes to the Reg cell (column 2) of the last grid row, which after loading
                // is the placeholder when one was added.
                StateEventsDataGridView.Select();
                if (StateEventsDataGridView.RowCount > 0)
                {
                    StateEventsDataGridView.CurrentCell = StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount-1].Cells[2];
                    PelreVikMain.AddUserLogEntry(string.Format("ModBusDeviceForm_Load-> текущая ячейка {0} {1} {2}", StateEventsDataGridView.RowCount - 1, 2, StateEventsDataGridView.CurrentCell.Value));

                }
            }
           }
            
            catch (Exception ee)
            {
                PelreVikMain.AddException(ee);
            }

        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Rows still carrying NO_NOTICES, among them the placeholder and cleared rows, are
            // deleted from DeviceData before any check, so they never count as out of range, mixed
            // or duplicate; the deletion stays even when a check below keeps the form open.
            ClearEmptyRow();

            // OkButton carries DialogResult.OK from InitializeComponent. Each failed check shows a
            // warning, sets DialogResult to None so the modal form stays open, and returns before
            // the next check runs.
            List<uint> lst = FindGrowOffset();
            if (lst.Count > 0)
            {
                StringBuilder disp = new StringBuilder(string.Format("В конфигурации присутствует {0} строк  значения смещения в которых превышает моксимально возможное : ", lst.Count));
                StringBuilder disp2 = new StringBuilder(string.Format("- c номерами : ( ", lst.Count));
                StringBuilder disp3 = new StringBuilder();
                PelreVikMain.AddUserLogEntry(disp.ToString());
                for (int i = 0; i < lst.Count; i++)
                {
                    if (i != lst.Count - 1)
                        disp3.AppendFormat("<{0}> ,", lst[i]);
                    else
                        disp3.AppendFormat("<{0}> )", lst[i]);
                }
                PelreVikMain.AddUserLogEntry(disp2.ToString());
                PelreVikMain.AddUserLogEntry(disp3.ToString());

                disp.Append(disp2.ToString());
                disp.Append(disp3.ToString());
                
                MessageBox.Show(disp.ToString(), "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.DialogResult = DialogResult.None;
                return;
            }

            // Offsets where a PUMP_STATION_3 or PUMP_STATION_6 binding shares one offset with any
            // other device type found in devices. Each such offset gets its own warning that lists
            // the other rows' Numbers first and the pump-station rows' Numbers after.
            List<MischType> lstM = FindMischType();
            if (lstM.Count > 0)
            {
                for (int q=0;q<lstM.Count;q++)
                {
                    StringBuilder disp = new StringBuilder(string.Format("В конфигурации присутствует  смешение типов устройств на смещении  {0}: ", ZBUS.StaticFunction.FormStringAddressM(lstM[q].offset)));
                    StringBuilder disp2 = new StringBuilder(string.Format("- c номерами строк где Бунс: ( ", lstM.Count));
                    StringBuilder disp3 = new StringBuilder(string.Format("- c номерами строк где не Бунс: ( ", lstM.Count));
                    StringBuilder disp4 = new StringBuilder();
                    PelreVikMain.AddUserLogEntry(disp.ToString());
                    for (int i = 0; i < lstM[q].numberT1.Count; i++)
                    {
                        if (i != lstM[q].numberT1.Count - 1)
                            disp3.AppendFormat("<{0}> ,", lstM[q].numberT1[i]);
                        else
                            disp3.AppendFormat("<{0}> )", lstM[q].numberT1[i]);
                    }
                    for (int i = 0; i < lstM[q].numberT2.Count; i++)
                    {
                        if (i != lstM[q].numberT2.Count - 1)
                            disp4.AppendFormat("<{0}> ,", lstM[q].numberT2[i]);
                        else
                            disp4.AppendFormat("<{0}> )", lstM[q].numberT2[i]);
                    }
                    PelreVikMain.AddUserLogEntry(disp3.ToString());
                    PelreVikMain.AddUserLogEntry(disp2.ToString());
                    PelreVikMain.AddUserLogEntry(disp4.ToString());
                    disp.Append(disp3.ToString());
                    disp.Append(disp2.ToString());
                    disp.Append(disp4.ToString());
                    MessageBox.Show(disp.ToString(), "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                this.DialogResult = DialogResult.None;
                return;
            }


            // Groups of two or more rows with the same event, adapter flag, device and A1/A0. One
            // warning per group lists the formatted offsets and then the row Numbers, both in
            // ascending offset order.
            List<DoubleRow> lstD = FindDoubleRow();
            if (lstD.Count > 0)
            {
                for (int q = 0; q < lstD.Count; q++)
                {

                    StringBuilder disp = new StringBuilder(string.Format("В конфигурации присутствует {0} одинаковых значения на смещениях : ", lstD[q].offset.Count));
                    StringBuilder disp2 = new StringBuilder(string.Format("- c номерами : ( ", lstD[q].offset.Count));
                    StringBuilder disp3 = new StringBuilder();
                    StringBuilder disp4 = new StringBuilder();
                    PelreVikMain.AddUserLogEntry(disp.ToString());
                    PelreVikMain.AddUserLogEntry(string.Format("OkButton_Click:  {0} адаптер {1} адрес {2:x} A1 {3} A0 {4} код {5} :", q, lstD[q].isadapter, lstD[q].event_device_address, lstD[q].A1, lstD[q].A0, lstD[q].cod));
                    disp3 = new StringBuilder(" ( ");
                    for (int i = 0; i < lstD[q].number.Count; i++)
                    {
                        if (i != lstD[q].number.Count - 1)
                            disp3.AppendFormat("<{0}> ,", ZBUS.StaticFunction.FormStringAddressM(lstD[q].offset[i]));
                        else
                            disp3.AppendFormat("<{0}> )", ZBUS.StaticFunction.FormStringAddressM(lstD[q].offset[i]));
                        if (i != lstD[q].number.Count - 1)
                            disp4.AppendFormat("<{0}> ,", lstD[q].number[i]);
                        else
                            disp4.AppendFormat("<{0}> )", lstD[q].number[i]);
                    }
                    PelreVikMain.AddUserLogEntry(disp3.ToString());
                    PelreVikMain.AddUserLogEntry(disp2.ToString());
                    PelreVikMain.AddUserLogEntry(disp4.ToString());
                    disp.Append(disp3.ToString());
                    disp.Append(disp2.ToString());
                    disp.Append(disp4.ToString());
                    MessageBox.Show(disp.ToString(), "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                }
                this.DialogResult = DialogResult.None;
                return;
            }


            // All three checks passed, so the form closes with OK.
            this.DialogResult = DialogResult.OK;
            PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: закрытие окна параметров устройства ModBus с сохранением изменений");
        }

        /// <summary>
        /// CloseButton carries DialogResult.Cancel from InitializeComponent, so the modal form
        /// closes after the NO_NOTICES rows are deleted from DeviceData.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            ClearEmptyRow();
            PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: закрытие окна параметров устройства ModBus без сохранения изменений");
        }



        /// <summary>
        /// Marks a Number as used. The Number has to be in isFreeNumber; a Number that is absent or
        /// repeated makes IndexOf return -1, and RemoveAt then throws.
        /// </summary>
        private void DeleteOneFindNumber(uint number)
        {
            int ind = isFreeNumber.IndexOf((long)number);
            isFreeNumber.RemoveAt(ind);
        }

        /// <summary>
        /// Returns a freed Number to the pool at its sorted place and ignores one already present.
        /// Example: with pool [3, 7, 9] and number 5 the first larger entry is 7 at index 1, giving
        /// [3, 5, 7, 9]; number 12 finds no larger entry and is appended.
        /// </summary>
        private void AddOneFindNumber(uint number)//описывает номер строки который освободился
        {
            int ind = -1;

            if (!isFreeNumber.Contains(number))
            {
                for (int q = 0; q < isFreeNumber.Count; q++)
                {
                    if (isFreeNumber[q] > number)
                    {
                        ind = q;
                        break;
                    }
                }
                if (ind == -1)
                    isFreeNumber.Add(number);
                else
                    isFreeNumber.Insert(ind, number);
            }
        }

        /// <summary>
        /// Takes the smallest free Number, so freed low Numbers are reused before higher ones;
        /// returns -1 once all 4064 are in use.
        /// </summary>
        private long FindNewNumber() //выдает еще неиспользуемый номер строки
        {
            long ret = -1;
            if (isFreeNumber.Count > 0)
            {
                ret = isFreeNumber[0];
                isFreeNumber.RemoveAt(0);
            }
            return ret;
        }

        /// <summary>
        /// Offset of the bit after ev_row's offset, moving to the next register after bit 15.
        /// Offsets of 1007 (register 62, bit 15) or more give 1007, and a null row gives 0.
        /// Examples: 37 (register 2, bit 5) gives 38; 47 (register 2, bit 15) gives 48; 1006 gives
        /// 1007.
        /// </summary>
        private long FindNewNumberReg(CfgDataSet.modbus_state_eventRow ev_row)
        {
            ulong MaxReg = 1007;
            long ret = 0;

            if (ev_row != null)
            {
                ulong address = ev_row.address;

                if (address < MaxReg)
                {

                    int iReg = (int)address / 16;
                    int off = (address % 16) == 0 ? 0 : (int)(address % 16);

                    // Inside this branch bit 15 occurs only up to register 61 (offset 991), so the
                    // register advances and the bit wraps to 0 below.
                    if (off == 15 && iReg < 62)
                        iReg++;

                    if (off != 15)
                        off++;
                    else
                        off = 0;

                    address = (ulong)(16 * iReg + off);

                }
                else
                    address = MaxReg;

                ret = (long)address;
            }


            return ret;

        }

        /// <summary>
        /// Counts one more row in the register holding AddressNew. Example: 53 lies in register 3
        /// (53 / 16), so key 3 is created with 1 or goes up by one.
        /// </summary>
        private void AddOneNewRegistr(ulong AddressNew)// добавляем в справочник регистров
        {

            int ir = (int)(AddressNew / 16);

            if (numInReg.Count > 0 && numInReg.ContainsKey(ir))
            {
                numInReg[ir] = numInReg[ir] + 1;
            }
            else
                numInReg.Add(ir, 1);
        }

        /// <summary>
        /// Counts one row less in the register holding the address and removes the key when it
        /// reaches zero, so numInReg.Count drops only when a register loses its last row; an
        /// address whose register is absent changes nothing.
        /// </summary>
        private void DelOneNewRegistr(long address)//удаляем из справочника регистров
        {
            int ir = (int)(address / 16);

            if (numInReg.ContainsKey(ir))
            {
                numInReg[ir] = numInReg[ir] - 1;
                if (numInReg[ir] <= 0)
                    numInReg.Remove(ir);
            }
        }


        /// <summary>
        /// True when at least one row is counted in the register holding the address;
        /// DelOneNewRegistr already removes keys whose count reaches zero.
        /// </summary>
        private bool FindDetectInRegistr(ulong address)
        {
            bool ret = false;

            int ir = (int)(address / 16);
            if (numInReg.ContainsKey(ir) && numInReg[ir] != 0)
                ret = true;

            return ret;
        }


        /// <summary>
        /// Saves the text on entry so that a rejected edit can be undone.
        /// </summary>
        private void StateAddressTextBox_Enter(object sender, EventArgs e)
        {
            tmp = StateAddressTextBox.Text;
        }

        private void StateAddressTextBox_TextChanged(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: Изменение адреса таблицы состояния для ModBus устройства - адрес " + DeviceAddress + ", адаптер " + AdapterAddress
                    + ", " + Port);

            // Accepts only digits forming 1..65535; an empty box becomes "1". Setting Text inside
            // this handler raises TextChanged again, so the "1" is parsed and stored by that
            // nested call.
            ulong addr = 1;
            try
            {
                for (int i = 0; i < StateAddressTextBox.Text.Length; i++)
                {
                    if (StateAddressTextBox.Text[i] < '0' || StateAddressTextBox.Text[i] > '9')
                        throw new FormatException();
                }

                if (StateAddressTextBox.Text.Length == 0)
                {
                    addr = 1;
                    StateAddressTextBox.Text = addr.ToString();
                }
                else
                    addr = ulong.Parse(StateAddressTextBox.Text);

                if (addr < 1 || addr > 65535)
                    throw new FormatException();
            }
            catch (FormatException)
            {
                // Bad input brings back the text saved on entry, and the nested TextChanged call
                // stores it. If that text does not parse either, tmp becomes empty, the box is
                // emptied, and the nested call turns it into "1".
                addr = 0;
                if (tmp != null && tmp.Length > 0)
                {
                    try
                    {
                        addr = ulong.Parse(tmp);
                    }
                    catch (Exception)
                    {
                        tmp = "";
                    }
                }
                StateAddressTextBox.Text = tmp;

                PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: Введено некорректное значение адреса таблицы состояния для ModBus устройства - адрес " + DeviceAddress + ", адаптер " + AdapterAddress
                    + ", " + Port);

                return;
            }

            // The accepted value goes into state_address_table of the device row as a ushort,
            // which holds the whole 1..65535 range.
            CfgDataSet.modbus_devicesRow dmrow = DeviceData.modbus_devices.FindByaddressadapter_addressport((byte)DeviceAddress, fulladr, Port);
            if (dmrow != null)
            {
                dmrow.state_address_table = (ushort)addr;
                PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: Изменен адрес таблицы состояния для ModBus устройства - адрес " + DeviceAddress + ", адаптер " + AdapterAddress
                    + ", " + Port);
            }
        }

        private void StateNumRegTextBox_Enter(object sender, EventArgs e)
        {
            tmp = StateNumRegTextBox.Text;
        }



        private void StateNumRegTextBox_TextChanged(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: Изменение кол-ва регистров таблицы состояния для ModBus устройства - адрес " + DeviceAddress + ", адаптер " + AdapterAddress
                    + ", " + Port);

            // Accepts 0..65535 with digits only; an empty box becomes "0". FillStateEventTable,
            // AddStateEventStripMenuItem_Click and DeleteStateEventStripMenuItem_Click set this
            // box to numInReg.Count * 16, so whenever this handler is attached their counts reach
            // state_numreg_table through it.
            ulong addr = 0;
            try
            {
                for (int i = 0; i < StateNumRegTextBox.Text.Length; i++)
                {
                    if (StateNumRegTextBox.Text[i] < '0' || StateNumRegTextBox.Text[i] > '9')
                        throw new FormatException();
                }

                if (StateNumRegTextBox.Text.Length == 0)
                {
                    addr = 0;
                    StateNumRegTextBox.Text = addr.ToString();
                }
                else
                    addr = ulong.Parse(StateNumRegTextBox.Text);

                if (addr > 65535)
                    throw new FormatException();
            }
            catch (FormatException)
            {
                // The rejected text is replaced by the text saved on entry; setting it raises this
                // handler again, and that nested call stores it.
                addr = ulong.Parse(tmp);
                StateNumRegTextBox.Text = tmp;

                PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: Введено некорректное значение кол-ва регистров таблицы состояния для ModBus устройства - адрес " + DeviceAddress + ", адаптер " + AdapterAddress
                    + ", " + Port);

                return;
            }

            // Stores the count in state_numreg_table of the device row; with no device row the
            // value lives only in the box.
            CfgDataSet.modbus_devicesRow dmrow = DeviceData.modbus_devices.FindByaddressadapter_addressport((byte)DeviceAddress, fulladr, Port);
            if (dmrow != null)
            {
                dmrow.state_numreg_table = (ushort)addr;
                PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: Изменен адрес таблицы состояния для ModBus устройства - адрес " + DeviceAddress + ", адаптер " + AdapterAddress
                    + ", " + Port);
            }
        }

        /// <summary>
        /// Deletes every row of this device whose event_type equals the NO_NOTICES text: the
        /// trailing placeholder, rows added from the context menu whose event was never chosen, and
        /// cleared rows. Only DeviceData.modbus_state_event changes here; the grid, isFreeNumber
        /// and numInReg are not touched.
        /// </summary>
        public void ClearEmptyRow()
        {
            string where = string.Format("modbus_device_address = {0}   AND adapter_address ={1}  AND port = '{2}' AND  event_type='{3}'", this.DeviceAddress, fulladr, this.Port, ZBUS.ZBUSBase.GetNoticeStringByCode(ZBUS.NOTICES.NO_NOTICES));
            CfgDataSet.modbus_state_eventRow[] rowses = (CfgDataSet.modbus_state_eventRow[])DeviceData.modbus_state_event.Select(where, "address ASC");

            if (rowses != null && rowses.Length > 0)
            {
                PelreVikMain.AddUserLogEntry(string.Format("ClearEmptyRow-> удаляем все с незаданным кодом события {0}", rowses.Length));
                foreach (CfgDataSet.modbus_state_eventRow rowse in rowses)
                {
                    DeviceData.modbus_state_event.Removemodbus_state_eventRow(rowse);
                }
            }
            else
            {
                PelreVikMain.AddUserLogEntry(string.Format("ClearEmptyRow-> события с незаданным кодом нет"));
            }
        }


        /// <summary>
        /// Groups this device's rows by event code, adapter flag, bound device address, A1 and A0,
        /// searching the groups found so far one by one, then keeps only groups with two or more
        /// rows. Example: Numbers 4 at offset 17 and 9 at offset 40 with the same event and binding
        /// form one group with offsets [17, 40] and numbers [4, 9].
        /// </summary>
        public List<DoubleRow> FindDoubleRow()
        {

            List<DoubleRow> lstRes = new List<DoubleRow>();

            string where = string.Format("modbus_device_address = {0}   AND adapter_address ={1}  AND port = '{2}' ", this.DeviceAddress, fulladr, this.Port);
            CfgDataSet.modbus_state_eventRow[] rowses = (CfgDataSet.modbus_state_eventRow[])DeviceData.modbus_state_event.Select(where, "address ASC");
            if (rowses != null && rowses.Length > 0)
            {
                int ind = -1;
                DoubleRow newDouble;
                foreach (CfgDataSet.modbus_state_eventRow rowse in rowses)
                {
                    ind = -1;
                    // The event text is mapped back to its numeric code, so two rows match when
                    // their texts map to the same code.
                    newDouble = new DoubleRow((byte)ZBUS.ZBUSBase.GetCodeByNoticeString(rowse.event_type), rowse.isadapter, rowse.event_device_address, rowse.address_A1, rowse.address_A0);
                    for (int i = 0; i < lstRes.Count; i++)
                    {
                        if (newDouble.isEqualElem(lstRes[i]))
                        {
                            ind = i;
                            break;
                        }
                    }
                    if (ind == -1)
                    {
                        newDouble.offset.Add(rowse.address);
                        newDouble.number.Add(rowse.Number);
                        lstRes.Add(newDouble);
                    }
                    else
                    {
                        lstRes[ind].offset.Add(rowse.address);
                        lstRes[ind].number.Add(rowse.Number);
                    }
                }
            }

            for (int i = lstRes.Count-1;i>=0;i--)
                if (lstRes[i].offset.Count <= 1)
                    lstRes.RemoveAt(i);

            if (lstRes.Count == 0)
            {
                PelreVikMain.AddUserLogEntry(string.Format("FindDoubleRow-> дублирующихся строк нет"));
            }

            return lstRes;
        }

        /// <summary>
        /// Numbers of rows whose offset is 1024 or more, that is register 64 or higher; offset 1023
        /// (register 63, bit 15) still passes. An empty list means the check passed.
        /// </summary>
        public List<uint> FindGrowOffset()
        {

            List<uint> lstRes = new List<uint>();

            string where = string.Format("modbus_device_address = {0}   AND adapter_address ={1}  AND port = '{2}' ", this.DeviceAddress, fulladr, this.Port);
            CfgDataSet.modbus_state_eventRow[] rowses = (CfgDataSet.modbus_state_eventRow[])DeviceData.modbus_state_event.Select(where, "address ASC");
            if (rowses != null && rowses.Length > 0)
            {
                foreach (CfgDataSet.modbus_state_eventRow rowse in rowses)
                {
                    if (rowse.address >= 64*16)
                    {
                        lstRes.Add(rowse.Number);
                    }
                }
            }

            if (lstRes.Count == 0)
            {
                PelreVikMain.AddUserLogEntry(string.Format("FindGrowOffset-> превышения смещения нет"));
            }

            return lstRes;
        }


        /// <summary>
        /// Groups rows by offset and splits each group by the type of the bound device:
        /// PUMP_STATION_6 and PUMP_STATION_3 go to numberT2, any other type found in devices to
        /// numberT1. Rows whose event_device_address matches no device join neither list. Only
        /// offsets with entries in both lists are returned, one MischType each.
        /// </summary>
        public List<MischType> FindMischType()
        {

            List<MischType> lstRes = new List<MischType>();
            CfgDataSet.devicesRow drow = null;
            ZBUS.DEVICES cod = ZBUS.DEVICES.UNKNOWN;


            string where = string.Format("modbus_device_address = {0}   AND adapter_address ={1}  AND port = '{2}' ", this.DeviceAddress, fulladr, this.Port);
            CfgDataSet.modbus_state_eventRow[] rowses = (CfgDataSet.modbus_state_eventRow[])DeviceData.modbus_state_event.Select(where, "address ASC");
            if (rowses != null && rowses.Length > 0)
            {
                int ind = -1;
                MischType mshType=null;
                
                foreach (CfgDataSet.modbus_state_eventRow rowse in rowses)
                {
                    ind = -1;
                    mshType = null;

                    for (int i = 0; i < lstRes.Count; i++)
                    {
                        if (rowse.address == lstRes[i].offset)
                        {
                                mshType = lstRes[i];
                                ind = i;
                                break;
                        }

                    }
                    // A group for an offset not yet seen is built here and added only after the
                    // row is sorted into it; groups with one empty list are removed afterwards.
                    if (ind == -1)
                    {
                        mshType = new MischType(rowse.address);
                    }

                    drow = DeviceData.devices.FindByaddress(rowse.event_device_address);

                    if (drow != null)
                    {
                        cod = ZBUS.ZBUSBase.GetCodeByTypeString(drow.type);
                        if (cod == ZBUS.DEVICES.PUMP_STATION_6 || cod == ZBUS.DEVICES.PUMP_STATION_3)
                        {
                            mshType.numberT2.Add(rowse.Number);
                        }
                        else
                        {
                            mshType.numberT1.Add(rowse.Number);
                        }
                    }
                    if (ind == -1)
                    {
                        lstRes.Add(mshType);
                    }
               
                }
                if (lstRes.Count > 0)
                {
                    for (int i = lstRes.Count-1; i >=0;i-- )
                    {
                        if (lstRes[i].numberT1.Count == 0 || lstRes[i].numberT2.Count == 0)
                            lstRes.RemoveAt(i);
                    }
                }
            }

            if (lstRes.Count == 0)
            {
                PelreVikMain.AddUserLogEntry(string.Format("FindMischType-> превышения смещения нет"));
            }

            return lstRes;
        }
        

        /// <summary>
        /// Loads this device's rows into the grid and the bookkeeping lists, then appends one
        /// placeholder row unless the port's share of the 4064 rows is used up. Load calls it with
        /// the grid handlers detached.
        /// </summary>
        private void FillStateEventTable()
        {
            string where = string.Format("modbus_device_address = {0}   AND adapter_address ={1}  AND port = '{2}'", this.DeviceAddress, fulladr, this.Port);

            // When Port is "Порт2" or "Порт3", fulladr has to name a modbus_adapter row, since its
            // port modes are read before the try; otherwise the exception leaves this method and
            // Load's catch logs it.
            CfgDataSet.modbus_adapterRow aRow = DeviceData.modbus_adapter.FindByaddress(fulladr);// наличие порта родительского адаптера для индикации при режиме работы порт2ии порт3 Slave
            // "NOT" matches no port, so MaxStateAdressStringOther stays 0 unless the other port is
            // Slave.
            string anotherPort = "NOT";

            // "Порт2" is limited by the rows of "Порт3" when that port is Slave, and the other way
            // round; the sibling filter counts the rows of every ModBus device on that port of the
            // adapter.
            if (Port.CompareTo("Порт2") == 0 && aRow.port3_mode == "Slave")
                anotherPort = "Порт3";

            if (Port.CompareTo("Порт3") == 0 && aRow.port2_mode == "Slave")
                anotherPort = "Порт2";
            string where_another_port = string.Format(" adapter_address ={0}  AND port = '{1}'", fulladr, anotherPort);

            try
            {
                MaxStateAdressStringOther = 0;
                CfgDataSet.modbus_state_eventRow[] rows2 = (CfgDataSet.modbus_state_eventRow[])DeviceData.modbus_state_event.Select(where_another_port, "address ASC");
                if (rows2 != null && rows2.Length > 0)
                {
                    MaxStateAdressStringOther = rows2.Length;
                    PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: Число строк в таблице для другого порта (он тоже Slave) " + MaxStateAdressStringOther);
                }

                CfgDataSet.modbus_state_eventRow[] rows = (CfgDataSet.modbus_state_eventRow[])DeviceData.modbus_state_event.Select(where, "address ASC");
                if (rows != null && rows.Length != 0)
                {
                    // Each stored row is counted in its register and takes its Number out of the
                    // free pool before any grid row is drawn, so placeholders added later get
                    // Numbers that no stored row uses.
                    numInReg.Clear();

                    foreach (CfgDataSet.modbus_state_eventRow row in rows)
                    {
                        AddOneNewRegistr(row.address);
                        DeleteOneFindNumber(row.Number);
                    }
                    StringBuilder disp2 = new StringBuilder("ModBusDeviceSForm: заданные регистры  номер [количество] ");
                    IList<int> key = numInReg.Keys;
                    IList<int> val = numInReg.Values;

                    for (int i = 0; i < numInReg.Count; i++)
                    {

                        disp2.AppendFormat(" -{0} [{1} ] ", key[i], val[i]);
                    }
                    PelreVikMain.AddUserLogEntry(disp2.ToString());
                    // Set before the placeholder is added, so a register opened by the placeholder
                    // is counted in numInReg but appears in the box only after the next add or
                    // delete.
                    StateNumRegTextBox.Text = (numInReg.Count * 16).ToString();

                    // A failure while drawing one row is logged and stops the drawing of the rows
                    // after it; the bookkeeping above is already complete by then.
                    try
                    {
                        foreach (CfgDataSet.modbus_state_eventRow row in rows)
                        {
                            AddEmptyOrString(false, row, null);
                        }

                    }

                    catch (Exception ee)
                    {
                        PelreVikMain.AddException(ee);
                    }

                }

                // DataTable.Select returns an empty array rather than null when nothing matches,
                // so the limit check runs in both cases. The placeholder follows the highest
                // stored offset (rows come sorted by address), or sits at offset 0 when the device
                // has no rows yet.
                if (rows != null) // уже добавляли записи в таблицу
                {
                    if (rows.Length < 4064 - MaxStateAdressStringOther)
                        if (rows.Length > 0)
                            AddEmptyOrString(true, rows[rows.Length - 1], null);
                        else
                            AddEmptyOrString(true, null, null);
                }
                else
                {
                    AddEmptyOrString(true, null, null);
                }
            }
            catch (Exception ee)
            {
                PelreVikMain.AddException(ee);
            }
        }

        /// <param name="empty">пустая строка</param>
        /// <param name="ev_row_new">третий параметр пусст и первый тоже пуст тогда для пустой строки</param>
        /// <param name="ev_row_prim">справочный для пустой строки</param>
        private long AddEmptyOrString(bool empty, CfgDataSet.modbus_state_eventRow ev_row_new, CfgDataSet.modbus_state_eventRow ev_row_prim)
        {
            // Adds one grid row and returns its Number, or returns -1 without adding anything when
            // no Number is free. With empty false it draws the stored row ev_row_new unchanged.
            // With empty true it makes a placeholder: a new Number, the offset after ev_row_prim
            // (failing that, after ev_row_new, else 0), a DataSet row from
            // AddNewRecordInStateModbus and, when ev_row_prim is given, its binding, zone and
            // Param with the event set to NO_NOTICES.
            CfgDataSet.modbus_state_eventRow newrow = null;
            long dt1 = 0;
           
            // Stored rows keep their own Number; only placeholders draw one from the pool.
            if (empty || ev_row_new == null)
                dt1 = FindNewNumber();
            else
                dt1 = (int)ev_row_new.Number;

            if (dt1 == -1)
            {
                MessageBox.Show("Добавление невозможно (число имеющихся записей максимально)", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return dt1;
            }
          
            StateEventsDataGridView.Rows.Add();

            // Every row added here gets the MintCream background.
            Color newColorRow = Color.MintCream;
            StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].DefaultCellStyle.BackColor = newColorRow;

            long dt2=0;
            if (!empty)
            {
                StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[0].Value = ev_row_new.Number;
            }
            else
            {
                // ev_row_prim takes precedence: a row added from the context menu follows the
                // selected row, while the load-time placeholder follows the last stored row.
                // Example: a selected row at offset 47 (register 2, bit 15) puts the new row at
                // 48.
                if (ev_row_new != null)
                {
                    if (ev_row_prim != null)
                        dt2 = FindNewNumberReg(ev_row_prim);
                    else
                        dt2 = FindNewNumberReg(ev_row_new);
                }
                else
                {
                    if (ev_row_prim != null)
                        dt2 = FindNewNumberReg(ev_row_prim);
                }

                // FindNewNumberReg returns a value between 0 and 1007, so the new offset's
                // register is counted in numInReg and the Number is shown in column 0.
                if (dt2 != -1)
                {
                    AddOneNewRegistr((ulong)dt2);
                    StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[0].Value = dt1;
                }



            }

            if (!empty)
            {
                // Column 1 ends up read-only after its text is set, so offsets change only through
                // the Reg and Bit columns or the offset dialog, which both rewrite it.
                StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[1].ReadOnly = false;
                
                StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[1].Value = ZBUS.StaticFunction.FormStringAddressMOne(ev_row_new.address);
                StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[2].Value = ZBUS.StaticFunction.FormStringAddressMOneReg(ev_row_new.address);
                StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[3].Value = ZBUS.StaticFunction.FormStringAddressMOneOff(ev_row_new.address);
                    
                StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[1].ReadOnly = true;
 
           
            }
            else
            {
                // The DataSet row is created or reused with the new offset and Number before the
                // binding is copied from ev_row_prim.
                newrow = AddNewRecordInStateModbus((ulong)dt2, dt1);

                StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[1].ReadOnly = false;

                StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[1].Value = ZBUS.StaticFunction.FormStringAddressMOne((ulong)dt2);
                StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[2].Value = ZBUS.StaticFunction.FormStringAddressMOneReg((ulong)dt2);
                StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[3].Value = ZBUS.StaticFunction.FormStringAddressMOneOff((ulong)dt2);

                StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[1].ReadOnly = true;

                if (ev_row_prim != null)
                {
                    newrow.up_adapter_address = ev_row_prim.up_adapter_address;

                    newrow.address_A0 = ev_row_prim.address_A0;
                    newrow.address_A1 = ev_row_prim.address_A1;
                    newrow.event_device_address = ev_row_prim.event_device_address;
                    newrow.isadapter = ev_row_prim.isadapter;
                    // The copy keeps the template's device, zone and note but has no event, so
                    // ClearEmptyRow deletes it when the form closes unless an event is chosen.
                    newrow.event_type = ZBUS.ZBUSBase.GetNoticeStringByCode(ZBUS.NOTICES.NO_NOTICES);
                    newrow.Param = ev_row_prim.Param;
                    newrow.zone_number = ev_row_prim.zone_number;
                    newrow.zone_type = ev_row_prim.zone_type;
                  
                }
    
            }


            // Both button columns show "..." on every row; StateEventsDataGridView_CellClick
            // handles clicks on them.
            StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[AddressChange.Index].Value = "...";
            StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[DevDeviceColumn.Index].Value = "...";

            if (empty)
            {
                if (ev_row_prim != null)
                {
                    StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[StateEventParamColumn.Index].Value = ev_row_prim.Param;
                }
                else
                    StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[StateEventParamColumn.Index].Value = "";
            }
            else
                StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[StateEventParamColumn.Index].Value = ev_row_new.Param;

            // The event cell takes the matching list entry, searched from the end: the row's
            // event_type for a stored row, the NO_NOTICES text for a placeholder. With no match,
            // for instance when the board offers no events, the cell stays empty.
            for (int i = StateEventsColumn.Items.Count - 1; i >= 0; i--)
            {
                if ((!empty && ev_row_new.event_type.CompareTo(StateEventsColumn.Items[i].ToString()) == 0) || (empty && StateEventsColumn.Items[i].ToString().CompareTo(ZBUS.ZBUSBase.GetNoticeStringByCode(ZBUS.NOTICES.NO_NOTICES)) == 0))
                {
                    StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[StateEventsColumn.Index].Value = StateEventsColumn.Items[i].ToString();
                    break;
                }
            }

            // The device cell text built below has the shape "prefix: address: type", which
            // ChangeDeviceAddressEvent and StateEventsDataGridView_CellClick split on ':' to read
            // the address and the type back.
            if ((empty && ev_row_prim == null) || (!empty && ev_row_new == null && ev_row_prim == null))
            {
                StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = "Не задано";
                StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[ZoneEventDeviceColumn.Index].Value = "Не задано";
            }
            else
            {
                 // For a placeholder the template row supplies the binding; for a stored row, the
                 // row itself.
                 CfgDataSet.modbus_state_eventRow row = !empty ? ev_row_new : ev_row_prim;

                // Adapter bindings show fulladr with an empty middle field and the
                // MODBUS_ADAPTER_RW type, and never a zone.
                if (row.isadapter)
                {
                    StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = ZBUS.ZBUSBase.GetAddressString(fulladr) + ": : " + ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.DEVICES.MODBUS_ADAPTER_RW);
                    StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[ZoneEventDeviceColumn.Index].Value = "Не задано";
                      
                }
                else if (row.event_device_address == 0) // удаляем адреса
                {
                    StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = "Не задано";
                    StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[ZoneEventDeviceColumn.Index].Value = "Не задано";
                }
                else// задаем адреса
                {

                    CfgDataSet.devicesRow drow = DeviceData.devices.FindByaddress(row.event_device_address);
                    if (drow != null)
                    {
                        ulong address = 0;
                        // Without A1 and A0 the device itself is shown; otherwise its address is
                        // extended by A1 and, when non-zero, by A0, one byte each. Example: device
                        // 0x12 with A1 3 and A0 0 gives 0x1203; with A0 5 it gives 0x120305.
                        if (row.address_A1 == 0 && row.address_A0 == 0)
                        {
                            StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = row.up_adapter_address + ": " + ZBUS.ZBUSBase.GetAddressString(row.event_device_address) + ": " + ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.ZBUSBase.GetCodeByTypeString(drow.type));
                        }
                        else
                        {
                            address = ((row.event_device_address) << 8) + row.address_A1;
                            if (row.address_A0 != 0) address = (address << 8) + row.address_A0;

                            switch (ZBUS.ZBUSBase.GetCodeByTypeString(drow.type))
                            {
                                case ZBUS.DEVICES.HOCHIKI_LC:
                                    {
                                        if (row.address_A0 == 0)
                                            StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = row.up_adapter_address + ": " + ZBUS.ZBUSBase.GetAddressString(address) + ":  Извещатель " + ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.ZBUSBase.GetCodeByTypeString(drow.type));
                                        else
                                            StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = row.up_adapter_address + ": " + ZBUS.ZBUSBase.GetAddressString(address) + ":  Вход(Выход) " + ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.ZBUSBase.GetCodeByTypeString(drow.type));
                                    }
                                    break;

                                case ZBUS.DEVICES.FEM_FOAM:
                                case ZBUS.DEVICES.FEM_WATER:
                                case ZBUS.DEVICES.FEM_GAS:
                                case ZBUS.DEVICES.FEM_STORY:
                                    {
                                        // Loop devices show the device and A1 only, plus the
                                        // loop's text from mapt_loops when that loop is
                                        // configured.
                                        address = ((row.event_device_address) * 256) + row.address_A1;

                                        CfgDataSet.mapt_loopsRow[] rowl = (CfgDataSet.mapt_loopsRow[])DeviceData.mapt_loops.Select(string.Format("mapt_address = {0} AND loop_number = {1}", row.event_device_address, row.address_A1), "loop_number ASC");
                                        if (rowl == null || rowl.Length == 0)
                                            StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = row.up_adapter_address + ": " + ZBUS.ZBUSBase.GetAddressString(address) + ":  Шлейф " + ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.ZBUSBase.GetCodeByTypeString(drow.type));
                                        else
                                        {
                                            StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = row.up_adapter_address + ": " + ZBUS.ZBUSBase.GetAddressString(address) + ": " + rowl[0].text+ " " + ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.ZBUSBase.GetCodeByTypeString(drow.type));
                                            
                                        }
                                    }
                                    break;
                                case ZBUS.DEVICES.PH_OUTPUT_VOLTAGE:
                                case ZBUS.DEVICES.PH_OUTPUT_RELAY:
                                    {
                                        address = ((row.event_device_address) * 256) + row.address_A1;
                                        StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = row.up_adapter_address + ": " + ZBUS.ZBUSBase.GetAddressString(address)  +":  Выход " + ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.ZBUSBase.GetCodeByTypeString(drow.type));
                                    }

                                    break;
                                case ZBUS.DEVICES.PH_INPUT:
                                    {
                                        StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = row.up_adapter_address + ": " + ZBUS.ZBUSBase.GetAddressString(address) + ":  Вход " + ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.ZBUSBase.GetCodeByTypeString(drow.type));
                                    }

                                    break;

                                case ZBUS.DEVICES.PUMP_STATION_3:
                                case ZBUS.DEVICES.PUMP_STATION_6:
                                    {
                                        string temp = "";

                                        // With A0 0 and A1 other than 0xF0, the label carries a
                                        // drive name that GetA1PRIVODBunc derives from the
                                        // station's pumpconfig mode and the low nibble of A1 minus
                                        // one; for A1 0x12 that index is 1. A1 0xF0 with A0 0
                                        // gives the plain label, and a non-zero A0 is shown as an
                                        // input number.
                                        if (row.address_A0 == 0 && row.address_A1 != 0xF0)
                                        {
                                            string drive = "";
                                            byte no = 0;

                                            CfgDataSet.ph_bunsRow bunc_row = DeviceData.ph_buns.FindByaddress(drow.address);
                                            ZBUS.PUMP_STATION_MODE mode = ZBUS.ZBUSBase.GetPSModeCode(bunc_row.pumpconfig);

                                            int num_bunc = (row.address_A1 & 0x0f) - 1;
                                            ZBUS.StaticFunction.GetA1PRIVODBunc(mode, ref drive, ref no, num_bunc);

                                            temp = string.Format("{0}:{1}:{2} {3:x} {4}", row.up_adapter_address, ZBUS.ZBUSBase.GetAddressString(address), drive, row.address_A1, ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.ZBUSBase.GetCodeByTypeString(drow.type)));
                                        }
                                        else if (row.address_A0 == 0)
                                            temp = row.up_adapter_address + ": " + ZBUS.ZBUSBase.GetAddressString(address) + ": " + ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.ZBUSBase.GetCodeByTypeString(drow.type));
                                        else
                                            temp = row.up_adapter_address + ": " + ZBUS.ZBUSBase.GetAddressString(address) + ": Вход " + row.address_A0 + " " + ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.ZBUSBase.GetCodeByTypeString(drow.type));
                                        StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = temp;
                                    }

                                    break;
                                // A1 values 9 and 10 get their own labels; other non-zero A1
                                // values are shown as loops.
                                case ZBUS.DEVICES.ZEUS_AOB:
                                    {
                                        if (row.address_A1 == 0x09)
                                            StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = row.up_adapter_address + ": " + ZBUS.ZBUSBase.GetAddressString(address) + ":  БВИ 9 на " + ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.ZBUSBase.GetCodeByTypeString(drow.type));
                                        else if (row.address_A1 == 0x0A)
                                            StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = row.up_adapter_address + ": " + ZBUS.ZBUSBase.GetAddressString(address) + ":  ЛПУ 10 на " + ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.ZBUSBase.GetCodeByTypeString(drow.type));
                                        else if (row.address_A1 != 0)
                                            StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = row.up_adapter_address + ": " + ZBUS.ZBUSBase.GetAddressString(address) + ":  Шлейф " + ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.ZBUSBase.GetCodeByTypeString(drow.type));
                                    }
                                    break;
                                case ZBUS.DEVICES.ZEUS_RELAY_BOARD_8:
                                case ZBUS.DEVICES.ZEUS_RELAY_BOARD_4:
                                    StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = row.up_adapter_address + ": " + ZBUS.ZBUSBase.GetAddressString(address) + ":  Реле " + ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.ZBUSBase.GetCodeByTypeString(drow.type));
                                    break;
                                case ZBUS.DEVICES.FEM_AUTONOMOUS:
                                case ZBUS.DEVICES.PH_E_ROUTER:
                                case ZBUS.DEVICES.ZEUS_LC:
                                case ZBUS.DEVICES.ZEUS_LOCAL_PANEL:
                                case ZBUS.DEVICES.PDP8_PANEL:
                                case ZBUS.DEVICES.UNITEST_LC:
                                case ZBUS.DEVICES.MODBUS_ADAPTER_RW:
                                // Every other type, the listed ones included, gets the generic
                                // sub-device label.
                                default:
                                    StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = row.up_adapter_address + ": " + ZBUS.ZBUSBase.GetAddressString(address) + ":  подустройство " + ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.ZBUSBase.GetCodeByTypeString(drow.type));
                                    break;
                            }

                        }

                        // The zone cell shows "Зона n (type) name" only when zone_number is
                        // non-zero and present in Zone_all; StateEventsDataGridView_CellClick
                        // later reads n back as the second space-separated word.
                        if (row.zone_number != 0)
                        {
                            string name;
                            if (Zone_all.TryGetValue((ushort)row.zone_number, out name))
                            {
                                ZBUS.Zone_Type_in_ModBus zone_type = ZBUS.Zone_Type_in_ModBus.Zone_Not;
                                try
                                {
                                    zone_type = (ZBUS.Zone_Type_in_ModBus)row.zone_type;
                                }
                                catch (Exception)
                                {
                                }

                                string temp = string.Format("Зона {0} ({2}) {1} ", row.zone_number, name, ZBUS.StaticFunction.GetStringByCode(zone_type));
                                StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[ZoneEventDeviceColumn.Index].Value = temp;
                            }
                            else
                                StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[ZoneEventDeviceColumn.Index].Value = "Не задано";
                        }
                        else
                            StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[ZoneEventDeviceColumn.Index].Value = "Не задано";
                    }
                    else
                    {
                        // A bound device missing from devices turns the DataSet row into an
                        // adapter binding with A1 and A0 cleared, so drawing the table changes
                        // such rows in DeviceData.
                        Log.Add(String.Format("ModBusDeviceSForm->FillStateEventTable WARNING не найдено устройства с адресом {0}", ZBUS.ZBUSBase.GetAddressString(row.event_device_address)));

                        row.isadapter = true;
                        row.event_device_address = 0;
                        row.address_A1 = 0;
                        row.address_A0 = 0;

                        StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[tDeviceColumn.Index].Value = ZBUS.ZBUSBase.GetAddressString(fulladr) + ": : " + ZBUS.ZBUSBase.GetTypeAStringByCode(ZBUS.DEVICES.MODBUS_ADAPTER_RW);
                        StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].Cells[ZoneEventDeviceColumn.Index].Value = "Не задано";
                    }
                }
            }

            return dt1;
        }

        /// <summary>
        /// Returns this device's row with the given Number, creating it when none exists. A new row
        /// starts unbound, with NO_NOTICES, an empty note, zone 0 and the form's
        /// up_adapter_address, and is added to the table; an existing row keeps its binding and
        /// event and only gets the new offset and key fields.
        /// </summary>
        private CfgDataSet.modbus_state_eventRow AddNewRecordInStateModbus(ulong newAddress, long newNumber)//добавление пустой строки
        {
            PelreVikMain.AddUserLogEntry("AddNewRecordInStateModbus: Добавление нового регистра в таблицу состояния устройства ModBus - адрес " + DeviceAddress + ", адаптер " + AdapterAddress
                            + ", " + Port + " номер строки " + newNumber + "смещение " + newAddress);

            bool flag = false;
             string where = string.Format("modbus_device_address = {0}   AND adapter_address ={1}  AND port = '{2}'  AND Number = {3} ", this.DeviceAddress, fulladr, this.Port,newNumber);
            CfgDataSet.modbus_state_eventRow[] rows = (CfgDataSet.modbus_state_eventRow[])DeviceData.modbus_state_event.Select(where, "address ASC");
            CfgDataSet.modbus_state_eventRow newRow;

            if (rows == null || rows.Length == 0)
            {
                newRow = DeviceData.modbus_state_event.Newmodbus_state_eventRow();
                flag = true;
            }
            else
                newRow = rows[0];

            newRow.address = newAddress;
            newRow.Number = (uint)newNumber;
            newRow.modbus_device_address = (byte)DeviceAddress;
            newRow.adapter_address = fulladr;
            newRow.port = Port;

            if (flag)
            {
                newRow.event_device_address = 0;
                newRow.isadapter = false; 
                newRow.event_type = ZBUS.ZBUSBase.GetNoticeStringByCode(ZBUS.NOTICES.NO_NOTICES);
                newRow.Param = "";
                newRow.up_adapter_address = (byte)up_adapter_address;
                newRow.zone_number = 0;
                newRow.zone_type = 0;
                newRow.address_A0 = 0;
                newRow.address_A1 = 0;
                DeviceData.modbus_state_event.Addmodbus_state_eventRow(newRow);
                PelreVikMain.AddUserLogEntry(" --добавили--");
            }
            else 
            {
                PelreVikMain.AddUserLogEntry(" --редактировали--");
            }
              

            return newRow;

        }

        /// <summary>
        /// Add is disabled once the grid holds the port's share of rows (4064 minus the sibling
        /// count); Delete and Clear need at least one row.
        /// </summary>
        private void EditStateEventsContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                if (StateEventsDataGridView.RowCount >= 4064 - MaxStateAdressStringOther)
                   AddStateEventStripMenuItem.Enabled = false; 
                if (StateEventsDataGridView.RowCount == 0)
                {
                    DeleteStateEventStripMenuItem.Enabled = false;
                    ClearEventStripMenuItem.Enabled = false;
                }
                else
                {
                    DeleteStateEventStripMenuItem.Enabled = true;
                    ClearEventStripMenuItem.Enabled = true;
                }
            }
            catch (Exception ee)
            {
                PelreVikMain.AddException(ee);
            }
        }

        private void AddStateEventStripMenuItem_Click(object sender, EventArgs e)
        {
            PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: Добавление новой записи  в таблицу состояния устройства ModBus - адрес " + DeviceAddress + ", адаптер " + AdapterAddress
                + ", " + Port);

            // With no entries in the event column no event could be chosen for a new row, so
            // adding is refused.
            if (StateEventsColumn == null || StateEventsColumn.Items == null || StateEventsColumn.Items.Count == 0)
            {
                MessageBox.Show("В системе не задано ни одного события. Регистры добавляться не будут", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


            // The handlers are detached while AddEmptyOrString writes the new row's cells, so
            // those writes do not pass through StateEventsDataGridView_CellValueChanged.
            StateEventsDataGridView.CellClick -= new DataGridViewCellEventHandler(StateEventsDataGridView_CellClick);
            StateEventsDataGridView.CellValueChanged -= new DataGridViewCellEventHandler(StateEventsDataGridView_CellValueChanged);

            Color newColorRow = StateEventsDataGridView.RowsDefaultCellStyle.BackColor;
            if (StateEventsDataGridView.RowCount == 0 || StateEventsDataGridView.Rows[StateEventsDataGridView.RowCount - 1].DefaultCellStyle.BackColor == newColorRow)
            {
                newColorRow = Color.MintCream;
            }

            try
            {

                // The row of the first selected cell serves as the template. Any failure here,
                // such as no selection or an empty Number cell, is swallowed and leaves drow null,
                // and the new row is then unbound at offset 0.
                int pRow = -1;
                int pEvet = -1;
                CfgDataSet.modbus_state_eventRow drow = null;
                try
                {
                    pRow = StateEventsDataGridView.SelectedCells[0].RowIndex;
                    pEvet = int.Parse(StateEventsDataGridView.Rows[pRow].Cells[0].Value.ToString());
                    
                    if (pEvet >= 0)
                        drow = DeviceData.modbus_state_event.FindBymodbus_device_addressadapter_addressportNumber((byte)DeviceAddress, fulladr, Port, (uint)pEvet);
                    if (drow != null)
                    {
                        PelreVikMain.AddUserLogEntry(string.Format("ModBusDeviceSForm: Будем добавлять со смещением после запись {0} {1} {2}", pRow, pEvet, drow.address));

                    }
                }
                catch (Exception)
                {

                }
                AddEmptyOrString(true,null,drow);
                // DataTable.AcceptChanges commits every pending change in modbus_state_event, not
                // only the new row: rows marked Deleted by earlier deletions are removed for good
                // and all others become Unchanged.
                DeviceData.modbus_state_event.AcceptChanges();

            }
            catch (Exception ee)
            {
                PelreVikMain.AddException(ee);
            }

            StateEventsDataGridView.CellClick += new DataGridViewCellEventHandler(StateEventsDataGridView_CellClick);
            StateEventsDataGridView.CellValueChanged += new DataGridViewCellEventHandler(StateEventsDataGridView_CellValueChanged);

            // Setting the box raises StateNumRegTextBox_TextChanged, which stores the new register
            // count in the device row.
            StateNumRegTextBox.Text = (numInReg.Count * 16).ToString();
            PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: Добавлен регистр с номером " + (StateEventsDataGridView.RowCount / 16) + " в таблицу состояния");

        }

        private void DeleteStateEventStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (StateEventsDataGridView.RowCount == 0 || StateEventsDataGridView.SelectedCells.Count == 0)
                {
                    MessageBox.Show("Запись не выбрана", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (MessageBox.Show("Удалить выбранные записи ?", "Подтверждение", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                    return;


                // FullRowSelect selects every cell of a row, so the selected cells are collapsed
                // to distinct rows. For each row the Number in column 0 and its DataSet row are
                // gathered first, so the removals below cannot disturb the selection being read.
                List<DataGridViewRow> lstR = new List<DataGridViewRow>();
                List<uint> lstN = new List<uint>();
                List<CfgDataSet.modbus_state_eventRow> lstM = new List<CfgDataSet.modbus_state_eventRow>();
                int row = 0;
                for (int i = 0; i < StateEventsDataGridView.SelectedCells.Count; i++)
                {
                    row = StateEventsDataGridView.SelectedCells[i].RowIndex;
                    if (lstR.Contains(StateEventsDataGridView.Rows[row]))
                        continue;
                    uint numeric = uint.Parse(StateEventsDataGridView.Rows[row].Cells[0].Value.ToString());
                    PelreVikMain.AddUserLogEntry(string.Format("ModBusDeviceSForm: Будем удалять запись {0} {1}", row, numeric));

                    CfgDataSet.modbus_state_eventRow modbusrow = DeviceData.modbus_state_event.FindBymodbus_device_addressadapter_addressportNumber((byte)DeviceAddress, fulladr, Port, numeric);

                    lstR.Add(StateEventsDataGridView.Rows[row]);
                    lstM.Add(modbusrow);
                    lstN.Add(numeric);
                }

                ulong p=0;
                // Each found row is deleted, its register count lowered, its Number returned to
                // the pool and its grid row removed by reference. DataRow.Delete removes a row
                // still in the Added state at once and marks any other row Deleted until
                // AcceptChanges.
                for (int i = lstN.Count-1; i >=0 ; i--)
                {
 
                    if (lstM[i] != null)
                    {
                        p = lstM[i].address;
                        PelreVikMain.AddUserLogEntry(string.Format("ModBusDeviceSForm: Удаление записи номером {0} смещение {1} из таблицы состояния устройства ModBus - адрес {2}  адаптер {3} порт {4} ", lstN[i],p, (byte)DeviceAddress, AdapterAddress, Port));
                        lstM[i].Delete();
                        DelOneNewRegistr((long)p);
                        AddOneFindNumber(lstN[i]);
                        StateEventsDataGridView.Rows.Remove(lstR[i]);
                        PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: Удален регистр с номером " + ((StateEventsDataGridView.RowCount + 16) / 16).ToString() + " из таблицы состояния");

                    }
                    else
                    {
                        PelreVikMain.AddUserLogEntry(string.Format("ModBusDeviceSForm: Запись для удаления не найдена {0} {1}", row, lstN[i]));
                    }
                }
                StateEventsDataGridView.Update();

                // The box, and through its TextChanged handler the device row, receive the new
                // register count.
                StateNumRegTextBox.Text = (numInReg.Count * 16).ToString();
            }
            catch (Exception ee)
            {
                PelreVikMain.AddException(ee);
            }

        }

        private void ClearEventStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (StateEventsDataGridView.RowCount == 0 || StateEventsDataGridView.SelectedCells.Count == 0)
                {
                    MessageBox.Show("Запись не выбрана", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (MessageBox.Show("Очистить выбранные записи ?", "Подтверждение", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                    return;

                // Each selected cell is processed, so a fully selected row is cleared once per
                // column; the repeats write the same values and only add log lines.
                for (int i = 0; i < StateEventsDataGridView.SelectedCells.Count; i++)
                {
                    PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: Очистка события в регистре таблицы состояния устройства ModBus - адрес " + DeviceAddress + ", адаптер " + AdapterAddress
                        + ", " + Port);

                    int row = StateEventsDataGridView.SelectedCells[i].RowIndex;
                    uint numeric = uint.Parse(StateEventsDataGridView.Rows[row].Cells[0].Value.ToString());
                    PelreVikMain.AddUserLogEntry(string.Format("ModBusDeviceSForm: Будем удалять запись {0} {1}", row, numeric));

                    CfgDataSet.modbus_state_eventRow modbusrow = DeviceData.modbus_state_event.FindBymodbus_device_addressadapter_addressportNumber((byte)DeviceAddress, fulladr, Port, numeric);

                    if (modbusrow != null)
                    {
                        // CellValueChanged is detached while the cells are rewritten, so writing
                        // the event cell does not copy it back into event_type.
                        StateEventsDataGridView.CellValueChanged -= new DataGridViewCellEventHandler(StateEventsDataGridView_CellValueChanged);

                        // The row keeps its offset and Number but loses its event, binding, zone
                        // and note; with NO_NOTICES it is deleted by ClearEmptyRow when the form
                        // closes.
                        modbusrow.event_type = ZBUS.ZBUSBase.GetNoticeStringByCode(ZBUS.NOTICES.NO_NOTICES);
                        modbusrow.event_device_address = 0;
                        modbusrow.address_A0 = 0;
                        modbusrow.address_A1 = 0;
                        modbusrow.isadapter = false;
                        modbusrow.zone_number = 0;
                        modbusrow.Param = "";
                        modbusrow.zone_type = 0;

                        // These indices follow the column order set in InitializeComponent: 5
                        // device, 7 zone, 8 event, 9 note (StateEventParamColumn).
                        int col = 5;
                        int colZ = 7;
                        int indCode = 8;
                        int indZoneTyle = 9;

                        StateEventsDataGridView.Rows[StateEventsDataGridView.SelectedCells[i].RowIndex].Cells[colZ].Value = "Не задано"; // зона
                        StateEventsDataGridView.Rows[StateEventsDataGridView.SelectedCells[i].RowIndex].Cells[col].Value = "Не задано"; // привязка
                        StateEventsDataGridView.Rows[StateEventsDataGridView.SelectedCells[i].RowIndex].Cells[indCode].Value = ZBUS.ZBUSBase.GetNoticeStringByCode(ZBUS.NOTICES.NO_NOTICES);
                        StateEventsDataGridView.Rows[StateEventsDataGridView.SelectedCells[i].RowIndex].Cells[indZoneTyle].Value = "";

                        StateEventsDataGridView.CellValueChanged += new DataGridViewCellEventHandler(StateEventsDataGridView_CellValueChanged);
                        PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: Удалено смещение с номером " + (StateEventsDataGridView.SelectedCells[i].RowIndex + 1) + " из таблицы состояния");
                    }
                }
            }
            catch (Exception ee)
            {
                PelreVikMain.AddException(ee);
            }
        }

        //обработка события изменения паарметра

        private void StateEventsDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // InitializeComponent attaches this handler to CellContentClick as well as
            // CellValueChanged, so clicks arrive here too; only columns 2, 3 and 8 change data,
            // and every other column returns at the default case.
            try
            {
                if (StateEventsDataGridView.RowCount == 0)
                {
                    dtf = null;
                    return;
                }
                PelreVikMain.AddUserLogEntry(string.Format("ModBusDeviceSForm.StateEventsDataGridView_CellValueChanged: R {0} C {1} V {2}", e.RowIndex, e.ColumnIndex, (e.RowIndex >= 0 && e.ColumnIndex >= 0 ? StateEventsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value : "")));

                PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: Изменение параметра для события таблицы состояния устройства ModBus - адрес " + DeviceAddress + ", адаптер " + AdapterAddress
                        + ", " + Port);

                try
                {
                    // The DataSet row is found by the Number in column 0; a row whose column 0 is
                    // still empty only produces a logged exception here.
                    uint numeric = uint.Parse(StateEventsDataGridView.Rows[e.RowIndex].Cells[0].Value.ToString());
                    CfgDataSet.modbus_state_eventRow drow = DeviceData.modbus_state_event.FindBymodbus_device_addressadapter_addressportNumber((byte)DeviceAddress, fulladr, Port, numeric);

                    switch (e.ColumnIndex)
                    {
                        case 2:
                        case 3:

                            // Reg and Bit edits rebuild the offset as reg * 16 + bit, with reg
                            // limited to 0..62 and bit to 0..15. A value that is not an integer or
                            // out of range keeps the old part and sets reset, which rewrites the
                            // cells from the stored offset. Example: at offset 37 (register 2, bit
                            // 5) typing 3 in Reg gives 53; typing 20 in Bit keeps 37 and restores
                            // the Bit cell.
                            int regOld = (int)drow.address / 16;
                            int offsetOld = (int)drow.address % 16;

                            int reg = regOld;
                            int offset = offsetOld;

                            bool reset = false;

                            if (e.ColumnIndex == 2)
                            {
                                try
                                {
                                    reg = int.Parse(StateEventsDataGridView.Rows[e.RowIndex].Cells[2].Value.ToString());
                                }
                                catch (Exception e2)
                                {
                                    reset = true;
                                    PelreVikMain.AddException(e2);
                                    PelreVikMain.AddUserLogEntry(string.Format(" reg не целое: {0}", StateEventsDataGridView.Rows[e.RowIndex].Cells[2].Value));
                                }

                                if (reg < 0 || reg > 62)
                                {
                                    PelreVikMain.AddUserLogEntry(string.Format(" reg вне диапазона: {0} {1}", StateEventsDataGridView.Rows[e.RowIndex].Cells[2].Value,reg));
                                    reg = regOld;
                                    reset = true;
                                }
                            }
                            else
                            {
                                try
                                {
                                    offset = int.Parse(StateEventsDataGridView.Rows[e.RowIndex].Cells[3].Value.ToString());
                                }
                                catch (Exception e2)
                                {
                                    reset = true;
                                    PelreVikMain.AddException(e2);
                                    PelreVikMain.AddUserLogEntry(string.Format(" off не целое: {0}", StateEventsDataGridView.Rows[e.RowIndex].Cells[3].Value));
                                }

                                if (offset < 0 || offset > 15)
                                {
                                    PelreVikMain.AddUserLogEntry(string.Format(" off вне диапазона: {0} {1}", StateEventsDataGridView.Rows[e.RowIndex].Cells[3].Value,offset));
                                    offset = offsetOld;
                                    reset = true;
                                }
                            }

                                // Writing cell 2 or 3 raises this handler again; the nested call
                                // compares the cell with the offset already stored, so it ends
                                // without further changes when the formatted text parses back to
                                // the same number.
                                if (reg != regOld  || offset != offsetOld || reset)
                                {
                                    drow.address = ((ulong)reg * (ulong)16) + (ulong)offset;

                                    StateEventsDataGridView.Rows[e.RowIndex].Cells[1].ReadOnly = false;
                                    StateEventsDataGridView.Rows[e.RowIndex].Cells[1].Value = ZBUS.StaticFunction.FormStringAddressMOne(drow.address);

                                    if (reg != regOld || reset)
	                                    StateEventsDataGridView.Rows[e.RowIndex].Cells[2].Value = ZBUS.StaticFunction.FormStringAddressMOneReg(drow.address);
                                    if (offset != offsetOld || reset)
                                         StateEventsDataGridView.Rows[e.RowIndex].Cells[3].Value = ZBUS.StaticFunction.FormStringAddressMOneOff(drow.address);

                                    StateEventsDataGridView.Rows[e.RowIndex].Cells[1].ReadOnly = true;


                                    PelreVikMain.AddUserLogEntry(string.Format("ModBusDeviceSForm (_CellValueChanged {6}): Изменение смещения old [{0} {1}] new [{2} {3}] address {4:x} {5}", regOld,offsetOld,reg,offset,drow.address,drow.address,e.ColumnIndex));


                                }
                            break;                   

                        // The chosen event text is stored unchanged in event_type; the combo
                        // column offers only texts from the board's event list.
                        case 8: // код события

                            if (drow != null)
                            {
                                drow.event_type = StateEventsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                                PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: Изменен тип события на '" + drow.event_type + "' для события с номером " + drow.address + " таблицы состояния устройства ModBus - адрес " + DeviceAddress + ", адаптер " + AdapterAddress
                                    + ", " + Port);
                            }

                            break;   
                        default: 
                            return; 
                    }
                }
                catch (Exception ee)
                {
                    PelreVikMain.AddException(ee);
                }
            }
            catch (Exception ee)
            {
                PelreVikMain.AddException(ee);
            }
        }

        /// <summary>
        /// Copies the binding chosen in the device-tree dialog into rows, reading the device cell
        /// that StateEventsDataGridView_CellClick has just written. A missing or "Не задано" cell,
        /// or one with fewer than three ':'-separated parts, unbinds the row by zeroing
        /// event_device_address. A third part naming MODBUS_ADAPTER_RW binds the row to fulladr as
        /// adapter; otherwise address, zone and A1/A0 come from dtf.currNode when its Devadr is
        /// non-zero.
        /// </summary>
        public void ChangeDeviceAddressEvent(CfgDataSet.modbus_state_eventRow rows, int ind_Row, int Number)//меняем ну и адаптер наверное
        {
            string[] param = null;
            int col = tDeviceColumn.Index;
            if (StateEventsDataGridView.Rows[ind_Row].Cells[col].Value != null && StateEventsDataGridView.Rows[ind_Row].Cells[col].Value.ToString().CompareTo("Не задано") != 0)
                param = StateEventsDataGridView.Rows[ind_Row].Cells[col].Value.ToString().Split(":".ToCharArray());

            if ((param == null || param.Length < 3) && rows != null)
            {
                rows.event_device_address = 0;
                dtf = null;
                return;
            }

            if (rows != null)
            {
                // TrimStart with an empty character array removes leading white space, so the "
                // type" part of "addr: : type" compares as the bare type text.
                if (ZBUS.ZBUSBase.GetCodeByTypeString(param[2].TrimStart(new char[] { }))
                    == ZBUS.DEVICES.MODBUS_ADAPTER_RW)
                {
                    rows.isadapter = true;
                    rows.event_device_address = fulladr;
                }
                else
                {
                    rows.isadapter = false;
                    if (dtf != null && dtf.currNode != null && dtf.currNode.Devadr != 0)
                    {
                        PelreVikMain.AddUserLogEntry(string.Format("ModBusDeviceSForm: StateEventsDataGridView_CellValueChanged->пытаемся менять привязку адреса с {0:x} на {1:x}", rows.event_device_address, dtf.currNode.Devadr));
                        rows.event_device_address = dtf.currNode.Devadr;
                        // A negative curr_ind_zon means no zone was picked, and both zone fields
                        // are reset to 0.
                        if (dtf.curr_ind_zon >= 0)
                        {
                            rows.zone_type = (short)dtf.currNode.GetZoneType(dtf.curr_ind_zon);
                            rows.zone_number = (short)dtf.currNode.GetZoneNumber(dtf.curr_ind_zon);
                        }
                        else
                        {
                            rows.zone_type = 0;
                            rows.zone_number = 0;
                        }
                        rows.address_A1 = dtf.currNode.AdrA1;
                        rows.address_A0 = dtf.currNode.AdrA0;

                    }
                    else
                    {
                        Log.Add("StateEventsDataGridView_CellValueChanged->не сохранен выбор, либо изменений не было");
                    }
                }
                PelreVikMain.AddUserLogEntry(string.Format("ModBusDeviceSForm: Изменена привязка события к устройству с адресом '{0:x}' для события с номером {1}  таблицы состояния устройства ModBus - адрес {2}  адаптер {3} {4}", rows.event_device_address, rows.address, DeviceAddress, AdapterAddress, Port));
            }
            else
            {
                // With no DataSet row only the address that would have been bound is worked out,
                // for the log.
                ulong addr = ZBUS.ZBUSBase.GetCodeByTypeString(param[2].TrimStart(new char[] { })) == ZBUS.DEVICES.MODBUS_ADAPTER_RW ? fulladr : ZBUS.ZBUSBase.GetAddressValue(param[1]);
                PelreVikMain.AddUserLogEntry(string.Format("ModBusDeviceForm: Хотели добавить привязка события для {0} {1} {2} {3} к устройству с адресом {4} ", (byte)DeviceAddress, fulladr, Port, Number, addr));
            }
        }

        /// <summary>
        /// Has no body; InitializeComponent attaches it to the grid's CellEnter event.
        /// </summary>
        private void StateEventsDataGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// Has no body; InitializeComponent attaches it to the grid's CellLeave event.
        /// </summary>
        private void StateEventsDataGridView_CellLeave(object sender, DataGridViewCellEventArgs e)
        {

        
        }

        /// <summary>
        /// Opens a dialog for the two button columns: the device tree for DevDeviceColumn and the
        /// offset dialog for AddressChange; clicks on other columns return at once. The finally
        /// block clears dtf and dtf2 after every click, whether a dialog was shown, cancelled or
        /// failed.
        /// </summary>
        private void StateEventsDataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                try
                {
                    int colA = AddressChange.Index;
                    int colD = DevDeviceColumn.Index;
                    if (e.ColumnIndex != colA && e.ColumnIndex != colD)
                        return;

                    uint numeric = uint.Parse(StateEventsDataGridView.Rows[e.RowIndex].Cells[0].Value.ToString());
                    CfgDataSet.modbus_state_eventRow row = bd_data.modbus_state_event.FindBymodbus_device_addressadapter_addressportNumber((byte)DeviceAddress, fulladr, Port, numeric);

                    if (e.ColumnIndex == colD)
                    {
                        int colZ = ZoneEventDeviceColumn.Index;
                        int col = tDeviceColumn.Index;

                        PelreVikMain.AddUserLogEntry("ModBusDeviceSForm (_CellClick 4): Изменение привязки к устройству для события с номером " + (e.RowIndex + 1) + " таблицы состояния устройства ModBus - адрес " + DeviceAddress + ", адаптер " + AdapterAddress
                            + ", " + Port);

                        // The current device and zone texts are split, on ':' and on spaces, to
                        // preselect the entry in the tree dialog. Example: a zone cell "Зона 5
                        // (type) name" yields 5 as its second word; a cell holding a single word
                        // gives zone 0.
                        string[] param = null;
                        if (StateEventsDataGridView.Rows[e.RowIndex].Cells[col].Value != null && StateEventsDataGridView.Rows[e.RowIndex].Cells[col].Value.ToString().CompareTo("Не задано") != 0)
                            param = StateEventsDataGridView.Rows[e.RowIndex].Cells[col].Value.ToString().Split(":".ToCharArray());

                        string[] paramZ = null;
                        if (StateEventsDataGridView.Rows[e.RowIndex].Cells[colZ].Value != null && StateEventsDataGridView.Rows[e.RowIndex].Cells[colZ].Value.ToString().CompareTo("Не задано") != 0)
                            paramZ = StateEventsDataGridView.Rows[e.RowIndex].Cells[colZ].Value.ToString().Split(" ".ToCharArray());

                        if (this.dtf != null)
                        {
                            return;
                        }

                        this.dtf = new DeviceTreeForm(1);
                        // The dialog works on a copy of DeviceData, so its own changes do not
                        // reach this form's data; only the selection read back below is applied.
                        this.dtf.ds = (CfgDataSet)DeviceData.Copy();
                        this.dtf.sel_adapter = false;

                        if (param == null || param[0].Length == 0 || row==null)
                        {
                            this.dtf.sel_address = "";
                            this.dtf.sel_dev_address = 0;
                        }
                        else
                            if (row.isadapter)
                            {
                                this.dtf.sel_address = ZBUS.ZBUSBase.GetAddressString(fulladr);
                                this.dtf.sel_dev_address = fulladr;
                                this.dtf.sel_adapter = true;
                            }
                            else
                            {
                                if (param.Length < 2)
                                {
                                    this.dtf.sel_address = "";
                                    this.dtf.sel_dev_address = 0;
                                }
                                else
                                {
                                    // For a device binding the second ':'-separated part is turned
                                    // back into an address by GetAddressValue and shown after the
                                    // row's up_adapter_address.
                                    this.dtf.sel_address = row.up_adapter_address+": " + ZBUS.ZBUSBase.GetAddressValue(param[1]);
                                    this.dtf.sel_dev_address = ZBUS.ZBUSBase.GetAddressValue(param[1]);
                                }
                            }
                        if (paramZ == null || paramZ.Length < 2 || paramZ[1].Length == 0)
                            this.dtf.num_sel_zon = 0;
                        else
                            this.dtf.num_sel_zon = ushort.Parse(paramZ[1]);


                        this.dtf.AdapterAddress = row.up_adapter_address;
                        this.dtf.currNewnode = CurrNewNode;

                        // Cancelling leaves the binding as it was, except that isadapter is
                        // cleared when the dialog holds no device address.
                        if (this.dtf.ShowDialog() != DialogResult.OK)
                        {
                            if (dtf.sel_dev_address == 0)
                                row.isadapter = false;

                            this.dtf = null;
                            PelreVikMain.AddUserLogEntry("ModBusDeviceSForm (_CellClick 4): Отказ от изменения привязки к устройству для события таблицы состояния устройства ModBus");
                            return;
                        }
                        else
                        {
                            // On OK the adapter flag, the zone cell and the device cell take the
                            // dialog's choice, with "Не задано" when no device address was chosen,
                            // and ChangeDeviceAddressEvent then parses that device cell to fill
                            // the DataSet row.
                            if (dtf.sel_adapter)
                                row.isadapter = true;
                            else
                                row.isadapter = false;
                            
                            CurrNewNode = (dtf.currNode != null ? dtf.currNode : dtf.currNewnode);

                            PelreVikMain.AddUserLogEntry("ModBusDeviceSForm:  изменения привязки к устройству для события таблицы состояния устройства ModBus");

                            StateEventsDataGridView.Rows[e.RowIndex].Cells[colZ].Value = dtf.sel_zone_number;
                            if (dtf.sel_dev_address == 0)
                            {
                                StateEventsDataGridView.Rows[e.RowIndex].Cells[col].Value = "Не задано";
                            }
                            else
                            {
                                StateEventsDataGridView.Rows[e.RowIndex].Cells[col].Value = dtf.sel_label;
                            }
                            ChangeDeviceAddressEvent(row, e.RowIndex, (int)numeric);

                            PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: Изменена привязка к устройству для события таблицы состояния устройства ModBus");
                        }
                    }
                    // The offset dialog starts from the stored register and bit; on OK the offset
                    // becomes reg * 16 + offset from the dialog and columns 1 to 3 are rewritten.
                    // Example: register 4 and bit 3 give 67.
                    if (e.ColumnIndex == colA)
                    {
                        if (dtf2 != null)
                        {
                            return;
                        }

                        int reg = (int)row.address / 16;
                        int offset = (int)row.address % 16;

                        dtf2 = new ChangeAdressOffset(reg, offset, (int)numeric);

                        dtf2.StartPosition = FormStartPosition.CenterScreen;

                        if (dtf2.ShowDialog() == DialogResult.OK)
                        {
                            row.address = ((ulong)dtf2.reg * (ulong)16) + (ulong)dtf2.offset;

                            StateEventsDataGridView.Rows[e.RowIndex].Cells[1].ReadOnly = false;
                            StateEventsDataGridView.Rows[e.RowIndex].Cells[1].Value = ZBUS.StaticFunction.FormStringAddressMOne(row.address);
                            StateEventsDataGridView.Rows[e.RowIndex].Cells[2].Value = ZBUS.StaticFunction.FormStringAddressMOneReg(row.address);
                            StateEventsDataGridView.Rows[e.RowIndex].Cells[3].Value = ZBUS.StaticFunction.FormStringAddressMOneOff(row.address);
                            StateEventsDataGridView.Rows[e.RowIndex].Cells[1].ReadOnly = true;
                     
                            PelreVikMain.AddUserLogEntry(string.Format("ModBusDeviceSForm (_CellClick 2): Изменение смещения {0} {1} address {2:x} {3}", dtf2.reg, dtf2.offset, row.address, row.address));

                            dtf2 = null;
                            return;

                        }
                        else
                        {
                            PelreVikMain.AddUserLogEntry(string.Format("ModBusDeviceSForm (_CellClick 2): Отказ от изменение смещения "));
                        }

                    }
                }
                catch (Exception ee)
                {
                    PelreVikMain.AddException(ee);
                    dtf = null;
                }
            }
            finally
            {
                dtf = null;
                dtf2 = null;
            }
        }


        /// <summary>
        /// Has no body; the grid's CellContentClick event is attached to
        /// StateEventsDataGridView_CellValueChanged instead.
        /// </summary>
        private void StateEventsDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// Has no body; InitializeComponent attaches it to the grid's CellEndEdit event.
        /// </summary>
        private void StateEventsDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void AddAllEventAdr_Click(object sender, EventArgs e)
        {
            PelreVik.Common_forms.AddAllSelectRecordForm dtf = null;

            // Passes the highest register index in use, a numInReg key rather than a bit offset,
            // or 1 when no register is used. Example: registers {0, 3, 5} give 5.
            ulong addr = 1;
            if (numInReg != null && numInReg.Count > 0)
                addr = (ulong)numInReg.Keys[numInReg.Count - 1];

            // The local dtf hides the field of the same name. The dialog gets the sibling row
            // count, the current grid row count and a copy of DeviceData; on OK its address, event
            // list and device list are turned into rows.
            dtf = new AddAllSelectRecordForm(this.DeviceAddress, this.up_adapter_address, this.Port, this.BoardType, addr, this.Zone_all);
            dtf.MaxStateAdressStringOther = MaxStateAdressStringOther;
            dtf.kolNotEmptyInParent = StateEventsDataGridView.RowCount;
            dtf.ds = (CfgDataSet)DeviceData.Copy();

            if (dtf.ShowDialog() != DialogResult.OK)
            {
                PelreVikMain.AddUserLogEntry("ModBusDeviceSForm : Отказ от добавления привязок по кнопке Обобщенного ввода");
                return;
            }
            else
            {
                this.AddAllSelectedEventDevice(dtf.address, dtf.eventLst, dtf.deviceLst);
                PelreVikMain.AddUserLogEntry("ModBusDeviceSForm: добавления привязок по кнопке Обобщенного ввода");
            }
        }

        /// <summary>
        /// добавление записей в таблицу событий 
        /// </summary>
        public void AddAllSelectedEventDevice(ulong address, List<int> eventLst, List<OpisDevice> deviceLst)
        {
            // Adds one row for every pair of device and event, device by device, all at the single
            // offset address. Each row takes the smallest free Number, is created through
            // AddNewRecordInStateModbus, receives the device binding and the event, and is drawn
            // by AddEmptyOrString; zone and note keep their defaults. Example: 2 devices and 3
            // events give up to 6 rows.
            int currAdd = 0;
            long ind = 0;
            bool ok = true;
            CfgDataSet.modbus_state_eventRow row=null;

            if (deviceLst.Count > 0 && eventLst.Count > 0)
            {

                foreach (OpisDevice DevDevice in deviceLst)
                {
                    for (int i = 0; i < eventLst.Count; i++)
                    {
                        // Adding stops at the first failed row-limit check or empty Number pool;
                        // rows already added stay, and one error box follows.
                        if (currAdd + StateEventsDataGridView.RowCount < 4064-MaxStateAdressStringOther)
                        {

                            ind = FindNewNumber();

                            if (ind != -1)
                            {
                                row = AddNewRecordInStateModbus(address, ind);
                                // A failure while filling or drawing one row is logged and the
                                // loop goes on with the next pair.
                                try
                                {
                                        row.event_device_address = DevDevice.Devadr;
                                        row.isadapter = DevDevice.Isadapter;
                                        row.event_type = ZBUS.ZBUSBase.GetNoticeStringByCode((ZBUS.NOTICES)eventLst[i]);
                                        row.address_A0 = DevDevice.AdrA0;
                                        row.address_A1 = DevDevice.AdrA1;
                                        // The grid handlers stay attached here, so each cell that
                                        // AddEmptyOrString writes also passes through
                                        // StateEventsDataGridView_CellValueChanged.
                                        AddEmptyOrString(false, row, null);
                                        currAdd++;
                                }
                                catch (Exception e3)
                                {
                                    PelreVikMain.AddException(e3);
                                }
                            }
                            else
                            {
                                ok = false;
                                break;
                            }
                        }
                        else
                        {
                            ok = false;
                            break;
                        }
                    }
                    if (!ok)
                        break;
                }
                if (!ok)
                {
                    PelreVikMain.AddUserLogEntry(string.Format("ModBusDeviceSForm.AddAllSelectedEventDevice: не полное добавление привязок по кнопке Обобщенного ввода хотели {0} добавлено {1}", (deviceLst.Count * eventLst.Count), currAdd + 1));
                    MessageBox.Show("Добавление всех невозможно (число имеющихся записей максимально)", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                PelreVikMain.AddUserLogEntry(string.Format("ModBusDeviceSForm.AddAllSelectedEventDevice: нет  добавления один из списков пустой", currAdd));
            }
        }

        /// <summary>
        /// Has no body; InitializeComponent attaches it to the tab control's SelectedIndexChanged
        /// event.
        /// </summary>
        private void PropTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Replaces the grid's own comparison and sets Handled so that SortResult is used. N
        /// compares the Numbers as integers, StateEventsColumn compares the texts, Offset and
        /// tDeviceColumn compare the DataSet rows, and any other column reports the pair as equal.
        /// </summary>
        private void StateEventsDataGridView_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {


            uint numeric;
            uint numeric2;
            switch (e.Column.Name)
            {
                case "N":
                    if (int.Parse(e.CellValue1.ToString()) < int.Parse(e.CellValue2.ToString()))
                    {
                        e.SortResult = -1;
                    }
                    else if (int.Parse(e.CellValue1.ToString()) > int.Parse(e.CellValue2.ToString()))
                    {
                        e.SortResult = 1;
                    }
                    else
                        e.SortResult = 0;
                    break;
                case "Offset":
                case "tDeviceColumn":

                    // Both rows are found by the Number in column 0, keyed here with
                    // AdapterAddress; when either lookup returns null the pair compares as equal.
                    numeric = uint.Parse(StateEventsDataGridView.Rows[e.RowIndex1].Cells[0].Value.ToString());
                    CfgDataSet.modbus_state_eventRow _ds1 = bd_data.modbus_state_event.FindBymodbus_device_addressadapter_addressportNumber((byte)DeviceAddress, AdapterAddress, Port, numeric);
                    numeric2 = uint.Parse(StateEventsDataGridView.Rows[e.RowIndex2].Cells[0].Value.ToString());
                    CfgDataSet.modbus_state_eventRow _ds2 = bd_data.modbus_state_event.FindBymodbus_device_addressadapter_addressportNumber((byte)DeviceAddress, AdapterAddress, Port, numeric2);
                    if (_ds1 != null && _ds2 != null)
                    {
                        // Offset orders by offset, then event text, then device; the device column
                        // orders by device, then event text, then offset. Example: two rows at
                        // offset 17 with events "A" and "B" are ordered by their event text.
                        if (e.Column.Name.CompareTo("Offset") == 0)
                            if (_ds1.address < _ds2.address)
                            {
                                e.SortResult = -1;
                            }
                            else if (_ds1.address > _ds2.address)
                            {
                                e.SortResult = 1;
                            }
                            else
                            {
                                e.SortResult = string.Compare(StateEventsDataGridView.Rows[e.RowIndex1].Cells["StateEventsColumn"].Value.ToString(), StateEventsDataGridView.Rows[e.RowIndex2].Cells["StateEventsColumn"].Value.ToString());

                                if (e.SortResult == 0)
                                    e.SortResult = SortDeviceColumn(_ds1, _ds2);
                            }
                        else
                        {
                            e.SortResult = SortDeviceColumn(_ds1, _ds2);
                            if (e.SortResult == 0)
                                e.SortResult = string.Compare(StateEventsDataGridView.Rows[e.RowIndex1].Cells["StateEventsColumn"].Value.ToString(), StateEventsDataGridView.Rows[e.RowIndex2].Cells["StateEventsColumn"].Value.ToString());
                            if (e.SortResult == 0)
                            {
                                if (_ds1.address < _ds2.address)
                                {
                                    e.SortResult = -1;
                                }
                                else if (_ds1.address > _ds2.address)
                                {
                                    e.SortResult = 1;
                                }
                                else 
                                {
                                    e.SortResult = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        e.SortResult = 0;
                    }
                    break;
                case "StateEventsColumn":
                    e.SortResult = string.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
                    break;
                default:
                    e.SortResult = 0;
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Orders bindings: adapter bindings come before device bindings, and rows on one device
        /// address are ordered by A1, then A0. Different device addresses compare by value, except
        /// that an address above 65791 (high part above 256) compares by its high part with the low
        /// byte breaking ties. Examples: 0x0105 before 0x0203 (261 &lt; 515); 0x010203 before
        /// 0x010204 (high parts 258 equal, low bytes 3 &lt; 4); 0x0105 after 0x010203 (261 &gt;
        /// 258).
        /// </summary>
        private int SortDeviceColumn(CfgDataSet.modbus_state_eventRow obj1, CfgDataSet.modbus_state_eventRow obj2)
        {
            int ret = 0;
            if (obj1.isadapter == obj2.isadapter)
            {
                if (obj1.event_device_address == obj2.event_device_address)
                {
                    if (obj1.address_A1 == obj2.address_A1)
                    {
                        if (obj1.address_A0 == obj2.address_A0)
                        {
                            ret = 0;
                        }
                        else if (obj1.address_A0 < obj2.address_A0)
                            ret = -1;
                        else
                            ret = 1;
                    }
                    else if (obj1.address_A1 < obj2.address_A1)
                        ret = -1;
                    else
                        ret = 1;
                }
                else
                {

                    int address1H = (int)obj1.event_device_address / 256;
                    int address2H = (int)obj2.event_device_address / 256;

                    int address1L = (int)obj1.event_device_address % 256;
                    int address2L = (int)obj2.event_device_address % 256;

                    int address1 = address1H > 256 ? address1H : (int)obj1.event_device_address;
                    int address2 = address2H > 256 ? address2H : (int)obj2.event_device_address;

                    if (address1 == address2)
                    {
                        if (address1L < address2L)
                        {
                            ret = -1;
                        }
                        else if (address1L > address2L)
                        {
                            ret = 1;
                        }
                        else
                            ret = 0;
                    }
                    else if (address1 < address2)
                        ret = -1;
                    else
                        ret = 1;

                }
            }
            else if (obj1.isadapter)
                ret = -1;
            else
                ret = 1;

            return ret;
        }
    }
}
