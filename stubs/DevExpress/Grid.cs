// Stand-in for the suite's grid control (DevExpress.XtraGrid: GridControl, GridSplitContainer),
// written from PublicLib's callers. GridControl shows its MainView through a DataGridView in
// virtual mode, with plain strips for the group panel, find panel, filter row, band captions and
// footer; the view (GridView.cs) holds the columns, options and rows as shown.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    public class ViewRepositoryCollection : Collection<BaseView>
    {
        readonly GridControl m_Grid;
        public ViewRepositoryCollection(GridControl grid) { m_Grid = grid; }
        public void AddRange(BaseView[] views) { foreach (BaseView v in views) Add(v); }
        protected override void InsertItem(int index, BaseView item)
        {
            if (item == null || Contains(item)) return;
            base.InsertItem(index, item);
            if (item.GridControl != m_Grid) item.GridControl = m_Grid;
        }
    }

    public class GridControl : UserControl, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;
        internal readonly GridDgv m_Dgv;
        readonly Label m_GroupPanel = new Label();
        readonly Panel m_FindPanel = new Panel(), m_FilterRow = new Panel(), m_BandStrip = new Panel(), m_Footer = new Panel();
        readonly Label m_FindPrompt = new Label();
        readonly TextBox m_FindBox = new TextBox();
        readonly Button m_FindButton = new Button(), m_ClearButton = new Button();
        readonly List<TextBox> m_FilterBoxes = new List<TextBox>();
        internal List<GridColumn> m_Shown = new List<GridColumn>();
        BaseView m_MainView;
        object m_DataSource;
        bool m_InSync, m_SyncPending;
        int m_EditRow;
        GridColumn m_EditCol;

        public GridControl()
        {
            Views = new ViewRepositoryCollection(this);
            m_Dgv = new GridDgv(this) { Dock = DockStyle.Fill };
            m_GroupPanel.Dock = DockStyle.Top; m_GroupPanel.Height = 26; m_GroupPanel.TextAlign = ContentAlignment.MiddleLeft;
            m_GroupPanel.BackColor = SystemColors.ControlDark; m_GroupPanel.ForeColor = SystemColors.ControlLightLight; m_GroupPanel.Padding = new Padding(6, 0, 0, 0);
            m_FindPanel.Dock = DockStyle.Top; m_FindPanel.Height = 30; m_FindPanel.Visible = false;
            m_FindPrompt.AutoSize = true; m_FindPrompt.Location = new Point(4, 8); m_FindPrompt.ForeColor = Color.Gray;
            m_FindBox.Width = 200;
            m_FindButton.AutoSize = m_ClearButton.AutoSize = true;
            m_FindPanel.Controls.AddRange(new Control[] { m_FindPrompt, m_FindBox, m_FindButton, m_ClearButton });
            m_FindBox.TextChanged += (s, e) => { GridView v = View; if (v != null && !m_InSync) v.FindFilterText = m_FindBox.Text; };
            m_FindButton.Click += (s, e) => { if (View != null) View.FindFilterText = m_FindBox.Text; };
            m_ClearButton.Click += (s, e) => m_FindBox.Text = "";
            m_FilterRow.Dock = DockStyle.Top; m_FilterRow.Height = 24; m_FilterRow.Visible = false; m_FilterRow.BackColor = SystemColors.Info;
            m_BandStrip.Dock = DockStyle.Top; m_BandStrip.Height = 22; m_BandStrip.Visible = false;
            m_Footer.Dock = DockStyle.Bottom; m_Footer.Height = 22; m_Footer.Visible = false;
            EnableDoubleBuffer(m_BandStrip); EnableDoubleBuffer(m_Footer);
            m_BandStrip.Paint += (s, e) => PaintBands(e.Graphics);
            m_Footer.Paint += (s, e) => PaintFooter(e.Graphics);
            Controls.Add(m_Dgv); Controls.Add(m_Footer); Controls.Add(m_BandStrip); Controls.Add(m_FilterRow); Controls.Add(m_FindPanel); Controls.Add(m_GroupPanel);
            foreach (Control c in new Control[] { m_GroupPanel, m_BandStrip, m_Footer })
            {
                Control strip = c;
                strip.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) RaisePopup(new Point(e.X + strip.Left, e.Y + strip.Top)); };
                strip.MouseDown += (s, e) => { if (strip == m_Footer && e.Button == MouseButtons.Right) FocusColumnAt(e.X); };
            }
            Size = new Size(400, 200);
        }

        static void EnableDoubleBuffer(Control c)
        {
            typeof(Control).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(c, true, null);
        }

        #region public surface
        public ViewRepositoryCollection Views { get; private set; }
        public ViewRepositoryCollection ViewCollection { get { return Views; } }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public object MenuManager { get; set; }
        /// <summary>
        /// LookAndFeel is stored but never applied to the grid. DevExpress paints the grid by its
        /// skin or style.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        /// <summary>
        /// Setting FocusedView does nothing here, and reading it always gives MainView. In
        /// DevExpress, the setter moves focus to the given view, such as a detail view.
        /// </summary>
        public BaseView FocusedView { get { return MainView; } set { } }
        public BaseView DefaultView { get { return MainView; } }
        internal GridView View { get { return m_MainView as GridView; } }

        public BaseView MainView
        {
            get { return m_MainView; }
            set
            {
                m_MainView = value;
                if (value != null && !Views.Contains(value)) Views.Add(value);
                if (value is GridView) { ((GridView)value).m_ColumnsDirty = true; ((GridView)value).m_RowsDirty = true; }
                SyncNow(View);
            }
        }

        /// <summary>A DataTable or DataView; changes to its rows show at once.</summary>
        public object DataSource
        {
            get { return m_DataSource; }
            set
            {
                Subscribe(false);
                m_DataSource = value;
                Subscribe(true);
                foreach (BaseView v in Views) if (v is GridView) { ((GridView)v).m_Focused = 0; ((GridView)v).m_ColumnsDirty = true; ((GridView)v).OnDataChanged(); }
                SyncNow(View);
            }
        }

        public void BeginInit() { }
        public void EndInit() { ScheduleSync(View); }
        #endregion

        #region data source events
        DataTable SourceTable { get { return m_DataSource is DataView ? ((DataView)m_DataSource).Table : m_DataSource as DataTable; } }

        void Subscribe(bool on)
        {
            DataTable t = SourceTable;
            if (t != null)
            {
                if (on) { t.RowChanged += OnRowEvent; t.RowDeleted += OnRowEvent; t.TableCleared += OnTableEvent; t.Columns.CollectionChanged += OnColumnsEvent; }
                else { t.RowChanged -= OnRowEvent; t.RowDeleted -= OnRowEvent; t.TableCleared -= OnTableEvent; t.Columns.CollectionChanged -= OnColumnsEvent; }
            }
            DataView dv = m_DataSource as DataView;
            if (dv != null) { if (on) dv.ListChanged += OnListChanged; else dv.ListChanged -= OnListChanged; }
        }

        void DataChanged() { foreach (BaseView v in Views) if (v is GridView) ((GridView)v).OnDataChanged(); }
        void OnRowEvent(object s, DataRowChangeEventArgs e) { DataChanged(); }
        void OnTableEvent(object s, DataTableClearEventArgs e) { DataChanged(); }
        void OnColumnsEvent(object s, CollectionChangeEventArgs e) { DataChanged(); }
        void OnListChanged(object s, ListChangedEventArgs e) { if (e.ListChangedType == ListChangedType.Reset) DataChanged(); }
        #endregion

        #region syncing the view into the DataGridView
        internal void ScheduleSync(GridView v)
        {
            if (v == null || v != m_MainView || !IsHandleCreated || m_SyncPending || IsDisposed) return;
            m_SyncPending = true;
            BeginInvoke((Action)(() =>
            {
                m_SyncPending = false;
                try { if (!IsDisposed) SyncNow(View); } catch (Exception ex) { Console.Error.WriteLine("GRIDSYNC " + ex); }
            }));
        }

        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); SyncNow(View); }

        /// <summary>Shows the view's current state: strips, columns, row count, focus, footer.</summary>
        internal void SyncNow(GridView v)
        {
            if (v == null || v != m_MainView || m_InSync) return;
            m_InSync = true;
            try
            {
                if (!v.OptionsFind.AlwaysVisible && v.FindFilterText.Length > 0) { m_FindBox.Text = ""; v.FindFilterText = ""; }
                if (!v.OptionsView.ShowAutoFilterRow && v.m_AutoFilter.Values.Any(x => x.Length > 0)) v.ClearColumnsFilter();
                bool rowsChanged = v.m_RowsDirty;
                if ((rowsChanged || v.m_ColumnsDirty) && v.m_Editor != null) HideCellEditor(v, true);
                List<KeyValuePair<DataRow, GridColumn>> keep = rowsChanged && v.OptionsSelection.MultiSelect && v.m_Rows.Count == m_Dgv.RowCount
                    ? SelectedCellList(true).Select(p => new KeyValuePair<DataRow, GridColumn>(v.m_Rows[p.Key], p.Value)).ToList() : null;
                v.EnsureRows();
                m_GroupPanel.Visible = v.OptionsView.ShowGroupPanel;
                // The group panel only shows text. Headers cannot be dragged onto it to group by a
                // column, as they can in DevExpress.
                m_GroupPanel.Text = v.GroupCount == 0 ? GridLocalizer.Get(GridStringId.GroupPanelText)
                    : "[ " + string.Join(" ] > [ ", v.GroupedColumns.Select(c => c.GetCaption())) + " ]";
                // The find panel shows only when AlwaysVisible is set. In DevExpress, Ctrl+F also
                // opens it when the view allows a find panel, and this stub does not handle that
                // key.
                m_FindPanel.Visible = v.OptionsFind.AlwaysVisible;
                m_FindPrompt.Text = GridLocalizer.Get(GridStringId.FindNullPrompt);
                m_FindButton.Text = GridLocalizer.Get(GridStringId.FindControlFindButton);
                m_ClearButton.Text = GridLocalizer.Get(GridStringId.FindControlClearButton);
                m_FindBox.Location = new Point(m_FindPrompt.Right + 6, 4);
                m_FindButton.Location = new Point(m_FindBox.Right + 4, 3);
                m_ClearButton.Location = new Point(m_FindButton.Right + 2, 3);
                if (m_FindBox.Text != v.FindFilterText) m_FindBox.Text = v.FindFilterText;
                m_FilterRow.Visible = v.OptionsView.ShowAutoFilterRow;
                m_BandStrip.Visible = v is BandedGridView && ((BandedGridView)v).Bands.Count > 0;
                m_Footer.Visible = v.OptionsView.ShowFooter;

                GridOptionsSelection sel = v.OptionsSelection;
                DataGridViewSelectionMode mode = sel.MultiSelect && sel.MultiSelectMode == GridMultiSelectMode.CellSelect ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
                if (m_Dgv.SelectionMode != mode) { m_Dgv.ClearSelection(); m_Dgv.SelectionMode = mode; }
                m_Dgv.MultiSelect = sel.MultiSelect;
                m_Dgv.AllowUserToResizeColumns = v.OptionsCustomization.AllowColumnResizing;
                m_Dgv.RowHeadersVisible = v.OptionsView.ShowIndicator;
                if (v.m_ColumnsDirty) RebuildColumns(v);
                if (m_Dgv.RowCount != v.m_Rows.Count) { m_Dgv.RowCount = v.m_Rows.Count; rowsChanged = true; }
                foreach (DataGridViewColumn dc in m_Dgv.Columns)
                {
                    GridColumn c = m_Shown[dc.Index];
                    dc.HeaderCell.SortGlyphDirection = c.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : c.SortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
                }
                FitColumns();
                PushFocusCore(v);
                if (keep != null && keep.Count > 0)
                {
                    // The selection follows its rows to where they are shown now.
                    m_Dgv.ClearSelection();
                    foreach (KeyValuePair<DataRow, GridColumn> p in keep)
                    {
                        int r = v.m_Rows.IndexOf(p.Key), c = m_Shown.IndexOf(p.Value);
                        if (r < 0 || r >= m_Dgv.RowCount) continue;
                        if (m_Dgv.SelectionMode == DataGridViewSelectionMode.FullRowSelect) m_Dgv.Rows[r].Selected = true;
                        else if (c >= 0 && c < m_Dgv.Columns.Count) m_Dgv[c, r].Selected = true;
                    }
                }
                if (rowsChanged && m_Dgv.SelectedCells.Count == 0 && m_Dgv.CurrentCell != null) m_Dgv.CurrentCell.Selected = true;
                if (v.m_TopRequest >= 0) { SetTopRow(v.m_TopRequest); }
            }
            finally { m_InSync = false; }
            m_Dgv.Invalidate();
            m_Footer.Invalidate();
            m_BandStrip.Invalidate();
            LayoutFilterBoxes();
            (v.CustomizationForm?.Tag as Action)?.Invoke();
        }

        void RebuildColumns(GridView v)
        {
            v.m_ColumnsDirty = false;
            m_Shown = v.VisibleColumnList();
            DataTable t = SourceTable;
            m_Dgv.Columns.Clear();
            m_Dgv.EnableHeadersVisualStyles = !v.Appearance.HeaderPanel.Options.UseBackColor;
            if (v.Appearance.HeaderPanel.Options.UseBackColor) m_Dgv.ColumnHeadersDefaultCellStyle.BackColor = v.Appearance.HeaderPanel.BackColor;
            if (v.ColumnPanelRowHeight > 0) m_Dgv.ColumnHeadersHeight = Math.Max(v.ColumnPanelRowHeight, 18);
            if (v.RowHeight > 0 && m_Dgv.RowTemplate.Height != v.RowHeight) { m_Dgv.RowCount = 0; m_Dgv.RowTemplate.Height = v.RowHeight; }
            foreach (GridColumn c in m_Shown)
            {
                bool check = GridView.IsCheckColumn(c, t);
                DataGridViewColumn dc = check ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                dc.HeaderText = c.GetCaption();
                dc.Width = c.Width;
                dc.SortMode = DataGridViewColumnSortMode.Programmatic;
                dc.Resizable = c.OptionsColumn.FixedWidth || !c.OptionsColumn.AllowSize ? DataGridViewTriState.False : DataGridViewTriState.True;
                dc.ReadOnly = true;
                Type type = t != null && t.Columns.Contains(c.FieldName) ? t.Columns[c.FieldName].DataType : typeof(string);
                bool numeric = type != typeof(string) && (type.IsPrimitive || type == typeof(decimal)) && type != typeof(bool);
                HorzAlignment h = c.AppearanceCell.Options.UseTextOptions ? c.AppearanceCell.TextOptions.HAlignment
                    : c.ColumnEdit != null && c.ColumnEdit.Appearance.Options.UseTextOptions ? c.ColumnEdit.Appearance.TextOptions.HAlignment
                    : numeric ? HorzAlignment.Far : HorzAlignment.Default;
                dc.DefaultCellStyle.Alignment = Align(h);
                if (c.AppearanceCell.Options.UseFont && c.AppearanceCell.Font != null) dc.DefaultCellStyle.Font = c.AppearanceCell.Font;
                if (c.AppearanceHeader.Options.UseTextOptions) dc.HeaderCell.Style.Alignment = Align(c.AppearanceHeader.TextOptions.HAlignment);
                if (c.AppearanceHeader.Options.UseFont && c.AppearanceHeader.Font != null) dc.HeaderCell.Style.Font = c.AppearanceHeader.Font;
                dc.Tag = c;
                m_Dgv.Columns.Add(dc);
            }
            foreach (TextBox b in m_FilterBoxes) { m_FilterRow.Controls.Remove(b); b.Dispose(); }
            m_FilterBoxes.Clear();
            foreach (GridColumn c in m_Shown)
            {
                GridColumn col = c;
                TextBox box = new TextBox { BorderStyle = BorderStyle.FixedSingle, Visible = c.OptionsFilter.AllowAutoFilter };
                string text;
                if (v.m_AutoFilter.TryGetValue(c, out text)) box.Text = text;
                box.TextChanged += (s, e) => { if (!m_InSync) View?.SetAutoFilter(col, box.Text); };
                m_FilterBoxes.Add(box);
                m_FilterRow.Controls.Add(box);
            }
        }

        static DataGridViewContentAlignment Align(HorzAlignment h)
        {
            return h == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : h == HorzAlignment.Far ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
        }

        /// <summary>ColumnAutoWidth: the columns share the width in proportion to their Width (fixed ones keep theirs).</summary>
        internal void FitColumns()
        {
            GridView v = View;
            if (v == null || m_Dgv.Columns.Count != m_Shown.Count) return;
            bool old = m_InSync;
            m_InSync = true;
            try
            {
                if (!v.OptionsView.ColumnAutoWidth) { for (int i = 0; i < m_Shown.Count; i++) m_Dgv.Columns[i].Width = m_Shown[i].Width; return; }
                int avail = m_Dgv.ClientSize.Width - (m_Dgv.RowHeadersVisible ? m_Dgv.RowHeadersWidth : 0) - 2;
                if (m_Dgv.RowCount * m_Dgv.RowTemplate.Height + m_Dgv.ColumnHeadersHeight > m_Dgv.ClientSize.Height) avail -= SystemInformation.VerticalScrollBarWidth;
                int fix = m_Shown.Where(c => c.OptionsColumn.FixedWidth).Sum(c => c.Width), rest = m_Shown.Where(c => !c.OptionsColumn.FixedWidth).Sum(c => c.Width);
                for (int i = 0; i < m_Shown.Count; i++)
                {
                    GridColumn c = m_Shown[i];
                    int w = c.OptionsColumn.FixedWidth || rest == 0 || avail - fix <= 20 ? c.Width : Math.Max(20, c.Width * (avail - fix) / rest);
                    if (m_Dgv.Columns[i].Width != w) m_Dgv.Columns[i].Width = w;
                }
            }
            finally { m_InSync = old; }
        }

        internal void OnUserColumnWidth(int index)
        {
            if (m_InSync || index < 0 || index >= m_Shown.Count) return;
            m_Shown[index].SetWidthFromUser(m_Dgv.Columns[index].Width);
            LayoutStrips();
        }

        internal void LayoutStrips() { LayoutFilterBoxes(); m_Footer.Invalidate(); m_BandStrip.Invalidate(); }

        /// <summary>Left edge (in this control) of the shown column i, following horizontal scrolling.</summary>
        int ColumnX(int i)
        {
            int x = m_Dgv.Left + (m_Dgv.RowHeadersVisible ? m_Dgv.RowHeadersWidth : 0) - m_Dgv.HorizontalScrollingOffset;
            for (int k = 0; k < i && k < m_Dgv.Columns.Count; k++) x += m_Dgv.Columns[k].Width;
            return x;
        }

        void LayoutFilterBoxes()
        {
            if (!m_FilterRow.Visible) return;
            for (int i = 0; i < m_FilterBoxes.Count && i < m_Dgv.Columns.Count; i++)
                m_FilterBoxes[i].Bounds = new Rectangle(ColumnX(i), 1, m_Dgv.Columns[i].Width - 1, m_FilterRow.Height - 2);
        }

        void PaintBands(Graphics g)
        {
            BandedGridView v = View as BandedGridView;
            if (v == null) return;
            g.Clear(SystemColors.Control);
            foreach (GridBand b in v.Bands)
            {
                List<int> idx = Enumerable.Range(0, Math.Min(m_Shown.Count, m_Dgv.Columns.Count)).Where(i => (m_Shown[i] as BandedGridColumn)?.OwnerBand == b).ToList();
                if (!b.Visible || idx.Count == 0) continue;
                int x = ColumnX(idx.Min()), w = ColumnX(idx.Max()) + m_Dgv.Columns[idx.Max()].Width - x;
                Rectangle r = new Rectangle(x - m_BandStrip.Left, 0, w - 1, m_BandStrip.Height - 1);
                g.DrawRectangle(SystemPens.ControlDark, r);
                TextRenderer.DrawText(g, b.Caption, Font, r, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        void PaintFooter(Graphics g)
        {
            GridView v = View;
            if (v == null) return;
            g.Clear(SystemColors.Control);
            for (int i = 0; i < m_Shown.Count && i < m_Dgv.Columns.Count; i++)
            {
                Rectangle r = new Rectangle(ColumnX(i), 1, m_Dgv.Columns[i].Width - 1, m_Footer.Height - 3);
                string text = SummaryText(v, m_Shown[i]);
                if (text.Length == 0) continue;
                g.DrawRectangle(SystemPens.ControlDark, r);
                TextRenderer.DrawText(g, text, Font, r, ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        /// <summary>The footer text of a column: its summary over the rows shown, formatted by DisplayFormat (else the column's format).</summary>
        internal static string SummaryText(GridView v, GridColumn c)
        {
            SummaryItemType type = c.SummaryItem.SummaryType;
            // A Custom summary always shows empty text here. DevExpress raises the view's
            // CustomSummaryCalculate event so that code can supply the value.
            if (type == SummaryItemType.None || type == SummaryItemType.Custom) return "";
            string field = c.SummaryItem.FieldName.Length > 0 ? c.SummaryItem.FieldName : c.FieldName;
            v.EnsureRows();
            List<object> values = v.m_Rows.Select(r => r.Table.Columns.Contains(field) ? r[field] : null).Where(x => x != null && !(x is DBNull)).ToList();
            object result = null;
            if (type == SummaryItemType.Count) result = v.m_Rows.Count;
            else if (type == SummaryItemType.Sum || type == SummaryItemType.Average)
            {
                decimal sum = 0; int n = 0;
                foreach (object x in values) { try { sum += Convert.ToDecimal(x, CultureInfo.CurrentCulture); n++; } catch { } }
                result = type == SummaryItemType.Sum ? sum : (n == 0 ? 0m : sum / n);
            }
            else if (values.Count > 0)
            {
                result = values[0];
                foreach (object x in values)
                {
                    int cmp; try { cmp = ((IComparable)x).CompareTo(result); } catch { cmp = string.Compare(x.ToString(), result.ToString(), StringComparison.CurrentCulture); }
                    if (type == SummaryItemType.Max ? cmp > 0 : cmp < 0) result = x;
                }
            }
            if (result == null) return "";
            string fmt = c.SummaryItem.DisplayFormat;
            if (!string.IsNullOrEmpty(fmt))
            {
                try { return fmt.Contains("{") ? string.Format(fmt, result) : string.Format("{0:" + fmt + "}", result); } catch { }
            }
            string label = type == SummaryItemType.Average ? "AVG" : type.ToString().ToUpperInvariant();
            string text = type == SummaryItemType.Count ? result.ToString() : v.FormatValue(c, result);
            if (type == SummaryItemType.Average && c.DisplayFormat.FormatString.Length == 0 && !(c.ColumnEdit is RepositoryItemTextEdit && ((RepositoryItemTextEdit)c.ColumnEdit).Mask.EditMask.Length > 0))
                text = ((decimal)result).ToString("#,0.##", CultureInfo.CurrentCulture);
            return label + "=" + text;
        }
        #endregion

        #region focus and selection
        internal void PushFocus(GridView v, bool rowChanged)
        {
            if (v != m_MainView || m_InSync) return;
            if (v.m_ColumnsDirty || m_Dgv.RowCount != v.m_Rows.Count) { SyncNow(v); return; }
            m_InSync = true;
            try { PushFocusCore(v); } finally { m_InSync = false; }
            m_Dgv.Invalidate();
        }

        void PushFocusCore(GridView v)
        {
            int row = v.m_Focused, col = m_Shown.IndexOf(v.FocusedColumn);
            if (row < 0 || row >= m_Dgv.RowCount || m_Dgv.Columns.Count == 0) return;
            if (col < 0) col = m_Dgv.CurrentCell != null ? Math.Min(m_Dgv.CurrentCell.ColumnIndex, m_Dgv.Columns.Count - 1) : 0;
            if (m_Dgv.CurrentCell == null || m_Dgv.CurrentCell.RowIndex != row || m_Dgv.CurrentCell.ColumnIndex != col)
            {
                try { m_Dgv.CurrentCell = m_Dgv[col, row]; } catch (InvalidOperationException) { }
            }
        }

        internal void OnDgvCurrentCellChanged()
        {
            GridView v = View;
            m_FocusStamp++;
            if (v == null || m_InSync || m_Dgv.CurrentCell == null) return;
            int prev = v.m_Focused;
            v.m_Focused = m_Dgv.CurrentCell.RowIndex;
            if (m_Dgv.CurrentCell.ColumnIndex < m_Shown.Count) v.m_FocusedColumn = m_Shown[m_Dgv.CurrentCell.ColumnIndex];
            if (prev != v.m_Focused) v.RaiseFocusedRowChanged(prev);
        }

        internal int GetTopRow() { return m_Dgv.RowCount == 0 ? 0 : Math.Max(0, m_Dgv.TopRow); }
        internal void SetTopRow(int row)
        {
            GridView v = View;
            if (v != null) v.m_TopRequest = -1;
            if (m_Dgv.RowCount == 0) return;
            try { m_Dgv.TopRow = Math.Max(0, Math.Min(row, m_Dgv.RowCount - 1)); } catch (InvalidOperationException) { }
            LayoutStrips();
        }

        bool RowsInSync { get { GridView v = View; return v != null && !v.m_RowsDirty && m_Dgv.RowCount == v.m_Rows.Count && m_Dgv.Columns.Count == m_Shown.Count; } }

        internal int[] SelectedRowHandles(bool anyState = false)
        {
            if (!anyState && !RowsInSync) return new int[0];
            IEnumerable<int> rows = m_Dgv.SelectionMode == DataGridViewSelectionMode.FullRowSelect
                ? m_Dgv.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index)
                : m_Dgv.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex);
            return rows.Where(r => r >= 0).Distinct().OrderBy(r => r).ToArray();
        }

        internal List<KeyValuePair<int, GridColumn>> SelectedCellList(bool anyState = false)
        {
            List<KeyValuePair<int, GridColumn>> list = new List<KeyValuePair<int, GridColumn>>();
            if (!anyState && !RowsInSync) return list;
            if (m_Dgv.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
            {
                foreach (int r in SelectedRowHandles(anyState)) foreach (GridColumn c in m_Shown) list.Add(new KeyValuePair<int, GridColumn>(r, c));
            }
            else
            {
                foreach (DataGridViewCell cell in m_Dgv.SelectedCells)
                    if (cell.RowIndex >= 0 && cell.ColumnIndex < m_Shown.Count) list.Add(new KeyValuePair<int, GridColumn>(cell.RowIndex, m_Shown[cell.ColumnIndex]));
                list = list.OrderBy(p => p.Key).ThenBy(p => m_Shown.IndexOf(p.Value)).ToList();
            }
            return list;
        }

        internal bool CellSelected(int row, GridColumn c)
        {
            int i = m_Shown.IndexOf(c);
            if (!View.OptionsSelection.MultiSelect || i < 0 || i >= m_Dgv.Columns.Count || row < 0 || row >= m_Dgv.RowCount) return false;
            DataGridViewRow r = m_Dgv.Rows[row];
            return r.Selected || r.Cells[i].Selected;
        }

        internal void SelectRowHandle(int row, bool select)
        {
            if (!RowsInSync) SyncNow(View);
            if (row == -1) m_Dgv.ClearSelection();
            else if (row == int.MaxValue) m_Dgv.SelectAll();
            else if (row >= 0 && row < m_Dgv.RowCount) m_Dgv.Rows[row].Selected = select;
        }
        #endregion

        #region hit test and popup
        internal GridHitInfo HitTestView(GridView v, Point pt)
        {
            GridHitInfo hi = new GridHitInfo { HitPoint = pt };
            if (v != m_MainView) return hi;
            if (m_Footer.Visible && m_Footer.Bounds.Contains(pt)) { hi.HitTest = GridHitTest.FixedFooter; hi.Column = ColumnAt(pt.X); return hi; }
            if (m_GroupPanel.Visible && m_GroupPanel.Bounds.Contains(pt)) { hi.HitTest = GridHitTest.GroupPanel; return hi; }
            if (m_BandStrip.Visible && m_BandStrip.Bounds.Contains(pt))
            {
                hi.HitTest = GridHitTest.Band;
                hi.Band = (ColumnAt(pt.X) as BandedGridColumn)?.OwnerBand;
                return hi;
            }
            if (!m_Dgv.Bounds.Contains(pt)) return hi;
            DataGridView.HitTestInfo h = m_Dgv.HitTest(pt.X - m_Dgv.Left, pt.Y - m_Dgv.Top);
            GridColumn col = h.ColumnIndex >= 0 && h.ColumnIndex < m_Shown.Count ? m_Shown[h.ColumnIndex] : null;
            switch (h.Type)
            {
                case DataGridViewHitTestType.Cell: hi.HitTest = GridHitTest.RowCell; hi.RowHandle = h.RowIndex; hi.Column = col; break;
                case DataGridViewHitTestType.ColumnHeader: hi.HitTest = GridHitTest.Column; hi.Column = col; break;
                case DataGridViewHitTestType.RowHeader: hi.HitTest = GridHitTest.RowIndicator; hi.RowHandle = h.RowIndex; break;
                case DataGridViewHitTestType.TopLeftHeader: hi.HitTest = GridHitTest.ColumnPanel; break;
                default: hi.HitTest = GridHitTest.EmptyRow; break;
            }
            return hi;
        }

        GridColumn ColumnAt(int x)
        {
            for (int i = 0; i < m_Shown.Count && i < m_Dgv.Columns.Count; i++)
                if (x >= ColumnX(i) && x < ColumnX(i) + m_Dgv.Columns[i].Width) return m_Shown[i];
            return null;
        }

        void FocusColumnAt(int x) { GridColumn c = ColumnAt(x); if (c != null && View != null) View.m_FocusedColumn = c; }

        /// <summary>A right-click: focuses what was clicked (keeping a selection it falls in), then raises PopupMenuShowing.</summary>
        internal void RaisePopup(Point pt)
        {
            GridView v = View;
            if (v == null) return;
            GridHitInfo hi = HitTestView(v, pt);
            GridMenuType type = hi.HitTest == GridHitTest.Column ? GridMenuType.Column : hi.InFooter ? GridMenuType.Summary : hi.InRow ? GridMenuType.Row : GridMenuType.User;
            v.RaisePopup(new PopupMenuShowingEventArgs(hi, pt, type));
        }

        internal void OnDgvRightDown(Point dgvPt)
        {
            GridView v = View;
            GridHitInfo hi = HitTestView(v, new Point(dgvPt.X + m_Dgv.Left, dgvPt.Y + m_Dgv.Top));
            if (v.m_Editor != null) HideCellEditor(v, true);
            if (hi.RowHandle < 0 || (hi.HitTest != GridHitTest.RowCell && hi.HitTest != GridHitTest.RowIndicator)) return;
            int col = hi.Column != null ? m_Shown.IndexOf(hi.Column) : (m_Dgv.CurrentCell != null ? m_Dgv.CurrentCell.ColumnIndex : 0);
            bool selected = col >= 0 && col < m_Dgv.Columns.Count && (m_Dgv.Rows[hi.RowHandle].Selected || m_Dgv[col, hi.RowHandle].Selected);
            if (selected)
            {
                int prev = v.m_Focused;
                v.m_Focused = hi.RowHandle;
                if (hi.Column != null) v.m_FocusedColumn = hi.Column;
                if (prev != v.m_Focused) v.RaiseFocusedRowChanged(prev);
            }
            else if (col >= 0 && col < m_Dgv.Columns.Count) m_Dgv.CurrentCell = m_Dgv[col, hi.RowHandle];
        }
        #endregion

        #region input from the DataGridView
        int m_FocusStamp, m_DownStamp;
        /// <summary>Before the DataGridView handles a press: closes the editor and notes the focus, so a click can tell whether its cell was already focused.</summary>
        internal void OnDgvMouseDown()
        {
            GridView v = View;
            m_DownStamp = m_FocusStamp;
            if (v?.m_Editor != null) HideCellEditor(v, true);
        }

        internal void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            GridView v = View;
            if (v == null || e.Button != MouseButtons.Left) return;
            if (e.RowIndex < 0 && e.ColumnIndex >= 0 && e.ColumnIndex < m_Shown.Count)
            {
                GridColumn c = m_Shown[e.ColumnIndex];
                if (c.OptionsColumn.AllowSort == DefaultBoolean.False || !v.OptionsCustomization.AllowSort) return;
                // A header click without Shift only switches the column between Ascending and
                // Descending and clears the other sorted columns. In DevExpress, Ctrl+click
                // removes the column's sorting, and this stub has no such case.
                ColumnSortOrder next = c.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
                if ((ModifierKeys & Keys.Shift) == 0) foreach (GridColumn o in v.m_SortList.ToList()) if (o != c) o.SortOrder = ColumnSortOrder.None;
                c.SortOrder = next;
                return;
            }
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.ColumnIndex >= m_Shown.Count) return;
            GridColumn col = m_Shown[e.ColumnIndex];
            v.RaiseClick();
            if (!v.IsEditableColumn(col)) return;
            if (GridView.IsCheckColumn(col, SourceTable)) ToggleCheck(v, e.RowIndex, col);
            else if ((ModifierKeys & (Keys.Shift | Keys.Control)) == 0 && (v.OptionsBehavior.EditorShowMode != EditorShowMode.Default || m_DownStamp == m_FocusStamp)) ShowCellEditor(v, null);
        }

        /// <summary>While the column chooser is open, a header dragged onto it hides that column.</summary>
        internal void OnDgvMouseMove(MouseEventArgs e, Point down)
        {
            GridView v = View;
            if (v == null || e.Button != MouseButtons.Left || v.CustomizationForm == null || !v.CustomizationForm.Visible) return;
            if (Math.Abs(e.X - down.X) + Math.Abs(e.Y - down.Y) < 8) return;
            DataGridView.HitTestInfo h = m_Dgv.HitTest(down.X, down.Y);
            if (h.Type == DataGridViewHitTestType.ColumnHeader && h.ColumnIndex >= 0 && h.ColumnIndex < m_Shown.Count) m_Dgv.DoDragDrop(m_Shown[h.ColumnIndex], DragDropEffects.Move);
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); m_Dgv.Focus(); }

        internal void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            GridView v = View;
            if (v == null || e.RowIndex < 0 || e.ColumnIndex < 0 || e.ColumnIndex >= m_Shown.Count) return;
            if (v.OptionsEditForm.ShowOnDoubleClick == DefaultBoolean.True && v.OptionsBehavior.EditingMode != GridEditingMode.Default && v.OptionsBehavior.EditingMode != GridEditingMode.Inplace) { v.ShowEditForm(); return; }
            if (v.m_Editor == null && !GridView.IsCheckColumn(m_Shown[e.ColumnIndex], SourceTable)) ShowCellEditor(v, null);
        }

        internal void ToggleCheck(GridView v, int row, GridColumn c)
        {
            object cur = v.GetRowCellValue(row, c);
            v.SetCellValue(row, c, v.CheckValue(c, !GridView.IsChecked(c, cur)));
        }

        /// <summary>Enter: raises KeyPress, then moves to the next column when EnterMoveNextColumn.</summary>
        internal void OnEnterKey()
        {
            GridView v = View;
            if (v == null) return;
            if (v.m_Editor != null) HideCellEditor(v, true);
            KeyPressEventArgs kp = new KeyPressEventArgs('\r');
            v.RaiseKeyPress(kp);
            if (!kp.Handled && v.OptionsNavigation.EnterMoveNextColumn && !IsDisposed) MoveNextColumn(v);
        }

        internal void MoveNextColumn(GridView v)
        {
            int i = m_Shown.IndexOf(v.FocusedColumn);
            if (i + 1 < m_Shown.Count) v.FocusedColumn = m_Shown[i + 1];
            else if (v.FocusedRowHandle + 1 < v.RowCount && m_Shown.Count > 0) { v.m_FocusedColumn = m_Shown[0]; v.FocusedRowHandle = v.FocusedRowHandle + 1; }
        }

        internal void OnDgvKeyPress(KeyPressEventArgs e)
        {
            GridView v = View;
            if (v == null || e.KeyChar == '\r') return;
            v.RaiseKeyPress(e);
            if (e.Handled || char.IsControl(e.KeyChar) || e.KeyChar == ' ' && IsCheck(v.FocusedColumn)) return;
            if (v.IsEditableColumn(v.FocusedColumn) && !IsCheck(v.FocusedColumn)) { e.Handled = true; ShowCellEditor(v, e.KeyChar.ToString()); }
        }

        bool IsCheck(GridColumn c) { return c != null && GridView.IsCheckColumn(c, SourceTable); }

        internal void OnDgvKeyDown(KeyEventArgs e)
        {
            GridView v = View;
            if (v == null) return;
            v.RaiseKeyDown(e);
            if (e.Handled) return;
            if (e.KeyCode == Keys.Space && IsCheck(v.FocusedColumn) && v.IsEditableColumn(v.FocusedColumn) && v.FocusedRowHandle >= 0)
            { ToggleCheck(v, v.FocusedRowHandle, v.FocusedColumn); e.Handled = true; }
            else if (e.KeyCode == Keys.F2) { ShowCellEditor(v, null); e.Handled = true; }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            GridView v = View;
            if (v != null && v.m_Editor != null && v.m_Editor.ContainsFocus)
            {
                if (keyData == Keys.Enter) { OnEnterKey(); return true; }
                if (keyData == Keys.Escape) { HideCellEditor(v, false); return true; }
                if (keyData == Keys.Tab) { HideCellEditor(v, true); MoveNextColumn(v); return true; }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region in-place editor
        /// <summary>Opens a stand-in editor (TextEdit, or DateEdit for dates) over the focused cell; it is a child of this control.</summary>
        internal void ShowCellEditor(GridView v, string initial)
        {
            if (v != m_MainView || v.m_Editor != null) return;
            if (!RowsInSync) SyncNow(v);
            GridColumn c = v.FocusedColumn;
            int row = v.FocusedRowHandle, col = m_Shown.IndexOf(c);
            if (row < 0 || col < 0 || !v.IsEditableColumn(c) || IsCheck(c)) return;
            PushFocus(v, false);
            Rectangle r = m_Dgv.GetCellDisplayRectangle(col, row, false);
            if (r.Width <= 0 || r.Height <= 0) return;
            object value = v.GetRowCellValue(row, c);
            DataTable t = SourceTable;
            bool date = c.ColumnEdit is RepositoryItemDateEdit || value is DateTime || (t != null && t.Columns.Contains(c.FieldName) && t.Columns[c.FieldName].DataType == typeof(DateTime));
            // Any other ColumnEdit still gets a plain TextEdit here. DevExpress opens the editor
            // that the column's repository item describes.
            TextEdit ed = date ? new DateEdit() : new TextEdit();
            ed.EditValue = value is DBNull ? null : value;
            ed.Font = m_Dgv.Font;
            if (initial != null) ed.Text = initial;
            ed.InnerTextBox.TextAlign = m_Dgv.Columns[col].DefaultCellStyle.Alignment == DataGridViewContentAlignment.MiddleRight ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            ed.Bounds = new Rectangle(m_Dgv.Left + r.X, m_Dgv.Top + r.Y, r.Width, Math.Max(r.Height, ed.InnerTextBox.PreferredHeight));
            v.m_Editor = ed; m_EditRow = row; m_EditCol = c;
            Controls.Add(ed);
            ed.BringToFront();
            ed.InnerTextBox.Focus();
            if (initial != null) ed.InnerTextBox.SelectionStart = ed.InnerTextBox.Text.Length; else ed.InnerTextBox.SelectAll();
            ed.Leave += (s, e) => { if (v.m_Editor == ed) HideCellEditor(v, true); };
            v.RaiseShownEditor();
        }

        internal bool PostCellEditor(GridView v)
        {
            if (v.m_Editor == null) return true;
            object edited = v.m_Editor is DateEdit ? (v.m_Editor.EditValue ?? (object)v.m_Editor.Text) : v.m_Editor.Text;
            object value;
            if (!v.TryParse(m_EditCol, edited, out value)) return false;
            DataRow r = v.GetDataRow(m_EditRow);
            if (r != null && r.Table.Columns.Contains(m_EditCol.FieldName) && !Equals(r[m_EditCol.FieldName], value)) v.SetCellValue(m_EditRow, m_EditCol, value);
            return true;
        }

        internal void HideCellEditor(GridView v, bool post)
        {
            BaseEdit ed = v.m_Editor;
            if (ed == null) return;
            if (post) PostCellEditor(v);
            v.m_Editor = null;
            bool focused = ed.ContainsFocus;
            ed.Visible = false;
            if (focused) m_Dgv.Focus();
            if (IsHandleCreated) BeginInvoke((Action)(() => { Controls.Remove(ed); ed.Dispose(); }));
            else { Controls.Remove(ed); ed.Dispose(); }
            v.RaiseHiddenEditor();
        }
        #endregion

        #region export
        /// <summary>Writes the visible columns and the rows as shown to a real .xlsx; numbers shown in their own format stay numbers.</summary>
        public void ExportToXlsx(string path)
        {
            GridView v = View;
            List<GridColumn> cols = v == null ? new List<GridColumn>() : v.VisibleColumnList();
            List<object[]> rows = new List<object[]> { cols.Select(c => (object)c.GetCaption()).ToArray() };
            for (int h = 0; v != null && h < v.RowCount; h++)
            {
                rows.Add(cols.Select(c =>
                {
                    object raw = v.GetRowCellValue(h, c);
                    string text = v.GetRowCellDisplayText(h, c);
                    return (raw is decimal || raw is double || raw is float || raw is int || raw is long || raw is short || raw is byte) && text == v.FormatValue(c, raw) ? raw : text;
                }).ToArray());
            }
            DevExpress.XtraPrinting.XlsxWriter.Write(path, rows);
        }
        #endregion
    }

    /// <summary>The DataGridView inside a GridControl (virtual mode: cells come from the view).</summary>
    internal class GridDgv : DataGridView
    {
        readonly GridControl m_Owner;
        public GridDgv(GridControl owner)
        {
            m_Owner = owner;
            VirtualMode = true;
            // Users cannot drag headers to reorder columns. DevExpress lets them move columns by
            // default, through OptionsCustomization.AllowColumnMoving.
            AllowUserToAddRows = AllowUserToDeleteRows = AllowUserToResizeRows = AllowUserToOrderColumns = false;
            EditMode = DataGridViewEditMode.EditProgrammatically;
            RowHeadersWidth = 30;
            BackgroundColor = SystemColors.Window;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            ColumnHeadersHeight = 24;
            DefaultCellStyle.SelectionBackColor = Color.FromArgb(51, 153, 255);
            CellValueNeeded += OnValueNeeded;
            CellFormatting += OnFormatting;
            CurrentCellChanged += (s, e) => m_Owner.OnDgvCurrentCellChanged();
            CellMouseClick += (s, e) => m_Owner.OnCellMouseClick(e);
            CellDoubleClick += (s, e) => m_Owner.OnCellDoubleClick(e);
            DoubleClick += (s, e) => m_Owner.View?.RaiseDoubleClick();
            MouseDown += (s, e) => m_Owner.View?.RaiseMouse(e, true);
            MouseUp += (s, e) => { m_Owner.View?.RaiseMouse(e, false); if (e.Button == MouseButtons.Right) m_Owner.RaisePopup(new Point(e.X + Left, e.Y + Top)); };
            KeyPress += (s, e) => m_Owner.OnDgvKeyPress(e);
            KeyDown += (s, e) => m_Owner.OnDgvKeyDown(e);
            Scroll += (s, e) => { GridView v = m_Owner.View; if (v?.m_Editor != null) m_Owner.HideCellEditor(v, true); m_Owner.LayoutStrips(); };
            ColumnWidthChanged += (s, e) => m_Owner.OnUserColumnWidth(e.Column.Index);
            Resize += (s, e) => { m_Owner.FitColumns(); m_Owner.LayoutStrips(); };
            RowPostPaint += OnRowPostPaint;
        }

        // Mono keeps the first shown row in a private field and scrolls through its scroll bar
        // handler; FirstDisplayedScrollingRowIndex is used where those are absent (.NET).
        static readonly System.Reflection.FieldInfo s_FirstRow = typeof(DataGridView).GetField("first_row_index", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        static readonly System.Reflection.MethodInfo s_VScroll = typeof(DataGridView).GetMethod("OnVScrollBarScroll", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

        internal int TopRow
        {
            get { return s_FirstRow != null ? (int)s_FirstRow.GetValue(this) : FirstDisplayedScrollingRowIndex; }
            set
            {
                if (s_FirstRow == null || s_VScroll == null) { FirstDisplayedScrollingRowIndex = value; return; }
                ScrollBar bar = VerticalScrollBar;
                if (!bar.Visible) return;
                int px = Math.Max(0, Math.Min(value * RowTemplate.Height, bar.Maximum - bar.LargeChange + 1));
                bar.Value = px;
                s_VScroll.Invoke(this, new object[] { bar, new ScrollEventArgs(ScrollEventType.ThumbPosition, px) });
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter) { m_Owner.OnEnterKey(); return true; }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        Point m_Down;
        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_Down = e.Location;
            m_Owner.OnDgvMouseDown();
            // A right press only focuses what it hits and keeps a selection it falls in; Mono's
            // DataGridView would select the pressed cell alone, so it does not get this press.
            if (e.Button == MouseButtons.Right) { m_Owner.View?.RaiseMouse(e, true); m_Owner.OnDgvRightDown(e.Location); return; }
            base.OnMouseDown(e);
        }
        protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); m_Owner.OnDgvMouseMove(e, m_Down); }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            GridView v = m_Owner.View;
            if (v?.m_Editor != null) m_Owner.HideCellEditor(v, true);
            if (v != null && v.RaiseMouseWheel(e)) { HandledMouseEventArgs h = e as HandledMouseEventArgs; if (h != null) h.Handled = true; m_Owner.LayoutStrips(); return; }
            base.OnMouseWheel(e);
        }

        bool Valid(int row, int col, out GridView v)
        {
            v = m_Owner.View;
            return v != null && row >= 0 && col >= 0 && col < m_Owner.m_Shown.Count && row < v.m_Rows.Count && !v.m_RowsDirty;
        }

        void OnValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            GridView v;
            if (!Valid(e.RowIndex, e.ColumnIndex, out v)) { e.Value = null; return; }
            GridColumn c = m_Owner.m_Shown[e.ColumnIndex];
            e.Value = Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn ? (object)GridView.IsChecked(c, v.GetRowCellValue(e.RowIndex, c)) : v.GetRowCellDisplayText(e.RowIndex, c);
        }

        /// <summary>RowCellStyle's back colour; on a selected cell it becomes the selection colour (the highlighter look).</summary>
        void OnFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            GridView v;
            if (!Valid(e.RowIndex, e.ColumnIndex, out v)) return;
            Color back = v.CellBackColor(e.RowIndex, m_Owner.m_Shown[e.ColumnIndex]);
            if (back.IsEmpty) return;
            e.CellStyle.BackColor = back;
            if (m_Owner.CellSelected(e.RowIndex, m_Owner.m_Shown[e.ColumnIndex])) { e.CellStyle.SelectionBackColor = back; e.CellStyle.SelectionForeColor = Color.Black; }
        }

        /// <summary>Grouped rows: a line where the grouped columns' values change.</summary>
        void OnRowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            GridView v = m_Owner.View;
            // Grouping adds no group rows here: every data row keeps its handle, and only a line
            // marks each change of group. DevExpress inserts collapsible group rows, whose row
            // handles are negative.
            if (v == null || v.GroupCount == 0 || e.RowIndex <= 0 || e.RowIndex >= v.m_Rows.Count || v.m_RowsDirty) return;
            DataRow a = v.m_Rows[e.RowIndex - 1], b = v.m_Rows[e.RowIndex];
            if (v.GroupedColumns.Any(c => !Equals(GridView.CellValue(a, c), GridView.CellValue(b, c))))
                using (Pen p = new Pen(Color.SteelBlue, 2)) e.Graphics.DrawLine(p, e.RowBounds.Left, e.RowBounds.Top + 1, e.RowBounds.Right, e.RowBounds.Top + 1);
        }
    }

    /// <summary>Holds a grid in Panel1 (a SplitGroupPanel); ShowSplitView shows a second grid over the same data beside (Horizontal) or below it.</summary>
    public class GridSplitContainer : UserControl, ISupportInitialize
    {
        readonly Splitter m_Splitter = new Splitter();
        GridControl m_Grid, m_SplitGrid;

        public GridSplitContainer()
        {
            Panel1 = new SplitGroupPanel { Dock = DockStyle.Fill };
            Panel2 = new SplitGroupPanel { Visible = false };
            m_Splitter.Visible = false;
            Button close = new Button { Text = "X", Dock = DockStyle.Top, Height = 20, FlatStyle = FlatStyle.Flat };
            close.Click += (s, e) => HideSplitView();
            Panel2.Controls.Add(close);
            Controls.Add(Panel1); Controls.Add(m_Splitter); Controls.Add(Panel2);
            Panel1.BringToFront();
            Size = new Size(400, 200);
        }

        public SplitGroupPanel Panel1 { get; private set; }
        public SplitGroupPanel Panel2 { get; private set; }
        public bool Horizontal { get; set; } = true;
        public bool IsSplitViewVisible { get { return Panel2.Visible; } }
        public GridControl SplitChildGrid { get { return m_SplitGrid; } }

        public GridControl Grid
        {
            get { return m_Grid; }
            set
            {
                m_Grid = value;
                if (value != null && value.Parent != Panel1) { value.Parent?.Controls.Remove(value); value.Dock = DockStyle.Fill; Panel1.Controls.Add(value); }
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        public void ShowSplitView()
        {
            if (m_Grid == null) m_Grid = Panel1.Controls.OfType<GridControl>().FirstOrDefault();
            GridView src = m_Grid?.MainView as GridView;
            if (src == null || IsSplitViewVisible) return;
            GridView view = src is AdvBandedGridView ? new AdvBandedGridView() : src is BandedGridView ? new BandedGridView() : new GridView();
            view.Name = src.Name + "_split";
            Dictionary<GridBand, GridBand> bandMap = new Dictionary<GridBand, GridBand>();
            if (src is BandedGridView)
                foreach (GridBand b in ((BandedGridView)src).Bands)
                {
                    GridBand nb = new GridBand { Caption = b.Caption, Visible = b.Visible, Name = b.Name };
                    ((BandedGridView)view).Bands.Add(nb);
                    bandMap[b] = nb;
                }
            foreach (GridColumn c in src.Columns)
            {
                GridColumn n = view.CreateColumn();
                n.Name = c.Name; n.FieldName = c.FieldName; n.Caption = c.Caption; n.Width = c.Width; n.ColumnEdit = c.ColumnEdit;
                n.DisplayFormat.FormatString = c.DisplayFormat.FormatString; n.OptionsColumn.AllowEdit = c.OptionsColumn.AllowEdit;
                n.OptionsColumn.FixedWidth = c.OptionsColumn.FixedWidth;
                view.Columns.Add(n);
                GridBand ob = (c as BandedGridColumn)?.OwnerBand;
                if (ob != null && bandMap.ContainsKey(ob)) ((BandedGridColumn)n).OwnerBand = bandMap[ob];
                n.VisibleIndex = c.VisibleIndex;
                n.SortOrder = c.SortOrder;
            }
            foreach (GridColumn c in src.Columns)
            {
                GridColumn n = view.Columns[c.FieldName];
                n.SummaryItem.SummaryType = c.SummaryItem.SummaryType; n.SummaryItem.DisplayFormat = c.SummaryItem.DisplayFormat;
            }
            view.ShareCustomDrawCell(src);
            view.OptionsView.ShowFooter = src.OptionsView.ShowFooter;
            view.OptionsBehavior.Editable = src.OptionsBehavior.Editable;
            view.OptionsView.ShowGroupPanel = false;
            view.OptionsView.ColumnAutoWidth = src.OptionsView.ColumnAutoWidth;
            view.OptionsSelection.MultiSelect = src.OptionsSelection.MultiSelect;
            Panel2.Dock = m_Splitter.Dock = Horizontal ? DockStyle.Right : DockStyle.Bottom;
            if (Horizontal) Panel2.Width = ClientSize.Width / 2; else Panel2.Height = ClientSize.Height / 2;
            Panel2.Visible = m_Splitter.Visible = true;
            Panel1.BringToFront();
            // The second grid is sized before it gets its rows, so Mono's DataGridView shows them from the first.
            m_SplitGrid = new GridControl { Dock = DockStyle.Fill };
            Panel2.Controls.Add(m_SplitGrid);
            m_SplitGrid.BringToFront();
            m_SplitGrid.MainView = view;
            m_SplitGrid.DataSource = m_Grid.DataSource;
            foreach (GridColumn c in src.m_GroupList) view.Columns[c.FieldName]?.Group();
        }

        public void HideSplitView()
        {
            if (m_SplitGrid != null) { Panel2.Controls.Remove(m_SplitGrid); m_SplitGrid.DataSource = null; m_SplitGrid.Dispose(); m_SplitGrid = null; }
            Panel2.Visible = m_Splitter.Visible = false;
        }
    }
}
