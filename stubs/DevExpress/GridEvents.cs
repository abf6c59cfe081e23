// Stand-in for the suite's grid (event arguments, hit information and localizer), written from
// PublicLib's callers.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Localization
{
    public enum GridStringId
    {
        CustomizationCaption, CustomizationColumns, CustomizationBands, GroupPanelText,
        CustomizationFormBandHint, CustomizationFormColumnHint, Yes, Cancel,
        FindControlFindButton, FindControlClearButton, FindNullPrompt
    }

    /// <summary>The grid's own texts. Set Active to a subclass to translate them.</summary>
    public class GridLocalizer
    {
        static GridLocalizer s_Active;
        public static GridLocalizer Active { get { return s_Active ?? (s_Active = new GridLocalizer()); } set { s_Active = value; } }

        public virtual string GetLocalizedString(GridStringId id)
        {
            switch (id)
            {
                case GridStringId.CustomizationCaption: return "Customization";
                case GridStringId.CustomizationColumns: return "Columns";
                case GridStringId.CustomizationBands: return "Bands";
                case GridStringId.GroupPanelText: return "Drag a column header here to group by that column";
                case GridStringId.CustomizationFormBandHint: return "Double-click a band to show it again";
                case GridStringId.CustomizationFormColumnHint: return "Double-click a column to show it again";
                case GridStringId.Yes: return "Update";
                case GridStringId.Cancel: return "Cancel";
                case GridStringId.FindControlFindButton: return "Find";
                case GridStringId.FindControlClearButton: return "Clear";
                case GridStringId.FindNullPrompt: return "Enter text to search...";
            }
            return id.ToString();
        }

        /// <summary>The localized text, or the English default when the active localizer gives none.</summary>
        internal static string Get(GridStringId id)
        {
            string s = null;
            try { s = Active.GetLocalizedString(id); } catch { }
            return string.IsNullOrEmpty(s) ? new GridLocalizer().GetLocalizedString(id) : s;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest
    {
        None, Column, ColumnEdge, ColumnPanel, RowIndicator, RowCell, Row, FixedFooter, Footer,
        GroupPanel, GroupPanelColumn, EmptyRow, Band, BandPanel, FilterPanel, RowEdge
    }

    public class GridHitInfo
    {
        public GridHitTest HitTest { get; set; }
        public GridColumn Column { get; set; }
        public int RowHandle { get; set; } = GridControl.InvalidRowHandle;
        public Point HitPoint { get; set; }
        public DevExpress.XtraGrid.Views.BandedGrid.GridBand Band { get; set; }
        public bool InRowCell { get { return HitTest == GridHitTest.RowCell; } }
        public bool InRow { get { return HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator || HitTest == GridHitTest.Row; } }
        public bool InFooter { get { return HitTest == GridHitTest.FixedFooter || HitTest == GridHitTest.Footer; } }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class GridCell
    {
        public GridCell(int rowHandle, GridColumn column) { RowHandle = rowHandle; Column = column; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object Value { get; private set; }
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(int rowHandle, GridColumn column, object value, string text, AppearanceObject appearance)
        { RowHandle = rowHandle; Column = column; CellValue = value; DisplayText = text; Appearance = appearance; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object CellValue { get; private set; }
        public string DisplayText { get; set; }
        public AppearanceObject Appearance { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prev, int focused) { PrevFocusedRowHandle = prev; FocusedRowHandle = focused; }
        public int PrevFocusedRowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMenuType { User, Summary, Column, Group, Row, AutoFilter }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridHitInfo hitInfo, Point point, GridMenuType menuType) { HitInfo = hitInfo; Point = point; MenuType = menuType; }
        public bool Allow { get; set; } = true;
        public GridHitInfo HitInfo { get; private set; }
        /// <summary>The click point in the grid control's coordinates.</summary>
        public Point Point { get; private set; }
        public GridMenuType MenuType { get; private set; }
        public object Menu { get; set; }
    }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);
    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, object value, AppearanceObject appearance) { RowHandle = rowHandle; Column = column; CellValue = value; Appearance = appearance; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object CellValue { get; private set; }
        public AppearanceObject Appearance { get; private set; }
    }
}
