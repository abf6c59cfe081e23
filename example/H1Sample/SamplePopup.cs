/*
 * Shows a modal popup with one grid over a two-row in-memory item table.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using PublicLib;

namespace H1Sample
{
    /// <summary>
    /// 예제 팝업: 그리드 하나. 저장된 레이아웃, 다국어, 그리드 메뉴는 setPopupInitial이 적용한다.
    /// </summary>
    public class SamplePopup : CommonPopup
    {
        public GridControl gridControl_POPUP;
        public GridView gridView_POPUP;

        public SamplePopup()
        {
            InitializeComponent();

            DataTable dt = new DataTable();
            dt.Columns.Add("ITEM_NM");
            dt.Columns.Add("QTY", typeof(int));
            dt.Rows.Add("볼펜", 3);
            dt.Rows.Add("공책", 5);
            dt.AcceptChanges();
            gridControl_POPUP.DataSource = dt;

            // setPopupInitial runs last, so it works on a grid that already has its columns and
            // accepted data.
            setPopupInitial();
        }

        private void InitializeComponent()
        {
            gridControl_POPUP = new GridControl();
            gridView_POPUP = new GridView();
            this.SuspendLayout();
            gridView_POPUP.Name = "gridView_POPUP";
            gridView_POPUP.GridControl = gridControl_POPUP;
            gridView_POPUP.Columns.Add(new GridColumn { FieldName = "ITEM_NM", Caption = "품목명", Visible = true, VisibleIndex = 0, Width = 150 });
            gridView_POPUP.Columns.Add(new GridColumn { FieldName = "QTY", Caption = "수량", Visible = true, VisibleIndex = 1, Width = 80 });
            gridControl_POPUP.Name = "gridControl_POPUP";
            gridControl_POPUP.MainView = gridView_POPUP;
            gridControl_POPUP.ViewCollection.Add(gridView_POPUP);
            gridControl_POPUP.Dock = DockStyle.Fill;
            this.ClientSize = new Size(400, 300);
            this.Controls.Add(gridControl_POPUP);
            this.Name = "SamplePopup";
            this.Text = "샘플 팝업";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
