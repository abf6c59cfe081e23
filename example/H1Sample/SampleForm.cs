/*
 * A sample module screen whose search builds an in-memory item table, shows it in an editable main
 * grid and a read-only banded grid, and fills a two-row department tree. Moving focus in the main
 * grid rebinds three text editors to the focused row through a new BindingSource. The previous
 * row's pending edit is committed only when a value really changed. The host's toolbar handlers
 * act on m_Table, which stays null until the first search, and saving only accepts changes in
 * memory. Panel buttons open a popup, a postal-code lookup and report previews.
 */
using System;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using PublicLib;

namespace H1Sample
{
    /// <summary>
    /// 예제 모듈 화면: 편집 그리드(분할 컨테이너 안), 밴드 그리드, 트리 목록, 포커스 행에 바인딩된 편집기.
    /// </summary>
    public class SampleForm : CommonMDI
    {
        public GridSplitContainer gridSplitContainer_MAIN;
        public GridControl gridControl_MAIN;
        public GridView gridView_MAIN;
        public GridControl gridControl_BAND;
        public BandedGridView bandedGridView_BAND;
        public TreeList treeList_DEPT;
        public PanelControl panelControl_EDIT;
        public TextEdit textEdit_ITEM_NM;
        public TextEdit textEdit_POST_NO;
        public TextEdit textEdit_ADDR1;
        public SimpleButton simpleButton_POPUP;
        public SimpleButton simpleButton_POST_NO;
        public SimpleButton simpleButton_REPORT;
        public SimpleButton simpleButton_MULTI;
        public DataTable m_Table;
        public DataTable m_DeptTable;
        BindingSource m_EditBinding;

        public SampleForm()
        {
            InitializeComponent();

            gridView_MAIN.FocusedRowChanged += (sender, e) => BindEditors();
            // Any cell edit in the main grid turns the host's save button back on.
            gridView_MAIN.CellValueChanging += (sender, e) => ConstClass._MAIN.SetEnableSaveButton(true);
            simpleButton_POPUP.Click += (sender, e) => new SamplePopup().ShowDialog(this);

            // 우편번호 찾기: 고른 우편번호와 주소를 편집기와 포커스 행에 넣는다
            simpleButton_POST_NO.Click += (sender, e) =>
            {
                PostNoForm postNoForm = new PostNoForm();
                if (postNoForm.ShowDialog(this) != DialogResult.Yes) return;
                textEdit_POST_NO.EditValue = postNoForm.ResultRow["POST_NO"];
                textEdit_ADDR1.EditValue = postNoForm.ResultRow["ADDR1"];
                DataRow row = gridView_MAIN.GetFocusedDataRow();
                // The editors take the chosen values even with no focused row; the grid row is
                // written only when one exists.
                if (row == null) return;
                row["POST_NO"] = postNoForm.ResultRow["POST_NO"];
                row["ADDR1"] = postNoForm.ResultRow["ADDR1"];
            };

            // 보고서 미리보기 (메일, 팩스)
            simpleButton_REPORT.Click += (sender, e) => ShowReport(false);
            // 다중발송: 미리보기가 돌려준 전송형태를 보여준다
            simpleButton_MULTI.Click += (sender, e) => MessageBox.Show("전송형태: " + ShowReport(true), Text);
        }

        /// <summary>
        /// Shows a modal preview of an empty report over m_Table, titled with the form's caption.
        /// It passes multiSend to H1MultiMainSeld before showing and returns m_SendType, read after
        /// the dialog closes.
        /// </summary>
        public string ShowReport(bool multiSend)
        {
            CommonPreview preview = new CommonPreview(Text, true, true);
            XtraReport report = new XtraReport();
            report.DisplayName = Text;
            report.DataSource = m_Table;
            preview.SetH1Report(report);
            preview.H1MultiMainSeld = multiSend;
            preview.ShowDialog(this);
            return preview.m_SendType;
        }

