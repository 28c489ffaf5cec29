/*
 * Windows Forms base class that sets font-based auto-scaling and a component container that
 * Dispose releases, and offers a handler that marks a mouse-wheel event as handled, which throws
 * unless the event args are HandledMouseEventArgs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelreVik
{
    public class BaseForm : Form
    {         
        private IContainer components;

        public BaseForm()
        {
            InitializeComponent();
        }     

        public void DisableAddresMouseWheel(Object sender,MouseEventArgs e)
        {            
            ((HandledMouseEventArgs)e).Handled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Text = "BaseForm";
        }
    }
}
