// Stand-in for the "System.Windows.Forms.Ribbon" library (an Office-style ribbon for WinForms that no registry serves).
// A plain working control, no theming: each tab is a tab page, each panel a group box holding a tool strip, each
// button a tool strip button (a split button with a menu when it has drop-down items), each combo box a tool strip
// combo box. The orb, theme and size modes are kept as set and do not change the look. The tabs, panels and their
// items are laid out when the ribbon is first shown; later changes of buttons and combo boxes show at once.
using System.Collections.ObjectModel;
using System.Drawing;

namespace System.Windows.Forms
{
    public enum RibbonOrbStyle { Office_2013 }

    public enum RibbonTheme { Blue }

    public enum RibbonElementSizeMode { Medium }

    /// <summary>Collection of a ribbon part that tells its owner when it changes.</summary>
    public class RibbonCollection<T> : Collection<T>
    {
        internal Action Changed;

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }

    /// <summary>The menu of the orb button (the orb is not drawn here).</summary>
    public class RibbonOrbDropDown : Control
    {
        public int BorderRoundness { get; set; }
    }

    public class Ribbon : Control
    {
        private readonly TabControl tabControl = new TabControl();

        public Ribbon()
        {
            Dock = DockStyle.Top;
            tabControl.Dock = DockStyle.Fill;
            Controls.Add(tabControl);
        }