        // 편집기를 포커스 행에 바인딩한다. Mono에서는 지운 바인딩도 편집기에 남아 값을 쓰므로,
        // 이전 행의 원본을 끊어 남은 바인딩이 다른 행에 쓰지 못하게 한다.
        void UnbindEditors()
        {
            if (m_EditBinding == null) return;
            // 값이 실제로 바뀐 행만 편집을 확정한다 (바인딩이 같은 값을 다시 쓴 행은 변경으로 남기지 않는다)
            DataRowView view = m_EditBinding.Current as DataRowView;
            // For example, if a binding rewrote ITEM_NM with the same text and nothing else
            // changed, every Current and Proposed pair is equal, so CancelEdit runs and the row's
            // RowState stays as it was.
            if (view != null && view.Row.HasVersion(DataRowVersion.Proposed) && m_Table.Columns.Cast<DataColumn>().Any(c => !Equals(view.Row[c, DataRowVersion.Current], view.Row[c, DataRowVersion.Proposed]))) m_EditBinding.EndEdit();
            else m_EditBinding.CancelEdit();
            m_EditBinding.DataSource = null;
        }

        void BindEditors()
        {
            // The previous row's edit is settled before ClearBinding runs on the panel and before
            // new bindings are attached, so the commit check still sees the old row.
            UnbindEditors();
            ClearBinding(false, panelControl_EDIT);
            DataRow row = gridView_MAIN.GetFocusedDataRow();
            if (row == null) return;
            // The row's index in m_Table.Rows is used as an index into DefaultView, which picks
            // the same row only while the view is unsorted and unfiltered and no deleted rows are
            // pending.
            m_EditBinding = new BindingSource(m_Table.DefaultView[m_Table.Rows.IndexOf(row)], null);
            textEdit_ITEM_NM.DataBindings.Add("EditValue", m_EditBinding, "ITEM_NM");
            textEdit_POST_NO.DataBindings.Add("EditValue", m_EditBinding, "POST_NO");
            textEdit_ADDR1.DataBindings.Add("EditValue", m_EditBinding, "ADDR1");
        }

        public override void searchProc()
        {
            // Each search rebuilds both tables from scratch, so refreshProc also discards unsaved
            // edits.
            m_Table = new DataTable("ITEM");
            m_Table.Columns.Add("CHECK_YN");
            m_Table.Columns.Add("ITEM_NM");
            m_Table.Columns.Add("QTY", typeof(int));
            m_Table.Columns.Add("AMOUNT", typeof(decimal));
            m_Table.Columns.Add("REG_DT", typeof(DateTime));
            m_Table.Columns.Add("POST_NO");
            m_Table.Columns.Add("ADDR1");
            string[] items = { "볼펜", "공책", "지우개", "연필", "자", "가위", "풀", "테이프" };
            for (int i = 0; i < items.Length; i++)
            {
                // QTY follows (i*7)%10+1, giving 1, 8, 5, 2, 9, 6, 3, 10 for the eight rows, and
                // AMOUNT steps by 250.5 from 1000, so the fourth row has 1751.5.
                m_Table.Rows.Add("N", items[i], (i * 7) % 10 + 1, 1000m + i * 250.5m, new DateTime(2026, 12, 1).AddDays(i), "", "");
            }
            // Accepting here marks the loaded rows Unchanged, so only later edits count as
            // changes.
            m_Table.AcceptChanges();
            gridControl_MAIN.DataSource = m_Table;
            gridControl_BAND.DataSource = m_Table;

            m_DeptTable = new DataTable("DEPT");
            m_DeptTable.Columns.Add("DEPT_NM");
            m_DeptTable.Rows.Add("영업부");
            m_DeptTable.Rows.Add("관리부");
            m_DeptTable.AcceptChanges();
            treeList_DEPT.DataSource = m_DeptTable;
            BindEditors();
        }

        public override void newProc()
        {
            if (m_Table == null) return;
            UnbindEditors();
            ClearBinding(true);
            // RowCount - 1 is the new row's handle while the grid is unsorted; focusing it fires
            // FocusedRowChanged, which binds the editors to the new row.
            m_Table.Rows.Add("N", "", 0, 0m, DateTime.Today, "", "");
            gridView_MAIN.FocusedRowHandle = gridView_MAIN.RowCount - 1;
        }

