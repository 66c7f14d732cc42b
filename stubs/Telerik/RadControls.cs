// Stand-in for the Telerik WinForms controls (no registry serves them): thin controls built on the
// standard Windows Forms controls, with only the members that CommodityReader's FormMain uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public enum StripViewButtons { Auto, None }
    public enum RadGroupBoxStyle { Standard, Office }
    public enum GridViewClipboardPasteMode { Enable, Disable }
    public enum PinnedColumnPosition { Left, Right }

    /// <summary>The designer's layout settings for a control; kept, not drawn.</summary>
    public class RootRadElement
    {
        public Rectangle ControlBounds { get; set; }
        public bool Enabled { get; set; } = true;
        public bool StretchVertically { get; set; }
    }

    /// <summary>
    /// Draws its own text, wrapped when TextWrap is set, so that text taller than Mono's button
    /// padding allows still shows.
    /// </summary>
    public class RadButton : Button, ISupportInitialize
    {
        private bool painting;
        public RootRadElement RootElement { get; } = new RootRadElement();
        public bool TextWrap { get; set; }
        public override string Text { get => painting ? "" : base.Text; set => base.Text = value; }

        protected override void OnPaint(PaintEventArgs e)
        {
            painting = true;
            base.OnPaint(e);
            painting = false;
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | (TextWrap ? TextFormatFlags.WordBreak : TextFormatFlags.Default));
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadGroupBox : GroupBox, ISupportInitialize
    {
        public RootRadElement RootElement { get; } = new RootRadElement();
        public RadGroupBoxStyle GroupBoxStyle { get; set; }
        public string HeaderText { get => Text; set => Text = value; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadTextBox : TextBox, ISupportInitialize
    {
        public RootRadElement RootElement { get; } = new RootRadElement();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadPageViewPage : TabPage
    {
        /// <summary>
        /// Only stored; in Telerik it sets the size of the page's tab item.
        /// </summary>
        public SizeF ItemSize { get; set; }
    }

    public class RadPageViewStripElement
    {
        public StripViewButtons StripButtons { get; set; }
        public bool ShowItemCloseButton { get; set; }
    }

    /// <summary>Pages as tabs: Controls.Add adds a page, SelectedPage switches to it.</summary>
    public class RadPageView : TabControl, ISupportInitialize
    {
        private readonly RadPageViewStripElement stripElement = new RadPageViewStripElement();
        public RootRadElement RootElement { get; } = new RootRadElement();
        public RadPageViewPage DefaultPage { get; set; }
        public RadPageViewPage SelectedPage { get => SelectedTab as RadPageViewPage; set => SelectedTab = value; }
        /// <summary>
        /// The index is ignored and the strip settings object always comes back, whose StripButtons
        /// and ShowItemCloseButton change nothing shown; in Telerik GetChildAt returns the root
        /// element's child at that index.
        /// </summary>
        public object GetChildAt(int index) => stripElement;
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadListDataItem
    {
        public RadListDataItem(string text, object value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; set; }
        public object Value { get; set; }
        public override string ToString() => Text;
    }
}

namespace Telerik.WinControls.UI.Data
{
    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(int position) { Position = position; }
        public int Position { get; }
    }

    public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);
}

namespace Telerik.WinControls.UI
{
    using Telerik.WinControls.UI.Data;

    /// <summary>A pick-only list of RadListDataItem; SelectedValue is the selected item's Value.</summary>
    public class RadDropDownList : ComboBox, ISupportInitialize
    {
        public RadDropDownList()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Items = new RadListDataItemCollection(this);
        }

        public new RadListDataItemCollection Items { get; }
        public RootRadElement RootElement { get; } = new RootRadElement();
        /// <summary>
        /// Only stored, with no effect here; Telerik animates the drop-down when it is set.
        /// </summary>
        public bool DropDownAnimationEnabled { get; set; }
        public new event PositionChangedEventHandler SelectedIndexChanged;
        public new RadListDataItem SelectedItem => base.SelectedItem as RadListDataItem;

        public new object SelectedValue
        {
            get => SelectedItem?.Value;
            set => SelectedIndex = Items.Cast<RadListDataItem>().ToList().FindIndex(item => Equals(item.Value, value));
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectedIndexChanged?.Invoke(this, new PositionChangedEventArgs(SelectedIndex));
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// A drop-down list's items. Clearing them deselects first, so that the list raises
    /// SelectedIndexChanged at position -1 when its selected item goes away.
    /// </summary>
    public class RadListDataItemCollection : IEnumerable<RadListDataItem>
    {
        private readonly ComboBox owner;

        public RadListDataItemCollection(ComboBox owner) { this.owner = owner; }

        public int Count => owner.Items.Count;
        public void Add(RadListDataItem item) => owner.Items.Add(item);

        public void Clear()
        {
            if (owner.SelectedIndex >= 0)
                owner.SelectedIndex = -1;
            owner.Items.Clear();
        }

        public IEnumerator<RadListDataItem> GetEnumerator() => owner.Items.Cast<RadListDataItem>().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class RadMenuItem : ToolStripMenuItem
    {
        public RadMenuItem(string text) : base(text) { }
    }

    public class RadDropDownMenu : ContextMenuStrip { }

    public class RadContextMenu : Component
    {
        public RadDropDownMenu DropDown { get; } = new RadDropDownMenu();
        public ToolStripItemCollection Items => DropDown.Items;
    }

    public class ContextMenuOpeningEventArgs : CancelEventArgs
    {
        public RadDropDownMenu ContextMenu { get; set; }
    }

    public delegate void ContextMenuOpeningEventHandler(object sender, ContextMenuOpeningEventArgs e);

    public class TableViewDefinition { }

    /// <summary>A text column bound to the data field of the same name.</summary>
    public class GridViewDataColumn : DataGridViewTextBoxColumn
    {
        public string FieldName { get => DataPropertyName; set => Name = DataPropertyName = value; }
        public bool IsVisible { get => Visible; set => Visible = value; }
        public bool IsPinned { get => Frozen; set => Frozen = value; }
        public int MaxLength { get => MaxInputLength; set => MaxInputLength = value; }
        public int MinWidth { get => MinimumWidth; set => MinimumWidth = value; }
        /// <summary>
        /// MaxWidth, the Allow flags, VisibleInColumnChooser, PinPosition and TextAlignment are
        /// only stored; in Telerik MaxWidth caps the column's width and TextAlignment aligns its
        /// cells' text.
        /// </summary>
        public int MaxWidth { get; set; }
        public bool AllowGroup { get; set; }
        public bool AllowHide { get; set; }
        public bool AllowReorder { get; set; }
        public bool VisibleInColumnChooser { get; set; }
        public PinnedColumnPosition PinPosition { get; set; }
        public ContentAlignment TextAlignment { get; set; }
    }

    public class GridViewTextBoxColumn : GridViewDataColumn { }

    /// <summary>The grid's settings, passed through to the DataGridView underneath.</summary>
    public class GridViewTemplate : ISupportInitialize
    {
        private readonly DataGridView grid;
        internal GridViewTemplate(DataGridView grid) { this.grid = grid; }
        public bool AllowAddNewRow { get => grid.AllowUserToAddRows; set => grid.AllowUserToAddRows = value; }
        public bool AllowColumnReorder { get => grid.AllowUserToOrderColumns; set => grid.AllowUserToOrderColumns = value; }
        public bool AllowEditRow { get => !grid.ReadOnly; set => grid.ReadOnly = !value; }
        public bool AllowRowResize { get => grid.AllowUserToResizeRows; set => grid.AllowUserToResizeRows = value; }
        public bool AutoGenerateColumns { get => grid.AutoGenerateColumns; set => grid.AutoGenerateColumns = value; }
        public bool MultiSelect { get => grid.MultiSelect; set => grid.MultiSelect = value; }
        /// <summary>
        /// AllowDragToGroup, ClipboardPasteMode and ViewDefinition are only stored, with no effect
        /// on the grid, while in Telerik they govern drag grouping, pasting and the view layout.
        /// </summary>
        public bool AllowDragToGroup { get; set; }
        public GridViewClipboardPasteMode ClipboardPasteMode { get; set; }
        public TableViewDefinition ViewDefinition { get; set; }
        public DataGridViewColumnCollection Columns => grid.Columns;
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class GridViewCellInfo
    {
        private readonly DataGridViewCell cell;
        internal GridViewCellInfo(DataGridViewCell cell) { this.cell = cell; }
        public object Value => cell.Value;
    }

    public class GridViewCellCollection
    {
        private readonly DataGridViewRow row;
        internal GridViewCellCollection(DataGridViewRow row) { this.row = row; }
        public GridViewCellInfo this[string columnName] => new GridViewCellInfo(row.Cells[columnName]);
    }

    /// <summary>One row of a RadGridView, over the DataGridView row it shows.</summary>
    public class GridViewRowInfo
    {
        internal GridViewRowInfo(DataGridViewRow row) { Row = row; }
        internal DataGridViewRow Row { get; }
        public object DataBoundItem => Row.DataBoundItem;
        public GridViewCellCollection Cells => new GridViewCellCollection(Row);
        public bool IsSelected { get => Row.Selected; set => Row.Selected = value; }

        public bool IsCurrent
        {
            get => Row.DataGridView?.CurrentRow == Row;
            set { if (value) { Row.DataGridView.CurrentCell = Row.Cells.Cast<DataGridViewCell>().First(c => c.Visible); } }
        }

        public void EnsureVisible() => Row.DataGridView.FirstDisplayedScrollingRowIndex = Row.Index;
        public override bool Equals(object obj) => obj is GridViewRowInfo other && other.Row == Row;
        public override int GetHashCode() => Row.GetHashCode();
    }

    public class GridViewRowCollection
    {
        private readonly DataGridView grid;
        internal GridViewRowCollection(DataGridView grid) { this.grid = grid; }
        public int Count => grid.Rows.Count;
        public GridViewRowInfo this[int index] => new GridViewRowInfo(grid.Rows[index]);
        // A bound row leaves its data source, and the grid drops the row the source reports
        // deleted; Mono's Rows.Remove on a bound grid takes the last row off instead.
        public void Remove(GridViewRowInfo row)
        {
            if (row.DataBoundItem is DataRowView view) view.Delete();
            else grid.Rows.Remove(row.Row);
        }
    }

    /// <summary>
    /// A read-only, whole-row-selecting grid of its DataSource in the designer's columns; a right
    /// click raises ContextMenuOpening and shows the menu that the handler hands back.
    /// </summary>
    public class RadGridView : DataGridView
    {
        public RadGridView()
        {
            MasterTemplate = new GridViewTemplate(this);
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            RowHeadersVisible = false;
            AllowUserToDeleteRows = false;
        }

        public GridViewTemplate MasterTemplate { get; }
        public RootRadElement RootElement { get; } = new RootRadElement();
        /// <summary>
        /// Only stored; in Telerik it picks the theme the grid is drawn with.
        /// </summary>
        public string ThemeName { get; set; }
        public new GridViewRowCollection Rows => new GridViewRowCollection(this);
        public new List<GridViewRowInfo> SelectedRows => base.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index).Select(r => new GridViewRowInfo(r)).ToList();
        public event ContextMenuOpeningEventHandler ContextMenuOpening;

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right)
            {
                // ContextMenu starts null, so nothing shows unless the handler sets a menu;
                // Telerik instead fills it with the grid's default context menu before raising the
                // event.
                var args = new ContextMenuOpeningEventArgs();
                ContextMenuOpening?.Invoke(this, args);
                if (!args.Cancel && args.ContextMenu != null)
                {
                    args.ContextMenu.Show(this, e.Location);
                }
            }
        }
    }
}
