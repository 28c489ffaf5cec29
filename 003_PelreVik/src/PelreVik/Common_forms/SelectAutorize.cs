/*
 * An empty form with only a caption and a component container, and no controls or behaviour of its
 * own.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace PelreVik.Common_forms
{
    public class SelectAutorize : Form
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Text = "SelectAutorize";
        }

        public SelectAutorize() => this.InitializeComponent();
    }
}