        public override void refreshProc() { searchProc(); }

        public override void saveProc()
        {
            // Both tables only have their current values accepted as originals; this screen writes
            // nothing anywhere.
            if (m_Table != null) m_Table.AcceptChanges();
            if (m_DeptTable != null) m_DeptTable.AcceptChanges();
            DataSaved = true;
        }

        public override void printProc() { CommonPreview.showPreview(gridControl_MAIN, Text, false); }

        public override void excelProc() { ExportExcelGrid(gridControl_MAIN); }

        static GridColumn Column(string field, string caption, int index, int width)
        {
            GridColumn col = new GridColumn();
            col.FieldName = field;
            col.Name = "gridColumn_" + field;
            col.Caption = caption;
            col.Visible = true;
            col.VisibleIndex = index;
            col.Width = width;
            return col;
        }

        static BandedGridColumn BandColumn(GridBand band, string field, string caption, int width)
        {
            BandedGridColumn col = new BandedGridColumn();
            col.FieldName = field;
            col.Caption = caption;
            col.Width = width;
            band.Columns.Add(col);
            col.Visible = true;
            return col;
        }

        static T Editor<T>(Control parent, string name, Point location, int width) where T : Control, new()
        {
            T editor = new T();
            editor.Name = name;
            editor.Location = location;
            editor.Width = width;
            parent.Controls.Add(editor);
            return editor;
        }

