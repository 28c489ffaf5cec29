/*
 * Shows the properties of one device. The constructor that takes a device stores it and calls
 * FillPropertiesControl. That method picks a type-specific panel by the device's Type, places it
 * in the property grid and binds the grid's DataContext to the device. Any exception during this
 * is reported in a message box and logged instead of being thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Fenralin.KAUConfig.Controls.Enums;
using Fenralin.Logging;
using UniLib;
using UniLib.Converters;
using UniLib.Enums;

namespace Fenralin.KAUConfig.Controls.Controls.Devices
{
    public partial class DevControl
    {
        private Fenralin.KAUConfig.Controls.Classes.Structure.Device _device;
        /// <summary>
        /// The panel currently in propsGrid, so that a later fill can remove it before adding
        /// another.
        /// </summary>
        private UserControl _showedControl;
        public DevControl() 
        {
            InitializeComponent();
        }

        public DevControl(Classes.Structure.Device au) : this()
        {
            _device = au;
            FillPropertiesControl();
        }

        private void FillPropertiesControl()
        {
            try
            {
                // Removes the previous type-specific panel so that panels never stack in the grid.
                if (_showedControl != null && propsGrid.Children.Contains(_showedControl))
                {
                    propsGrid.Children.Remove(_showedControl);
                }

                // The test field is made visible first because only the IPR case hides it.
                lblTest.Visibility = txtTest.Visibility = Visibility.Visible;
                
                // The mapping is taken as written: TK gets TK3Ctrl and TK_3 gets TKCtrl. Both
                // UOP_V types share one panel, and other types get no extra panel.
                switch (_device.Type)
                {
                    case EAUType.DIP:
                        _showedControl = new DIPCtrl();
                        break;
                    case EAUType.TK:
                        _showedControl = new TK3Ctrl();
                        break;
                    case EAUType.UOP_V:
                    case EAUType.UOP_V_Rubezh:
                        _showedControl = new UOP_VCtrl();
                        break;
                    case EAUType.IPT:
                        _showedControl = new IPTCtrl();
                        break;
                    case EAUType.TK_3:
                        _showedControl = new TKCtrl();
                        break;
                    case EAUType.MAKSU:
                        _showedControl = new MAKSUCtrl();
                        break;
                    case EAUType.IPR:
                        // Hidden keeps the field's layout space, unlike Collapsed.
                        lblTest.Visibility = txtTest.Visibility = Visibility.Hidden;
                        _showedControl = new IPRCtrl();
                        break;
                    case EAUType.IPG:
                        _showedControl = new IPGCtrl();
                        break;
                    default:
                        _showedControl = null;
                        break;
                }
                
                if (_showedControl != null)
                {
                    // The panel sits in row 5 and spans both columns under the common fields.
                    Grid.SetColumn(_showedControl, 0);
                    Grid.SetRow(_showedControl, 5);
                    Grid.SetColumnSpan(_showedControl, 2);
                    propsGrid.Children.Add(_showedControl);
                }

                if (_device != null)
                {
                    DataContext = _device;    
                }
            }
            catch (Exception ex)
            {
                _device = new Classes.Structure.Device();
                var mes = string.Format("Ошибка при чтении устройства {0}. {1}", _device, ex.Message);
                MessageBox.Show(mes, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                LogEx.AddException(ex);
            }
        }
    }
}
