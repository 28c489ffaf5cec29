/*
 * Shows a KAU's state flags in a panel bound to its own KAU instance. Callers pass raw reply bytes
 * through SetKAUInfo and SetKLInfo. The request button raises NewRequestSend so that the host can
 * send the next query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Fenralin.KAUConfig.Controls.Classes.Structure;
using UniLib;
using UniLib.Converters;

namespace Fenralin.KAUConfig.Controls.Controls
{
    public partial class KAUCtrl
    {
        public event EventHandler<EventArgs> NewRequestSend;

        private readonly KAU _kau;
        
        public KAUCtrl()
        {
            InitializeComponent();
            // Both value columns start collapsed.
            colValue1.Visibility = colValue2.Visibility = Visibility.Collapsed;

            _kau = new KAU();
            dgPanel.DataContext = _kau;
        }

        public void SetKAUInfo(List<byte> array)
        {
            if (_kau != null) _kau.SetKAUInfo(array);
        }

        public State[] SetKLInfo(byte b)
        {
            if (_kau == null)
            {
                return null;
            }

            _kau.SetKLInfo(b);
            // Returns a snapshot array of the states just written. Later edits to the collection
            // do not change this array.
            return _kau.KLStates.ToArray();
        }

        private void BtnRequest_OnClick(object sender, RoutedEventArgs e)
        {
            if (NewRequestSend != null)
            {
                NewRequestSend(this, new EventArgs());
            }
        }
    }
}
