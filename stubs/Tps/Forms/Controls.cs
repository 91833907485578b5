// Stand-in for the teach-pendant host's SDK: the pendant's controls, plain System.Windows.Forms controls with the pendant's extra properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
    public enum ContentAlignmentDRAVEVIO
    {
        MiddleCenter,
        MiddleLeft,
        Center
    }

    public enum ScrollImageSize
    {
        Normal,
        Small,
        small,
        Medium,
        Size140x140
    }

    public enum SortOrder
    {
        None,
        Ascending,
        Descending
    }

    public enum HorAlign
    {
        Left,
        Center,
        Right
    }

    public enum VerAlign
    {
        Top,
        Middle,
        Center,
        Bottom
    }

    public enum LineStyle
    {
        Basic,
        Thin,
        HairLine,
        Regular,
        Solid,
        RoundDot,
        CutCorners
    }

    /// <summary>The pendant's fonts.</summary>
    public static class TpsFont
    {
        private static readonly Dictionary<string, Font> Fonts = new Dictionary<string, Font>();

        public static Font Font8 { get { return Get(8f, false); } }
        public static Font Font9 { get { return Get(9f, false); } }
        public static Font Font9b { get { return Get(9f, true); } }
        public static Font Font10 { get { return Get(10f, false); } }
        public static Font Font10b { get { return Get(10f, true); } }
        public static Font Font11 { get { return Get(11f, false); } }
        public static Font Font11b { get { return Get(11f, true); } }
        public static Font Font12b { get { return Get(12f, true); } }
        public static Font Font14b { get { return Get(14f, true); } }

        private static Font Get(float size, bool bold)
        {
            string key = size + (bold ? "b" : "");
            lock (Fonts)
            {
                Font font;
                if (!Fonts.TryGetValue(key, out font))
                {
                    font = new Font(FontFamily.GenericSansSerif, size, bold ? FontStyle.Bold : FontStyle.Regular);
                    Fonts.Add(key, font);
                }
                return font;
            }
        }
    }

    /// <summary>
    /// One image state of a Button or PictureBox: a value (the constructor argument) and named
    /// properties, of which "Image" is the image shown in that state.
    /// </summary>
    public class StateObject : Dictionary<string, object>
    {
        public StateObject(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        public Image Image
        {
            get { object o; return TryGetValue("Image", out o) ? o as Image : null; }
        }
    }

    /// <summary>The image states of a Button or PictureBox, selected by index.</summary>
    public class StateCollection : Collection<StateObject>
    {
    }

    /// <summary>Selects which state's image a control shows.</summary>
    internal sealed class StateSelector
    {
        private int _index = -1;

        public StateCollection States { get; } = new StateCollection();
        public StateObject UndefinedState { get; set; }
        public bool AllowMultipleStates { get; set; }

        public int Index
        {
            get { return _index; }
        }

        /// <summary>The state at index, the undefined state for -1 or an index without state.</summary>
        public StateObject Select(int index)
        {
            _index = index >= 0 && index < States.Count ? index : -1;
            return _index >= 0 ? States[_index] : UndefinedState;
        }

        public object Value
        {
            get { return _index >= 0 ? States[_index].Value : null; }
        }

        public int IndexOf(object value)
        {
            for (int i = 0; i < States.Count; i++)
            {
                if (Equals(States[i].Value, value))
                    return i;
            }
            return -1;
        }
    }

    public class TpsLabel : Label
    {
        /// <summary>The shown text.</summary>
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public bool Multiline { get; set; }
        public bool WordWrap { get; set; }
        public Color SelectionColor { get; set; }

        public ContentAlignment TextAlignment
        {
            get { return TextAlign; }
            set { TextAlign = value; }
        }

        /// <summary>
        /// Draws the text cut off at the label's edges, as the pendant does; Mono's Label leaves
        /// out a line that is taller than the label.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            int align = (int)TextAlign;
            using (StringFormat format = new StringFormat())
            using (SolidBrush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            {
                format.Alignment = (align & 0x444) != 0 ? StringAlignment.Far : (align & 0x222) != 0 ? StringAlignment.Center : StringAlignment.Near;
                format.LineAlignment = (align & 0x700) != 0 ? StringAlignment.Far : (align & 0x070) != 0 ? StringAlignment.Center : StringAlignment.Near;
                e.Graphics.DrawString(Text, Font, brush, ClientRectangle, format);
            }
        }
    }

    /// <summary>A button; with States, SelectedStateIndex picks the image it shows.</summary>
    public class Button : System.Windows.Forms.Button
    {
        private readonly StateSelector _states = new StateSelector();

        public BorderStyle BorderStyle { get; set; }
        public Color SelectionColor { get; set; }
        public new ContentAlignmentDRAVEVIO TextAlign
        {
            get { return _textAlign; }
            set
            {
                _textAlign = value;
                base.TextAlign = value == ContentAlignmentDRAVEVIO.MiddleLeft ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleCenter;
            }
        }
        private ContentAlignmentDRAVEVIO _textAlign;

        public StateCollection States { get { return _states.States; } }
        public StateObject UndefinedState { get { return _states.UndefinedState; } set { _states.UndefinedState = value; } }
        public bool AllowMultipleStates { get { return _states.AllowMultipleStates; } set { _states.AllowMultipleStates = value; } }

        public int SelectedStateIndex
        {
            get { return _states.Index; }
            set
            {
                StateObject state = _states.Select(value);
                if (state != null)
                    Image = state.Image;
            }
        }

        public object SelectedStateValue
        {
            get { return _states.Value; }
            set { SelectedStateIndex = _states.IndexOf(value); }
        }
    }

    /// <summary>A picture; with States, SelectedStateIndex picks the image it shows.</summary>
    public class PictureBox : System.Windows.Forms.PictureBox
    {
        private readonly StateSelector _states = new StateSelector();

        public Color SelectionColor { get; set; }

        public StateCollection States { get { return _states.States; } }
        public StateObject UndefinedState { get { return _states.UndefinedState; } set { _states.UndefinedState = value; } }
        public bool AllowMultipleStates { get { return _states.AllowMultipleStates; } set { _states.AllowMultipleStates = value; } }

        public int SelectedStateIndex
        {
            get { return _states.Index; }
            set
            {
                StateObject state = _states.Select(value);
                if (state != null)
                    Image = state.Image;
            }
        }

        public object SelectedStateValue
        {
            get { return _states.Value; }
            set { SelectedStateIndex = _states.IndexOf(value); }
        }
    }

    public class TextBox : System.Windows.Forms.TextBox
    {
        public bool CaretVisible { get; set; }
        public Color SelectionColor { get; set; }
        public bool SelectionVisible { get; set; }
    }

    public class CheckBox : System.Windows.Forms.CheckBox
    {
        public Color SelectionColor { get; set; }
    }

    public class RadioButton : System.Windows.Forms.RadioButton
    {
        public Color SelectionColor { get; set; }
    }

    public class GroupBox : System.Windows.Forms.GroupBox
    {
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public HorAlign HorizontalAlign { get; set; }
        public VerAlign VerticalAlign { get; set; }
        public LineStyle LineStyle { get; set; }
    }

    public class ColumnHeader : System.Windows.Forms.ColumnHeader
    {
        public IComparer HeaderSorter { get; set; }
    }

    /// <summary>A list item that can hold resources; disposed by its owner.</summary>
    public class ListViewItem : System.Windows.Forms.ListViewItem, IDisposable
    {
        public ListViewItem()
        {
        }

        public ListViewItem(string text)
            : base(text)
        {
        }

        /// <summary>A disabled item shows grey.</summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; ForeColor = value ? SystemColors.WindowText : SystemColors.GrayText; }
        }
        private bool _enabled = true;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>A list of the pendant's items and columns.</summary>
    public class ListView : System.Windows.Forms.ListView
    {
        public ListView()
        {
            Items = new ItemList(base.Items);
            Columns = new ColumnList(base.Columns);
            View = View.Details;
            FullRowSelect = true;
            MultiSelect = false;
            HideSelection = false;
            // A tap on an item activates it.
            Activation = ItemActivation.OneClick;
        }

        /// <summary>Index of the selected item, -1 for none; setting it selects that item only.</summary>
        public int SelectedIndex
        {
            get { return SelectedIndices.Count > 0 ? SelectedIndices[0] : -1; }
            set
            {
                foreach (System.Windows.Forms.ListViewItem item in Items)
                    item.Selected = false;
                if (value >= 0 && value < Items.Count)
                {
                    Items[value].Selected = true;
                    Items[value].Focused = true;
                }
            }
        }

        public ListViewItem SelectedItem
        {
            get { return SelectedItems.Count > 0 ? SelectedItems[0] as ListViewItem : null; }
        }

        public new ItemList Items { get; }
        public new ColumnList Columns { get; }

        public sealed class ItemList : IEnumerable
        {
            private readonly ListViewItemCollection _items;

            internal ItemList(ListViewItemCollection items)
            {
                _items = items;
            }

            public int Count { get { return _items.Count; } }
            public ListViewItem this[int index] { get { return (ListViewItem)_items[index]; } }
            public void Add(ListViewItem item) { _items.Add(item); }
            public void Insert(int index, ListViewItem item) { _items.Insert(index, item); }
            public void Clear() { _items.Clear(); }
            public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
        }

        public sealed class ColumnList : IEnumerable
        {
            private readonly ColumnHeaderCollection _columns;

            internal ColumnList(ColumnHeaderCollection columns)
            {
                _columns = columns;
            }

            public int Count { get { return _columns.Count; } }
            public ColumnHeader this[int index] { get { return (ColumnHeader)_columns[index]; } }
            public void Add(ColumnHeader column) { _columns.Add(column); }
            public IEnumerator GetEnumerator() { return _columns.GetEnumerator(); }
        }

        public int ItemHeigth { get; set; }
        public float ListViewItemFont { get; set; }
        public int listviewLoactionWidth { get; set; }
        public ScrollImageSize ScrollButtonSize { get; set; }
        public Color SelectionColor { get; set; }
        public bool SelectionEnabledOverScrollbuttons { get; set; }
        public bool ShowSelection { get; set; }
        public bool ShowNumberOfItems { get; set; }
        public new SortOrder Sorting { get; set; }

        /// <summary>Index of the first item in view.</summary>
        public int TopItemIndex
        {
            get { return TopItem != null ? TopItem.Index : 0; }
            set { if (value >= 0 && value < Items.Count) TopItem = Items[value]; }
        }
    }

    public class TabPage : System.Windows.Forms.TabPage
    {
        public Color SelectionColor { get; set; }
    }

    /// <summary>Tabs; TabPages.Add of a page already in the control moves it to the end.</summary>
    public class TabControl : System.Windows.Forms.TabControl
    {
        private readonly TabPageList _pages;

        public TabControl()
        {
            _pages = new TabPageList(this);
        }

        public BorderStyle BorderStyle { get; set; }
        public Color SelectionColor { get; set; }

        public new TabPageList TabPages
        {
            get { return _pages; }
        }

        public void RemoveTabPage(int index)
        {
            base.TabPages.RemoveAt(index);
        }

        public sealed class TabPageList : IEnumerable
        {
            private readonly TabControl _owner;

            internal TabPageList(TabControl owner)
            {
                _owner = owner;
            }

            private TabControl.TabPageCollection Base
            {
                get { return ((System.Windows.Forms.TabControl)_owner).TabPages; }
            }

            public int Count
            {
                get { return Base.Count; }
            }

            public TabPage this[int index]
            {
                get { return (TabPage)Base[index]; }
            }

            public void Add(TabPage page)
            {
                if (Base.Contains(page))
                    Base.Remove(page);
                Base.Add(page);
                // The first page added is the selected one.
                if (_owner.SelectedIndex < 0)
                    _owner.SelectedIndex = 0;
            }

            public IEnumerator GetEnumerator()
            {
                return Base.GetEnumerator();
            }
        }
    }
}
