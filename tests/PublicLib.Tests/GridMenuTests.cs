/*
 * Drives the shared grid context menu of the sample screen, which the example host opens and then
 * fills with a search. The constructor deletes the saved layouts file, shows a new host and opens
 * the form. Dispose closes every MDI child, answering "No" to any prompt, and resets the admin
 * flag. RightClick presses the right button on the grid's inner DataGridView or its footer through
 * reflection, raises the grid's popup, and collects the menu entries keyed by their BarItem. Run
 * clicks one entry, and each test then checks the view, the bound DataTable, the clipboard or a
 * written file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using H1Host;
using PublicLib;
using Xunit;

namespace PublicLib.Tests
{
    /// <summary>잡 14-26: 예제 호스트로 연 샘플 화면(조회 후)의 그리드를 오른쪽 클릭하고 공용 메뉴의 항목을 누른다.</summary>
    public class GridMenuTests : IDisposable
    {
        /// <summary>
        /// Reaches non-public instance and static members: the private fields m_Dgv and m_Footer,
        /// and the protected or private methods OnMouseDown, RaisePopup, ProcessCmdKey,
        /// OnMouseWheel, OnKeyDown and SummaryText.
        /// </summary>
        const BindingFlags Inner = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        /// <summary>
        /// Where a right click lands: the row indicator (the row header column), a column header, a
        /// data cell or the footer strip.
        /// </summary>
        enum Hit { Indicator, Header, Cell, Footer }
        readonly MainForm m_Host;
        /// <summary>
        /// Reopen replaces this field, which is why Main, Band, View and Table look it up again on
        /// every read.
        /// </summary>
        CommonMDI m_Form;

        public GridMenuTests()
        {
            // Runs before the host exists, so a layout saved by an earlier test cannot hide or
            // reorder columns here; File.Delete does not throw when the file is absent.
            File.Delete(AppDomain.CurrentDomain.BaseDirectory + "layouts.xml");
            m_Host = new MainForm();
            m_Host.Show();
            Open();
        }

        public void Dispose()
        {
            // Answering "No" to any close prompt discards unsaved edits, so no modal box is left
            // waiting.
            foreach (Form child in m_Host.MdiChildren) Dialogs.Answer("No", () => child.Close());
            m_Host.Dispose();
            // MenuShowsTheItemsForWhatWasClicked sets this static flag to false, and it outlives
            // the test instance.
            ConstClass._ADMIN_YN = true;
        }

        void Open()
        {
            // Single throws unless exactly one child is open. The tests count on the eight rows
            // that searchProc loads, and DoEvents lets the grid finish binding before anything is
            // measured.
            m_Host.runWorkForm("H1Sample", "SampleForm");
            m_Form = (CommonMDI)m_Host.MdiChildren.Single();
            m_Form.searchProc();
            Application.DoEvents();
        }

        void Reopen()
        {
            // Closes with "No" so that only a layout saved through the menu, and no row edit,
            // carries over to the new instance.
            Dialogs.Answer("No", () => m_Form.Close());
            Open();
        }

        GridControl Main { get { return HostTests.Find<GridControl>(m_Form, "gridControl_MAIN"); } }
        GridControl Band { get { return HostTests.Find<GridControl>(m_Form, "gridControl_BAND"); } }
        GridView View { get { return (GridView)Main.MainView; } }
        DataTable Table { get { return (DataTable)Main.DataSource; } }

        /// <summary>
        /// Returns the DataGridView inside the GridControl, against which hit rectangles, cell
        /// selection and drawing are checked.
        /// </summary>
        static DataGridView Dgv(GridControl grid) { return (DataGridView)typeof(GridControl).GetField("m_Dgv", Inner).GetValue(grid); }
        /// <summary>
        /// GetMethod by name alone throws AmbiguousMatchException if the type declares overloads of
        /// that name, and Invoke wraps any exception in TargetInvocationException.
        /// </summary>
        static object Call(Type type, object target, string name, params object[] args) { return type.GetMethod(name, Inner).Invoke(target, args); }

        /// <summary>
        /// A right-click as a user gives it: the press goes to the control under the pointer (it focuses the cell or
        /// footer column), the release is the grid's RaisePopup. Returns the menu entries shown (sub-menus included) by item.
        /// </summary>
        Dictionary<BarItem, ToolStripMenuItem> RightClick(GridControl grid, Hit where, string field = null, int row = 0)
        {
            Application.DoEvents();
            DataGridView dgv = Dgv(grid);
            // With no field the first column is used. Otherwise Single finds the DataGridView
            // column whose Tag is the GridColumn with that FieldName, and it throws if that column
            // is hidden.
            int col = field == null ? 0 : dgv.Columns.Cast<DataGridViewColumn>().Single(c => ((GridColumn)c.Tag).FieldName == field).Index;
            Control target = dgv;
            // Column -1 is the row header, so Indicator hits the indicator of the given row.
            // Header and Footer start from the whole column's rectangle.
            Rectangle r = where == Hit.Indicator ? dgv.GetCellDisplayRectangle(-1, row, false)
                : where == Hit.Cell ? dgv.GetCellDisplayRectangle(col, row, false) : dgv.GetColumnDisplayRectangle(col, false);
            // Shrinks the column rectangle to the header strip, so the centre point falls on the
            // header. For example, a column 200 high with a header 23 high gives a centre y of 11,
            // not 100.
            if (where == Hit.Header) r.Height = dgv.ColumnHeadersHeight;
            if (where == Hit.Footer)
            {
                // Footer presses go to the private footer control. The x position is moved from
                // DataGridView coordinates into footer coordinates by dgv.Left - target.Left, and
                // the rectangle covers the footer's full height.
                target = (Control)typeof(GridControl).GetField("m_Footer", Inner).GetValue(grid);
                r = new Rectangle(r.X + dgv.Left - target.Left, 0, r.Width, target.Height);
            }
            // The point is in the target's client coordinates.
            Point p = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            // Disposes the menu left by an earlier click, so the menu read after RaisePopup is
            // expected to be the one built for this click.
            m_Form.m_GridPopupMenu.Menu?.Dispose();
            // The press comes first because it focuses the cell or footer column, and the focused
            // spot decides which entries the popup builds.
            Call(typeof(Control), target, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, p.X, p.Y, 0));
            // RaisePopup takes a point in the grid's coordinates, so the target's offset inside
            // the grid is added.
            Call(typeof(GridControl), grid, "RaisePopup", new Point(p.X + target.Left, p.Y + target.Top));
            ContextMenuStrip menu = m_Form.m_GridPopupMenu.Menu;
            // Closed at once so nothing waits on an open menu; its items can still be read.
            menu.Close();
            Dictionary<BarItem, ToolStripMenuItem> shown = new Dictionary<BarItem, ToolStripMenuItem>();
            // Declared null before it is assigned so the lambda can call itself for sub-menus.
            // Separators drop out through OfType, and an item shown twice keeps its last entry.
            Action<ToolStripItemCollection> add = null;
            add = items => { foreach (ToolStripMenuItem i in items.OfType<ToolStripMenuItem>()) { shown[(BarItem)i.Tag] = i; add(i.DropDownItems); } };
            add(menu.Items);
            return shown;
        }

        /// <summary>Runs a menu item as a click on its entry does, then lets the grid show the result.</summary>
        static void Run(BarItem item) { item.PerformClick(); Application.DoEvents(); }

        /// <summary>
        /// Depth-first list of every descendant of c, not including c itself.
        /// </summary>
        static IEnumerable<Control> All(Control c) { return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))); }

        /// <summary>
        /// Display texts of one column over the rows in their current view order, so sorting,
        /// grouping and find filtering all change the result.
        /// </summary>
        static string[] Column(GridView view, string field)
        {
            return Enumerable.Range(0, view.RowCount).Select(i => view.GetRowCellDisplayText(i, view.Columns[field])).ToArray();
        }

        [Fact] // 잡 14: 누른 곳마다 보이는 항목
        public void MenuShowsTheItemsForWhatWasClicked()
        {
            // Clearing the clipboard is what leaves Paste disabled on the first cell menu. Cut is
            // enabled there because the main grid is editable.
            CommonForm f = m_Form;
            BarItem[] cellItems = { f.m_Prnno, f.m_SortAsc, f.m_SortDesc, f.m_ColumnCopy, f.m_ColumnCut, f.m_DataPaste, f.m_GroupColumn };
            BarItem[] gridItems = { f.m_Split, f.m_ShowGroupPanel, f.m_ColumnBestFit, f.m_ShowFindPanel, f.m_ShowFilterRow, f.m_MultiSelect, f.m_EnterMove, f.m_ExcelSave };
            BarItem[] editItems = { f.m_ShowEditForm, f.m_DoubleClickEdit }, adminItems = { f.m_GridSetting, f.m_GridSettingSave, f.m_GridSettingInit };
            BarItem[] footerItems = { f.m_FooterSum, f.m_FooterMax, f.m_FooterMin, f.m_FooterCount, f.m_FooterAvg, f.m_FooterNone };
            Clipboard.Clear();

            var cell = RightClick(Main, Hit.Cell, "ITEM_NM", 1);
            Assert.Subset(new HashSet<BarItem>(cell.Keys), new HashSet<BarItem>(cellItems.Concat(gridItems).Concat(editItems).Concat(adminItems)));
            Assert.DoesNotContain(f.m_FooterSum, cell.Keys);
            Assert.DoesNotContain(f.m_SelectAllCheck, cell.Keys);
            Assert.False(cell[f.m_DataPaste].Enabled);
            Assert.True(cell[f.m_ColumnCut].Enabled);
            // Intersect keeps the order of the menu's own entries, so this also checks that Select
            // All comes before Select None on a header of the check column.
            Assert.Equal(new[] { f.m_SelectAllCheck, f.m_SelectNoneCheck }, RightClick(Main, Hit.Header, "CHECK_YN").Keys.Intersect(new[] { f.m_SelectAllCheck, f.m_SelectNoneCheck }));
            // On a non-check cell these items are absent, but a cell of the check column offers
            // them.
            Assert.Contains(f.m_SelectAllCheck, RightClick(Main, Hit.Cell, "CHECK_YN", 2).Keys);

            var indicator = RightClick(Main, Hit.Indicator, null, 3);
            Assert.Empty(indicator.Keys.Intersect(cellItems.Concat(footerItems)));
            Assert.Subset(new HashSet<BarItem>(indicator.Keys), new HashSet<BarItem>(gridItems.Concat(editItems)));

            // A footer click shows the footer summary items only, in exactly this order.
            Assert.Equal(footerItems, RightClick(Main, Hit.Footer, "QTY").Keys);

            // 밴드 그리드는 편집 불가, 분할 컨테이너 밖: 편집 항목과 화면분리가 없고 잘라내기는 흐리다
            var band = RightClick(Band, Hit.Cell, "QTY", 0);
            Assert.Empty(band.Keys.Intersect(editItems.Concat(new BarItem[] { f.m_Split })));
            Assert.False(band[f.m_ColumnCut].Enabled);

            // With admin rights turned off, the layout items (chooser, save, reset) are no longer
            // offered; Dispose turns the flag back on.
            ConstClass._ADMIN_YN = false;
            Assert.Empty(RightClick(Main, Hit.Cell, "QTY", 0).Keys.Intersect(adminItems));
        }

        [Fact] // 잡 15
        public void RowNumbersFollowTheRowsAsShown()
        {
            RightClick(Main, Hit.Cell, "ITEM_NM", 0);
            // Adds the H1_SEQ row-number column in first place with the caption NO.
            Run(m_Form.m_Prnno);
            Assert.Equal("H1_SEQ", View.VisibleColumns[0].FieldName);
            Assert.Equal("NO", View.VisibleColumns[0].Caption);
            View.Columns["QTY"].SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
            Assert.Equal("10", Column(View, "QTY")[0]);
            // Sorting by QTY descending puts 10 at the top, yet the numbers still read 1 to 8 down
            // the screen, so they number displayed positions, not data rows.
            Assert.Equal(Enumerable.Range(1, 8).Select(i => i.ToString()), Column(View, "H1_SEQ"));
            // The item shows as checked while the number column is visible, and running it a
            // second time hides the column.
            Assert.True(RightClick(Main, Hit.Header, "QTY")[m_Form.m_Prnno].Checked);
            Run(m_Form.m_Prnno);
            Assert.False(View.Columns["H1_SEQ"].Visible);

            BandedGridView band = (BandedGridView)Band.MainView;
            RightClick(Band, Hit.Cell, "ITEM_NM", 0);
            Run(m_Form.m_Prnno);
            // In the banded grid the number column goes into the first band and makes that band
            // visible; running the item again hides the whole band.
            Assert.Same(band.Columns["H1_SEQ"].OwnerBand, band.Bands[0]);
            Assert.True(band.Bands[0].Visible);
            Assert.Equal(new[] { "1", "2", "3" }, Column(band, "H1_SEQ").Take(3));
            RightClick(Band, Hit.Cell, "QTY", 0);
            Run(m_Form.m_Prnno);
            Assert.False(band.Bands[0].Visible);
        }

        [Fact] // 잡 16
        public void SortAscendingAndDescendingToggle()
        {
            string[] unsorted = Column(View, "QTY");
            RightClick(Main, Hit.Header, "QTY");
            Run(m_Form.m_SortAsc);
            // The order 1, 2, 3 … 10 rather than 1, 10, 2 … shows the sort compares values, not
            // display text.
            Assert.Equal(new[] { "1", "2", "3", "5", "6", "8", "9", "10" }, Column(View, "QTY"));
            Assert.True(RightClick(Main, Hit.Cell, "QTY", 4)[m_Form.m_SortAsc].Checked);
            // Running the already-checked Sort Ascending clears the sort, so the original order
            // comes back.
            Run(m_Form.m_SortAsc);
            Assert.Equal(unsorted, Column(View, "QTY"));

            RightClick(Main, Hit.Cell, "AMOUNT", 2);
            Run(m_Form.m_SortDesc);
            // Sort Descending applies to the column that was right-clicked, AMOUNT, and its
            // largest value moves to the first row.
            Assert.Equal("2,753.50", Column(View, "AMOUNT")[0]);
            Assert.Equal("테이프", Column(View, "ITEM_NM")[0]);
        }

        [Fact] // 잡 17
        public void CheckAllThenUncheckOnlySelectedRows()
        {
            RightClick(Main, Hit.Cell, "CHECK_YN", 0);
            Run(m_Form.m_SelectAllCheck);
            // Select All writes "Y" into every row of the bound table.
            Assert.All(Table.Rows.Cast<DataRow>(), r => Assert.Equal("Y", r["CHECK_YN"]));

            View.ClearSelection();
            View.SelectRow(2);
            View.SelectRow(3);
            RightClick(Main, Hit.Cell, "CHECK_YN", 3);
            // Select None applies only to the selected rows 2 and 3, which gives YYNNYYYY.
            Run(m_Form.m_SelectNoneCheck);
            Assert.Equal("YYNNYYYY", string.Concat(Enumerable.Range(0, 8).Select(i => View.GetDataRow(i)["CHECK_YN"])));
        }

        [Fact] // 잡 18
        public void CopyCutAndPasteThroughTheClipboard()
        {
            RightClick(Main, Hit.Cell, "ITEM_NM", 0);
            Run(m_Form.m_ColumnCopy);
            // Copy takes the text of the focused cell, row 0 of ITEM_NM.
            Assert.Equal("볼펜", Clipboard.GetText());

            RightClick(Main, Hit.Cell, "ITEM_NM", 1);
            Run(m_Form.m_ColumnCut);
            Assert.Equal("공책", Clipboard.GetText());
            // Cut copies the cell and then blanks it.
            Assert.Equal("", View.GetRowCellDisplayText(1, View.Columns["ITEM_NM"]));

            // Paste becomes enabled once the clipboard holds text, and it writes into the cell
            // that was right-clicked.
            Assert.True(RightClick(Main, Hit.Cell, "ITEM_NM", 2)[m_Form.m_DataPaste].Enabled);
            Run(m_Form.m_DataPaste);
            Assert.Equal("공책", View.GetDataRow(2)["ITEM_NM"]);

            // 셀 선택 모드에서 두 셀을 고르고 붙여넣기: 두 셀 모두
            Run(m_Form.m_MultiSelectCell);
            DataGridView dgv = Dgv(Main);
            dgv.ClearSelection();
            dgv[1, 4].Selected = dgv[1, 5].Selected = true;
            RightClick(Main, Hit.Cell, "ITEM_NM", 5);
            Run(m_Form.m_DataPaste);
            Assert.Equal(new[] { "공책", "공책" }, Column(View, "ITEM_NM").Skip(4).Take(2));
            Assert.Equal("풀", View.GetDataRow(6)["ITEM_NM"]);
        }

        [Fact] // 잡 19
        public void SplitShowsASecondViewOfTheRows()
        {
            GridSplitContainer split = HostTests.Find<GridSplitContainer>(m_Form, "gridSplitContainer_MAIN");
            RightClick(Main, Hit.Cell, "ITEM_NM", 0);
            // A horizontal split puts the second panel to the right of the first and shows all
            // eight rows again. While the split is shown, the split item is left out of the menu.
            Run(m_Form.m_SplitHorz);
            Assert.True(split.IsSplitViewVisible);
            Assert.True(split.Horizontal);
            Assert.Equal(8, ((GridView)split.SplitChildGrid.MainView).RowCount);
            Assert.True(split.Panel2.Left >= split.Panel1.Right);
            Assert.DoesNotContain(m_Form.m_Split, RightClick(Main, Hit.Cell, "ITEM_NM", 0).Keys);

            split.HideSplitView();
            RightClick(Main, Hit.Cell, "ITEM_NM", 0);
            // After the split is hidden, a vertical split stacks the second panel below the first.
            Run(m_Form.m_SplitVert);
            Assert.False(split.Horizontal);
            Assert.True(split.Panel2.Top >= split.Panel1.Bottom);
        }

        [Fact] // 잡 20
        public void GroupUngroupAllAndGroupPanel()
        {
            // The group panel is the only Label among the grid's direct controls.
            Label panel = Main.Controls.OfType<Label>().Single();
            RightClick(Main, Hit.Header, "QTY");
            Run(m_Form.m_GroupColumn);
            // Grouping by QTY also orders the rows by QTY, and the panel shows the column caption
            // in brackets.
            Assert.Equal(new[] { "1", "2", "3", "5", "6", "8", "9", "10" }, Column(View, "QTY"));
            Assert.Equal("[ 수량 ]", panel.Text);
            // Once any grouping exists, Ungroup is offered even on another column's header;
            // running Group there adds CHECK_YN as the second group level.
            Assert.Contains(m_Form.m_UnGroupColumn, RightClick(Main, Hit.Header, "CHECK_YN").Keys);
            Run(m_Form.m_GroupColumn);
            Assert.Equal(2, View.GroupCount);

            RightClick(Main, Hit.Indicator, null, 0);
            // Ungroup from the indicator removes every group level, after which the item is no
            // longer offered.
            Run(m_Form.m_UnGroupColumn);
            Assert.Equal(0, View.GroupCount);
            Assert.DoesNotContain(m_Form.m_UnGroupColumn, RightClick(Main, Hit.Indicator, null, 0).Keys);

            Assert.True(panel.Visible);
            // The group panel item's text says the panel will be hidden while it is shown. The
            // extra DoEvents lets the panel's visibility change before it is read.
            Assert.Equal("그룹창 숨기기", RightClick(Main, Hit.Indicator, null, 0)[m_Form.m_ShowGroupPanel].Text);
            Run(m_Form.m_ShowGroupPanel);
            Application.DoEvents();
            Assert.False(panel.Visible);
        }

        [Fact] // 잡 21
        public void EditFormWritesTheFocusedRowBack()
        {
            RightClick(Main, Hit.Cell, "ITEM_NM", 3);
            Run(m_Form.m_ShowEditForm);
            Assert.True(View.IsEditFormVisible);
            // The edit form is found as the one visible form that has an AcceptButton.
            Form form = Application.OpenForms.Cast<Form>().Single(x => x.Visible && x.AcceptButton != null);
            All(form).OfType<TextBox>().Single(t => t.Text == "연필").Text = "색연필";
            ((Button)form.AcceptButton).PerformClick();
            Assert.False(View.IsEditFormVisible);
            // With no sort applied, view row 3 and table row 3 are the same row, so the accepted
            // edit lands in the DataTable.
            Assert.Equal("색연필", Table.Rows[3]["ITEM_NM"]);
        }

        [Fact] // 잡 22, 23
        public void ViewOptionsChangeTheGridAndShowChecked()
        {
            CommonForm f = m_Form;
            int before = View.Columns["ADDR1"].Width;
            RightClick(Main, Hit.Cell, "ITEM_NM", 0);
            Run(f.m_ColumnBestFit);
            // Best fit narrows ADDR1, whose default width is wider than its content.
            Assert.True(View.Columns["ADDR1"].Width < before);
            // These runs follow no new right-click, so every item acts on the grid from the last
            // menu.
            Run(f.m_ShowFindPanel);
            Run(f.m_ShowFilterRow);
            Run(f.m_DoubleClickEdit);
            Run(f.m_MultiSelectCell);
            Run(f.m_EnterMoveDownColumn);
            Assert.True(View.OptionsFind.AlwaysVisible && View.OptionsView.ShowAutoFilterRow);
            Assert.Equal(DevExpress.Utils.EditorShowMode.Click, View.OptionsBehavior.EditorShowMode);
            Assert.Equal(GridMultiSelectMode.CellSelect, View.OptionsSelection.MultiSelectMode);

            var menu = RightClick(Main, Hit.Cell, "ITEM_NM", 2);
            Assert.Equal("검색창 숨기기", menu[f.m_ShowFindPanel].Text);
            Assert.True(menu[f.m_ShowFilterRow].Checked && menu[f.m_DoubleClickEdit].Checked && menu[f.m_MultiSelectCell].Checked && menu[f.m_EnterMoveDownColumn].Checked);
            Assert.False(menu[f.m_MultiSelectRow].Checked || menu[f.m_EnterMoveRightColumn].Checked);
            // With Enter set to move down, Enter from the right-clicked cell (row 2, ITEM_NM)
            // moves focus to row 3 in the same column.
            Call(typeof(Control), Dgv(Main), "ProcessCmdKey", new Message(), Keys.Enter);
            Assert.Equal(3, View.FocusedRowHandle);
            Assert.Equal("ITEM_NM", View.FocusedColumn.FieldName);

            // No multi-select switches MultiSelect off, and a second filter-row run unchecks it.
            Run(f.m_MultiSelectNone);
            Run(f.m_ShowFilterRow);
            menu = RightClick(Main, Hit.Cell, "ITEM_NM", 2);
            Assert.False(View.OptionsSelection.MultiSelect);
            Assert.True(menu[f.m_MultiSelectNone].Checked);
            Assert.False(menu[f.m_ShowFilterRow].Checked);
        }

        [Fact] // 잡 24
        public void AdminColumnChooserSaveAndResetLayout()
        {
            RightClick(Main, Hit.Cell, "ITEM_NM", 0);
            Run(m_Form.m_GridSetting);
            Form chooser = View.CustomizationForm;
            Assert.True(chooser.Visible);
            // The chooser is centred across the form's width from the main window's left edge. For
            // example, Left 100, form width 1000 and chooser width 250 give 100 + 375 = 475.
            Assert.Equal(ConstClass._MAIN.Left + (m_Form.Width - chooser.Width) / 2, chooser.Left);
            Assert.Equal(450, chooser.Height);
            chooser.Close();

            View.Columns["ADDR1"].Visible = false;
            RightClick(Main, Hit.Header, "QTY");
            // The hidden ADDR1 is saved with the layout, so the reopened form still hides it.
            Run(m_Form.m_GridSettingSave);
            Reopen();
            Assert.False(View.Columns["ADDR1"].Visible);

            RightClick(Main, Hit.Cell, "QTY", 0);
            // Reset asks a question, and answering "Yes" deletes this screen's saved layout rows,
            // so the next open shows ADDR1 again.
            Dialogs.Answer("Yes", () => Run(m_Form.m_GridSettingInit));
            Assert.Equal(0, m_Host.loadLayout("H1Sample", "SampleForm").Rows.Count);
            Reopen();
            Assert.True(View.Columns["ADDR1"].Visible);
        }

        [Fact] // 잡 25
        public void FooterSummariesOverTheRowsShown()
        {
            RightClick(Main, Hit.Footer, "AMOUNT");
            Run(m_Form.m_FooterSum);
            RightClick(Main, Hit.Footer, "QTY");
            Run(m_Form.m_FooterMax);
            // SummaryText is static, so it is invoked with a null target and is given the view and
            // the column.
            Func<string, string> footer = field => (string)Call(typeof(GridControl), null, "SummaryText", View, View.Columns[field]);
            Assert.Equal("SUM=15,014.00", footer("AMOUNT"));
            Assert.Equal("MAX=10", footer("QTY"));
            Assert.True(RightClick(Main, Hit.Footer, "QTY")[m_Form.m_FooterMax].Checked);
            RightClick(Main, Hit.Footer, "AMOUNT");
            // Average has to be registered with the bar manager like the other items.
            Assert.Contains(m_Form.m_FooterAvg, m_Form.m_BarManager.Items);       // 평균 항목도 관리자에 등록
            Run(m_Form.m_FooterAvg);
            // Eight AMOUNT values summing to 15,014.00 average to 15014 / 8 = 1,876.75.
            Assert.Equal("AVG=1,876.75", footer("AMOUNT"));
            // Summaries are taken over the rows the find filter leaves, so both the average and
            // the maximum change.
            View.ApplyFindFilter("연필");
            Assert.Equal("AVG=1,751.50", footer("AMOUNT"));
            Assert.Equal("MAX=2", footer("QTY"));
            RightClick(Main, Hit.Footer, "AMOUNT");
            Run(m_Form.m_FooterNone);
            Assert.Equal("", footer("AMOUNT"));
        }

        [Fact] // 잡 26
        public void ExcelSaveWritesTheVisibleGrid()
        {
            // A unique temp path keeps runs from reading each other's files.
            string path = Path.Combine(Path.GetTempPath(), "grid-" + Guid.NewGuid().ToString("N") + ".xlsx");
            View.Columns["ADDR1"].Visible = false;
            RightClick(Main, Hit.Cell, "ITEM_NM", 0);
            // Run blocks inside the modal save dialog, but the timer still ticks in that dialog's
            // message loop. Every 200 ms it looks for a modal form with an editable file-name
            // combo box, types the path and clicks Save, and it returns to try again until the
            // dialog appears.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal);
                ComboBox name = dlg == null ? null : All(dlg).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                if (name == null) return;
                name.Text = path;
                All(dlg).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
            };
            timer.Start();
            // The timer is disposed even if saving throws, so it cannot fire during later tests.
            try { Run(m_Form.m_ExcelSave); } finally { timer.Dispose(); }

            using (ZipArchive zip = new ZipArchive(File.OpenRead(path)))
            using (StreamReader r = new StreamReader(zip.GetEntry("xl/worksheets/sheet1.xml").Open()))
            {
                string sheet = r.ReadToEnd();
                // The sheet holds the visible column captions but not the hidden ADDR1 one. Row
                // r="9" is one header row plus the eight data rows.
                Assert.Contains(">품목명<", sheet);
                Assert.DoesNotContain(">주소<", sheet);
                Assert.Contains(">테이프<", sheet);
                Assert.Contains("<row r=\"9\">", sheet);
            }
            File.Delete(path);
        }

        [Fact] // 잡 14: 휠, 편집기 위아래 키, 선택 셀 강조
        public void WheelEditorKeysAndHighlight()
        {
            // Forty extra rows make the grid scrollable. Each row fills the seven columns in table
            // order.
            for (int i = 0; i < 40; i++) Table.Rows.Add("N", "품목" + i, i, 0m, DateTime.Today, "", "");
            Application.DoEvents();
            DataGridView dgv = Dgv(Main);
            // A wheel delta of -120 scrolls down by exactly one row, and +120 scrolls back to the
            // top.
            Call(typeof(DataGridView), dgv, "OnMouseWheel", new HandledMouseEventArgs(MouseButtons.None, 0, 50, 50, -120));
            Assert.Equal(1, View.TopRowIndex);
            Call(typeof(DataGridView), dgv, "OnMouseWheel", new HandledMouseEventArgs(MouseButtons.None, 0, 50, 50, 120));
            Assert.Equal(0, View.TopRowIndex);

            View.FocusedRowHandle = 1;
            View.FocusedColumn = View.Columns["ITEM_NM"];
            View.ShowEditor();
            TextEdit editor = (TextEdit)View.ActiveEditor;
            // The Down key inside the open text editor closes the editor.
            Call(typeof(Control), editor.InnerTextBox, "OnKeyDown", new KeyEventArgs(Keys.Down));
            Assert.Null(View.ActiveEditor);

            RightClick(Main, Hit.Cell, "ITEM_NM", 0);
            Run(m_Form.m_MultiSelectCell);
            dgv.ClearSelection();
            dgv[1, 2].Selected = dgv[1, 3].Selected = true;
            Application.DoEvents();
            using (Bitmap bmp = new Bitmap(dgv.Width, dgv.Height))
            {
                dgv.DrawToBitmap(bmp, new Rectangle(Point.Empty, dgv.Size));
                // Reads a pixel 3 px inside the top-right corner of a cell, clear of both the
                // border and the left-aligned text.
                Func<int, Color> at = row => { Rectangle c = dgv.GetCellDisplayRectangle(1, row, false); return bmp.GetPixel(c.Right - 3, c.Top + 3); };
                // Selected cells are painted with the skin's Highlight colour (255, 255, 160); row
                // 5 is not selected, so it differs.
                Assert.Equal(Color.FromArgb(255, 255, 160).ToArgb(), at(2).ToArgb());
                Assert.Equal(at(2), at(3));
                Assert.NotEqual(at(2), at(5));
            }
        }
    }
}
