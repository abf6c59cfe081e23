// Stand-in for the suite's grid views (DevExpress.XtraGrid.Views.Base, .Views.Grid and
// .Views.BandedGrid), written from PublicLib's callers. A view holds the columns, options and
// the rows as shown (source rows, filtered, ordered by grouped then sorted columns); its
// GridControl draws it through a DataGridView.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.BandedGrid;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        GridControl m_Grid;
        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public string ViewCaption { get; set; } = "";
        public GridControl GridControl
        {
            get { return m_Grid; }
            set { m_Grid = value; if (value != null && !value.Views.Contains(this)) value.Views.Add(this); OnGridChanged(); }
        }
        internal virtual void OnGridChanged() { }
        public virtual void BeginInit() { }
        public virtual void EndInit() { }
        public virtual void SaveLayoutToStream(Stream stream) { }
        /// <summary>
        /// The options argument is ignored here, and the view is saved as if no options were given.
        /// In DevExpress, OptionsLayoutBase decides which parts of the layout are stored and
        /// restored. The same holds for RestoreLayoutFromStream below.
        /// </summary>
        public void SaveLayoutToStream(Stream stream, OptionsLayoutBase options) { SaveLayoutToStream(stream); }
        public virtual void RestoreLayoutFromStream(Stream stream) { }
        public void RestoreLayoutFromStream(Stream stream, OptionsLayoutBase options) { RestoreLayoutFromStream(stream); }
        public void Focus() { m_Grid?.Focus(); }
        public virtual void RefreshData() { }
        public virtual void ShowEditor() { }
        public virtual void HideEditor() { }
        public virtual void CloseEditor() { }
        public virtual bool PostEditor() { return true; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridEditingMode { Default, Inplace, EditForm, EditFormInplace, EditFormInplaceHideCurrentRow }
    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }

    /// <summary>Options base: a setter calls back so the grid shows the change.</summary>
    public class ViewOptions
    {
        internal Action Changed;
        protected void Set<T>(ref T field, T value) { field = value; Changed?.Invoke(); }
    }

    public class GridOptionsBehavior : ViewOptions
    {
        bool m_Editable = true;
        public bool Editable { get { return m_Editable; } set { Set(ref m_Editable, value); } }
        public bool ReadOnly { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public EditorShowMode EditorShowMode { get; set; } = EditorShowMode.Default;
        public GridEditingMode EditingMode { get; set; } = GridEditingMode.Default;
    }

    public class GridOptionsView : ViewOptions
    {
        bool m_Group = true, m_Filter, m_Footer, m_Auto = true, m_Indicator = true;
        public bool ShowGroupPanel { get { return m_Group; } set { Set(ref m_Group, value); } }
        public bool ShowAutoFilterRow { get { return m_Filter; } set { Set(ref m_Filter, value); } }
        public bool ShowFooter { get { return m_Footer; } set { Set(ref m_Footer, value); } }
        public bool ColumnAutoWidth { get { return m_Auto; } set { Set(ref m_Auto, value); } }
        public bool ShowIndicator { get { return m_Indicator; } set { Set(ref m_Indicator, value); } }
    }

    public class GridOptionsSelection : ViewOptions
    {
        bool m_Multi, m_Focused = true;
        GridMultiSelectMode m_Mode;
        public bool MultiSelect { get { return m_Multi; } set { Set(ref m_Multi, value); } }
        public GridMultiSelectMode MultiSelectMode { get { return m_Mode; } set { Set(ref m_Mode, value); } }
        public bool EnableAppearanceFocusedCell { get { return m_Focused; } set { Set(ref m_Focused, value); } }
    }

    public class GridOptionsNavigation : ViewOptions
    {
        public bool EnterMoveNextColumn { get; set; }
    }

    public class ColumnViewOptionsFind : ViewOptions
    {
        bool m_Visible;
        public bool AlwaysVisible { get { return m_Visible; } set { Set(ref m_Visible, value); } }
    }

    public class GridOptionsEditForm : ViewOptions
    {
        public DefaultBoolean ShowOnDoubleClick { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean ShowOnEnterKey { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean ShowOnF2Key { get; set; } = DefaultBoolean.Default;
    }

    public class GridOptionsCustomization : ViewOptions
    {
        bool m_Resize = true;
        public bool AllowColumnResizing { get { return m_Resize; } set { Set(ref m_Resize, value); } }
        public bool AllowSort { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
    }

    public class GridOptionsMenu : ViewOptions
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
        public DefaultBoolean ShowAddNewSummaryItem { get; set; } = DefaultBoolean.Default;
        public bool ShowAutoFilterRowItem { get; set; } = true;
        public bool ShowDateTimeGroupIntervalItems { get; set; } = true;
        public bool ShowGroupSortSummaryItems { get; set; } = true;
        public bool ShowSplitItem { get; set; } = true;
    }

    public class GridViewAppearances
    {
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject GroupPanel { get; } = new AppearanceObject();
        public AppearanceObject BandPanel { get; } = new AppearanceObject();
    }

    public class GridView : BaseView
    {
        internal readonly List<GridColumn> m_VisibleOrder = new List<GridColumn>();
        internal readonly List<GridColumn> m_SortList = new List<GridColumn>();
        internal readonly List<GridColumn> m_GroupList = new List<GridColumn>();
        internal readonly Dictionary<GridColumn, string> m_AutoFilter = new Dictionary<GridColumn, string>();
        internal List<DataRow> m_Rows = new List<DataRow>();
        internal bool m_RowsDirty = true;
        internal int m_Focused = GridControl.InvalidRowHandle;
        internal GridColumn m_FocusedColumn;
        internal BaseEdit m_Editor;
        internal Form m_EditForm, m_Customization;
        int m_Update;
        string m_Find = "";
        GridColumnCollection m_Columns;

        public GridView()
        {
            Action layout = () => OnLayoutChanged(false);
            OptionsBehavior.Changed = OptionsView.Changed = OptionsSelection.Changed = OptionsFind.Changed = OptionsCustomization.Changed = layout;
        }

        public GridView(GridControl grid) : this() { GridControl = grid; }

        protected virtual GridColumnCollection CreateColumnCollection() { return new GridColumnCollection(this); }
        protected internal virtual GridColumn CreateColumn() { return new GridColumn(); }

        public GridColumnCollection Columns { get { return m_Columns ?? (m_Columns = CreateColumnCollection()); } }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public ColumnViewOptionsFind OptionsFind { get; } = new ColumnViewOptionsFind();
        public GridOptionsEditForm OptionsEditForm { get; } = new GridOptionsEditForm();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public int ColumnPanelRowHeight { get; set; } = -1;
        public int RowHeight { get; set; } = -1;

        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        /// <summary>A split view draws its cell texts with the handlers of the view it shows again.</summary>
        internal void ShareCustomDrawCell(GridView from) { CustomDrawCell = from.CustomDrawCell; }
        public event RowCellStyleEventHandler RowCellStyle;
        public event CellValueChangedEventHandler CellValueChanging;
        public event CellValueChangedEventHandler CellValueChanged;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event EventHandler ShownEditor, HiddenEditor, DoubleClick, Click, ColumnFilterChanged;
        public event KeyPressEventHandler KeyPress;
        public event KeyEventHandler KeyDown;
        public event MouseEventHandler MouseWheel, MouseDown, MouseUp;

        #region change notification
        internal override void OnGridChanged() { m_RowsDirty = true; OnLayoutChanged(true); }
        internal bool m_ColumnsDirty = true;
        internal void OnLayoutChanged(bool columns)
        {
            if (columns) m_ColumnsDirty = true;
            if (m_Update == 0) GridControl?.ScheduleSync(this);
        }
        bool m_DataPending;
        internal void OnDataChanged() { if (m_Update > 0) { m_DataPending = true; return; } m_RowsDirty = true; OnLayoutChanged(false); }
        public override void RefreshData() { OnDataChanged(); }
        public void BeginDataUpdate() { m_Update++; }
        public void EndDataUpdate() { if (m_Update > 0) m_Update--; if (m_Update == 0) { m_RowsDirty |= m_DataPending; m_DataPending = false; GridControl?.SyncNow(this); } }
        #endregion

        #region rows
        internal DataTable Table
        {
            get
            {
                object ds = GridControl?.DataSource;
                return ds is DataView ? ((DataView)ds).Table : ds as DataTable;
            }
        }

        /// <summary>Builds the rows as shown: source order, filtered, then grouped and sorted.</summary>
        internal void EnsureRows()
        {
            if (!m_RowsDirty) return;
            m_RowsDirty = false;
            DataRow focused = m_Focused >= 0 && m_Focused < m_Rows.Count ? m_Rows[m_Focused] : null;
            List<DataRow> rows = new List<DataRow>();
            object ds = GridControl?.DataSource;
            DataView dv = ds as DataView ?? (ds is DataTable ? new DataView((DataTable)ds) : null);
            if (dv != null) foreach (DataRowView r in dv) rows.Add(r.Row);
            if (Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns && dv != null) PopulateColumns();
            List<GridColumn> shown = VisibleColumnList();
            string find = m_Find.Trim();
            if (find.Length > 0)
                rows = rows.Where(r => shown.Any(c => FormatValue(c, CellValue(r, c)).IndexOf(find, StringComparison.CurrentCultureIgnoreCase) >= 0)).ToList();
            foreach (KeyValuePair<GridColumn, string> f in m_AutoFilter)
                if (!string.IsNullOrEmpty(f.Value) && Columns.Contains(f.Key))
                    rows = rows.Where(r => FormatValue(f.Key, CellValue(r, f.Key)).IndexOf(f.Value, StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();
            // Grouped columns only decide the row order here, with group keys first and sort keys
            // after them. No group rows are built, so every row handle is a data row, counting
            // from 0. In DevExpress, grouping adds group rows, and these have negative row
            // handles.
            List<GridColumn> keys = new List<GridColumn>(m_GroupList);
            keys.AddRange(m_SortList.Where(c => !keys.Contains(c)));
            IOrderedEnumerable<DataRow> ordered = null;
            foreach (GridColumn c in keys)
            {
                GridColumn col = c;
                bool desc = col.SortOrder == ColumnSortOrder.Descending;
                Func<DataRow, object> key = r => CellValue(r, col);
                ordered = ordered == null ? (desc ? rows.OrderByDescending(key, ValueComparer.Instance) : rows.OrderBy(key, ValueComparer.Instance))
                                          : (desc ? ordered.ThenByDescending(key, ValueComparer.Instance) : ordered.ThenBy(key, ValueComparer.Instance));
            }
            m_Rows = ordered == null ? rows : ordered.ToList();
            int idx = focused == null ? -1 : m_Rows.IndexOf(focused);
            m_Focused = idx >= 0 ? idx : (m_Rows.Count == 0 ? GridControl.InvalidRowHandle : Math.Max(0, Math.Min(m_Focused, m_Rows.Count - 1)));
        }

        class ValueComparer : IComparer<object>
        {
            public static readonly ValueComparer Instance = new ValueComparer();
            public int Compare(object a, object b)
            {
                bool na = a == null || a is DBNull, nb = b == null || b is DBNull;
                if (na || nb) return na == nb ? 0 : (na ? -1 : 1);
                try { if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b); } catch { }
                return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
            }
        }

        internal static object CellValue(DataRow r, GridColumn c)
        {
            if (r == null || r.RowState == DataRowState.Deleted || r.RowState == DataRowState.Detached || !r.Table.Columns.Contains(c.FieldName)) return null;
            return r[c.FieldName];
        }

        public void PopulateColumns()
        {
            DataTable t = Table;
            if (t == null) return;
            foreach (DataColumn dc in t.Columns)
            {
                // A column whose field already has a grid column is kept as it is, and only
                // missing fields get a new column. The DevExpress PopulateColumns clears the
                // Columns collection first and then creates a column for every field.
                if (Columns[dc.ColumnName] != null) continue;
                GridColumn c = CreateColumn();
                c.FieldName = dc.ColumnName;
                c.Name = "col" + dc.ColumnName;
                Columns.Add(c);
                c.Visible = true;
            }
        }

        public int RowCount { get { EnsureRows(); return m_Rows.Count; } }
        public DataRow GetDataRow(int rowHandle) { EnsureRows(); return rowHandle >= 0 && rowHandle < m_Rows.Count ? m_Rows[rowHandle] : null; }
        public DataRow GetFocusedDataRow() { return GetDataRow(FocusedRowHandle); }
        public object GetRowCellValue(int rowHandle, GridColumn column) { return CellValue(GetDataRow(rowHandle), column); }
        public object GetRowCellValue(int rowHandle, string fieldName) { DataRow r = GetDataRow(rowHandle); return r != null && r.Table.Columns.Contains(fieldName) ? r[fieldName] : null; }
        public void SetRowCellValue(int rowHandle, GridColumn column, object value) { SetCellValue(rowHandle, column, value); }
        public void SetRowCellValue(int rowHandle, string fieldName, object value) { GridColumn c = Columns[fieldName]; if (c != null) SetCellValue(rowHandle, c, value); }
        /// <summary>
        /// The body is empty in this stub because there are no group rows to expand. In DevExpress,
        /// this call expands every group row in the view.
        /// </summary>
        public void ExpandAllGroups() { }

        /// <summary>Writes an edited value into the DataRow, raising CellValueChanging first.</summary>
        internal void SetCellValue(int rowHandle, GridColumn c, object value)
        {
            DataRow r = GetDataRow(rowHandle);
            if (r == null || !r.Table.Columns.Contains(c.FieldName)) return;
            object old = r[c.FieldName];
            if (Equals(old, value)) return;
            // CellValueChanging is raised here for every write, including writes made through
            // SetRowCellValue. Neither event is raised when the new value equals the stored one.
            // In DevExpress, CellValueChanging comes from the cell editor while the user edits,
            // and SetRowCellValue raises only CellValueChanged.
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(rowHandle, c, value));
            r[c.FieldName] = value ?? DBNull.Value;
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, c, value));
        }
        #endregion

        #region display text
        /// <summary>The value as text: ColumnEdit's numeric/date mask or the column's DisplayFormat.</summary>
        internal string FormatValue(GridColumn c, object v)
        {
            if (v == null || v is DBNull) return "";
            string fmt = c.DisplayFormat.FormatString;
            if (string.IsNullOrEmpty(fmt) && c.ColumnEdit is RepositoryItemTextEdit) fmt = ((RepositoryItemTextEdit)c.ColumnEdit).Mask.EditMask;
            if (string.IsNullOrEmpty(fmt) && v is DateTime) fmt = ((DateTime)v).TimeOfDay == TimeSpan.Zero ? "d" : "g";
            if (v is string && !string.IsNullOrEmpty(fmt) && (fmt[0] == 'n' || fmt[0] == 'N'))
            {
                decimal d;
                if (decimal.TryParse((string)v, NumberStyles.Any, CultureInfo.CurrentCulture, out d)) v = d;
            }
            if (!string.IsNullOrEmpty(fmt) && (v is IFormattable))
            {
                try { return fmt.Contains("{") ? string.Format(fmt, v) : ((IFormattable)v).ToString(fmt, CultureInfo.CurrentCulture); } catch { }
            }
            return Convert.ToString(v, CultureInfo.CurrentCulture);
        }

        /// <summary>The text a cell shows: formatted value, then CustomDrawCell's DisplayText.</summary>
        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            object v = GetRowCellValue(rowHandle, column);
            string text = FormatValue(column, v);
            // The display text is run through CustomDrawCell handlers, using the DisplayText they
            // leave behind; a null text becomes an empty string. The DevExpress
            // GetRowCellDisplayText does not raise the paint event CustomDrawCell. It takes custom
            // text from CustomColumnDisplayText instead.
            if (CustomDrawCell != null)
            {
                RowCellCustomDrawEventArgs e = new RowCellCustomDrawEventArgs(rowHandle, column, v, text, new AppearanceObject());
                CustomDrawCell(this, e);
                text = e.DisplayText ?? "";
            }
            return text;
        }

        internal Color CellBackColor(int rowHandle, GridColumn column)
        {
            if (RowCellStyle == null) return Color.Empty;
            RowCellStyleEventArgs e = new RowCellStyleEventArgs(rowHandle, column, GetRowCellValue(rowHandle, column), new AppearanceObject());
            RowCellStyle(this, e);
            return e.Appearance.BackColor;
        }

        internal static bool IsCheckColumn(GridColumn c, DataTable t)
        {
            if (c.ColumnEdit is RepositoryItemCheckEdit) return true;
            return c.ColumnEdit == null && t != null && t.Columns.Contains(c.FieldName) && t.Columns[c.FieldName].DataType == typeof(bool);
        }

        internal static bool IsChecked(GridColumn c, object v)
        {
            RepositoryItemCheckEdit ce = c.ColumnEdit as RepositoryItemCheckEdit;
            if (v == null || v is DBNull) return false;
            if (ce != null && ce.ValueChecked != null && !(ce.ValueChecked is bool)) return string.Equals(Convert.ToString(ce.ValueChecked), Convert.ToString(v), StringComparison.OrdinalIgnoreCase);
            if (v is bool) return (bool)v;
            string s = Convert.ToString(v);
            return s == "1" || s.Equals("Y", StringComparison.OrdinalIgnoreCase) || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The value a check cell stores when (un)checked: ValueChecked/ValueUnchecked, fitted to the column type.</summary>
        internal object CheckValue(GridColumn c, bool check)
        {
            RepositoryItemCheckEdit ce = c.ColumnEdit as RepositoryItemCheckEdit;
            object v = ce == null ? check : (check ? ce.ValueChecked : ce.ValueUnchecked);
            DataTable t = Table;
            if (t == null || !t.Columns.Contains(c.FieldName)) return v;
            Type type = t.Columns[c.FieldName].DataType;
            if (type == typeof(bool)) return check;
            if (v is bool && type != typeof(string)) v = check ? 1 : 0;
            else if (v is bool) v = check ? "Y" : "N";
            try { return Convert.ChangeType(v, type, CultureInfo.CurrentCulture); } catch { return v; }
        }

        /// <summary>Turns edited text into a value of the column's data type (empty gives DBNull).</summary>
        internal bool TryParse(GridColumn c, object edited, out object value)
        {
            value = DBNull.Value;
            DataTable t = Table;
            Type type = t != null && t.Columns.Contains(c.FieldName) ? t.Columns[c.FieldName].DataType : typeof(string);
            string s = Convert.ToString(edited, CultureInfo.CurrentCulture) ?? "";
            if (edited == null || edited is DBNull || (s.Length == 0 && type != typeof(string))) return true;
            try
            {
                if (edited is DateTime && type == typeof(DateTime)) value = edited;
                else if (type == typeof(string)) value = s;
                else if (type == typeof(DateTime)) value = DateTime.Parse(s, CultureInfo.CurrentCulture);
                else if (type == typeof(bool)) value = IsChecked(c, s);
                else if (type.IsPrimitive || type == typeof(decimal)) value = Convert.ChangeType(decimal.Parse(s, NumberStyles.Any, CultureInfo.CurrentCulture), type, CultureInfo.CurrentCulture);
                else value = Convert.ChangeType(s, type, CultureInfo.CurrentCulture);
                return true;
            }
            catch { return false; }
        }

        public bool IsEditableColumn(GridColumn c)
        {
            return c != null && OptionsBehavior.Editable && !OptionsBehavior.ReadOnly && c.OptionsColumn.AllowEdit && !c.OptionsColumn.ReadOnly;
        }
        #endregion

        #region columns shown
        /// <summary>The columns shown, left to right (a banded view goes band by band).</summary>
        internal virtual List<GridColumn> VisibleColumnList() { return new List<GridColumn>(m_VisibleOrder); }
        public GridColumnReadOnlyCollection VisibleColumns { get { return new GridColumnReadOnlyCollection(VisibleColumnList()); } }
        public GridColumnReadOnlyCollection GroupedColumns { get { return new GridColumnReadOnlyCollection(m_GroupList.ToList()); } }
        public int GroupCount { get { return m_GroupList.Count; } }

        public void BestFitColumns()
        {
            if (!OptionsCustomization.AllowColumnResizing) return;
            foreach (GridColumn c in VisibleColumnList()) BestFitColumn(c);
        }

        internal void BestFitColumn(GridColumn c)
        {
            if (c.OptionsColumn.FixedWidth) return;
            Font f = GridControl?.Font ?? Control.DefaultFont;
            int w = TextRenderer.MeasureText(c.GetCaption(), f).Width + 24;
            int n = Math.Min(RowCount, 2000);
            for (int i = 0; i < n; i++) w = Math.Max(w, TextRenderer.MeasureText(GetRowCellDisplayText(i, c), f).Width + 12);
            c.Width = w;
            if (OptionsView.ColumnAutoWidth) GridControl?.ScheduleSync(this);
        }
        #endregion

        #region focus, selection, editor
        public int FocusedRowHandle
        {
            get { EnsureRows(); return m_Rows.Count == 0 ? GridControl.InvalidRowHandle : m_Focused; }
            set
            {
                EnsureRows();
                if (m_Rows.Count == 0) return;
                int prev = m_Focused;
                m_Focused = Math.Max(0, Math.Min(value, m_Rows.Count - 1));
                GridControl?.PushFocus(this, true);
                if (prev != m_Focused) RaiseFocusedRowChanged(prev);
            }
        }

        internal void RaiseFocusedRowChanged(int prev) { FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, m_Focused)); }

        public GridColumn FocusedColumn
        {
            get { List<GridColumn> shown = VisibleColumnList(); if (m_FocusedColumn == null || (!shown.Contains(m_FocusedColumn) && shown.Count > 0)) m_FocusedColumn = shown.FirstOrDefault(); return m_FocusedColumn; }
            set { m_FocusedColumn = value; GridControl?.PushFocus(this, false); }
        }

        internal int m_TopRequest = -1;
        /// <summary>The first row shown; setting it scrolls.</summary>
        public int TopRowIndex
        {
            get { return GridControl != null && GridControl.MainView == this ? GridControl.GetTopRow() : Math.Max(0, m_TopRequest); }
            set { m_TopRequest = Math.Max(0, Math.Min(value, Math.Max(0, RowCount - 1))); if (GridControl != null && GridControl.MainView == this) GridControl.SetTopRow(m_TopRequest); }
        }

        public int[] GetSelectedRows()
        {
            EnsureRows();
            int[] sel = GridControl != null && GridControl.MainView == this && OptionsSelection.MultiSelect ? GridControl.SelectedRowHandles() : new int[0];
            if (sel.Length == 0 && m_Focused >= 0 && m_Focused < m_Rows.Count) sel = new[] { m_Focused };
            return sel;
        }

        public int SelectedRowsCount { get { return GetSelectedRows().Length; } }

        /// <summary>Selected cells: in row mode every shown cell of the selected rows.</summary>
        /// <summary>The selected cells in cell-select mode; in row-select mode no cell is selected on its own.</summary>
        public GridCell[] GetSelectedCells()
        {
            if (!OptionsSelection.MultiSelect || OptionsSelection.MultiSelectMode != GridMultiSelectMode.CellSelect || GridControl == null || GridControl.MainView != this) return new GridCell[0];
            return GridControl.SelectedCellList().Select(p => new GridCell(p.Key, p.Value)).ToArray();
        }

        public bool IsCellSelected(int rowHandle, GridColumn column)
        {
            return GridControl != null && GridControl.MainView == this && GridControl.CellSelected(rowHandle, column);
        }

        public void SelectRow(int rowHandle) { GridControl?.SelectRowHandle(rowHandle, true); }
        public void ClearSelection() { GridControl?.SelectRowHandle(-1, false); }
        public void SelectAll() { GridControl?.SelectRowHandle(int.MaxValue, true); }

        public BaseEdit ActiveEditor { get { return m_Editor; } }
        public override void ShowEditor() { GridControl?.ShowCellEditor(this, null); }
        public override void HideEditor() { GridControl?.HideCellEditor(this, false); }
        public override void CloseEditor() { GridControl?.HideCellEditor(this, true); }
        public override bool PostEditor() { return GridControl == null || GridControl.PostCellEditor(this); }
        /// <summary>
        /// The result of PostEditor is dropped, so this call always reports success. In DevExpress,
        /// UpdateCurrentRow returns false when the row cannot be posted, for example when it fails
        /// validation.
        /// </summary>
        public bool UpdateCurrentRow() { PostEditor(); return true; }

        internal void RaiseShownEditor() { ShownEditor?.Invoke(this, EventArgs.Empty); }
        internal void RaiseHiddenEditor() { HiddenEditor?.Invoke(this, EventArgs.Empty); }
        internal void RaiseKeyPress(KeyPressEventArgs e) { KeyPress?.Invoke(this, e); }
        internal void RaiseKeyDown(KeyEventArgs e) { KeyDown?.Invoke(this, e); }
        internal bool RaiseMouseWheel(MouseEventArgs e) { MouseWheel?.Invoke(this, e); return MouseWheel != null; }
        internal void RaiseMouse(MouseEventArgs e, bool down) { (down ? MouseDown : MouseUp)?.Invoke(this, e); }
        internal void RaiseDoubleClick() { DoubleClick?.Invoke(this, EventArgs.Empty); }
        internal void RaiseClick() { Click?.Invoke(this, EventArgs.Empty); }
        internal void RaisePopup(PopupMenuShowingEventArgs e) { PopupMenuShowing?.Invoke(this, e); }

        public GridHitInfo CalcHitInfo(Point pt) { return GridControl == null ? new GridHitInfo() : GridControl.HitTestView(this, pt); }
        public GridHitInfo CalcHitInfo(int x, int y) { return CalcHitInfo(new Point(x, y)); }
        #endregion

        #region find panel and filter row
        public string FindFilterText { get { return m_Find; } set { m_Find = value ?? ""; OnDataChanged(); } }
        public void ApplyFindFilter(string text) { FindFilterText = text; }
        internal void SetAutoFilter(GridColumn c, string text) { m_AutoFilter[c] = text ?? ""; OnDataChanged(); ColumnFilterChanged?.Invoke(this, EventArgs.Empty); }
        public void ClearColumnsFilter() { m_AutoFilter.Clear(); OnDataChanged(); }
        #endregion

        #region edit form and customization
        public bool IsEditFormVisible { get { return m_EditForm != null && m_EditForm.Visible; } }
        public void ShowEditForm() { if (OptionsBehavior.Editable && GetFocusedDataRow() != null) GridForms.ShowEditForm(this); }
        public Form CustomizationForm { get { return m_Customization != null && !m_Customization.IsDisposed ? m_Customization : null; } }
        public void ShowCustomization() { GridForms.ShowCustomization(this); }
        #endregion

        #region layout
        /// <summary>Writes an XML text of the columns and the view options the grid menu changes.</summary>
        public override void SaveLayoutToStream(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("GridLayout");
            doc.AppendChild(root);
            root.SetAttribute("View", Name);
            XmlElement o = doc.CreateElement("Options");
            root.AppendChild(o);
            Action<string, object> set = (k, v) => o.SetAttribute(k, Convert.ToString(v, CultureInfo.InvariantCulture));
            set("ShowGroupPanel", OptionsView.ShowGroupPanel); set("ShowAutoFilterRow", OptionsView.ShowAutoFilterRow);
            set("ShowFooter", OptionsView.ShowFooter); set("ColumnAutoWidth", OptionsView.ColumnAutoWidth);
            set("FindAlwaysVisible", OptionsFind.AlwaysVisible); set("EditorShowMode", OptionsBehavior.EditorShowMode);
            set("MultiSelect", OptionsSelection.MultiSelect); set("MultiSelectMode", OptionsSelection.MultiSelectMode);
            set("EnterMoveNextColumn", OptionsNavigation.EnterMoveNextColumn);
            foreach (GridColumn c in Columns)
            {
                XmlElement e = doc.CreateElement("Column");
                root.AppendChild(e);
                e.SetAttribute("Name", c.Name); e.SetAttribute("FieldName", c.FieldName);
                e.SetAttribute("Visible", c.Visible.ToString()); e.SetAttribute("VisibleIndex", c.VisibleIndex.ToString());
                e.SetAttribute("Width", c.Width.ToString()); e.SetAttribute("SortOrder", c.SortOrder.ToString());
                e.SetAttribute("SortIndex", c.SortIndex.ToString()); e.SetAttribute("GroupIndex", c.GroupIndex.ToString());
                e.SetAttribute("SummaryType", c.SummaryItem.SummaryType.ToString());
                e.SetAttribute("SummaryFormat", c.SummaryItem.DisplayFormat); e.SetAttribute("SummaryField", c.SummaryItem.FieldName);
                BandedGridColumn bc = c as BandedGridColumn;
                if (bc != null && bc.OwnerBand != null) e.SetAttribute("Band", BandKey(bc.OwnerBand));
            }
            SaveBands(doc, root);
            XmlWriterSettings ws = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true };
            using (XmlWriter w = XmlWriter.Create(new NonClosingStream(stream), ws)) doc.Save(w);
        }

        internal static string BandKey(GridBand b) { return string.IsNullOrEmpty(b.Name) ? "#" + b.View?.Bands.IndexOf(b) : b.Name; }
        internal virtual void SaveBands(XmlDocument doc, XmlElement root) { }
        internal virtual void RestoreBands(XmlElement root) { }

        public override void RestoreLayoutFromStream(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(new NonClosingStream(stream));
            XmlElement root = doc.DocumentElement;
            BeginDataUpdate();
            try
            {
                XmlElement o = root["Options"];
                if (o != null)
                {
                    Func<string, bool, bool> b = (k, d) => o.HasAttribute(k) ? bool.Parse(o.GetAttribute(k)) : d;
                    OptionsView.ShowGroupPanel = b("ShowGroupPanel", OptionsView.ShowGroupPanel);
                    OptionsView.ShowAutoFilterRow = b("ShowAutoFilterRow", OptionsView.ShowAutoFilterRow);
                    OptionsView.ShowFooter = b("ShowFooter", OptionsView.ShowFooter);
                    OptionsView.ColumnAutoWidth = b("ColumnAutoWidth", OptionsView.ColumnAutoWidth);
                    OptionsFind.AlwaysVisible = b("FindAlwaysVisible", OptionsFind.AlwaysVisible);
                    OptionsSelection.MultiSelect = b("MultiSelect", OptionsSelection.MultiSelect);
                    OptionsNavigation.EnterMoveNextColumn = b("EnterMoveNextColumn", OptionsNavigation.EnterMoveNextColumn);
                    if (o.HasAttribute("EditorShowMode")) OptionsBehavior.EditorShowMode = (EditorShowMode)Enum.Parse(typeof(EditorShowMode), o.GetAttribute("EditorShowMode"));
                    if (o.HasAttribute("MultiSelectMode")) OptionsSelection.MultiSelectMode = (GridMultiSelectMode)Enum.Parse(typeof(GridMultiSelectMode), o.GetAttribute("MultiSelectMode"));
                }
                RestoreBands(root);
                List<KeyValuePair<GridColumn, XmlElement>> found = new List<KeyValuePair<GridColumn, XmlElement>>();
                foreach (XmlElement e in root.GetElementsByTagName("Column"))
                {
                    GridColumn c = (e.GetAttribute("Name").Length > 0 ? Columns.ColumnByName(e.GetAttribute("Name")) : null) ?? Columns[e.GetAttribute("FieldName")];
                    if (c != null) found.Add(new KeyValuePair<GridColumn, XmlElement>(c, e));
                }
                Func<XmlElement, string, int> num = (e, k) => { int v; return int.TryParse(e.GetAttribute(k), out v) ? v : -1; };
                m_VisibleOrder.Clear(); m_SortList.Clear(); m_GroupList.Clear();
                foreach (KeyValuePair<GridColumn, XmlElement> p in found)
                {
                    GridColumn c = p.Key; XmlElement e = p.Value;
                    if (num(e, "Width") > 0) c.Width = num(e, "Width");
                    c.SummaryItem.SummaryType = (SummaryItemType)Enum.Parse(typeof(SummaryItemType), e.GetAttribute("SummaryType"));
                    c.SummaryItem.DisplayFormat = e.GetAttribute("SummaryFormat");
                    c.SummaryItem.FieldName = e.GetAttribute("SummaryField");
                    BandedGridColumn bc = c as BandedGridColumn;
                    if (bc != null && e.HasAttribute("Band"))
                        foreach (GridBand band in ((BandedGridView)this).Bands) if (BandKey(band) == e.GetAttribute("Band")) bc.OwnerBand = band;
                }
                foreach (KeyValuePair<GridColumn, XmlElement> p in found.Where(p => bool.Parse(p.Value.GetAttribute("Visible"))).OrderBy(p => num(p.Value, "VisibleIndex")))
                    m_VisibleOrder.Add(p.Key);
                foreach (KeyValuePair<GridColumn, XmlElement> p in found.OrderBy(p => num(p.Value, "SortIndex")))
                {
                    p.Key.SortOrder = (ColumnSortOrder)Enum.Parse(typeof(ColumnSortOrder), p.Value.GetAttribute("SortOrder"));
                }
                foreach (KeyValuePair<GridColumn, XmlElement> p in found.Where(p => num(p.Value, "GroupIndex") >= 0).OrderBy(p => num(p.Value, "GroupIndex")))
                    m_GroupList.Add(p.Key);
            }
            finally { m_ColumnsDirty = true; m_DataPending = true; EndDataUpdate(); }
        }

        /// <summary>Lets an XmlWriter/XmlDocument use the caller's stream without closing it.</summary>
        class NonClosingStream : Stream
        {
            readonly Stream s;
            public NonClosingStream(Stream inner) { s = inner; }
            public override bool CanRead { get { return s.CanRead; } }
            public override bool CanSeek { get { return s.CanSeek; } }
            public override bool CanWrite { get { return s.CanWrite; } }
            public override long Length { get { return s.Length; } }
            public override long Position { get { return s.Position; } set { s.Position = value; } }
            public override void Flush() { s.Flush(); }
            public override int Read(byte[] b, int o, int c) { return s.Read(b, o, c); }
            public override long Seek(long o, SeekOrigin r) { return s.Seek(o, r); }
            public override void SetLength(long v) { s.SetLength(v); }
            public override void Write(byte[] b, int o, int c) { s.Write(b, o, c); }
            protected override void Dispose(bool disposing) { }
        }
        #endregion
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class BandedGridView : GridView
    {
        public BandedGridView() { Bands = new GridBandCollection(this); }
        public BandedGridView(GridControl grid) : this() { GridControl = grid; }
        public GridBandCollection Bands { get; private set; }
        protected override GridColumnCollection CreateColumnCollection() { return new BandedGridColumnCollection(this); }
        protected internal override GridColumn CreateColumn() { return new BandedGridColumn(); }
        public new BandedGridColumnCollection Columns { get { return (BandedGridColumnCollection)base.Columns; } }

        /// <summary>Band by band (visible bands in order), each band's visible columns; columns without a band go last.</summary>
        internal override List<GridColumn> VisibleColumnList()
        {
            List<GridColumn> list = new List<GridColumn>();
            foreach (GridBand b in Bands)
                if (b.Visible) list.AddRange(m_VisibleOrder.Where(c => (c as BandedGridColumn)?.OwnerBand == b));
            list.AddRange(m_VisibleOrder.Where(c => (c as BandedGridColumn)?.OwnerBand == null));
            return list;
        }

        internal override void SaveBands(XmlDocument doc, XmlElement root)
        {
            foreach (GridBand b in Bands)
            {
                XmlElement e = doc.CreateElement("Band");
                root.AppendChild(e);
                e.SetAttribute("Key", BandKey(b)); e.SetAttribute("Visible", b.Visible.ToString());
            }
        }

        internal override void RestoreBands(XmlElement root)
        {
            Dictionary<string, GridBand> keys = Bands.ToDictionary(b => BandKey(b));
            foreach (XmlElement e in root.GetElementsByTagName("Band"))
            {
                GridBand b;
                if (!keys.TryGetValue(e.GetAttribute("Key"), out b)) continue;
                Bands.MoveSilently(b, int.MaxValue);
                b.Visible = bool.Parse(e.GetAttribute("Visible"));
            }
        }
    }

    /// <summary>
    /// This view adds nothing to BandedGridView, so columns stay in one row per band. In
    /// DevExpress, the advanced banded view can place a band's columns over several rows and resize
    /// them within the band.
    /// </summary>
    public class AdvBandedGridView : BandedGridView
    {
        public AdvBandedGridView() { }
        public AdvBandedGridView(GridControl grid) : base(grid) { }
    }
}
