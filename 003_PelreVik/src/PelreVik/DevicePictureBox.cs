/*
 * Shows a device icon and paints the device number and optional extra text lines over it. Each of
 * the four type properties (DeviceType, HDeviceType, UDeviceType, MBDeviceType) stores its value,
 * replaces Image with a bitmap from the project resources and repaints, so the setter called last
 * decides the icon. For Modbus adapters the DeviceType setter reads MBDeviceType, so MBDeviceType
 * must be set before DeviceType to refine that icon. OnPaint draws Address + AddressBase in the
 * top-right corner and the extra lines at the bottom-right. It reads the extra lines under
 * lockDop_list, the same lock SetDopText takes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using ZBUS;
using PelreVik.Properties;
using MODBUS;
using System.Reflection.Emit;

namespace PelreVik
{
    //Класс используется для PictureBox - иконки устройств
    internal class DevicePictureBox: PictureBox
    {
        /// <summary>
        /// Device number shown on the icon; OnPaint draws no overlay text when it is 248 or more.
        /// </summary>
        public byte Address { get; set; }

        /// <summary>
        /// Display offset added to Address only when painting; the sum is computed as int, so 200 +
        /// 100 shows 300 without byte wraparound.
        /// </summary>
        public byte AddressBase { get; set; }

        /// <summary>
        /// Extra text lines drawn bottom-right, one per entry. The list is stored as passed and is
        /// replaced as a whole by SetDopText. A null or empty list draws nothing.
        /// </summary>
        List<string> dop_text;

        //Устанавливает доп. информацию на иконке
        public void SetDopText(List<string> _dop_text)
        {
            // Takes the same lock OnPaint holds while enumerating, so the reference is not swapped
            // in the middle of a paint.
            lock (lockDop_list)
            {
                dop_text = _dop_text;
            }
        }

        /// <summary>
        /// The constructor sets this field directly to UNKNOWN, bypassing the setter, so no image
        /// is assigned at construction.
        /// </summary>
        private ZBUS.DEVICES _type;
        //Тип устройства - устанавливает иконку для контрола и используется при конфигурации
        public DEVICES DeviceType
        {
            get { return _type; }

            set
            {

                _type = value;

                // Each case overwrites Image, discarding any icon set earlier through another type
                // property; several panel, router, pump-station and relay-board variants share one
                // bitmap.
                switch (_type)
                {
                    case DEVICES.FEM_FOAM:
                        Image = Resources.FoamFEM;
                        break;

                    case DEVICES.FEM_GAS:
                        Image = Resources.GasFEM;
                        break;

                    case DEVICES.FEM_STORY:
                        Image = Resources.StoryFEM;
                        break;

                    case DEVICES.FEM_WATER:
                        Image = Resources.WaterFEM;
                        break;

                    case DEVICES.HOCHIKI_LC:
                        Image = Resources.HOCHIKI_LC;
                        break;

                    case DEVICES.UNITEST_LC:
                        Image = Resources.ksh_u_2;
                        break;

                    case DEVICES.PH_INPUT:
                        Image = Resources.InputModule;
                        break;

                    case DEVICES.PH_OUTPUT_RELAY:
                        Image = Resources.OutputRelayModule;
                        break;

                    case DEVICES.PH_OUTPUT_VOLTAGE:
                        Image = Resources.OutputVoltageModule;
                        break;

                    case DEVICES.PH_PANEL:
                    case DEVICES.PHE_PANEL:
                    case DEVICES.PHE_C_PANEL:
                    case DEVICES.PHE_E_PANEL:
                    case DEVICES.PH_C_PANEL:
                    case DEVICES.PH_E_PANEL:
                        Image = Resources.PoseidonHFP;
                        break;

                    case DEVICES.PH_ROUTER:
                    case DEVICES.PH_E_ROUTER:
                        Image = Resources.K;
                        break;

                    case DEVICES.PUMP_STATION_6:
                    case DEVICES.PUMP_STATION_3:
                        Image = Resources.BUNS;
                        break;

                    case DEVICES.REMOTE_TABLE:
                        Image = Resources.VT;
                        break;

                    case DEVICES.ZEUS_AOB:
                        Image = Resources.AOB;
                        break;

                    case DEVICES.ZEUS_LC:
                        Image = Resources.KLO;
                        break;

                    case DEVICES.ZEUS_LOCAL_PANEL:
                        Image = Resources.ALPU;
                        break;

                    case DEVICES.ZEUS_PANEL:
                        Image = Resources.ZeusCB;
                        break;

                    case DEVICES.ZEUS_RELAY_BOARD_8:
                    case DEVICES.ZEUS_RELAY_BOARD_4:
                        Image = Resources.ARB;
                        break;

                    case DEVICES.ARIADNA_PANEL:
                        Image = Resources.ARIADNA;
                        break;

                    case DEVICES.MODBUS_ADAPTER_RW:
                    case DEVICES.MODBUS_ADAPTER_RO:
                    case DEVICES.MODBUS_ADAPTERMB_RW:
                        // For adapter types the icon depends on the sub-kind already stored in
                        // MBDeviceType. EP4 is mapped here, but the MBDeviceType setter maps it to
                        // no image.
                        switch (MBDeviceType)
                        {
                            case MODBUSDEVICES.ADAPTER:
                                Image = Resources.DeviceModBus;
                                break;
                            case MODBUSDEVICES.ADAPTER_S:
                                Image = Resources.Adapter;
                                break;
                            case MODBUSDEVICES.FIRE_ALERT:
                                Image = Resources.APPKP;
                                break;
                            case MODBUSDEVICES.ASUTP:
                                Image = Resources.ACYTP;
                                break;
                            case MODBUSDEVICES.SMIS:
                                Image = Resources.Smis;
                                break;
                            case MODBUSDEVICES.EP4:
                                Image = Resources.Asutp;
                                break;
                            case MODBUSDEVICES.UNKNOWN:
                                // With no known sub-kind, the adapter variant itself picks the
                                // icon: MODBUS_ADAPTER_RO gives modbus_nk, MODBUS_ADAPTER_RW gives
                                // modbus, and MODBUS_ADAPTERMB_RW gives modbus_mb.
                                if (_type == DEVICES.MODBUS_ADAPTER_RO)
                                {
                                    Image = Resources.modbus_nk;
                                }
                                else if (_type == DEVICES.MODBUS_ADAPTER_RW)
                                {
                                    Image = Resources.modbus;
                                }
                                else
                                {
                                    Image = Resources.modbus_mb;
                                }
                                break;
                            // Any other sub-kind leaves the control without an image.
                            default:
                                {
                                    Image = null;
                                }
                                break;
                        }
                        break;

                    // UNKNOWN and every type not listed above clear the image, leaving only the
                    // background and the overlay text.
                    default:
                        Image = null;
                        break;
                }

                // Forces a repaint so the new image and the overlay are redrawn together.
                Invalidate();
            }
        }

        private HOCHIKIDEVICES _htype;

        //Тип устройства Hochiki- устанавливает иконку для контрола и используется при конфигурации
        public HOCHIKIDEVICES HDeviceType
        {
            get { return _htype; }

            set
            {
                _htype = value;

                // Replaces Image whatever DeviceType currently is; values not listed give no
                // image.
                switch (_htype)
                {
                    case HOCHIKIDEVICES.CHQ_CP_HCP_E:
                        Image = Resources.HCP_E;
                        break;
                    
                    case HOCHIKIDEVICES.CHQ_MZ:
                        Image = Resources.CHQ_MZ;
                        break;
                    
                    case HOCHIKIDEVICES.CHQ_Z_IS:
                        Image = Resources.CHQ_Z;
                        break;
                    
                    case HOCHIKIDEVICES.CHQ_S:
                        Image = Resources.CHQ_S;
                        break;
                    
                    case HOCHIKIDEVICES.CHQ_AB:
                        Image = Resources.CHQ_AB;
                        break;
                    
                    case HOCHIKIDEVICES.CHQ_BS_WS:
                        Image = Resources.CHQ_BS_WS;
                        break;
                    
                    case HOCHIKIDEVICES.CHQ_B:
                        Image = Resources.CHQ_B;
                        break;
                    
                    case HOCHIKIDEVICES.CHQ_R:
                        Image = Resources.CHQ_R;
                        break;
                    
                    case HOCHIKIDEVICES.CHQ_SIO:
                        Image = Resources.CHQ_SIO;
                        break;
                    
                    case HOCHIKIDEVICES.ALG_E:
                        Image = Resources.ALG_E;
                        break;

                    case HOCHIKIDEVICES.ACB_E_ATG_E:
                        Image = Resources.ACB_E;
                        break;

                    case HOCHIKIDEVICES.AIE_E:
                        Image = Resources.AIE_E;
                        break;

                    case HOCHIKIDEVICES.ACA_E:
                        Image = Resources.ACA_E;
                        break;

                    default:
                        Image = null;
                        break;
                }

                Invalidate();
            }
        }

        private UNITESTDEVICES _utype;

        //Тип устройства Unitest- устанавливает иконку для контрола и используется при конфигурации
        public UNITESTDEVICES UDeviceType
        {
            get { return _utype; }

            set
            {
                _utype = value;

                // Same pattern as HDeviceType: the last assigned value decides the icon, and
                // unlisted values clear it.
                switch (_utype)
                {
                    case UNITESTDEVICES.A16_Ipr:
                        Image = Resources.ipr_2;
                        break;

                    case UNITESTDEVICES.A16_Tk:
                        Image = Resources.tk_2;
                        break;

                    case UNITESTDEVICES.A16_Tk_3:
                        Image = Resources.tk_3_2;
                        break;

                    case UNITESTDEVICES.A16_Uop:
                        Image = Resources.yop_2;
                        break;

                    case UNITESTDEVICES.A16_UOP_B:
                        Image = Resources.yop_v_2;
                        break;

                    case UNITESTDEVICES.Ip101:
                        Image = Resources.ipt_2;
                        break;

                    case UNITESTDEVICES.Ip212:
                        Image = Resources.dip_2;
                        break;

                    case UNITESTDEVICES.Ip435:
                        Image = Resources.ipg_2;
                        break;
                    
                    case UNITESTDEVICES.Makc_U:
                        Image = Resources.mau_2;
                        break;

                    default:
                        Image = null;
                        break;
                }

                Invalidate();
            }
        }

        private MODBUSDEVICES _mbtype;

        //Тип устройства Modbus- устанавливает иконку для контрола и используется при конфигурации
        public MODBUSDEVICES MBDeviceType
        {
            get { return _mbtype; }

            set
            {
                _mbtype = value;

                // This mapping differs from the nested one in DeviceType. UNKNOWN shows the
                // Adapter bitmap, and EP4 falls to the default and clears the image.
                switch (_mbtype)
                {
                    case MODBUSDEVICES.ADAPTER:
                        Image = Resources.DeviceModBus;
                        break;
                    case MODBUSDEVICES.ADAPTER_S:
                        Image = Resources.Adapter;
                        break;
                    case MODBUSDEVICES.FIRE_ALERT:
                        Image = Resources.APPKP;
                        break;
                    case MODBUSDEVICES.ASUTP:
                        Image = Resources.ACYTP;
                        break;
                    case MODBUSDEVICES.SMIS:
                        Image = Resources.Smis;
                        break;
                    case MODBUSDEVICES.UNKNOWN:
                        Image = Resources.Adapter;
                        break;
                    default:
                        Image = null;
                        break;
                }

                Invalidate();
            }
        }

        /// <summary>
        /// FontColor paints the address when the pointer is not over the control; FontColorTcp
        /// paints every extra text line.
        /// </summary>
        public Color FontColor { get; set; }
        public Color FontColorTcp { get; set; }

        /// <summary>
        /// Plain stored value, read and written through ErrorOneIP; nothing in this class draws or
        /// checks it.
        /// </summary>
        private uint errorOneIP;
        public uint ErrorOneIP
        {
            get
            {
                return errorOneIP;
            }
            set
            {
                errorOneIP = value;
            }
        }

        //Конструктор
        public DevicePictureBox(byte address)
        {
            // Backing fields are assigned directly, so Image stays empty until a type property is
            // set. Zoom scales the icon to the docked area while keeping its aspect ratio.
            FontColor = Color.Black;
            FontColorTcp = Color.Green;
            Address = address;
            _type = DEVICES.UNKNOWN;
            _htype = HOCHIKIDEVICES.UNKNOWN;
            _mbtype = MODBUSDEVICES.UNKNOWN;
            _utype = UNITESTDEVICES.UNKNOWN;
            Dock = DockStyle.Fill;
            SizeMode = PictureBoxSizeMode.Zoom;
            BackColor = System.Drawing.SystemColors.Control;

            AddressBase = 0;
            errorOneIP = 0;
        }
        /// <summary>
        /// Public so that code outside the class can lock the same object while working with the
        /// extra-text list.
        /// </summary>
        public object lockDop_list = new object();
        


        //Перерисовка контрола
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // A disabled control, or an address of 248 or more, shows only the base image with no
            // overlay text.
            if (this.Enabled && Address < 248)
            {
                Graphics g = pe.Graphics;
                bool g_m;

                g_m = false;
                Rectangle clientRectangle = ClientRectangle;
                // MousePosition is in screen coordinates and is converted to client coordinates.
                // The hover test runs only at paint time, which is why OnMouseEnter and
                // OnMouseLeave invalidate.
                if (clientRectangle.Contains(PointToClient(Control.MousePosition))) //если указатель над иконкой - выделить адрес
                {
                    g_m = true;
                }


                SolidBrush drawAddressBrush = new SolidBrush(g_m? Color.Red : FontColor);
                SolidBrush _drawAddressBrush = new SolidBrush(FontColorTcp);

                // A new font is built on each paint: 10 pt bold while hovered, 8 pt regular
                // otherwise. Text size, and therefore placement, changes with hover.
                Font drawAddressFont = new Font("Comic Sans MS", g_m? 10 : 8, g_m? FontStyle.Bold : FontStyle.Regular);

                Size ts1;
                float x, y;


                // The measured address size is reused below, because its height sets where the
                // block of extra lines starts.
                ts1 = TextRenderer.MeasureText(string.Format("{0}", Address + AddressBase), drawAddressFont);

                // Right-aligns the address: with Width 64 and a text width of 20, drawing starts
                // at x = 44.
                x = Width - ts1.Width;
                y = 0;
                g.DrawString(string.Format("{0}", Address + AddressBase), drawAddressFont, drawAddressBrush, x, y);

                lock (lockDop_list)
                {


                    if (dop_text != null)
                    {
                        int ct = dop_text.Count;
                        if (ct > 0)
                        {
                            // Stacks the lines upward from the bottom using the address text
                            // height. For Height 80, three lines and a height of 15, y starts at
                            // 35 and the lines land at 35, 50 and 65. Each step then adds that
                            // line's own measured height.
                            y = Height - ct * ts1.Height;

                            foreach (string text in dop_text)
                            {
                                ts1 = TextRenderer.MeasureText(text, drawAddressFont);
                                // Each line is right-aligned separately, so lines of different
                                // lengths share a right edge.
                                x = Width - ts1.Width;
                                g.DrawString(text, drawAddressFont, _drawAddressBrush, x, y);
                                y += ts1.Height;
                            }
                        }
                    }
                }


                
            }
         }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Repaints so the enlarged red address appears as soon as the pointer enters.
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Repaints so the address returns to normal size and FontColor once the pointer
            // leaves.
            Invalidate();
            base.OnMouseLeave(e);
        }
    }
}