        private void InitializeComponent()
        {
            gridSplitContainer_MAIN = new GridSplitContainer();
            gridControl_MAIN = new GridControl();
            gridView_MAIN = new GridView();
            gridControl_BAND = new GridControl();
            bandedGridView_BAND = new BandedGridView();
            treeList_DEPT = new TreeList();
            panelControl_EDIT = new PanelControl();
            this.SuspendLayout();
            //
            // gridView_MAIN
            //
            gridView_MAIN.Name = "gridView_MAIN";
            gridView_MAIN.GridControl = gridControl_MAIN;
            gridView_MAIN.OptionsView.ShowFooter = true;
            gridView_MAIN.Columns.AddRange(new GridColumn[] {
                Column("CHECK_YN", "선택", 0, 50), Column("ITEM_NM", "품목명", 1, 120), Column("QTY", "수량", 2, 70),
                Column("AMOUNT", "금액", 3, 100), Column("REG_DT", "등록일", 4, 100), Column("POST_NO", "우편번호", 5, 80), Column("ADDR1", "주소", 6, 300) });
            gridView_MAIN.Columns["CHECK_YN"].ColumnEdit = m_Repository_CheckYN;
            gridView_MAIN.Columns["QTY"].ColumnEdit = m_Repository_N0;
            gridView_MAIN.Columns["AMOUNT"].ColumnEdit = m_Repository_N2;
            gridView_MAIN.Columns["REG_DT"].ColumnEdit = m_Repository_DT;
            //
            // gridControl_MAIN (분할 컨테이너 안)
            //
            gridControl_MAIN.Name = "gridControl_MAIN";
            gridControl_MAIN.MainView = gridView_MAIN;
            gridControl_MAIN.ViewCollection.Add(gridView_MAIN);
            gridSplitContainer_MAIN.Name = "gridSplitContainer_MAIN";
            gridSplitContainer_MAIN.Grid = gridControl_MAIN;
            gridSplitContainer_MAIN.Dock = DockStyle.Fill;
            //
            // bandedGridView_BAND: 품목, 금액 두 밴드
            //
            bandedGridView_BAND.Name = "bandedGridView_BAND";
            bandedGridView_BAND.GridControl = gridControl_BAND;
            GridBand bandItem = new GridBand { Caption = "품목", Tag = "BAND_ITEM" };
            GridBand bandAmount = new GridBand { Caption = "금액", Tag = "BAND_AMOUNT" };
            bandedGridView_BAND.Bands.Add(bandItem);
            bandedGridView_BAND.Bands.Add(bandAmount);
            bandedGridView_BAND.Columns.Add(BandColumn(bandItem, "ITEM_NM", "품목명", 120));
            bandedGridView_BAND.Columns.Add(BandColumn(bandAmount, "QTY", "수량", 70));
            bandedGridView_BAND.Columns.Add(BandColumn(bandAmount, "AMOUNT", "금액", 100));
            bandedGridView_BAND.OptionsBehavior.Editable = false;
            gridControl_BAND.Name = "gridControl_BAND";
            gridControl_BAND.MainView = bandedGridView_BAND;
            gridControl_BAND.ViewCollection.Add(bandedGridView_BAND);
            gridControl_BAND.Dock = DockStyle.Bottom;
            gridControl_BAND.Height = 170;
            //
            // treeList_DEPT
            //
            treeList_DEPT.Name = "treeList_DEPT";
            treeList_DEPT.Columns.Add(new TreeListColumn { FieldName = "DEPT_NM", Caption = "부서", Name = "treeListColumn_DEPT_NM" });
            treeList_DEPT.Dock = DockStyle.Right;
            treeList_DEPT.Width = 200;
            //
            // panelControl_EDIT: 포커스 행 편집기와 버튼
            //
            panelControl_EDIT.Name = "panelControl_EDIT";
            panelControl_EDIT.Dock = DockStyle.Top;
            panelControl_EDIT.Height = 70;
            Editor<LabelControl>(panelControl_EDIT, "labelControl_ITEM_NM", new Point(10, 12), 70).Text = "품목명";
            textEdit_ITEM_NM = Editor<TextEdit>(panelControl_EDIT, "textEdit_ITEM_NM", new Point(80, 8), 150);
            Editor<LabelControl>(panelControl_EDIT, "labelControl_POST_NO", new Point(240, 12), 70).Text = "우편번호";
            textEdit_POST_NO = Editor<TextEdit>(panelControl_EDIT, "textEdit_POST_NO", new Point(310, 8), 80);
            Editor<LabelControl>(panelControl_EDIT, "labelControl_ADDR1", new Point(400, 12), 50).Text = "주소";
            textEdit_ADDR1 = Editor<TextEdit>(panelControl_EDIT, "textEdit_ADDR1", new Point(450, 8), 350);
            simpleButton_POPUP = Editor<SimpleButton>(panelControl_EDIT, "simpleButton_POPUP", new Point(10, 38), 90);
            simpleButton_POST_NO = Editor<SimpleButton>(panelControl_EDIT, "simpleButton_POST_NO", new Point(110, 38), 120);
            simpleButton_REPORT = Editor<SimpleButton>(panelControl_EDIT, "simpleButton_REPORT", new Point(240, 38), 90);
            simpleButton_MULTI = Editor<SimpleButton>(panelControl_EDIT, "simpleButton_MULTI", new Point(340, 38), 90);
            foreach (Control c in panelControl_EDIT.Controls)
            {
                if (c is LabelControl) c.Tag = "LBL_" + c.Name.Substring(c.Name.IndexOf('_') + 1);
            }
            simpleButton_POPUP.Text = "팝업";
            simpleButton_POPUP.Tag = "BTN_POPUP";
            simpleButton_POST_NO.Text = "우편번호 찾기";
            simpleButton_POST_NO.Tag = "BTN_POST_NO";
            simpleButton_REPORT.Text = "보고서";
            simpleButton_REPORT.Tag = "BTN_REPORT";
            simpleButton_MULTI.Text = "다중발송";
            simpleButton_MULTI.Tag = "BTN_MULTI";
            //
            // SampleForm
            //
            this.ClientSize = new Size(1000, 600);
            this.Controls.Add(gridSplitContainer_MAIN);
            this.Controls.Add(treeList_DEPT);
            this.Controls.Add(gridControl_BAND);
            this.Controls.Add(panelControl_EDIT);
            this.Name = "SampleForm";
            this.Text = "샘플 화면";
            this.ResumeLayout(false);
        }
    }
}
