// Stand-in for the suite's grid (DevExpress.XtraGrid.Columns and the banded view's columns and
// bands), written from PublicLib's callers: a column only stores what the callers set and tells
// its view, which shows it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>A column's footer summary: what to compute and how to format it.</summary>
    public class GridColumnSummaryItem
    {
        internal Action Changed;
        string m_FieldName = "", m_DisplayFormat = "";
        SummaryItemType m_Type = SummaryItemType.None;
        public GridColumnSummaryItem() { }
        public GridColumnSummaryItem(SummaryItemType type, string fieldName, string displayFormat) { m_Type = type; m_FieldName = fieldName ?? ""; m_DisplayFormat = displayFormat ?? ""; }
        public string FieldName { get { return m_FieldName; } set { m_FieldName = value ?? ""; Changed?.Invoke(); } }
        public SummaryItemType SummaryType { get { return m_Type; } set { m_Type = value; Changed?.Invoke(); } }
        public string DisplayFormat { get { return m_DisplayFormat; } set { m_DisplayFormat = value ?? ""; Changed?.Invoke(); } }
        public object Tag { get; set; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool FixedWidth { get; set; }
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowGroup { get; set; } = DefaultBoolean.Default;
    }

    public class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
    }

    public class GridColumn
    {
        internal GridView m_View;
        string m_FieldName = "", m_Caption = "";
        bool m_Visible;
        int m_PendingIndex = -1, m_Width = 75;
        ColumnSortOrder m_Sort = ColumnSortOrder.None;
        RepositoryItem m_Edit;

        public GridColumn()
        {
            SummaryItem = new GridColumnSummaryItem();
            SummaryItem.Changed = () => m_View?.OnLayoutChanged(false);
        }

        internal void Changed(bool columns = true) { m_View?.OnLayoutChanged(columns); }

        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public GridView View { get { return m_View; } }
        public string FieldName { get { return m_FieldName; } set { m_FieldName = value ?? ""; Changed(); } }
        public string Caption { get { return m_Caption; } set { m_Caption = value ?? ""; Changed(); } }
        /// <summary>The text the header shows: the caption, or the field name when it has none.</summary>
        public string GetCaption() { return string.IsNullOrEmpty(m_Caption) ? m_FieldName : m_Caption; }
        public int Width { get { return m_Width; } set { m_Width = Math.Max(4, value); Changed(); } }
        internal void SetWidthFromUser(int w) { m_Width = Math.Max(4, w); }
        public RepositoryItem ColumnEdit { get { return m_Edit; } set { m_Edit = value; Changed(); } }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public GridColumnSummaryItem SummaryItem { get; private set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();

        public bool Visible
        {
            get { return m_View == null ? m_Visible : m_View.m_VisibleOrder.Contains(this); }
            set
            {
                m_Visible = value;
                if (m_View == null) return;
                if (value && !m_View.m_VisibleOrder.Contains(this)) m_View.m_VisibleOrder.Add(this);
                if (!value) m_View.m_VisibleOrder.Remove(this);
                Changed();
            }
        }

        /// <summary>Position among the visible columns (-1 when hidden); setting it moves the column and shifts the others.</summary>
        public int VisibleIndex
        {
            get { return m_View == null ? (m_Visible ? m_PendingIndex : -1) : m_View.m_VisibleOrder.IndexOf(this); }
            set
            {
                m_PendingIndex = value;
                m_Visible = value >= 0;
                if (m_View == null) return;
                m_View.m_VisibleOrder.Remove(this);
                if (value >= 0) m_View.m_VisibleOrder.Insert(Math.Min(value, m_View.m_VisibleOrder.Count), this);
                Changed();
            }
        }

        internal void Attach(GridView view)
        {
            m_View = view;
            if (m_Visible && !view.m_VisibleOrder.Contains(this))
                view.m_VisibleOrder.Insert(m_PendingIndex >= 0 ? Math.Min(m_PendingIndex, view.m_VisibleOrder.Count) : view.m_VisibleOrder.Count, this);
            if (m_Sort != ColumnSortOrder.None && !view.m_SortList.Contains(this)) view.m_SortList.Add(this);
        }

        internal void Detach()
        {
            if (m_View == null) return;
            m_Visible = Visible;
            m_View.m_VisibleOrder.Remove(this);
            m_View.m_SortList.Remove(this);
            m_View.m_GroupList.Remove(this);
            m_View = null;
        }

        public ColumnSortOrder SortOrder
        {
            get { return m_Sort; }
            set
            {
                m_Sort = value;
                if (m_View == null) return;
                if (value == ColumnSortOrder.None) m_View.m_SortList.Remove(this);
                else if (!m_View.m_SortList.Contains(this)) m_View.m_SortList.Add(this);
                m_View.OnDataChanged();
                Changed();
            }
        }

        public int SortIndex { get { return m_View == null ? -1 : m_View.m_SortList.IndexOf(this); } }

        /// <summary>Position among the grouped columns (-1 when not grouped).</summary>
        public int GroupIndex
        {
            get { return m_View == null ? -1 : m_View.m_GroupList.IndexOf(this); }
            set
            {
                if (m_View == null) return;
                m_View.m_GroupList.Remove(this);
                if (value >= 0) m_View.m_GroupList.Insert(Math.Min(value, m_View.m_GroupList.Count), this);
                m_View.OnDataChanged();
                Changed();
            }
        }

        public void Group() { if (m_View != null && GroupIndex < 0) GroupIndex = m_View.m_GroupList.Count; }
        public void UnGroup() { GroupIndex = -1; }
        public override string ToString() { return GetCaption(); }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        readonly GridView m_View;
        public GridColumnCollection(GridView view) { m_View = view; }

        /// <summary>The column with that field name, or null.</summary>
        public GridColumn this[string fieldName]
        {
            get
            {
                foreach (GridColumn c in this) if (string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase)) return c;
                return null;
            }
        }

        public GridColumn ColumnByName(string name)
        {
            foreach (GridColumn c in this) if (c.Name == name) return c;
            return null;
        }


        public void AddRange(GridColumn[] columns) { foreach (GridColumn c in columns) Add(c); }



        protected override void InsertItem(int index, GridColumn item)
        {
            if (item == null || Contains(item)) return;
            item.m_View?.Columns.Remove(item);
            base.InsertItem(index, item);
            item.Attach(m_View);
            m_View.OnLayoutChanged(true);
        }

        protected override void RemoveItem(int index)
        {
            GridColumn c = this[index];
            base.RemoveItem(index);
            c.Detach();
            m_View.OnLayoutChanged(true);
        }

        protected override void ClearItems()
        {
            List<GridColumn> old = new List<GridColumn>(this);
            base.ClearItems();
            foreach (GridColumn c in old) c.Detach();
            m_View.OnLayoutChanged(true);
        }

        protected override void SetItem(int index, GridColumn item) { RemoveItem(index); InsertItem(index, item); }
    }

    public class GridColumnReadOnlyCollection : ReadOnlyCollection<GridColumn>
    {
        public GridColumnReadOnlyCollection(IList<GridColumn> list) : base(list) { }
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    using DevExpress.XtraGrid.Columns;

    public class BandedGridColumn : GridColumn
    {
        internal GridBand m_Band;
        /// <summary>The band the column sits in; a hidden band hides its columns.</summary>
        public GridBand OwnerBand
        {
            get { return m_Band; }
            set
            {
                if (m_Band == value) return;
                m_Band?.Columns.Remove(this);
                value?.Columns.Add(this);
            }
        }
        public int RowIndex { get; set; }
    }

    public class BandedGridColumnCollection : GridColumnCollection
    {
        public BandedGridColumnCollection(GridView view) : base(view) { }
        public new BandedGridColumn this[string fieldName] { get { return base[fieldName] as BandedGridColumn; } }
        public new BandedGridColumn this[int index] { get { return base[index] as BandedGridColumn; } }
        public void AddRange(BandedGridColumn[] columns) { foreach (GridColumn c in columns) Add(c); }
    }

    public class GridBandColumnCollection : Collection<BandedGridColumn>
    {
        readonly GridBand m_Band;
        public GridBandColumnCollection(GridBand band) { m_Band = band; }
        protected override void InsertItem(int index, BandedGridColumn item)
        {
            if (item == null || Contains(item)) return;
            item.m_Band?.Columns.Remove(item);
            base.InsertItem(index, item);
            item.m_Band = m_Band;
            m_Band.AttachColumn(item);
        }
        protected override void RemoveItem(int index)
        {
            this[index].m_Band = null;
            base.RemoveItem(index);
            m_Band.View?.OnLayoutChanged(true);
        }
        public void AddRange(BandedGridColumn[] columns) { foreach (BandedGridColumn c in columns) Add(c); }
    }

    public class OptionsBand
    {
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool FixedWidth { get; set; }
    }

    public class GridBand
    {
        internal BandedGridView m_View;
        string m_Caption = "";
        bool m_Visible = true;

        public GridBand() { Columns = new GridBandColumnCollection(this); }
        public BandedGridView View { get { return m_View; } }
        public string Name { get; set; } = "";
        public object Tag { get; set; }
        /// <summary>
        /// Width is only stored here: unlike Caption and Visible, setting it does not call the
        /// view's OnLayoutChanged, whereas in the suite setting a band's width updates the view's
        /// layout.
        /// </summary>
        public int Width { get; set; } = 75;
        public string Caption { get { return m_Caption; } set { m_Caption = value ?? ""; m_View?.OnLayoutChanged(true); } }
        public bool Visible { get { return m_Visible; } set { m_Visible = value; m_View?.OnLayoutChanged(true); } }
        public GridBandColumnCollection Columns { get; private set; }
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public OptionsBand OptionsBand { get; } = new OptionsBand();

        /// <summary>Position among the visible bands; setting it moves the band (and shows it).</summary>
        public int VisibleIndex
        {
            get
            {
                if (m_View == null || !m_Visible) return -1;
                int i = 0;
                foreach (GridBand b in m_View.Bands) { if (b == this) return i; if (b.Visible) i++; }
                return -1;
            }
            set
            {
                if (value < 0) { Visible = false; return; }
                m_Visible = true;
                if (m_View == null) return;
                GridBandCollection bands = m_View.Bands;
                bands.MoveSilently(this, value);
                m_View.OnLayoutChanged(true);
            }
        }

        internal void AttachColumn(BandedGridColumn c)
        {
            if (m_View == null) return;
            if (!m_View.Columns.Contains(c)) m_View.Columns.Add(c);
            m_View.OnLayoutChanged(true);
        }

        public override string ToString() { return m_Caption; }
    }

    public class GridBandCollection : Collection<GridBand>
    {
        readonly BandedGridView m_View;
        bool m_Silent;
        public GridBandCollection(BandedGridView view) { m_View = view; }

        public GridBand this[string name] { get { foreach (GridBand b in this) if (b.Name == name) return b; return null; } }
        public void AddRange(GridBand[] bands) { foreach (GridBand b in bands) Add(b); }

        internal void MoveSilently(GridBand band, int visibleIndex)
        {
            m_Silent = true;
            Remove(band);
            int pos = Count, vis = 0;
            for (int i = 0; i < Count; i++)
            {
                if (!this[i].Visible) continue;
                if (vis == visibleIndex) { pos = i; break; }
                vis++;
            }
            Insert(pos, band);
            m_Silent = false;
        }

        protected override void InsertItem(int index, GridBand item)
        {
            if (item == null || Contains(item)) return;
            base.InsertItem(index, item);
            if (m_Silent) return;
            item.m_View = m_View;
            foreach (BandedGridColumn c in item.Columns) if (!m_View.Columns.Contains(c)) m_View.Columns.Add(c);
            m_View.OnLayoutChanged(true);
        }

        protected override void RemoveItem(int index)
        {
            GridBand b = this[index];
            base.RemoveItem(index);
            if (m_Silent) return;
            b.m_View = null;
            m_View.OnLayoutChanged(true);
        }
    }
}
