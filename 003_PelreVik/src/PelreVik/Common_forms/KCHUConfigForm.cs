/*
 * Hosts a WPF element in a WinForms window: SetContent casts the given object to UIElement, puts
 * it in the ElementHost and refreshes it, and on closing a hosted MainControl is disposed.
 */
using System;
using System.Windows;
using System.Windows.Forms;

namespace PelreVik.Common_forms
{
    public partial class KCHUConfigForm : Form
    {
        public KCHUConfigForm()
        {
            InitializeComponent();
        }

        public void SetContent(Object content)
        {
            elementHost1.Child = (UIElement)content;
            elementHost1.Refresh();
        }

        private void KCHUConfigForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Fenralin.KAUConfig.Controls.MainControl frm = elementHost1.Child as Fenralin.KAUConfig.Controls.MainControl;
            if (null != frm)
                frm.Dispose();
        }
    }
}