        public RibbonCollection<RibbonTab> Tabs { get; } = new RibbonCollection<RibbonTab>();
        public bool CaptionBarVisible { get; set; }
        public bool Minimized { get; set; }
        public RibbonOrbDropDown OrbDropDown { get; } = new RibbonOrbDropDown();
        public Image OrbImage { get; set; }
        public RibbonOrbStyle OrbStyle { get; set; }
        public bool OrbVisible { get; set; }
        public Font RibbonTabFont { get; set; }
        public Padding TabsMargin { get; set; }
        public RibbonTheme ThemeColor { get; set; }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            tabControl.TabPages.Clear();
            foreach (RibbonTab tab in Tabs)
            {
                TabPage page = new TabPage(tab.Text);
                FlowLayoutPanel flow = new FlowLayoutPanel();
                flow.Dock = DockStyle.Fill;
                flow.WrapContents = false;
                foreach (RibbonPanel panel in tab.Panels)
                {
                    ToolStrip strip = new ToolStrip();
                    strip.Dock = DockStyle.None;
                    strip.GripStyle = ToolStripGripStyle.Hidden;
                    strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                    foreach (RibbonItem item in panel.Items)
                        item.AddTo(strip.Items, false);
                    strip.Location = new Point(6, 16);
                    GroupBox box = new GroupBox();
                    box.Text = panel.Text;
                    box.Size = new Size(Math.Max(strip.PreferredSize.Width, TextRenderer.MeasureText(panel.Text ?? "", Font).Width) + 14, strip.PreferredSize.Height + 22);
                    box.Controls.Add(strip);
                    flow.Controls.Add(box);
                }
                page.Controls.Add(flow);
                tabControl.TabPages.Add(page);
            }
        }
    }

    public class RibbonTab
    {
        public RibbonCollection<RibbonPanel> Panels { get; } = new RibbonCollection<RibbonPanel>();
        public string Text { get; set; }
    }

    public class RibbonPanel
    {
        public RibbonCollection<RibbonItem> Items { get; } = new RibbonCollection<RibbonItem>();
        public bool ButtonMoreEnabled { get; set; }
        public bool ButtonMoreVisible { get; set; }
        public string Text { get; set; }
    }

    public class RibbonItemEventArgs : EventArgs
    {
        public RibbonItemEventArgs(RibbonItem item)
        {
            Item = item;
        }

        public RibbonItem Item { get; }
    }

    /// <summary>An element of a ribbon panel; it shows itself as a tool strip item once the ribbon is shown.</summary>
    public abstract class RibbonItem
    {
        public enum RibbonItemTextAlignment { Right }

        private string text;
        private bool enabled = true;
        private Image image;
        private string toolTip;
        private string toolTipTitle;

        /// <summary>The tool strip item that shows this element, null before the ribbon is shown.</summary>
        internal ToolStripItem View;

        public object Tag { get; set; }
        public string Text { get { return text; } set { text = value; Sync(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Sync(); } }
        public Image Image { get { return image; } set { image = value; Sync(); } }
        public string ToolTip { get { return toolTip; } set { toolTip = value; Sync(); } }
        public string ToolTipTitle { get { return toolTipTitle; } set { toolTipTitle = value; Sync(); } }
        public RibbonElementSizeMode MaxSizeMode { get; set; }
        public RibbonElementSizeMode MinSizeMode { get; set; }
        public RibbonItemTextAlignment TextAlignment { get; set; }

        /// <summary>Creates the view of this element in a tool strip or, when inMenu, in a drop-down menu.</summary>
        internal abstract void AddTo(ToolStripItemCollection items, bool inMenu);

        /// <summary>Shows the element's state on its view, on the view's thread.</summary>
        protected void Sync()
        {
            ToolStripItem view = View;
            if (view == null)
                return;
            Control owner = view.Owner;
            if (owner != null && owner.IsHandleCreated && owner.InvokeRequired)
                owner.BeginInvoke(new MethodInvoker(Apply));
            else
                Apply();
        }

        protected virtual void Apply()
        {
            View.Enabled = enabled;
            View.ToolTipText = string.IsNullOrEmpty(toolTipTitle) ? toolTip : toolTipTitle + Environment.NewLine + toolTip;
        }
    }

    public class RibbonButton : RibbonItem
    {
        private bool isChecked;
        private Image smallImage;

        public RibbonCollection<RibbonItem> DropDownItems { get; } = new RibbonCollection<RibbonItem>();
        public bool Checked { get { return isChecked; } set { isChecked = value; Sync(); } }
        public string CheckedGroup { get; set; }
        public bool CheckOnClick { get; set; }
        public bool IsRadio { get; set; }
        public Image SmallImage { get { return smallImage; } set { smallImage = value; Sync(); } }

        public event EventHandler Click;

        internal override void AddTo(ToolStripItemCollection items, bool inMenu)
        {
            ToolStripDropDownItem menu = null;
            if (inMenu)
                View = menu = new ToolStripMenuItem();
            else if (DropDownItems.Count > 0)
                View = menu = new ToolStripSplitButton();
            else
                View = new ToolStripButton();
            if (View is ToolStripSplitButton)
                ((ToolStripSplitButton)View).ButtonClick += (s, e) => OnClick();
            else
                View.Click += (s, e) => OnClick();
            if (menu != null)
            {
                foreach (RibbonItem item in DropDownItems)
                    item.AddTo(menu.DropDownItems, true);
            }
            View.Tag = this;
            View.TextImageRelation = TextImageRelation.ImageBeforeText;
            items.Add(View);
            Apply();
        }

        private void OnClick()
        {
            if (CheckOnClick)
            {
                if (IsRadio)
                {
                    foreach (ToolStripItem other in View.Owner.Items)
                    {
                        RibbonButton button = other.Tag as RibbonButton;
                        if (button != null && button != this && button.IsRadio && button.CheckedGroup == CheckedGroup)
                            button.Checked = false;
                    }
                    Checked = true;
                }
                else
                    Checked = !Checked;
            }
            Click?.Invoke(this, EventArgs.Empty);
        }

        protected override void Apply()
        {
            base.Apply();
            View.Text = Text;
            View.Image = smallImage ?? Image;
            if (View is ToolStripButton)
                ((ToolStripButton)View).Checked = isChecked;
            else if (View is ToolStripMenuItem)
                ((ToolStripMenuItem)View).Checked = isChecked;
        }
    }

    public class RibbonComboBox : RibbonItem
    {
        public delegate void RibbonItemEventHandler(object sender, RibbonItemEventArgs e);

        private RibbonItem selectedItem;
        private string textBoxText;
        private ToolStripLabel label;
        private bool applying;

        public RibbonComboBox()
        {
            DropDownItems.Changed = Sync;
        }

        /// <summary>Raised when the user picks an item of the list; SelectedItem is that item.</summary>
        public event RibbonItemEventHandler DropDownItemClicked;

        public RibbonCollection<RibbonItem> DropDownItems { get; } = new RibbonCollection<RibbonItem>();
        public bool AllowTextEdit { get; set; } = true;
        public int TextBoxWidth { get; set; } = 100;

        /// <summary>The text in the box.</summary>
        public string TextBoxText { get { return textBoxText; } set { textBoxText = value; Sync(); } }

        public RibbonItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                if (value != null)
                    textBoxText = value.Text;
                Sync();
            }
        }

        /// <summary>The text of the selected item; setting it selects the item with that text, or none.</summary>
        public string SelectedValue
        {
            get { return selectedItem?.Text; }
            set
            {
                selectedItem = null;
                foreach (RibbonItem item in DropDownItems)
                {
                    if (item.Text == value)
                    {
                        selectedItem = item;
                        break;
                    }
                }
                textBoxText = value;
                Sync();
            }
        }

        internal override void AddTo(ToolStripItemCollection items, bool inMenu)
        {
            if (!string.IsNullOrEmpty(Text) || Image != null)
            {
                label = new ToolStripLabel(Text, Image);
                items.Add(label);
            }
            ToolStripComboBox box = new ToolStripComboBox();
            box.DropDownStyle = AllowTextEdit ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            box.AutoSize = false;
            box.Width = TextBoxWidth;
            box.SelectedIndexChanged += Box_SelectedIndexChanged;
            box.TextChanged += (s, e) => { if (!applying) textBoxText = box.Text; };
            View = box;
            items.Add(box);
            Apply();
        }

        private void Box_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = ((ToolStripComboBox)View).SelectedIndex;
            if (applying || index < 0 || index >= DropDownItems.Count)
                return;
            selectedItem = DropDownItems[index];
            textBoxText = selectedItem.Text;
            DropDownItemClicked?.Invoke(this, new RibbonItemEventArgs(selectedItem));
        }

        protected override void Apply()
        {
            base.Apply();
            ToolStripComboBox box = (ToolStripComboBox)View;
            if (label != null)
            {
                label.Text = Text;
                label.Enabled = Enabled;
            }
            applying = true;
            box.Items.Clear();
            foreach (RibbonItem item in DropDownItems)
                box.Items.Add(item.Text ?? "");
            box.SelectedIndex = DropDownItems.IndexOf(selectedItem);
            if (box.SelectedIndex < 0 && AllowTextEdit)
                box.Text = textBoxText;
            applying = false;
        }
    }
}
