// Stand-in for the teach-pendant host's SDK: views (TpsControl, TpsForm) and the menu along their bottom.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
    /// <summary>A plain panel of a view.</summary>
    public class TpsControl : UserControl
    {
        public TpsControl()
        {
            BackColor = Color.White;
        }
    }

    /// <summary>
    /// A full-screen view of the pendant: an optional title bar at the top, the view's controls,
    /// and its MainMenu as a row of buttons along the bottom. ShowMe places the view over the
    /// window of its owner; CloseMe takes it away again and raises Closed.
    /// </summary>
    public class TpsForm : TpsControl
    {
        /// <summary>Height of the menu row at the bottom.</summary>
        internal const int MenuHeight = 50;
        /// <summary>Height of the title bar, when shown.</summary>
        internal const int TitleHeight = 26;

        private readonly Panel _menuBar;
        private Form _window;
        private bool _titleBarVisible = true;
        private Color _titleBarColor = Color.FromArgb(0, 172, 182);

        public TpsForm()
        {
            _menuBar = new Panel { Dock = DockStyle.Bottom, Height = MenuHeight, BackColor = Color.Gainsboro };
            Controls.Add(_menuBar);
            MainMenu = new MainMenu();
            MainMenu.MenuItems.Changed += delegate { RefreshMenu(); };
            Size = new Size(640, 390 + MenuHeight);
        }

        /// <summary>Raised by CloseMe.</summary>
        public event EventHandler Closed;

        public MainMenu MainMenu { get; }

        public bool TitleBarVisible
        {
            get { return _titleBarVisible; }
            set { _titleBarVisible = value; Invalidate(); }
        }

        public Color TitleBarColor
        {
            get { return _titleBarColor; }
            set { _titleBarColor = value; Invalidate(); }
        }

        /// <summary>
        /// Shows this view over the window that holds owner, filling it. Without such a window
        /// (no owner, or an owner not in a window), the view gets a 640 x 480 window of its own.
        /// </summary>
        public virtual void ShowMe(Control owner)
        {
            Form host = owner != null ? owner.FindForm() : null;
            if (host == null)
            {
                Form window = new Form
                {
                    Text = Text,
                    ClientSize = new Size(640, 480),
                    FormBorderStyle = FormBorderStyle.FixedSingle,
                    StartPosition = FormStartPosition.CenterScreen
                };
                // Closing the window closes the view too.
                window.FormClosed += delegate
                {
                    if (_window != window)
                        return;
                    _window = null;
                    window.Controls.Remove(this);
                    OnClosed(EventArgs.Empty);
                };
                _window = window;
                host = window;
            }
            Bounds = host.ClientRectangle;
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            host.Controls.Add(this);
            BringToFront();
            _menuBar.BringToFront();
            Visible = true;
            if (_window != null)
                _window.Show();
            Focus();
        }

        /// <summary>Takes the view away from its window (closing a window of its own) and raises Closed.</summary>
        public void CloseMe()
        {
            Form window = _window;
            _window = null;
            if (Parent != null)
                Parent.Controls.Remove(this);
            if (window != null)
                window.Close();
            OnClosed(EventArgs.Empty);
        }

        protected virtual void OnClosed(EventArgs e)
        {
            Closed?.Invoke(this, e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate(new Rectangle(0, 0, Width, TitleHeight));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!_titleBarVisible)
                return;
            Rectangle bar = new Rectangle(0, 0, Width, TitleHeight);
            using (Brush back = new SolidBrush(_titleBarColor))
            {
                e.Graphics.FillRectangle(back, bar);
            }
            // Dark text on a light bar (the views set white or yellow), white text on a dark one.
            Color fore = _titleBarColor.R * 299 + _titleBarColor.G * 587 + _titleBarColor.B * 114 > 150000 ? Color.Black : Color.White;
            TextRenderer.DrawText(e.Graphics, Text, TpsFont.Font12b, bar, fore,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        /// <summary>Lays the menu items out as buttons along the bottom.</summary>
        private void RefreshMenu()
        {
            _menuBar.SuspendLayout();
            Control[] old = new Control[_menuBar.Controls.Count];
            _menuBar.Controls.CopyTo(old, 0);
            _menuBar.Controls.Clear();
            foreach (Control c in old)
                c.Dispose();
            // Items keep their order; the DockToRight ones end at the right edge.
            int left = 0;
            int right = _menuBar.Width;
            foreach (MenuItem item in MainMenu.MenuItems)
            {
                if (item.DockToRight)
                    right -= item.Width;
            }
            foreach (MenuItem item in MainMenu.MenuItems)
            {
                MenuButton button = new MenuButton(item) { Height = MenuHeight, Width = item.Width };
                if (item.DockToRight)
                {
                    button.Location = new Point(right, 0);
                    right += item.Width;
                }
                else
                {
                    button.Location = new Point(left, 0);
                    left += item.Width;
                }
                _menuBar.Controls.Add(button);
            }
            _menuBar.ResumeLayout();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_menuBar != null && MainMenu != null)
                RefreshMenu();
        }

        /// <summary>The button that shows one menu item; a click raises the item's Click or opens its sub-items.</summary>
        private sealed class MenuButton : System.Windows.Forms.Button
        {
            private readonly MenuItem _item;

            public MenuButton(MenuItem item)
            {
                _item = item;
                FlatStyle = FlatStyle.Flat;
                Font = TpsFont.Font10b;
                TextImageRelation = TextImageRelation.ImageBeforeText;
                _item.Changed += ItemChanged;
                ShowItem();
            }

            private void ItemChanged(object sender, EventArgs e)
            {
                ShowItem();
            }

            private void ShowItem()
            {
                Text = _item.Text;
                Image = _item.Pressed && _item.ImageSelected != null ? _item.ImageSelected : _item.Image;
                Enabled = _item.Enabled;
                BackColor = _item.Pressed ? Color.FromArgb(0, 172, 182) : Color.Gainsboro;
            }

            protected override void OnClick(EventArgs e)
            {
                base.OnClick(e);
                if (_item.MenuItems.Count == 0)
                {
                    _item.PerformClick();
                    return;
                }
                ContextMenuStrip popup = new ContextMenuStrip { Font = TpsFont.Font10b };
                // The first sub-item sits at the bottom, next to the button.
                for (int i = _item.MenuItems.Count - 1; i >= 0; i--)
                    popup.Items.Add(ToStripItem(_item.MenuItems[i]));
                popup.Closed += delegate { BeginInvoke(new MethodInvoker(popup.Dispose)); };
                popup.Show(this, new Point(0, 0), ToolStripDropDownDirection.AboveRight);
            }

            private static ToolStripMenuItem ToStripItem(MenuItem item)
            {
                ToolStripMenuItem strip = new ToolStripMenuItem(item.Text, item.Image)
                {
                    Checked = item.Checked,
                    Enabled = item.Enabled
                };
                if (item.MenuItems.Count > 0)
                {
                    for (int i = item.MenuItems.Count - 1; i >= 0; i--)
                        strip.DropDownItems.Add(ToStripItem(item.MenuItems[i]));
                }
                else
                {
                    strip.Click += delegate { item.PerformClick(); };
                }
                return strip;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                    _item.Changed -= ItemChanged;
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>The menu of a view: its items show as buttons along the bottom of the view.</summary>
    public class MainMenu
    {
        public MenuItemCollection MenuItems { get; } = new MenuItemCollection();
    }

    /// <summary>Menu items in display order; tells its owner when it changes.</summary>
    public class MenuItemCollection : Collection<MenuItem>
    {
        internal event EventHandler Changed;

        protected override void InsertItem(int index, MenuItem item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void SetItem(int index, MenuItem item)
        {
            base.SetItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// An item of a view's menu, or of an item's popup. A click raises Click, unless the item has
    /// sub-items: then it opens them as a popup.
    /// </summary>
    public class MenuItem
    {
        private string _text = string.Empty;
        private Image _image;
        private Image _imageSelected;
        private bool _checked;
        private bool _enabled = true;
        private bool _pressed;

        public MenuItem()
        {
        }

        public MenuItem(string text)
        {
            _text = text;
        }

        public event EventHandler Click;

        /// <summary>Raised when anything shown of the item changes.</summary>
        internal event EventHandler Changed;

        public MenuItemCollection MenuItems { get; } = new MenuItemCollection();

        public string Text { get { return _text; } set { _text = value; OnChanged(); } }
        public Image Image { get { return _image; } set { _image = value; OnChanged(); } }
        /// <summary>Image shown while the item is pressed.</summary>
        public Image ImageSelected { get { return _imageSelected; } set { _imageSelected = value; OnChanged(); } }
        public bool Checked { get { return _checked; } set { _checked = value; OnChanged(); } }
        public bool Enabled { get { return _enabled; } set { _enabled = value; OnChanged(); } }
        public bool Pressed { get { return _pressed; } set { _pressed = value; OnChanged(); } }
        /// <summary>The item stays pressed between clicks; its handler sets Pressed.</summary>
        public bool Toggle { get; set; }
        /// <summary>The item sits at the right end of the menu.</summary>
        public bool DockToRight { get; set; }
        public int Index { get; set; }
        public int Width { get; set; } = 128;

        /// <summary>Raises Click, as a tap on the enabled item does.</summary>
        public void PerformClick()
        {
            if (_enabled)
                Click?.Invoke(this, EventArgs.Empty);
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
