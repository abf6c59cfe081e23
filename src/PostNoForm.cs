/*
 * Shows a dialog that looks up postal addresses by a road-name keyword through a web XML service
 * and hands back the row the user picks. FindProc loads the reply into a DataSet, renames its
 * columns to the grid's field names and adds a boolean SEL_FIELD column that the grid's check
 * column edits. CheckProc clears SEL_FIELD on every row but one. ConfirmProc takes the first
 * checked row in table order, stores it in ResultRow, sets DialogResult.Yes and closes the form.
 * Enter, double-click and the confirm button all mark the focused row, clear the others, then
 * confirm.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace PublicLib
{
    public class PostNoForm : XtraForm
    {
        /// <summary>
        /// 선택된 우편번호의 DataRow
        /// </summary>
        public DataRow ResultRow;

        private IContainer components;
        private GridControl gridControl_GRID;
        private GridView gridView_GRID;
        private PanelControl panelControl1;
        private SimpleButton simpleButton_CANCEL;
        private SimpleButton simpleButton_YES;
        private PanelControl panelControl2;
        private SimpleButton simpleButton_SEARCH;
        private GridColumn gridColumn1;
        private GridColumn gridColumn2;
        private GridColumn gridColumn3;
        private GridColumn gridColumn4;
        private RepositoryItemCheckEdit repositoryItemCheckEdit_CHECK;
        public TextEdit textEdit_SEARCH;
        private LabelControl labelControl2;

        public PostNoForm()
        {
            InitializeComponent();
            // ConstClass._MAIN must already be non-null when this form is built, or the
            // constructor throws.
            this.Icon = ConstClass._MAIN.Icon;

            //찾기 버튼 클릭 이벤트
            simpleButton_SEARCH.Click += (sender, e) => FindProc();

            //검색입력창 입력 이벤트
            textEdit_SEARCH.KeyPress += (sender, e) =>
            {
                // Character 13 is the carriage return sent by the Enter key.
                if (e.KeyChar == 13)
                {
                    FindProc();
                }
            };

            //확인버튼 클릭 이벤트
            simpleButton_YES.Click += (sender, e) =>
            {
                //DataTable 아직 얻지 못함
                if (gridControl_GRID.DataSource == null)
                {
                    return;
                }

                //체크된 로우 존재여부 확인
                DataRow checkRow = null;
                DataTable dt = gridControl_GRID.DataSource as DataTable;
                // CheckProc normally leaves at most one row checked, so taking the first match is
                // enough.
                foreach (DataRow ddr in dt.Rows)
                {
                    if (UtilClass.toBoolean(ddr["SEL_FIELD"], false))
                    {
                        checkRow = ddr;
                        break;
                    }
                }

                // With nothing checked, the focused row stands in for the user's choice.
                if (checkRow == null)
                {
                    //포커스가 있는 행을 찾는다
                    DataRow focusedRow = gridView_GRID.GetFocusedDataRow();
                    if (focusedRow != null)
                    {
                        // PostEditor and UpdateCurrentRow commit the grid's edit state so the new
                        // value is not lost. CheckProc then clears the other rows, which makes
                        // ConfirmProc pick exactly this row.
                        focusedRow["SEL_FIELD"] = true;
                        gridView_GRID.PostEditor();
                        gridView_GRID.UpdateCurrentRow();
                        CheckProc(focusedRow);
                        ConfirmProc();
                    }
                    else
                    {
                        MessageBox.Show("주소를 검색하여 선택하십시오.");
                        return;
                    }
                }
                else
                {
                    ConfirmProc();
                }
            };

            //그리드에서 KeyPress
            gridView_GRID.KeyPress += (sender, e) =>
            {
                if (e.KeyChar == 13)
                {
                    DataRow focusedRow = gridView_GRID.GetFocusedDataRow();
                    if (focusedRow != null)
                    {
                        focusedRow["SEL_FIELD"] = true;
                        gridView_GRID.PostEditor();
                        gridView_GRID.UpdateCurrentRow();
                        CheckProc(focusedRow);
                        ConfirmProc();
                    }
                }
            };

            //그리드에서 더블클릭
            gridView_GRID.DoubleClick += (sender, e) =>
            {
                //DataTable 아직 얻지 못함
                if (gridControl_GRID.DataSource == null)
                {
                    return;
                }

                DataRow focusedRow = gridView_GRID.GetFocusedDataRow();
                Point gpt = gridControl_GRID.PointToClient(MousePosition);
                // The hit test lets only double-clicks on a data cell confirm, not those on
                // headers or empty space.
                GridHitInfo ghi = gridView_GRID.CalcHitInfo(gpt);
                if (ghi.InRowCell && focusedRow != null)
                {
                    focusedRow["SEL_FIELD"] = true;
                    gridView_GRID.PostEditor();
                    gridView_GRID.UpdateCurrentRow();
                    CheckProc(focusedRow);
                    ConfirmProc();
                }
            };

            //선택 체크
            gridView_GRID.CellValueChanging += (sender, e) =>
            {
                //DataTable 아직 얻지 못함
                if (gridControl_GRID.DataSource == null)
                {
                    return;
                }

                // This fires before the new value is committed and acts only when a box becomes
                // checked. Unchecking a box leaves the other rows as they are.
                if (UtilClass.isEqual(e.Column.FieldName, "SEL_FIELD") && UtilClass.toBoolean(e.Value, false))
                {
                    CheckProc(gridView_GRID.GetDataRow(e.RowHandle));
                }
            };
        }

        /// <summary>
        /// Sets SEL_FIELD to false on every row except argRow, compared by reference, and leaves
        /// argRow itself unchanged. If argRow is null, every row is cleared.
        /// </summary>
        void CheckProc(DataRow argRow)
        {
            if (gridControl_GRID.DataSource == null)
            {
                return;
            }

            DataTable dt1 = gridControl_GRID.DataSource as DataTable;
            foreach (DataRow ddr in dt1.Rows)
            {
                if (ddr != argRow)
                {
                    ddr["SEL_FIELD"] = false;
                }
            }
        }

        /// <summary>
        /// Failures are thrown and caught here and shown as a message box, so the dialog stays open
        /// for another try.
        /// </summary>
        void ConfirmProc()
        {
            try
            {
                //DataTable 아직 얻지 못함
                if (gridControl_GRID.DataSource == null)
                {
                    throw new Exception("조회를 먼저 하십시오");
                }

                DataTable dt = gridControl_GRID.DataSource as DataTable;
                foreach (DataRow ddr in dt.Rows)
                {
                    if (UtilClass.toBoolean(ddr["SEL_FIELD"], false))
                    {
                        ResultRow = ddr;
                        DialogResult = DialogResult.Yes;
                        Close();
                        return;
                    }
                }

                throw new Exception("선택된 주소가 없습니다.");
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        public void FindProc()
        {
            try
            {
                // Because the text is trimmed, input made only of spaces counts as empty.
                string keyWord = textEdit_SEARCH.Text.Trim();
                if (keyWord.Equals(""))
                {
                    MessageBox.Show("찾으실 도로명 주소를 입력하십시오!");
                    return;
                }

                this.Cursor = Cursors.WaitCursor;

                using (WebClient client = new WebClient())
                {
                    // Only the first page of at most 50 matches is requested, and the keyword is
                    // escaped for use in the query string.
                    string reqUrl = "http://openapi.epost.go.kr/postal/retrieveNewAdressAreaCdSearchAllService/retrieveNewAdressAreaCdSearchAllService/getNewAddressListAreaCdSearchAll?ServiceKey=YOUR_SERVICE_KEY&countPerPage=50&currentPage=1&srchwrd=" + Uri.EscapeDataString(keyWord);
                    XmlReader xmlFile = XmlReader.Create(reqUrl);

                    DataSet ds = new DataSet();
                    // ReadXml infers tables and columns from the reply's element names.
                    using (xmlFile) ds.ReadXml(xmlFile);
                    // The grid is cleared before the checks, so a failed or empty search leaves it
                    // empty.
                    gridControl_GRID.DataSource = null;
                    if (ds.Tables.Count < 1)
                    {
                        throw new Exception("데이터셋 조회 오류");
                    }

                    //출력
                    if (ds.Tables.Count > 1)
                    {
                        DataTable dt = ds.Tables["newAddressListAreaCdSearchAll"];
                        // The new SEL_FIELD starts as null in each row, which the check editor
                        // draws as unchecked and toBoolean reads as false.
                        dt.Columns.Add(new DataColumn("SEL_FIELD", typeof(bool)));
                        // These names must match the FieldName values of gridColumn2 to
                        // gridColumn4, or those columns show nothing.
                        dt.Columns["zipNo"].ColumnName = "POST_NO";
                        dt.Columns["lnmAdres"].ColumnName = "ADDR1";
                        dt.Columns["rnAdres"].ColumnName = "OLD_ADDR";
                        gridControl_GRID.DataSource = dt;
                        gridControl_GRID.Focus();
                        gridView_GRID.Focus();
                    }
                }

                this.Cursor = Cursors.Arrow;
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Arrow;
                // The exception text is added to the message only while a debugger is attached.
                var strException = Debugger.IsAttached ? "\n\n" + e.Message : "";	// 릴리즈일 경우(!디버깅중) 메세지 미출력 처리
                MessageBox.Show("예기치 않은 오류가 발생하였습니다." + strException, "메시지");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The four columns bind by FieldName. Only SEL_FIELD is editable, because the other
        /// columns set AllowEdit to false. The cancel button is also the form's CancelButton, so
        /// Esc closes the form with DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PostNoForm));
            gridControl_GRID = new GridControl();
            gridView_GRID = new GridView();
            gridColumn1 = new GridColumn();
            repositoryItemCheckEdit_CHECK = new RepositoryItemCheckEdit();
            gridColumn2 = new GridColumn();
            gridColumn3 = new GridColumn();
            gridColumn4 = new GridColumn();
            panelControl1 = new PanelControl();
            simpleButton_CANCEL = new SimpleButton();
            simpleButton_YES = new SimpleButton();
            panelControl2 = new PanelControl();
            textEdit_SEARCH = new TextEdit();
            labelControl2 = new LabelControl();
            simpleButton_SEARCH = new SimpleButton();
            ((ISupportInitialize)gridControl_GRID).BeginInit();
            ((ISupportInitialize)gridView_GRID).BeginInit();
            ((ISupportInitialize)repositoryItemCheckEdit_CHECK).BeginInit();
            ((ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((ISupportInitialize)panelControl2).BeginInit();
            panelControl2.SuspendLayout();
            ((ISupportInitialize)textEdit_SEARCH.Properties).BeginInit();
            this.SuspendLayout();
            //
            // gridControl_GRID
            //
            gridControl_GRID.Dock = DockStyle.Fill;
            gridControl_GRID.Location = new Point(0, 31);
            gridControl_GRID.MainView = gridView_GRID;
            gridControl_GRID.Name = "gridControl_GRID";
            gridControl_GRID.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemCheckEdit_CHECK });
            gridControl_GRID.Size = new Size(572, 263);
            gridControl_GRID.TabIndex = 1;
            gridControl_GRID.ViewCollection.AddRange(new BaseView[] { gridView_GRID });
            //
            // gridView_GRID
            //
            gridView_GRID.Appearance.HeaderPanel.BackColor = Color.White;
            gridView_GRID.Appearance.HeaderPanel.BorderColor = Color.White;
            gridView_GRID.Appearance.HeaderPanel.Options.UseBackColor = true;
            gridView_GRID.Appearance.HeaderPanel.Options.UseBorderColor = true;
            gridView_GRID.ColumnPanelRowHeight = 25;
            gridView_GRID.Columns.AddRange(new GridColumn[] { gridColumn1, gridColumn2, gridColumn3, gridColumn4 });
            gridView_GRID.GridControl = gridControl_GRID;
            gridView_GRID.Name = "gridView_GRID";
            gridView_GRID.OptionsMenu.EnableColumnMenu = false;
            gridView_GRID.OptionsMenu.EnableFooterMenu = false;
            gridView_GRID.OptionsMenu.EnableGroupPanelMenu = false;
            gridView_GRID.OptionsMenu.ShowAddNewSummaryItem = DefaultBoolean.False;
            gridView_GRID.OptionsMenu.ShowAutoFilterRowItem = false;
            gridView_GRID.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            gridView_GRID.OptionsMenu.ShowGroupSortSummaryItems = false;
            gridView_GRID.OptionsMenu.ShowSplitItem = false;
            gridView_GRID.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView_GRID.OptionsView.ColumnAutoWidth = false;
            gridView_GRID.OptionsView.ShowGroupPanel = false;
            gridView_GRID.RowHeight = 25;
            //
            // gridColumn1
            //
            gridColumn1.AppearanceCell.Font = new Font("굴림체", 9F);
            gridColumn1.AppearanceCell.Options.UseFont = true;
            gridColumn1.AppearanceCell.Options.UseTextOptions = true;
            gridColumn1.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            gridColumn1.AppearanceHeader.Font = new Font("굴림체", 9F);
            gridColumn1.AppearanceHeader.Options.UseFont = true;
            gridColumn1.AppearanceHeader.Options.UseTextOptions = true;
            gridColumn1.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            gridColumn1.Caption = "선택";
            gridColumn1.ColumnEdit = repositoryItemCheckEdit_CHECK;
            gridColumn1.FieldName = "SEL_FIELD";
            gridColumn1.Name = "gridColumn1";
            gridColumn1.Visible = true;
            gridColumn1.VisibleIndex = 0;
            gridColumn1.Width = 44;
            //
            // repositoryItemCheckEdit_CHECK
            //
            repositoryItemCheckEdit_CHECK.AutoHeight = false;
            repositoryItemCheckEdit_CHECK.DisplayValueChecked = "선택";
            repositoryItemCheckEdit_CHECK.DisplayValueUnchecked = "선택X";
            repositoryItemCheckEdit_CHECK.Name = "repositoryItemCheckEdit_CHECK";
            repositoryItemCheckEdit_CHECK.NullStyle = StyleIndeterminate.Unchecked;
            //
            // gridColumn2
            //
            gridColumn2.AppearanceCell.Font = new Font("굴림체", 9F);
            gridColumn2.AppearanceCell.Options.UseFont = true;
            gridColumn2.AppearanceCell.Options.UseTextOptions = true;
            gridColumn2.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            gridColumn2.AppearanceHeader.Font = new Font("굴림체", 9F);
            gridColumn2.AppearanceHeader.Options.UseFont = true;
            gridColumn2.AppearanceHeader.Options.UseTextOptions = true;
            gridColumn2.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            gridColumn2.Caption = "우편번호";
            gridColumn2.FieldName = "POST_NO";
            gridColumn2.Name = "gridColumn2";
            gridColumn2.OptionsColumn.AllowEdit = false;
            gridColumn2.Visible = true;
            gridColumn2.VisibleIndex = 1;
            gridColumn2.Width = 64;
            //
            // gridColumn3
            //
            gridColumn3.AppearanceCell.Font = new Font("굴림체", 9F);
            gridColumn3.AppearanceCell.Options.UseFont = true;
            gridColumn3.AppearanceHeader.Font = new Font("굴림체", 9F);
            gridColumn3.AppearanceHeader.Options.UseFont = true;
            gridColumn3.AppearanceHeader.Options.UseTextOptions = true;
            gridColumn3.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            gridColumn3.Caption = "주소";
            gridColumn3.FieldName = "ADDR1";
            gridColumn3.Name = "gridColumn3";
            gridColumn3.OptionsColumn.AllowEdit = false;
            gridColumn3.Visible = true;
            gridColumn3.VisibleIndex = 2;
            gridColumn3.Width = 320;
            //
            // gridColumn4
            //
            gridColumn4.AppearanceCell.Font = new Font("굴림체", 9F);
            gridColumn4.AppearanceCell.Options.UseFont = true;
            gridColumn4.AppearanceHeader.Font = new Font("굴림체", 9F);
            gridColumn4.AppearanceHeader.Options.UseFont = true;
            gridColumn4.Caption = "지번주소";
            gridColumn4.FieldName = "OLD_ADDR";
            gridColumn4.Name = "gridColumn4";
            gridColumn4.OptionsColumn.AllowEdit = false;
            gridColumn4.Visible = true;
            gridColumn4.VisibleIndex = 3;
            gridColumn4.Width = 320;
            //
            // panelControl1
            //
            panelControl1.Controls.Add(simpleButton_CANCEL);
            panelControl1.Controls.Add(simpleButton_YES);
            panelControl1.Dock = DockStyle.Bottom;
            panelControl1.Location = new Point(0, 294);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new Size(572, 33);
            panelControl1.TabIndex = 2;
            //
            // simpleButton_CANCEL
            //
            simpleButton_CANCEL.Anchor = AnchorStyles.Right;
            simpleButton_CANCEL.Appearance.Font = new Font("굴림체", 9F);
            simpleButton_CANCEL.Appearance.Options.UseFont = true;
            simpleButton_CANCEL.DialogResult = DialogResult.Cancel;
            simpleButton_CANCEL.Image = (Image)resources.GetObject("simpleButton_CANCEL.Image");
            simpleButton_CANCEL.Location = new Point(501, 5);
            simpleButton_CANCEL.Name = "simpleButton_CANCEL";
            simpleButton_CANCEL.Size = new Size(61, 23);
            simpleButton_CANCEL.TabIndex = 1;
            simpleButton_CANCEL.Text = "취소";
            //
            // simpleButton_YES
            //
            simpleButton_YES.Anchor = AnchorStyles.Left;
            simpleButton_YES.Appearance.Font = new Font("굴림체", 9F);
            simpleButton_YES.Appearance.Options.UseFont = true;
            simpleButton_YES.Image = (Image)resources.GetObject("simpleButton_YES.Image");
            simpleButton_YES.Location = new Point(10, 5);
            simpleButton_YES.Name = "simpleButton_YES";
            simpleButton_YES.Size = new Size(61, 23);
            simpleButton_YES.TabIndex = 0;
            simpleButton_YES.Text = "확인";
            //
            // panelControl2
            //
            panelControl2.Controls.Add(textEdit_SEARCH);
            panelControl2.Controls.Add(labelControl2);
            panelControl2.Controls.Add(simpleButton_SEARCH);
            panelControl2.Dock = DockStyle.Top;
            panelControl2.Location = new Point(0, 0);
            panelControl2.Name = "panelControl2";
            panelControl2.Size = new Size(572, 31);
            panelControl2.TabIndex = 0;
            //
            // textEdit_SEARCH
            //
            textEdit_SEARCH.Dock = DockStyle.Fill;
            textEdit_SEARCH.ImeMode = ImeMode.Hangul;
            textEdit_SEARCH.Location = new Point(66, 2);
            textEdit_SEARCH.Name = "textEdit_SEARCH";
            textEdit_SEARCH.Properties.Appearance.BorderColor = Color.FromArgb(224, 224, 224);
            textEdit_SEARCH.Properties.Appearance.Font = new Font("굴림체", 9F);
            textEdit_SEARCH.Properties.Appearance.Options.UseBorderColor = true;
            textEdit_SEARCH.Properties.Appearance.Options.UseFont = true;
            textEdit_SEARCH.Properties.AutoHeight = false;
            textEdit_SEARCH.Properties.BorderStyle = BorderStyles.Simple;
            textEdit_SEARCH.Properties.NullValuePrompt = "도로명 주소를 입력하여 찾으십시오. 예)세종로 17";
            textEdit_SEARCH.Properties.NullValuePromptShowForEmptyValue = true;
            textEdit_SEARCH.Size = new Size(435, 27);
            textEdit_SEARCH.TabIndex = 0;
            //
            // labelControl2
            //
            labelControl2.Appearance.Font = new Font("굴림체", 9F);
            labelControl2.AutoSizeMode = LabelAutoSizeMode.None;
            labelControl2.Dock = DockStyle.Left;
            labelControl2.Location = new Point(2, 2);
            labelControl2.Name = "labelControl2";
            labelControl2.Padding = new System.Windows.Forms.Padding(9, 3, 3, 3);
            labelControl2.Size = new Size(64, 27);
            labelControl2.TabIndex = 3;
            labelControl2.Text = "주소찾기";
            //
            // simpleButton_SEARCH
            //
            simpleButton_SEARCH.AllowFocus = false;
            simpleButton_SEARCH.Appearance.Font = new Font("굴림체", 9F);
            simpleButton_SEARCH.Appearance.Options.UseFont = true;
            simpleButton_SEARCH.Dock = DockStyle.Right;
            simpleButton_SEARCH.Image = (Image)resources.GetObject("simpleButton_SEARCH.Image");
            simpleButton_SEARCH.Location = new Point(501, 2);
            simpleButton_SEARCH.Name = "simpleButton_SEARCH";
            simpleButton_SEARCH.Size = new Size(69, 27);
            simpleButton_SEARCH.TabIndex = 1;
            simpleButton_SEARCH.Text = "찾기";
            //
            // PostNoForm
            //
            this.Appearance.BackColor = Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.Appearance.Options.UseFont = true;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CancelButton = simpleButton_CANCEL;
            this.ClientSize = new Size(572, 327);
            this.Controls.Add(gridControl_GRID);
            this.Controls.Add(panelControl2);
            this.Controls.Add(panelControl1);
            this.Font = new Font("굴림체", 9F);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PostNoForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "우편번호 찾기";
            ((ISupportInitialize)gridControl_GRID).EndInit();
            ((ISupportInitialize)gridView_GRID).EndInit();
            ((ISupportInitialize)repositoryItemCheckEdit_CHECK).EndInit();
            ((ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            ((ISupportInitialize)panelControl2).EndInit();
            panelControl2.ResumeLayout(false);
            ((ISupportInitialize)textEdit_SEARCH.Properties).EndInit();
            this.ResumeLayout(false);
        }
    }
}
